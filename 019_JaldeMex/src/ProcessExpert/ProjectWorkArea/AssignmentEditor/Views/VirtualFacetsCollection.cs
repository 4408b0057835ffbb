/*
 * Supplies the assignment grid with a virtual, paged list of instance facets for one owner entity,
 * built on the base virtual queryable collection. SetFolder binds the collection to an owner, and
 * that owner's key becomes the query parameter. The Query property describes which facets to
 * fetch, and CreateViewModels turns each fetched page into view models. CandidateState,
 * AssignmentState and GraphicDesign.Name are filtered in memory by GetFilteredItems, while other
 * columns get their distinct values and filters through the query-driven members. SetFolder must
 * run before those query members, since they read the owner's model key.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core.Queries;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Queries;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Source;
    using JaldeMex.ProcessExpert.Utilities.Extensions;
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.Data;
    using CacheFilterOperator = JaldeMex.ProcessExpert.Core.Queries.FilterOperator;
    using FilterOperator = Telerik.Windows.Data.FilterOperator;
    using InstanceFacet = JaldeMex.ProcessExpert.Application.InstanceFacet;

    /// <summary>
    /// Collection of assignment that will be used for Assign grid virtualization.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1039:ListsAreStronglyTyped", Justification = "Reviewed. Suppression is OK here. Since I do not want to implement the Add, Insert or IndexOf since they come from telerik.")]
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers", Justification = "Reviewed. Suppression is OK here. Since I do not want to implement the CopyTo since they come from telerik.")]
    public class VirtualFacetsCollection : BaseVirtualQueryableCollection<InstanceFacetViewModel, InstanceFacet>
    {
        /// <summary>
        /// Project information.
        /// </summary>
        private readonly IProjectInformation projectInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualFacetsCollection"/> class.
        /// </summary>
        /// <param name="projectInformation">Project information.</param>
        public VirtualFacetsCollection(IProjectInformation projectInformation)
        {
            this.projectInformation = projectInformation;
            // These three column names are the only ones GetFilteredItems filters in memory; every
            // other column is left to the query-side filtering.
            this.clientSideFilterList.Add("CandidateState");
            this.clientSideFilterList.Add("AssignmentState");
            this.clientSideFilterList.Add("GraphicDesign.Name");
        }

        /// <summary>
        /// Set an instance for the collection.
        /// </summary>
        /// <param name="target">Target instance.</param>
        public void SetFolder(IViewModel target)
        {
            // The owner's model must be an Entity, because its Key becomes the single query
            // parameter and the cast throws otherwise. Clearing first makes sure a previous
            // owner's key never stays in the parameters.
            this.Owner = target;
            this.QueryParameters.Clear();
            this.QueryParameters.Add(((Entity)this.Owner.Model).Key);
            // The count is reset to the assumed value so the grid can size its scroll range before
            // the real count is known. The Reset notification then makes bound controls drop
            // cached rows and request pages again for the new owner.
            this.VirtualItemCount = this.AssumedVirtualItemCount;
   
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            // Change monitoring starts only after the collection points at the new owner;
            // UnsetInstance undoes it.
            this.MonitorChanges();
        }

        /// <summary>
        /// Unset the current instance of the collection.
        /// </summary>
        public void UnsetInstance()
        {
            // Reverses SetFolder: it stops change monitoring, drops loaded items and sets the
            // count to zero so the grid shows no rows. Owner is left as it is.
            this.UnmonitorChanges();
            this.Clear();
            this.VirtualItemCount = 0;
        }

        /// <summary>
        /// Dispose the collection.
        /// </summary>
        /// <param name="disposing">Indicates if the source should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Owner is cleared only after UnsetInstance, which therefore still runs with the owner
            // in place.
            this.UnsetInstance();
            this.Owner = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns all the distinct filters of a certain column.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <returns>All the distinct filters of a certain column.</returns>
        public override List<string> GetDistinctFilters(string columnName)
        {
            // AssignmentState offers a fixed pair of localized labels rather than stored values.
            // NeedsDataConversion marks this column for that reason, and GetColumnFilter maps the
            // labels back to comparisons against zero.
            if (columnName == "AssignmentState")
            {
                return new List<string>
                {
                    ProjectTextResources.Assigned,
                    ProjectTextResources.NotAssigned
                };
            }

            // Candidate states are offered only as the enum names of Candidate and Done.
            if (columnName == "CandidateState")
            {
                return new List<string>
                {
                    CandidateState.Candidate.ToString(),
                    CandidateState.Done.ToString()
                };
            }

            // Graphic design names come from the view models already loaded in SourceCollection,
            // so only names on loaded pages appear in the list.
            if (columnName == "GraphicDesign.Name")
            {
                return this.SourceCollection
                    .OfType<InstanceFacetViewModel>()
                    .Select(item => item.GraphicDesign.Name)
                    .Distinct()
                    .ToList();
            }

            // Every column without a client-side rule falls back to the query-driven lookup of
            // distinct values.
            return this.GetDistinctFiltersUsingQuery(columnName);
        }

        /// <summary>
        /// Checks if the distinct filter value of the column requires data convertion before load.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <returns>Value indicating if the distinct filter value of the column requires data convertion before load.</returns>
        public override bool NeedsDataConversion(string columnName)
        {
            return columnName == "AssignmentState";
        }

        /// <summary>
        /// Gets the column filter query, based on TelerikColumnFilter
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="filter">The telerik selected filter.</param>
        /// <returns>A filter that contains the cache filters.</returns>
        public override CacheColumnFilter GetColumnFilter(string columnName, IColumnFilterDescriptor filter)
        {
            // For every column but AssignmentState, or when no distinct value is active, the
            // returned filter has an empty Filters list.
            CacheColumnFilter columnFilter = new CacheColumnFilter
            {
                ColumnName = columnName,
                Filters = new List<CacheFilterValue>()
            };

            // The column is checked through the descriptor's own column, not through the
            // columnName argument.
            if (filter.DistinctFilter.FilterDescriptors.Any(itemFilter => itemFilter.IsActive)
                && filter.Column.UniqueName == "AssignmentState")
            {
                foreach (OperatorValueFilterDescriptorBase descriptor in filter.DistinctFilter.FilterDescriptors)
                {
                    // Each selected label becomes one comparison against zero, joined with Or:
                    // Assigned means not equal to zero, and any other label means equal to zero.
                    // Selecting both labels gives "<> 0 OR = 0", which matches every row.
                    columnFilter.Filters.Add(
                        descriptor.Value.ToString() == ProjectTextResources.Assigned
                        ? new CacheFilterValue { Value = 0, Operator = CacheFilterOperator.IsNotEqualTo, LogicalCondition = LogicalOperator.Or }
                        : new CacheFilterValue { Value = 0, Operator = CacheFilterOperator.IsEqualTo, LogicalCondition = LogicalOperator.Or });
                }
            }

            return columnFilter;
        }

        /// <summary>
        /// Gets the formatted value that will be stored as column filter parameters.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="descriptorValue">The descriptor value.</param>
        /// <returns>The formatted value that will be stored as column filter parameters.</returns>
        public override string GetColumnFilterValue(string columnName, string descriptorValue)
        {
            // The result is always empty, whatever the column or descriptor value.
            return string.Empty;
        }

        /// <summary>
        /// Build query for the collection.
        /// </summary>
        protected override QueryPage<InstanceFacet> Query
        {
            get
            {
                // A new query object is built on each read, so the assigned facet keys reflect the
                // project's assigned instances at that moment. The keys of all assigned instances
                // are flattened into one list.
                return new GetInstanceFacets
                {
                    SupportedTemplateTypes = this.projectInformation.SupportedAssignmentFacetTemplateTypes(),
                    ParticipantBaseType = this.projectInformation.ParticipantBaseType,
                    AssignedFacetKeys = this.projectInformation.Project.InstanceHolder.AssignedInstances.SelectMany(x => x.FacetKeys)
                        .ToList()
                };
            }
        }

        /// <summary>
        /// Gets the name of the filter query for the given column
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <returns>The filter query according to the column.</returns>
        protected override QueryInfoWithParameters GetFilterQuery(string columnName)
        {
            // Reads the owner's model key, so SetFolder must have been called first; with a null
            // Owner this throws.
            return new GetInstanceFacetFilters
            {
                ColumnName = columnName,
                ParticipantBaseType = this.projectInformation.ParticipantBaseType,
                EntityKey = ((Entity)this.Owner.Model).Key
            };
        }

        /// <summary>
        /// Create the VM corresponding to a given list of data models.
        /// </summary>
        /// <param name="dataModels">Data model list to convert.</param>
        /// <returns>View models corresponding to the data models in input.</returns>
        protected override IEnumerable CreateViewModels(List<InstanceFacet> dataModels)
        {
            // One construction info, carrying the project information, is shared by all view
            // models of the page.
            ProjectItemsConstructionInfo info = new ProjectItemsConstructionInfo
            {
                ProjectInformation = this.projectInformation
            };

            // The Select is deferred: the factory runs, and Owner.Frame is read, only when the
            // caller enumerates the result, and again on each enumeration.
            return dataModels.Select(
                model => this.Owner.Frame.ViewModelFactory.CreateViewModel<InstanceFacetViewModel, InstanceFacet>(
                    model,
                    this.Owner.Frame,
                    null,
                    info));
        }

        /// <summary>
        /// Gets the filtered items based on the UI filter.
        /// </summary>
        /// <param name="items">All the entities.</param>
        /// <returns>Lists of filtered entities.</returns>
        public override IEnumerable GetFilteredItems(IEnumerable<IViewModel> items)
        {
            // Only descriptors for the three client-side columns are applied. Each is cast to
            // IColumnFilterDescriptor, which throws for a descriptor of another kind.
            foreach (var filter in this.FilterDescriptors.Where(item => this.clientSideFilterList.Contains(((IColumnFilterDescriptor)item).Column.UniqueName)))
            {
                IColumnFilterDescriptor filterDescriptor = (IColumnFilterDescriptor)filter;
                string propertyName = filterDescriptor.Column.UniqueName;
                List<FilterData> filterNameValues = new List<FilterData>();

                // The checked distinct values form one IsEqualTo entry holding all of them, so a
                // row matching any one value passes. Its And operator makes the later field
                // filters work on those rows only.
                if (filterDescriptor.DistinctFilter.DistinctValues.Any())
                {
                    FilterData filterData = new FilterData { Operator = FilterOperator.IsEqualTo, LogicalOperator = FilterCompositionLogicalOperator.And, Name = propertyName };
                    foreach (var value in filterDescriptor.DistinctFilter.DistinctValues)
                    {
                        filterData.Values.Add(value.ToString());
                    }

                    filterNameValues.Add(filterData);
                }

                // Field filters are added after the distinct-value entry. If there is neither, the
                // list stays empty and the static overload returns no items for this column.
                this.CreateFieldFilters(filterNameValues, filterDescriptor);
                // The result is materialized so the next column filters this narrowed set, which
                // means columns combine as And.
                items = GetFilteredItems(items, filterNameValues, propertyName).ToList();
            }

            return items;
        }

        /// <summary>
        /// Allows to create the filters that were set.
        /// </summary>
        /// <param name="filters">The list of filter data.</param>
        /// <param name="filterDescriptor">Telerik filter descriptor.</param>
        private void CreateFieldFilters(List<FilterData> filters, IColumnFilterDescriptor filterDescriptor)
        {
            // Both field filter values are read as strings, and an entry is added only for a value
            // that is not blank.
            string propertyValue1 = filterDescriptor.FieldFilter.Filter1.Value.ToString();
            string propertyValue2 = filterDescriptor.FieldFilter.Filter2.Value.ToString();

            FilterOperator operator1 = filterDescriptor.FieldFilter.Filter1.Operator;
            FilterOperator operator2 = filterDescriptor.FieldFilter.Filter2.Operator;

            FilterCompositionLogicalOperator operatorComposite = filterDescriptor.FieldFilter.LogicalOperator;

            string propertyName = filterDescriptor.Column.UniqueName;
            if (!string.IsNullOrWhiteSpace(propertyValue1))
            {
                FilterData filterData1 = new FilterData { Operator = operator1, LogicalOperator = operatorComposite, Name = propertyName };
                filterData1.Values.Add(propertyValue1);

                filters.Add(filterData1);
            }

            if (!string.IsNullOrWhiteSpace(propertyValue2))
            {
                // Only the first entry carries the user's composition operator; the second leaves
                // LogicalOperator unset.
                FilterData filterData2 = new FilterData { Operator = operator2, Name = propertyName };
                filterData2.Values.Add(propertyValue2);

                filters.Add(filterData2);
            }

            // IsEmpty and IsNotEmpty need no value, so they are added on the operator alone, even
            // when the value field is blank.
            if (operator1 == FilterOperator.IsEmpty || operator1 == FilterOperator.IsNotEmpty)
            {
                FilterData filterData1 = new FilterData { Operator = operator1, LogicalOperator = operatorComposite, Name = propertyName };
                filters.Add(filterData1);
            }

            if (operator2 == FilterOperator.IsEmpty || operator2 == FilterOperator.IsNotEmpty)
            {
                FilterData filterData2 = new FilterData { Operator = operator2, Name = propertyName };
                filters.Add(filterData2);
            }
        }

        /// <summary>
        /// Returns the filtered items based on the given filter data.
        /// </summary>
        /// <param name="items">Items to get the filter for.</param>
        /// <param name="filters">List of the name of the property to filter along with the filter value.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Enumerable associated with the items filtered.</returns>
        public static IEnumerable<IViewModel> GetFilteredItems(IEnumerable<IViewModel> items, List<FilterData> filters, string propertyName)
        {
            // The input is copied so the And step can clear and refill the pool without touching
            // the caller's sequence. currentOperator starts as the same list, so both names refer
            // to one list from here on.
            List<IViewModel> itemOperator1 = new List<IViewModel>(items);
            List<IViewModel> currentOperator = itemOperator1;

            // itemsToKeep accumulates matches across entries until an And entry consumes them.
            // itemsToComposite holds the distinct matches after the latest entry and becomes the
            // result.
            List<IViewModel> itemsToKeep = new List<IViewModel>();
            List<IViewModel> itemsToComposite = new List<IViewModel>();
            foreach (FilterData filterData in filters)
            {
                IList<string> propertyValues = filterData.Values;
                FilterOperator filterOperator = filterData.Operator;

                switch (filterOperator)
                {
                    case FilterOperator.IsEqualTo:
                        // Comparisons use the string returned by ObjectExtensions.GetValue and
                        // ignore case. A row passes when it meets the operator for at least one of
                        // the entry's values.
                        itemsToKeep.AddRange(currentOperator.Where(item => propertyValues.Any(propertyValue => ObjectExtensions.GetValue(item, propertyName).Equals(propertyValue, System.StringComparison.OrdinalIgnoreCase))));
                        break;
                    case FilterOperator.IsNotEqualTo:
                        // With several values, a row passes when it differs from any one of them.
                        itemsToKeep.AddRange(currentOperator.Where(item => propertyValues.Any(propertyValue => !ObjectExtensions.GetValue(item, propertyName).Equals(propertyValue, System.StringComparison.OrdinalIgnoreCase))));
                        break;
                    case FilterOperator.StartsWith:
                        itemsToKeep.AddRange(currentOperator.Where(item => propertyValues.Any(propertyValue => ObjectExtensions.GetValue(item, propertyName).StartsWith(propertyValue, System.StringComparison.OrdinalIgnoreCase))));
                        break;
                    case FilterOperator.EndsWith:
                        itemsToKeep.AddRange(currentOperator.Where(item => propertyValues.Any(propertyValue => ObjectExtensions.GetValue(item, propertyName).EndsWith(propertyValue, System.StringComparison.OrdinalIgnoreCase))));
                        break;
                    case FilterOperator.Contains:
                        // Contains compares upper-cased invariant copies so that case is ignored.
                        itemsToKeep.AddRange(currentOperator.Where(item => propertyValues.Any(propertyValue => ObjectExtensions.GetValue(item, propertyName).ToUpperInvariant().Contains(propertyValue.ToUpperInvariant()))));
                        break;
                    case FilterOperator.DoesNotContain:
                        itemsToKeep.AddRange(currentOperator.Where(item => propertyValues.Any(propertyValue => !ObjectExtensions.GetValue(item, propertyName).ToUpperInvariant().Contains(propertyValue.ToUpperInvariant()))));
                        break;
                    case FilterOperator.IsEmpty:
                        // Empty here means null, empty or white space.
                        itemsToKeep.AddRange(currentOperator.Where(item => string.IsNullOrWhiteSpace(ObjectExtensions.GetValue(item, propertyName))));
                        break;
                    case FilterOperator.IsNotEmpty:
                        itemsToKeep.AddRange(currentOperator.Where(item => !string.IsNullOrWhiteSpace(ObjectExtensions.GetValue(item, propertyName))));
                        break;
                }

                itemsToComposite.Clear();
                itemsToComposite.AddRange(itemsToKeep.Distinct());

                // Or keeps the pool unchanged and leaves itemsToKeep growing, so the next entry's
                // matches are unioned in. Since currentOperator and itemOperator1 are the same
                // list, this assignment does not undo an earlier And.
                if (filterData.LogicalOperator == FilterCompositionLogicalOperator.Or)
                {
                    currentOperator = itemOperator1;
                }
                else if (filterData.LogicalOperator == FilterCompositionLogicalOperator.And)
                {
                    // And replaces the pool with this entry's matches and starts a new match set,
                    // so later entries can only pick rows from it. Example: a distinct entry with
                    // And keeps rows A and B; a Contains "x" entry with Or keeps A; a StartsWith
                    // "y" entry adds B. The result is A and B, the distinct set intersected with
                    // the union of the two field tests.
                    currentOperator.Clear();
                    currentOperator.AddRange(itemsToKeep);
                    itemsToKeep.Clear();
                }
            }

            // An entry with any other logical operator acts like Or. An empty filters list returns
            // an empty list.
            return itemsToComposite.Distinct().ToList();
        }
    }
}
