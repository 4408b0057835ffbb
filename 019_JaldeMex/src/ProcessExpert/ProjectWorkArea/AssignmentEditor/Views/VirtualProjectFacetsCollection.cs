namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core.Queries;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Notification;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.Instantiation.Notifications;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Notifications;
    using JaldeMex.ProcessExpert.Project.Queries;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
    using JaldeMex.ProcessExpert.ServiceCommunication;
    using Telerik.Windows.Controls.GridView;

    /// <summary>
    /// Load on demand virtual collection for the project facets contained by project or container.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1039:ListsAreStronglyTyped", Justification = "Reviewed. Suppression is OK here. Since I do not want to implement the Add, Insert or IndexOf since they come from telerik.")]
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers", Justification = "Reviewed. Suppression is OK here. Since I do not want to implement the CopyTo since they come from telerik.")]
    public class VirtualProjectFacetsCollection : BaseVirtualQueryableCollection<ProjectFacetViewModel, ProjectFacet>
    {
        /// <summary>
        /// represent column in use.
        /// </summary>
        private const string InUseColumn = "InUse";

        /// <summary>
        /// Project or Project Container.
        /// </summary>
        private readonly bool isProjectContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualProjectFacetsCollection" /> class.
        /// </summary>
        /// <param name="model">The project or any Project Container of a project.</param>
        public VirtualProjectFacetsCollection(object model)
        {
            // Any model that is not a Project is cast to Container, so a model of another type
            // throws InvalidCastException here.
            Project project = model as Project;
            if (project == null)
            {
                ProjectKey = ((Container)model).ParentProject.Key;
            }
            else
            {
                ProjectKey = project.Key;
                // The flag is set only when the model is a Project; Query and GetFilterQuery then
                // ask for ProjectLevel, and for a Container they ask for Container.
                isProjectContainer = true;
            }
        }

        /// <summary>
        /// Gets or sets the project key.
        /// </summary>
        private long ProjectKey { get; set; }

        /// <summary>
        /// Define the container(Loop/diagram) instance as owner.
        /// Clears the list items and resets virtual item count to show loader
        /// Fetches project facets and associated instances on the scroll events
        /// </summary>
        /// <param name="target">container model that is owner of list of project facets</param>
        public void SetContainer(BaseContainerViewModel target)
        {
            Owner = target;
            // The owner key becomes the only query parameter, so facets from an earlier container
            // are never queried after a switch.
            QueryParameters.Clear();
            QueryParameters.Add(((Entity)Owner.Model).Key);
            // Resetting the count and raising Reset makes the grid drop its rows, show the loader
            // and fetch pages again for the new owner.
            VirtualItemCount = AssumedVirtualItemCount;
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            // Subscriptions come before MonitorChanges so that notifications feed the refresh
            // timer from the start of monitoring.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<InstanceNotifications>(this);
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<InstanceFacetAssigned>(this);
            MonitorChanges();
        }

        /// <summary>
        /// Receives and handles all project facet notifications
        /// </summary>
        /// <param name="message">Message Object containing information regarding notification</param>
        public override void Notify(NotificationItemBase message)
        {
            //// check for the property change notifications
            EntityChangeItem notification = message as EntityChangeItem;
            if (notification != null && notification.Change != null)
            {
                PropertyChange propertyChange = notification.Change as PropertyChange;
                // Matching uses Contains, so any property name holding one of these words (for
                // example "ParentPath" through "Path") also triggers a refresh; all other property
                // changes are ignored.
                if (propertyChange != null && (//// check for change notifications with specified names
                    propertyChange.Name.Contains("Identifier") ||
                    propertyChange.Name.Contains("Template") ||
                    propertyChange.Name.Contains("AssignmentState") ||
                    propertyChange.Name.Contains("GenerationState") ||
                    propertyChange.Name.Contains("InternalOrder") ||
                    propertyChange.Name.Contains("Path") ||
                    propertyChange.Name.Contains("HasValidInstance")))
                {
                    //// update the items
                    RefreshTimer.Stop();
                    // Stopping before starting restarts the timer, so a burst of matching changes
                    // causes one refresh after the last of them rather than one refresh per
                    // notification.
                    RefreshTimer.Start();
                }
            }

            //// check for the project scoped notifications
            ProjectAssignedInstanceNotifications projectScopedNotifications = message as ProjectAssignedInstanceNotifications;
            // Only notifications for the project this collection was built for cause a refresh;
            // notifications about other projects are dropped.
            if (projectScopedNotifications != null && projectScopedNotifications.ProjectKey == ProjectKey)
            {
                //// update the items
                RefreshTimer.Stop();
                RefreshTimer.Start();
            }

            //// check for the instance facet assigned notifications
            var instanceFacetAssignedNotifications = message as InstanceFacetAssigned;
            // Same project check as above; this is why SetContainer subscribes to
            // InstanceFacetAssigned.
            if (instanceFacetAssignedNotifications != null && instanceFacetAssignedNotifications.ProjectKey == ProjectKey)
            {
                RefreshTimer.Stop();
                RefreshTimer.Start();
            }
        }

        /// <summary>
        /// Unsets the current container instance
        /// </summary>
        public void UnsetInstance()
        {
            // Monitoring stops before the items are cleared, so no refresh is started against an
            // owner that is being removed.
            UnmonitorChanges();
            Clear();
            Owner = null;
            // A count of 0 leaves the grid with no placeholder rows once no container is set.
            VirtualItemCount = 0;
        }

        /// <summary>
        /// Overridden method to call Unsetinstance(private) method, this will helps to unsubscribing some events
        /// </summary>
        /// <param name="disposing">Indicates whether to perform explicity disposing operations such as releasing all managed resources explicitly</param>
        protected override void Dispose(bool disposing)
        {
            // Disposal goes through UnsetInstance so that change monitoring always stops before
            // the base class is disposed.
            UnsetInstance();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets assigned/unassigned project facets of container
        /// </summary>
        protected override QueryPage<ProjectFacet> Query
        {
            get { return new GetProjectFacets { ContainerLevel = isProjectContainer ? ContainerLevel.Project : ContainerLevel.Container }; }
        }

        /// <summary>
        /// Gets the filter query.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>Query to fetch the filters.</returns>
        protected override QueryInfoWithParameters GetFilterQuery(string columnName)
        {
            // Owner.Model is read here, so SetContainer must have run first; after UnsetInstance
            // the Owner is null.
            return new GetProjectFacetFilters { ColumnName = columnName, ContainerLevel = isProjectContainer ? ContainerLevel.Project : ContainerLevel.Container, EntityKey = ((Entity)Owner.Model).Key };
        }

        /// <summary>
        /// Gets distinct filters for specified column.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>List of distinct filters.</returns>
        public override List<string> GetDistinctFilters(string columnName)
        {
            return GetDistinctFiltersUsingQuery(columnName);
        }

        /// <summary>
        /// Determines whether [is data required] [the specified column name].
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>true if the filter needs data fetching and conversion; false otherwise.</returns>
        public override bool NeedsDataConversion(string columnName)
        {
            // Only the two state columns have their filter values mapped to enum numbers by
            // GetColumnFilterValue.
            return (columnName == "AssignmentState" ||
                columnName == "GenerationState");
        }

        /// <summary>
        /// Gets custom filter object for the column.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="filter">Filter for the column.</param>
        /// <returns>Custom filter object.</returns>
        public override CacheColumnFilter GetColumnFilter(string columnName, IColumnFilterDescriptor filter)
        {
            var customFilter = new CacheColumnFilter { ColumnName = columnName };

            // Values are added only when the grid column is the InUse column and at least one of
            // its distinct filter items is active; otherwise the filter holds only the column
            // name.
            if (filter.DistinctFilter.FilterDescriptors.Any(itemFilter => itemFilter.IsActive) && filter.Column.UniqueName == InUseColumn)
            {
                foreach (var itemFilter in filter.DistinctFilter.FilterDescriptors)
                {
                    // The shown text of each filter item decides the comparison against 0: the
                    // Assigned text gives "not equal to 0", any other text gives "equal to 0".
                    // Every item is joined with Or.
                    customFilter.Filters.Add(itemFilter.Value.ToString() == ProjectTextResources.Assigned
                        ? new CacheFilterValue { Value = 0, Operator = FilterOperator.IsNotEqualTo, LogicalCondition = LogicalOperator.Or }
                        : new CacheFilterValue { Value = 0, Operator = FilterOperator.IsEqualTo, LogicalCondition = LogicalOperator.Or });
                }
            }

            return customFilter;
        }

        /// <summary>
        /// Gets the column filter value.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="descriptorValue">The descriptor value.</param>
        /// <returns>The Column filter value.</returns>
        public override string GetColumnFilterValue(string columnName, string descriptorValue)
        {
            switch (columnName)
            {
                case "AssignmentState":
                    AssignmentState assignmentState;
                    // An enum member name is parsed first; when it fails, the localized display
                    // text is matched instead.
                    if (Enum.TryParse(descriptorValue, out assignmentState))
                    {
                        // "D" gives the plain decimal number of the enum value, the form the query
                        // filter expects.
                        return ((int)assignmentState).ToString("D");
                    }

                    // The display texts map to the states of the same names.
                    if (descriptorValue == ProjectTextResources.Assigned)
                    {
                        return ((int)AssignmentState.Assigned).ToString("D");
                    }

                    if (descriptorValue == ProjectTextResources.Unassigned)
                    {
                        return ((int)AssignmentState.Unassigned).ToString("D");
                    }

                    if (descriptorValue == ProjectTextResources.Deleted)
                    {
                        return ((int)AssignmentState.Deleted).ToString("D");
                    }

                    if (descriptorValue == ProjectTextResources.OutOfDate)
                    {
                        return ((int)AssignmentState.OutOfDate).ToString("D");
                    }

                    break;
                case "GenerationState":
                    GenerationState generationState;
                    if (Enum.TryParse(descriptorValue, out generationState))
                    {
                        return ((int)generationState).ToString("D");
                    }

                    // The display texts map to the states of the same names.
                    if (descriptorValue == ProjectTextResources.Generated)
                    {
                        return ((int)GenerationState.Generated).ToString("D");
                    }

                    if (descriptorValue == ProjectTextResources.NonGenerated)
                    {
                        return ((int)GenerationState.NonGenerated).ToString("D");
                    }

                    if (descriptorValue == ProjectTextResources.Inconsistent)
                    {
                        return ((int)GenerationState.Inconsistent).ToString("D");
                    }

                    if (descriptorValue == ProjectTextResources.Moved)
                    {
                        return ((int)GenerationState.Moved).ToString("D");
                    }

                    if (descriptorValue == ProjectTextResources.Unlinked)
                    {
                        return ((int)GenerationState.Unlinked).ToString("D");
                    }

                    break;
            }

            // An unknown column, or a value that matches no name and no display text, gives an
            // empty string.
            return string.Empty;
        }

        /// <summary>
        /// Gets the filtered items.
        /// </summary>
        /// <param name="items">The items collection to filter.</param>
        /// <returns>Filtered items.</returns>
        public override IEnumerable GetFilteredItems(IEnumerable<IViewModel> items)
        {
            // Items are returned unchanged; filtering for this list happens in the queries.
            return items;
        }
    }
}
