using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A graph element a binding can start from; the editor's binding commands are bound to it.
    /// </summary>
    public interface IGraphBindingSourceProvider
    {
        IEnumerable<GraphBindingViewModel> GetBindings();
    }
}
