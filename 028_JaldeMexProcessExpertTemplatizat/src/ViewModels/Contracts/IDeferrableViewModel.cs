/*
 * Lets a view model report whether it can be deferred.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IDeferrableViewModel
    {
        bool CanBeDeferred();
    }
}
