/*
 * Bindable object that reports whether it has bindings, receives the new flag when they are
 * updated, and lists its GraphBindingViewModel items.
 */
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IBindableObject
    {
        bool HasBindings { get; }
        void OnBindingsUpdated(bool hasBindings);
        IEnumerable<GraphBindingViewModel> GetBindings();
    }
}
