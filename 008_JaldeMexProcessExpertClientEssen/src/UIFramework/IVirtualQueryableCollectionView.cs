/*
 * Refresh and filtering surface for a grid result view: recycling and paging modes are settable,
 * the view, its filters and its sort descriptors refresh separately, SortChanged and FilterChanged
 * are settable flags, and columns can be queried for distinct filter values.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Collections;
    using System.Collections.Generic;

    using JaldeMex.ProcessExpert.Core.Queries;

    using Telerik.Windows.Controls.GridView;

    /// <summary>
    /// Interface for QueryableCollectionView that hosts results in GridListView
    /// </summary>
    public interface IVirtualQueryableCollectionView
    {
        RecyclingMode RecyclingBehavior { get; set; }

        PageLoadMode PagingMode { get; set; }

        void RefreshCurrentView();

        void RefreshFilters();

        void RefreshSortDescriptors();

        List<string> GetDistinctFilters(string columnName);

        bool NeedsDataConversion(string columnName);

        bool SortChanged { get; set; }

        bool FilterChanged { get; set; }

        /// <summary>
        /// Builds a CacheColumnFilter for one named column from a Telerik IColumnFilterDescriptor.
        /// </summary>
        CacheColumnFilter GetColumnFilter(string columnName, IColumnFilterDescriptor filter);

        IEnumerable GetFilteredItems(IEnumerable<IViewModel> items);
    }
}
