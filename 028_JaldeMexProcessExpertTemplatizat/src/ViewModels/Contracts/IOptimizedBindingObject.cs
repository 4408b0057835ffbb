/*
 * Single query reporting whether the object's bindings can be optimized.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IOptimizedBindingObject
    {
        bool CanOptimizeBindings();
    }
}
