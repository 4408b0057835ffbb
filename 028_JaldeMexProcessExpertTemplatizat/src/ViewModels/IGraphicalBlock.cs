/*
 * Graph block that combines the binding-optimization and collection contracts with three filter
 * flags, for selected, unbound and deferred items. It also has a filter-change event typed by
 * GraphBlockViewModelIsFilteredEventHandler.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IGraphicalBlock : IOptimizedBindingElement, IOptimizedBindingObject, IGraphCollectable
    {
        bool IsSelectedFiltered { get; }

        bool IsUnboundFiltered { get; }

        bool IsDeferredFiltered { get; }

        event GraphBlockViewModelIsFilteredEventHandler IsFilteredChanged;
    }
}
