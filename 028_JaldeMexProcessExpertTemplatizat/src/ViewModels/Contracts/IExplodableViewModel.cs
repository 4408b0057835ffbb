/*
 * Reports whether the view model may switch its explodable mode.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IExplodableViewModel
    {
        bool CanSwitchExplodableMode();
    }
}
