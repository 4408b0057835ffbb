/*
 * Filters lazily loaded tree rows (folders and the items under them) against the per-column filter
 * conditions held by the items controller, plus optional default filters supplied by a main
 * controller. RunAllFiltersForFolder first checks a folder's own Identifier value and records each
 * column it satisfied in the folder's ColumnsAlreadyFiltered set. RunFiltersForDefaultColumn and
 * RunAllFilters then filter that folder's children through RunFilters, and can skip the recorded
 * columns, so the folder check must run before them for the skip to take effect. RunFilters chains
 * the columns, with each column narrowing the survivors of the previous one, and combines each
 * column's conditions by their Or/And operators. ApplyFiltersOnColumn and RemoveFilterOnColumn
 * edit the shared filter list and then ask the items controller to refilter.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using System.Linq;

    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Utilities.Extensions;

    using Telerik.Windows.Data;

    public class VirtualCollectionFilteringStrategy : IVirtualCollectionFilteringStrategy
    {
        /// <summary>
        /// Source of the shared column filter list, the binding-to-property mapping and the
        /// refilter call; every filtering method reads its Filters collection.
        /// </summary>
        private readonly IItemsController itemsController;

        /// <summary>
        /// Optional; it stays null when the one-argument constructor is used, and RunFilters,
        /// RunDefaultFilters(IList&lt;object&gt;) and HasDefaultFilters then skip default
        /// filtering.
        /// </summary>
        private readonly IMainController mainController;

        public VirtualCollectionFilteringStrategy(IItemsController itemsController)
        {
            this.itemsController = itemsController;
        }

        public VirtualCollectionFilteringStrategy(IItemsController itemsController, IMainController mainController)
            : this(itemsController)
        {
            this.itemsController = itemsController;
            this.mainController = mainController;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = 
            "Suppression is OK here.")]
        public bool RunAllFiltersForFolder(ILazyParentViewModel parent, string ignoreColumn = "")
        {
            // Reset before evaluating, so columns recorded by an earlier run do not stay excluded
            // from the children's filtering.
            parent.ColumnsAlreadyFiltered.Clear();

            // parent is root
            if (parent.Parent == null)
            {
                // The root folder never counts as a match, and its ColumnsAlreadyFiltered stays
                // empty, so no column is skipped for its children.
                return false;
            }

            // With no filters at all the folder counts as found; otherwise it starts as not found
            // and any satisfied condition sets it.
            var itemFound = !this.itemsController.Filters.Any();
            // Only Identifier columns are tested against the folder itself, and the caller can
            // exclude one column by name; other columns are left to RunFilters.
            foreach (ColumnFilterDataItem filterDataItem in
                from item in this.itemsController.Filters
                where IsIdentifierColumn(item.ColumnName) && !ignoreColumn.Equals(item.ColumnName)
                select item)
            {
                // Keeps the text after the last "ViewModel." prefix, e.g. "ViewModel.Identifier"
                // becomes "Identifier"; a name without the prefix is kept whole.
                string propertyName = filterDataItem.ColumnName.Split(new[] { "ViewModel." }, StringSplitOptions.RemoveEmptyEntries).Last();
                propertyName = this.itemsController.GetColumnMappingFromBinding(propertyName);

                // check for filter on immediate properties of ILazyParentViewModel
                bool isviewModelFilterColumn = IsViewModelFilterColumn(propertyName)
                                                || this.itemsController.FilterAndSortOnViewModelColumns.Contains(filterDataItem.ColumnName);

                // Holds at most the folder itself; it is used to carry a match from one condition
                // to the next and is emptied after an And condition.
                var matchedFoldersList = new List<ILazyItemViewModel>();
                bool matchFound = false;

                foreach (FilterData filterData in filterDataItem.Filters)
                {
                    bool passesFilter = false;
                    IList<string> propertyValues = filterData.Values;
                    // Comparisons here always ignore case, unlike AddFilteredInstancesAndFolders
                    // and AddFilteredFolders, which honour FilterData.IsCaseSensitive. A condition
                    // with several values passes when any one value satisfies it.
                    switch (filterData.Operator)
                    {
                        case FilterOperator.IsEqualTo:
                            passesFilter = propertyValues.Any(propertyValue => parent.Model != null && ValueObjectToCompare(parent, isviewModelFilterColumn).GetValue(propertyName).Equals(propertyValue, StringComparison.OrdinalIgnoreCase));
                            break;
                        case FilterOperator.StartsWith:
                            passesFilter = propertyValues.Any(propertyValue => parent.Model != null && ValueObjectToCompare(parent, isviewModelFilterColumn).GetValue(propertyName).StartsWith(propertyValue, StringComparison.OrdinalIgnoreCase));
                            break;
                        case FilterOperator.EndsWith:
                            passesFilter = propertyValues.Any(propertyValue => parent.Model != null && ValueObjectToCompare(parent, isviewModelFilterColumn).GetValue(propertyName).EndsWith(propertyValue, StringComparison.OrdinalIgnoreCase));
                            break;
                        // Passes when the folder's value differs from at least one listed value,
                        // e.g. value "A" with values {"A","B"} passes because it differs from "B".
                        case FilterOperator.IsNotEqualTo:
                            passesFilter = propertyValues.Any(propertyValue => parent.Model != null && !ValueObjectToCompare(parent, isviewModelFilterColumn).GetValue(propertyName).Equals(propertyValue, StringComparison.OrdinalIgnoreCase));
                            break;
                        case FilterOperator.Contains:
                            passesFilter = propertyValues.Any(propertyValue => parent.Model != null && ValueObjectToCompare(parent, isviewModelFilterColumn).GetValue(propertyName).ToUpperInvariant().Contains(propertyValue.ToUpperInvariant()));
                            break;
                        case FilterOperator.DoesNotContain:
                            passesFilter = propertyValues.Any(propertyValue => parent.Model != null && !ValueObjectToCompare(parent, isviewModelFilterColumn).GetValue(propertyName).ToUpperInvariant().Contains(propertyValue.ToUpperInvariant()));
                            break;
                        case FilterOperator.IsEmpty:
                            passesFilter = string.IsNullOrWhiteSpace(ValueObjectToCompare(parent, isviewModelFilterColumn).GetValue(propertyName));
                            break;
                        case FilterOperator.IsNotEmpty:
                            passesFilter = !string.IsNullOrWhiteSpace(ValueObjectToCompare(parent, isviewModelFilterColumn).GetValue(propertyName));
                            break;
                        // Operators not listed leave passesFilter false, so such a condition never
                        // matches.
                        default:
                            break;
                    }

                    if (passesFilter)
                    {
                        if (!matchedFoldersList.Contains(parent))
                        {
                            matchedFoldersList.Add(parent);
                        }
                    }

                    // Under Or the list is not cleared, so a folder matched by an earlier
                    // condition stays matched for later ones in the same column.
                    matchFound = matchedFoldersList.Contains(parent);
                    // Any satisfied condition in any tested column makes the method return true,
                    // even if a later And condition in that column fails.
                    itemFound |= matchFound;
                    // An And condition clears the carried match, and a failure stops evaluating
                    // the remaining conditions of this column.
                    if (filterData.LogicalOperator == FilterCompositionLogicalOperator.And)
                    {
                        matchedFoldersList.Clear();
                        if (!matchFound)
                        {
                            break;
                        }
                    }
                }

                // Recording the column lets the children's filtering skip it, so rows under a
                // matching folder are not removed by the same Identifier filter.
                if (matchFound)
                {
                    parent.ColumnsAlreadyFiltered.Add(filterDataItem.ColumnName);
                }
            }

            // True when no filters exist or at least one condition matched the folder; false for
            // the root.
            return itemFound;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public IList<ILazyItemViewModel> RunFiltersForDefaultColumn(IList<ILazyItemViewModel> items, string ignoreColumn = "")
        {
            // An empty list is returned as the same instance, without touching the filters.
            if (items.Any())
            {
                // Uses the first item's parent as the folder for all items, so the list is
                // expected to hold the children of a single folder.
                ILazyParentViewModel parentFolder = items.First().Parent;
                // Same Identifier-only selection as RunAllFiltersForFolder, with the optional
                // ignored column.
                IEnumerable<ColumnFilterDataItem> gridFilters = from item in this.itemsController.Filters
                                                                where IsIdentifierColumn(item.ColumnName) && !ignoreColumn.Equals(item.ColumnName)
                                                                select item;

                // Drops the columns the folder already satisfied in RunAllFiltersForFolder, so
                // only unmatched Identifier filters narrow the children.
                gridFilters = from item in gridFilters
                              where !parentFolder.ColumnsAlreadyFiltered.Contains(item.ColumnName)
                              select item;

                // Non-folder items are tested and folders always pass here, because
                // filterOnlyFolders is false.
                return this.RunFilters(items, gridFilters, false);
            }

            return items;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public IList<ILazyItemViewModel> RunAllFilters(IList<ILazyItemViewModel> items, bool excludeDefaultColumn = false, bool filterOnlyFolders = false)
        {
            if (items.Any())
            {
                ILazyParentViewModel parentFolder = items.First().Parent;
                // When excludeDefaultColumn is true, every column the parent folder already
                // satisfied is skipped, not only Identifier columns; otherwise all columns are
                // applied.
                IEnumerable<ColumnFilterDataItem> gridFilters = !excludeDefaultColumn ? this.itemsController.Filters : 
                    from item in this.itemsController.Filters
                    where !parentFolder.ColumnsAlreadyFiltered.Contains(item.ColumnName)
                    select item;

                return this.RunFilters(items, gridFilters, filterOnlyFolders);
            }

            return items;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        private IList<ILazyItemViewModel> RunFilters(
                                            IList<ILazyItemViewModel> items,
                                            IEnumerable<ColumnFilterDataItem> gridFilters,
                                            bool filterOnlyFolders = false)
        {
            // Without a main controller the default filters are not applied and a copy of the
            // input list is used.
            IList<ILazyItemViewModel> actualFilteredList = this.mainController == null ? new List<ILazyItemViewModel>(items) : items.Where(item => this.mainController.DefaultFiltersRunner(item.Model)).ToList();
            // Result list; each condition below replaces its contents with the current survivors.
            var filteredViewModels = new List<ILazyItemViewModel>(actualFilteredList);

            foreach (ColumnFilterDataItem filterDataItem in gridFilters)
            {
                // Same prefix stripping as in RunAllFiltersForFolder, then mapped through the
                // controller to the property name to read.
                string filterPropertyBindingName = filterDataItem.ColumnName.Split(new[] { "ViewModel." }, StringSplitOptions.RemoveEmptyEntries).Last();

                // bind mapped ViewModel properties to filtering column
                filterPropertyBindingName = this.itemsController.GetColumnMappingFromBinding(filterPropertyBindingName);

                // check for filter on immediate properties of ILazyParentViewModel
                bool isviewModelFilterColumn = IsViewModelFilterColumn(filterPropertyBindingName)
                                                || this.itemsController.FilterAndSortOnViewModelColumns.Contains(filterDataItem.ColumnName);

                // The column that comes first in the controller's whole filter list starts from
                // the default-filtered items; each other column starts from the survivors of the
                // columns before it, so columns combine as a logical And. Appending a column in
                // ApplyFiltersOnColumn therefore keeps the original first column as the starting
                // point.
                IList<ILazyItemViewModel> initialViewModels = filterDataItem.ColumnName == this.itemsController.Filters.First().ColumnName ?
                                    actualFilteredList : filteredViewModels;
                // Refers to the same list object as initialViewModels, so the in-place narrowing
                // under And below rewrites that list too.
                IList<ILazyItemViewModel> subFilteredViewModels = initialViewModels;

                // Collects the items that pass the conditions; under Or it keeps growing, giving
                // the union.
                var filteredList = new List<ILazyItemViewModel>();

                foreach (FilterData filterData in filterDataItem.Filters)
                {
                    IList<string> propertyValues = filterData.Values;
                    // In folder-only mode non-folder items are dropped; otherwise folders pass
                    // through and only items are tested.
                    if (filterOnlyFolders)
                    {
                        AddFilteredFolders(filterPropertyBindingName, isviewModelFilterColumn, subFilteredViewModels, filteredList, filterData, propertyValues);
                    }
                    else
                    {
                        AddFilteredInstancesAndFolders(filterPropertyBindingName, isviewModelFilterColumn, subFilteredViewModels, filteredList, filterData, propertyValues);
                    }

                    filteredViewModels.Clear();
                    // Distinct removes duplicates that an item gains by passing several Or
                    // conditions.
                    filteredViewModels.AddRange(filteredList.Distinct());

                    // Or: the next condition tests the column's starting items again and adds to
                    // filteredList, e.g. condition 1 keeps {a}, condition 2 keeps {b}, and the
                    // result is {a, b}.
                    if (filterData.LogicalOperator == FilterCompositionLogicalOperator.Or)
                    {
                        subFilteredViewModels = initialViewModels;
                    }
                    else if (filterData.LogicalOperator == FilterCompositionLogicalOperator.And)
                    {
                        subFilteredViewModels.Clear();
                        subFilteredViewModels.AddRange(filteredList);
                        filteredList.Clear();
                    }
                }
            }

            return filteredViewModels;
        }

        // Reviewed. Suppression is OK here, as method needs 6 parameters.
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here, as we need more than 5 parameters.")]
        private static void AddFilteredInstancesAndFolders(
                                string propertyName,
                                bool isviewModelFilterColumn,
                                IList<ILazyItemViewModel> subFilteredViewModels,
                                List<ILazyItemViewModel> filteredList,
                                FilterData filterData,
                                IList<string> propertyValues)
        {
            // Ordinal comparison ignoring case unless the condition is marked case-sensitive; this
            // applies to every operator below except the empty checks.
            StringComparison comparisionType = StringComparison.OrdinalIgnoreCase;
            if (filterData.IsCaseSensitive)
            {
                comparisionType = StringComparison.Ordinal;
            }
            
            // Folders are always kept; only non-folder items must satisfy the condition, and items
            // with a null Model fail value comparisons.
            switch (filterData.Operator)
            {
                case FilterOperator.IsEqualTo:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel || propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).Equals(propertyValue, comparisionType))));
                    break;
                case FilterOperator.StartsWith:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel || propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).StartsWith(propertyValue, comparisionType))));
                    break;
                case FilterOperator.EndsWith:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel || propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).EndsWith(propertyValue, comparisionType))));
                    break;
                // Negates the whole Any, so an item passes only when its value equals none of the
                // listed values; an item with a null Model therefore passes.
                case FilterOperator.IsNotEqualTo:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel || !propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).Equals(propertyValue, comparisionType))));
                    break;
                // IndexOf with the chosen comparison is a substring test that can respect case
                // sensitivity.
                case FilterOperator.Contains:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel || propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).IndexOf(propertyValue, comparisionType) >= 0)));
                    break;
                case FilterOperator.DoesNotContain:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel || !propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).IndexOf(propertyValue, comparisionType) >= 0)));
                    break;
                // Requires a non-null Model, then keeps whitespace-only or empty values.
                case FilterOperator.IsEmpty:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel || (item.Model != null && string.IsNullOrWhiteSpace(ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).ToUpperInvariant()))));
                    break;
                case FilterOperator.IsNotEmpty:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel || (item.Model != null && !string.IsNullOrWhiteSpace(ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).ToUpperInvariant()))));
                    break;
                default:
                    break;
            }
        }

        // Reviewed. Suppression is OK here, as method needs 6 parameters.
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here, as we need more than 5 parameters.")]
        private static void AddFilteredFolders(
                            string propertyName,
                            bool isviewModelFilterColumn,
                            IList<ILazyItemViewModel> subFilteredViewModels,
                            List<ILazyItemViewModel> filteredList,
                            FilterData filterData,
                            IList<string> propertyValues)
        {
            // Same comparison choice as AddFilteredInstancesAndFolders.
            StringComparison comparisionType = StringComparison.OrdinalIgnoreCase;
            if (filterData.IsCaseSensitive)
            {
                comparisionType = StringComparison.Ordinal;
            }

            // Mirror of AddFilteredInstancesAndFolders with the folder test joined by And:
            // non-folder items are always dropped and folders must satisfy the condition.
            switch (filterData.Operator)
            {
                case FilterOperator.IsEqualTo:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel && propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).Equals(propertyValue, comparisionType))));
                    break;
                case FilterOperator.StartsWith:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel && propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).StartsWith(propertyValue, comparisionType))));
                    break;
                case FilterOperator.EndsWith:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel && propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).EndsWith(propertyValue, comparisionType))));
                    break;
                case FilterOperator.IsNotEqualTo:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel && !propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).Equals(propertyValue, comparisionType))));
                    break;
                case FilterOperator.Contains:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel && propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).IndexOf(propertyValue, comparisionType) >= 0)));
                    break;
                case FilterOperator.DoesNotContain:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel && !propertyValues.Any(propertyValue => item.Model != null && ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).IndexOf(propertyValue, comparisionType) >= 0)));
                    break;
                case FilterOperator.IsEmpty:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel && (item.Model != null && string.IsNullOrWhiteSpace(ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).ToUpperInvariant()))));
                    break;
                case FilterOperator.IsNotEmpty:
                    filteredList.AddRange(subFilteredViewModels.Where(item => item is ILazyParentViewModel && (item.Model != null && !string.IsNullOrWhiteSpace(ValueObjectToCompare(item, isviewModelFilterColumn).GetValue(propertyName).ToUpperInvariant()))));
                    break;
                default:
                    break;
            }
        }

        private static bool IsIdentifierColumn(string columnName)
        {
            // Exact, case-sensitive match on either the plain or the "ViewModel."-prefixed name.
            return columnName.Equals("Identifier") ||
                    columnName.Equals("ViewModel.Identifier");
        }

        private static bool IsViewModelFilterColumn(string columnName)
        {
            // Names whose values are read from the view model instead of its Model; the caller
            // compares them after the "ViewModel." prefix is stripped and the name is mapped.
            return columnName.Equals("FullPath") ||
                    columnName.Equals("DataValid") ||
                    columnName.Equals("LinkValid");
        }

        private static object ValueObjectToCompare(IViewModel item, bool isviewModelFilterColumn)
        {
            // The returned object is what GetValue reads the property from.
            return isviewModelFilterColumn ? (object)item : item.Model;
        }

        #region Default Filters

        public IList<ILazyItemViewModel> RunDefaultFilters(IList<ILazyItemViewModel> items)
        {
            // Removes null entries, then keeps items whose Model passes the main controller's
            // default filters.
            return items.Where(item => item != null && this.mainController.DefaultFiltersRunner(item.Model)).ToList();
        }

        public IList<object> RunDefaultFilters(IList<object> items)
        {
            // Without a main controller the same list instance is returned unfiltered.
            if (this.mainController != null)
            {
                IList<object> actualFilteredList = items.Where(item => this.mainController.DefaultFiltersRunner(item)).ToList();
                return actualFilteredList;
            }
            return items;
        }
        #endregion

        public void ApplyFiltersOnColumn(string filteredColumnBinding, IList<FilterData> filters)
        {
            // Column names are compared exactly, so the binding must match the name stored in the
            // filter list.
            ColumnFilterDataItem existingColumnFilter = this.itemsController.Filters.FirstOrDefault(item => item.ColumnName == filteredColumnBinding);
            if (existingColumnFilter != null)
            {
                // Existing conditions on the column are replaced, not merged.
                existingColumnFilter.Filters.Clear();
                existingColumnFilter.Filters.AddRange(filters);
            }
            else
            {
                // A new column is appended after any existing ones, so it is never the first
                // column that RunFilters starts from the default-filtered list, unless the list
                // was empty.
                var cf = new ColumnFilterDataItem { ColumnName = filteredColumnBinding };
                cf.Filters.AddRange(filters);

                this.itemsController.Filters.Add(cf);
            }

            // Marks a search as active before triggering the refilter.
            this.itemsController.SearchApplied = true;
            this.itemsController.Filter();
        }

        public void RemoveFilterOnColumn(string filteredColumnBinding, IList<FilterData> filters)
        {
            ColumnFilterDataItem existingColumnFilter = this.itemsController.Filters.FirstOrDefault(item => item.ColumnName == filteredColumnBinding);
            if (existingColumnFilter != null)
            {
                // Each given condition is removed from the column's list; one that is not in the
                // list is left alone.
                foreach (FilterData filterDataItem in filters)
                {
                        existingColumnFilter.Filters.Remove(filterDataItem);
                }

                // A column left with no conditions is removed, so it is no longer part of the
                // filter chain.
                if (existingColumnFilter.Filters.Count == 0)
                {
                    this.itemsController.Filters.Remove(existingColumnFilter);
                }
            }

            // Refilters even when the column was not found; SearchApplied is not changed here.
            this.itemsController.Filter();
        }

        public bool HasDefaultFilters()
        {
            // False when there is no main controller or it holds no default filters.
            return this.mainController != null && this.mainController.DefaultFilters.Count > 0;
        }
    }
}
