using System.Collections;
using Telerik.Windows.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A view model whose collection offers, for a column, the distinct values its filter lists.
    /// </summary>
    public interface IDistinctFilterCollectionViewModel
    {
        IEnumerable GetDistinctFilters(string uniqueName, CompositeFilterDescriptorCollection filterDescriptors);
    }
}
