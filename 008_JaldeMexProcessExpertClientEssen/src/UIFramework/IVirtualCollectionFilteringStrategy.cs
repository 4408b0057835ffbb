/*
 * Filters lists of lazy item view models by column: ApplyFiltersOnColumn and RemoveFilterOnColumn
 * change the filters for a column binding, the Run methods apply filters to item lists, and
 * RunAllFiltersForFolder tests one parent.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Collections.Generic;

    public interface IVirtualCollectionFilteringStrategy
    {
        IList<ILazyItemViewModel> RunAllFilters(IList<ILazyItemViewModel> items, bool excludeDefaultColumn = false, bool filterOnlyFolders = false );
        IList<ILazyItemViewModel> RunDefaultFilters(IList<ILazyItemViewModel> items);
        /// <summary>
        /// Untyped overload of the method above, taking and returning lists of plain objects.
        /// </summary>
        IList<object> RunDefaultFilters(IList<object> items);
        void ApplyFiltersOnColumn(string filteredColumnBinding, IList<FilterData> filters);
        void RemoveFilterOnColumn(string filteredColumnBinding, IList<FilterData> filters);
        bool HasDefaultFilters();

        bool RunAllFiltersForFolder(ILazyParentViewModel parent, string ignoreColumn = "");
        IList<ILazyItemViewModel> RunFiltersForDefaultColumn(IList<ILazyItemViewModel> items, string ignoreColumn = "");
    }
}
