/*
 * Exposes a read-only string Identifier for a view model.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IIdentifiableViewModel
    {
        string Identifier { get; }
    }
}
