using System.Collections.Generic;
using System.ComponentModel;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// A view model that filters its grid's columns itself: the grid's column filters go to Filters.
    /// </summary>
    public interface ICustomFilteringHandler
    {
        IList<ColumnFilterDataItem> Filters { get; }

        /// <summary>
        /// The model property a grid column's binding stands for.
        /// </summary>
        string GetColumnMappingFromBinding(string bindingMember);

        /// <summary>
        /// Applies Filters to the items again.
        /// </summary>
        void Filter();
    }

    /// <summary>
    /// A view model that sorts its items itself: the grid's sorting goes to SortDescriptions.
    /// </summary>
    public interface ICustomSortingHandler
    {
        SuspendableObservableCollection<SortDescription> SortDescriptions { get; }
    }
}
