/*
 * Single query reporting whether the view model can be extended.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IExtendableViewModel
    {
        bool CanBeExtended();
    }
}
