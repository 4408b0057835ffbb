/*
 * Serves a Telerik virtual grid from server-side paged queries. When the view asks for a range,
 * LoadItems widens it and builds query parameters from the owner's key and the grid's sort and
 * filter descriptors. ExecuteQuery sends the query through the owner's domain object service, and
 * LoadQueriedItems turns the returned models into view models loaded at the query's start index.
 * The shared pendingQueries list tracks unanswered pages: overlapping requests are cancelled, and
 * a result is applied only while its query is still listed. The list is cleared on the next
 * parameter build after an owner change or refresh, and entity-change notifications restart a
 * timer that refreshes the view once no query is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.Collections.Extensions;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using FilterOperator = JaldeMex.ProcessExpert.Core.Queries.FilterOperator;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Subclasses supply the page query, the distinct-value query and the column filter conversion;
    /// this base class handles paging, filter translation, selection and refresh.
    /// </summary>
    public abstract class BaseVirtualQueryableCollection<TViewModel, TModel>
        : VirtualQueryableCollectionView<TViewModel>, IVirtualQueryableCollectionView, INotifiable
        where TViewModel : class
        where TModel : class, IEntity
    {
        #region Private Constants
        /// <summary>
        /// Used both as the back-fetch margin before the requested start and as the whole page size
        /// when a client-side filter is active.
        /// </summary>
        protected const int FuturisticFetchCount = 100;
        /// <summary>
        /// Added to the item count whenever the start index is moved back by FuturisticFetchCount.
        /// </summary>
        private const int LoadCount = 200;
        #endregion Private Constants
        #region Private Fields

        /// <summary>
        /// Queries sent but not yet answered or dropped; membership decides whether a returned
        /// result is loaded and whether Requesting stays true.
        /// </summary>
        private readonly List<QueryPage<TModel>> pendingQueries;
        private bool monitoring;
        private bool requesting;
        /// <summary>
        /// When set, the next BuildQueryParameters empties pendingQueries, so results of queries
        /// sent before the change find themselves unlisted and are discarded.
        /// </summary>
        private bool clearPendingQueries;
        private IViewModel owner;
        private int requestedIndex;
        /// <summary>
        /// Per-column cache of the distinct values last returned by GetDistinctFiltersUsingQuery;
        /// the inverted filter for large value selections reads from it by column name.
        /// </summary>
        private Dictionary<string, List<string>> distinctLists;
        #endregion Private Fields

        /// <summary>
        /// Column unique names whose filters are applied to loaded view models instead of being
        /// sent to the server as column filters.
        /// </summary>
        protected List<string> clientSideFilterList;

        #region Abstract Members
        /// <summary>
        /// LoadItems and LoadPageContainingItem overwrite StartIndex, ItemCount, ItemKey,
        /// GetIndexOfItem and QueryParameters on the object this returns before sending it.
        /// </summary>
        protected abstract QueryPage<TModel> Query { get; }

        /// <summary>
        /// Query whose result is cast to a list of strings by GetDistinctFiltersUsingQuery.
        /// </summary>
        protected abstract QueryInfoWithParameters GetFilterQuery(string columnName);

        public abstract List<string> GetDistinctFilters(string columnName);

        public abstract CacheColumnFilter GetColumnFilter(string columnName, IColumnFilterDescriptor filter);

        /// <summary>
        /// Converts a filter value shown in the grid into the value sent to the server; called only
        /// for columns where NeedsDataConversion returns true.
        /// </summary>
        public abstract string GetColumnFilterValue(string columnName, string descriptorValue);
        #endregion Abstract Members

        #region Public Properties
        /// <summary>
        /// When true, every page loaded from a result or a fault has its selectable view models
        /// marked selected.
        /// </summary>
        public bool SelectAllMode { get; set; }

        /// <summary>
        /// While this or FilterChanged is true, LoadItems ignores load requests from the view.
        /// </summary>
        public bool SortChanged { get; set; }

        public bool FilterChanged { get; set; }

        protected System.Timers.Timer RefreshTimer { get; private set; }

        /// <summary>
        /// Item count restored by RefreshCurrentView when VirtualItemCount has dropped to zero.
        /// </summary>
        public int AssumedVirtualItemCount { get; set; }

        /// <summary>
        /// Stopping then starting the timer restarts its countdown, so a burst of change
        /// notifications leads to one refresh after the interval elapses from the last one.
        /// </summary>
        public virtual void Notify(NotificationItemBase message)
        {
            if (message is EntityChangeItem || message is LongEditionChangeSummary)
            {
                RefreshTimer.Stop();
                RefreshTimer.Start();
            }
        }

        public RecyclingMode RecyclingBehavior { get; set; }

        public PageLoadMode PagingMode { get; set; }

        /// <summary>
        /// Gets a value that indicates whether this VirtualQueryableCollection is executing a query.
        /// </summary>
        public bool Requesting
        {
            get
            {
                return this.requesting;
            }

            private set
            {
                if (this.requesting != value)
                {
                    this.requesting = value;
                    this.OnPropertyChanged("Requesting");
                }
            }
        }

        protected List<object> QueryParameters { get; private set; }

        #endregion Public Properties

        #region Protected Properties

        /// <summary>
        /// Gets or sets the owner for the current QueryableCollection
        /// </summary>
        protected IViewModel Owner
        {
            get
            {
                return this.owner;
            }

            set
            {
                if (this.owner != value)
                {
                    this.owner = value;
                    // Only a real change of owner marks pending queries for clearing; assigning
                    // the same owner leaves in-flight pages valid.
                    this.clearPendingQueries = true;
                }
            }
        }
        #endregion Protected properties

        #region Public methods

        /// <summary>
        /// Subscribes to receive CA notification when an entity is modified.
        /// </summary>
        protected void MonitorChanges()
        {
            // The monitoring flag prevents subscribing twice to the same notification types.
            if (!this.monitoring)
            {
                this.monitoring = true;
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<EntityChangeItem>(this);
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<LongEditionChangeSummary>(this);
            }
        }

        /// <summary>
        /// Unsubscribes from notification to receive CA notification when an entity is modified.
        /// </summary>
        protected void UnmonitorChanges()
        {
            if (this.monitoring)
            {
                this.monitoring = false;
                // One unsubscribe call removes this instance for both notification types
                // subscribed in MonitorChanges.
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
            }
        }
        #endregion Public methods

        #region Protected Methods
        /// <summary>
        /// Handles the view's request for a range. It sends a wider range that starts up to
        /// FuturisticFetchCount items earlier, so rows just above the requested start are already
        /// loaded.
        /// </summary>
        private void LoadItems(object sender, VirtualQueryableCollectionViewItemsLoadingEventArgs args)
        {
            // Any change to sort or filter suppresses the load entirely, and the view's request
            // goes unanswered.
            if (!SortChanged && !FilterChanged)
            {
            this.Requesting = true;
            // fetch some more data so that when the user scrolls up, have some more data to present to him and handle it in the load method 
                var startIndex = args.StartIndex;
            // With a client-side filter the page size is fixed at 100 regardless of how many rows
            // the view asked for.
            var itemCount = IsClientSideFilterRequired() ? FuturisticFetchCount : args.ItemCount;
            // Example without client-side filter, StartIndex 350 and ItemCount 50: 350 - 100 = 250
            // > 0, so the query fetches 250 items from index 250. With StartIndex 100 the
            // difference is 0, so the else branch applies.
            if (startIndex - FuturisticFetchCount > 0)
            {
                startIndex -= FuturisticFetchCount;
                    itemCount += LoadCount;
                }
            else
            {
                startIndex = 0;
                    // Example: StartIndex 80 and ItemCount 50 give a query from 0 for 130 items,
                    // covering everything up to the requested range's end.
                    itemCount = args.StartIndex + itemCount;
            }
            var query = this.Query;
            query.StartIndex = startIndex;
            query.ItemCount = itemCount;
            query.QueryParameters = this.BuildQueryParameters();
            // Marks this as a page fetch, unlike the navigation query built by
            // LoadPageContainingItem.
            query.GetIndexOfItem = false;

                // Added before ExecuteQuery so IgnorePage can compare it with the other pending
                // pages and so LoadQueriedItems accepts its result.
                this.pendingQueries.Add(query);

                this.ExecuteQuery(args, query);
        }
        }

        /// <summary>
        /// Fetches the distinct values of a column synchronously, filtered by every other column's
        /// filter but not by the column's own. The list is cached in distinctLists and returned,
        /// and it comes back empty when the service gives no result.
        /// </summary>
        public List<string> GetDistinctFiltersUsingQuery(string columnName)
        {
            var distinctFilters = new List<string>();
            var query = this.GetFilterQuery(columnName);
            // Without any grid filter the query keeps the parameters GetFilterQuery gave it.
            if (this.FilterDescriptors.Count > 0)
            {
                query.QueryParameters = new QueryParameters
                {
                    ColumnFilters = new List<CacheColumnFilter>(),
                    NonPersistColumnFilters = new List<NonPersistentColumnFilter>()
                };
                // Passing the column name excludes that column's own column filter, so its full
                // value list stays visible while other columns still narrow it.
                this.BuildFilterCriteria(query.QueryParameters, columnName);
            }

            // Blocks on Result until the service answers, and requires Owner to be set.
            var result = (ResultObjectList<string>)this.Owner.Frame.DomainObjectService.ExecuteQuery(query).Result;
            if (result != null)
            {
                distinctFilters = result.Result.ToList();
                // Later calls for the same column replace the cached list, so the inverted filter
                // always uses the most recent distinct values.
                if (this.distinctLists.ContainsKey(columnName))
                {
                    this.distinctLists[columnName] = distinctFilters;
                }
                else
                {
                    this.distinctLists.Add(columnName, distinctFilters);
                }
            }

            return distinctFilters;
        }

        public int RequestedIndex
        {
            get
            {
                return this.requestedIndex;
            }

            set
            {
                this.requestedIndex = value;
                // Raises the change notification even when the value is unchanged, unlike
                // Requesting.
                this.OnPropertyChanged("RequestedIndex");
            }
        }

        /// <summary>
        /// If the line navigated into has not been loaded yet, fetches the page and loads it
        /// </summary>
        /// <param name="model">The item the collection should contain</param>
        public void LoadPageContainingItem(TModel model)
        {
            // Asks the server for the position of the given entity under the current sort and
            // filter, so the view can jump to it.
            var query = this.Query;
            query.GetIndexOfItem = true;
            // Models that are not Entity instances have no key to search by, and nothing is sent.
            var entity = model as Entity;
            if (entity != null)
            {
                query.ItemKey = entity.Key; 
                query.QueryParameters = this.BuildQueryParameters();

                var invocation = this.Owner.Frame.DomainObjectService.ExecuteQuery(query);
                this.HandleNavigationResult(invocation);
            }
        }

        private void HandleNavigationResult(QueryInvocation invocation)
        {
            // The lambda argument is a Result, so it resolves to the Result overload below, not to
            // this method again.
            invocation.ProceedWith(result => this.HandleNavigationResult(result));
        }

        /// <summary>
        /// Re-raises RequestedIndex so bindings reapply the current index after a page has been
        /// loaded.
        /// </summary>
        public void SetFacetSelection()
        {
            OnPropertyChanged("RequestedIndex");
        }
        /// <summary>
        /// Sends the query unless IgnorePage finds an overlapping pending page; success goes to
        /// LoadQueriedItems and a fault loads an empty page at the query's start.
        /// </summary>
        private void ExecuteQuery(VirtualQueryableCollectionViewItemsLoadingEventArgs args, QueryPage<TModel> query)
        {
            var ignorePage = false;
            // Requesting has already been set by LoadItems, so this check passes on that path.
            if (this.Requesting)
            {
                ignorePage = this.IgnorePage(args, query, ignorePage);
            }

            if (!ignorePage)
            {
            var invocation = this.Owner.Frame.DomainObjectService.ExecuteQuery(query);
            invocation.ProceedWith(result => this.LoadQueriedItems(query, result));

            // On a fault the item count drops to zero and an empty page is loaded, so the view
            // stops showing placeholders for the failed range.
            invocation.HandleFaults(result =>
                {
                    this.pendingQueries.Remove(query);
                    if (!this.pendingQueries.Any())
                    {
                        this.Requesting = false;
                    }

                    this.VirtualItemCount = 0;
                    var dummyModels = new List<TModel>();
                    var viewModels = this.CreateViewModels(dummyModels);
                    var vms = viewModels as TViewModel[] ?? viewModels.Cast<TViewModel>().ToArray();

                    // Loads an empty array at the query's start index.
                    this.Load(query.StartIndex, vms);
                    if (this.SelectAllMode)
                    {
                        this.SetSelection(vms.OfType<ISelectableItem>(), true);
                    }
                });
            }
        }


        /// <summary>
        /// Applies a page result only if its query is still pending; results for queries removed by
        /// a refresh, owner change or IgnorePage are dropped.
        /// </summary>
        private void LoadQueriedItems(QueryPage<TModel> query, Result result)
        {
            if (this.pendingQueries.Contains(query) && this.pendingQueries.Remove(query))
            {
                if (!this.pendingQueries.Any())
                {
                    this.Requesting = false;
                }

                var queryResult = (QueryPageResult<TModel>) result;

                // The server's total count is taken first and then replaced by the filtered count
                // when a client-side filter is active.
                this.VirtualItemCount = queryResult.TotalCount;

                var resultModels = queryResult.Result;

                if (resultModels != null)
                {
                    // CreateViewModels returns a lazy sequence; the ToArray below creates the view
                    // models once, and the filtered branch goes through GetFilteredItems first.
                    var models = this.CreateViewModels(resultModels.ToList());
                    if (this.IsClientSideFilterRequired())
                    {
                        models = this.GetFilteredItems(models.OfType<IViewModel>());
                        // The count becomes the number of items surviving the client-side filter
                        // in this page, not a total across the server's data.
                        this.VirtualItemCount = models.Count();
                    }

                    // Materialises the sequence so Load and SetSelection act on the same view
                    // model instances.
                    var vms = models as TViewModel[] ?? models.Cast<TViewModel>().ToArray();
                    
                        this.Load(query.StartIndex, vms);
                    if (this.SelectAllMode)
                        {
                            this.SetSelection(vms.OfType<ISelectableItem>(), true);
                        }

                    }

                // Defer this to the UI thread so that the VirtualQueryableCollectionView has a clean state to work with: That's very important
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                {
                    this.SetFacetSelection();
                }));
            }

            }

        /// <summary>
        /// If there is a pending query that overlaps with the next potential query, dont execute it
        /// </summary>
        /// <param name="args">The Arguments sent by Telerik</param>
        /// <param name="query">Query we are potentially not executing</param>
        /// <param name="returnFlag">Indicates if we should cancel the query</param>
        /// <returns></returns>
        private bool IgnorePage(VirtualQueryableCollectionViewItemsLoadingEventArgs args, QueryPage<TModel> query, bool returnFlag)
        {
            // A new page overlaps if it starts at most 50 items before a pending page or anywhere
            // inside it. Example: a pending page from 250 for 250 items covers 250 to 499, so a
            // new start of 210 is cancelled and 190 is sent.
            if (this.pendingQueries.Any
                (pendingQuery => pendingQuery != query &&
                query.StartIndex >= pendingQuery.StartIndex - 50 &&
                query.StartIndex < pendingQuery.StartIndex + pendingQuery.ItemCount))
            {
            // The cancelled query was already added to pendingQueries by LoadItems, so it is
            // removed here to keep Requesting accurate.
            if (this.pendingQueries.Contains(query) && this.pendingQueries.Remove(query))
            {
                if (!this.pendingQueries.Any())
                {
                    this.Requesting = false;
                }
            }

                // Cancelling the args tells the view this request will not be answered; the
                // overlapping pending page is expected to supply those rows.
                args.Cancel = true;
                returnFlag = true;
            }
            // Returns true when an overlap is found, otherwise the value passed in.
            return returnFlag;
        }

        /// <summary>
        /// Builds one view model per model through the owner's view model factory, passing the
        /// owner as extra construction state.
        /// </summary>
        protected virtual IEnumerable CreateViewModels(List<TModel> dataModels)
        {
            ViewModelExtraConstructionStateInfo info;

            IEnumerable result = new List<TViewModel>();

            // Without an owner the result is an empty list, so a page loads with no rows.
            if (this.Owner != null)
            {
                info = new ViewModelExtraConstructionStateInfo { Owner = this.Owner };

                // Select is deferred: view models are created each time the sequence is
                // enumerated, not here.
                result =
                    dataModels.Select(
                        model => this.Owner.Frame.ViewModelFactory.CreateViewModel<TViewModel, TModel>(
                                model,
                                this.Owner.Frame,
                                null,
                                info));
            }

            return result;
        }

        #endregion Protected Methods

        #region Private methods

        #region Query Parameter Methods
        /// <summary>
        /// Builds the parameters for a page query: the owner model's key, then the sort, then the
        /// server-side column filters.
        /// </summary>
        private QueryParameters BuildQueryParameters()
        {
            // Clearing here, before LoadItems adds the new query, drops older pages while keeping
            // the one about to be sent.
            if (this.clearPendingQueries)
            {
                this.pendingQueries.Clear();
                this.clearPendingQueries = false;

            }

            // The owner's model is cast to Entity, so the owner must be set and its model must be
            // an Entity.
            var queryBuilder = new QueryParameters
            {
                Parameters = new List<object>() { ((Entity)this.Owner.Model).Key },
                ColumnFilters = new List<CacheColumnFilter>(),
                NonPersistColumnFilters = new List<NonPersistentColumnFilter>(),
                SortDescriptors = new Dictionary<string, ListSortDirection>()
            };

            this.BuildSortCriteria(queryBuilder);
            this.BuildFilterCriteria(queryBuilder);

            return queryBuilder;
        }

        /// <summary>
        /// Refreshes only when no query is running; otherwise the timer is not stopped and the
        /// refresh is left for a later tick.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (!this.Requesting)
            {
                this.RefreshTimer.Stop();
                // Marshals the refresh onto the application's dispatcher and waits for it to
                // finish.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(this.RefreshCurrentView));
            }
        }

        /// <summary>
        /// Copies the grid's sort descriptors into a name-to-direction map, using the column unique
        /// name for column descriptors and the member name for the others.
        /// </summary>
        private void BuildSortCriteria(QueryParameters parameters)
        {
            if (this.SortDescriptors != null && this.SortDescriptors.Count > 0)
            {
                // Replaces the empty map created by BuildQueryParameters; without sort descriptors
                // that empty map is kept.
                parameters.SortDescriptors = new Dictionary<string, ListSortDirection>();
                for (var count = 0; count < this.SortDescriptors.Count; count++)
                {
                    var columnSortDescriptor = this.SortDescriptors[count] as ColumnSortDescriptor;
                    // Any descriptor that is not a ColumnSortDescriptor is cast to SortDescriptor.
                    var name = columnSortDescriptor != null
                        ? columnSortDescriptor.Column.UniqueName
                        : ((SortDescriptor)this.SortDescriptors[count]).Member;
                    var direction = columnSortDescriptor != null
                        ? columnSortDescriptor.SortDirection
                        : ((SortDescriptor)this.SortDescriptors[count]).SortDirection;
                    var id = name;
                    // When two descriptors share a name, the later direction overwrites the
                    // earlier one.
                    if (parameters.SortDescriptors.ContainsKey(id))
                    {
                        parameters.SortDescriptors[id] = direction;
                    }
                    else
                    {
                        parameters.SortDescriptors.Add(id, direction);
                    }
                
            }

        }

        }

        /// <summary>
        /// True when any active filter is on a column listed in clientSideFilterList; this decides
        /// the page size in LoadItems and the post-filtering in LoadQueriedItems.
        /// </summary>
        private bool IsClientSideFilterRequired()
        {
            return this.FilterDescriptors.Any(item => this.clientSideFilterList.Contains(((IColumnFilterDescriptor)item).Column.UniqueName));
        }

        /// <summary>
        /// Adds one CacheColumnFilter per grid filter, except those on skippedColumn or on
        /// client-side columns, and then adds the non-persistent filters.
        /// </summary>
        private void BuildFilterCriteria(QueryParameters queryBuilder, string skippedColumn = "")
        {
            foreach (var filterDescriptor in this.FilterDescriptors.Where(item =>
            !((IColumnFilterDescriptor)item).Column.UniqueName.Equals(skippedColumn) &&
            !this.clientSideFilterList.Contains(((IColumnFilterDescriptor)item).Column.UniqueName)))
            {

                IColumnFilterDescriptor filter;
                string columnName;
                CacheColumnFilter columnFilter;
                bool isFilter2Active;
                this.CreateCacheColumnFilter(filterDescriptor, out filter, out columnName, out columnFilter, out isFilter2Active);
                // Filter2 is appended after Filter1 with the grid's And/Or composition, while
                // Filter1 is always added with And.
                if (isFilter2Active)
                {
                    // Values are converted through GetColumnFilterValue only for columns a
                    // subclass marks as needing conversion.
                    var filter2Value = this.NeedsDataConversion(columnName)
                            ? this.GetColumnFilterValue(columnName, filter.FieldFilter.Filter2.Value.ToString())
                            : filter.FieldFilter.Filter2.Value.ToString();


                    columnFilter.Filters.Add(
                        new CacheFilterValue
                        {
                            Value = filter2Value,
                            Operator = GetOperator(filter.FieldFilter.Filter2.Operator),
                            LogicalCondition = filter.FieldFilter.LogicalOperator == FilterCompositionLogicalOperator.And
                                                   ? LogicalOperator.And
                                                   : LogicalOperator.Or
                        });
                }

                queryBuilder.ColumnFilters.Add(columnFilter);
            }

            // Runs after the column filters and covers every grid filter, including skipped and
            // client-side columns.
            this.FillNonPersistColumn(queryBuilder);
        }

        /// <summary>
        /// Adds one NonPersistentColumnFilter per grid filter; its list stays empty unless the
        /// filter has an active distinct value.
        /// </summary>
        private void FillNonPersistColumn(QueryParameters queryBuilder)
        {
            if (this.FilterDescriptors.Count > 0)
            {
                foreach (var item in this.FilterDescriptors)
                {
                    var filter = (IColumnFilterDescriptor) item;
                    var columnName = filter.Column.UniqueName;
                    var nonPersistColumnFilter = new NonPersistentColumnFilter
                    {
                        ColumnName = columnName,
                        Filters = new List<CacheFilterValue>()
                    };

                    bool isFilter1Active = filter.FieldFilter.Filter1.IsActive &&
                                           filter.FieldFilter.Filter1.Value != null;
                    bool isFilter2Active = filter.FieldFilter.Filter2.IsActive &&
                                           filter.FieldFilter.Filter2.Value != null;

                    // Only the distinct-value selection is translated here; Filter1 and Filter2 go
                    // only into the column filters.
                    if (filter.DistinctFilter.FilterDescriptors.Any(
                        descriptor => descriptor.IsActive))
                    {
                        this.CreateNonPersistColumnFiltersForDescriptors(filter,nonPersistColumnFilter);
                    }

                    queryBuilder.NonPersistColumnFilters.Add(nonPersistColumnFilter);
                }
            }
        }

        /// <summary>
        /// Creates the column filter for one descriptor, holding its distinct-value selection and
        /// then Filter1, and hands Filter2's state back to the caller through the out parameters.
        /// </summary>
        private void CreateCacheColumnFilter(IFilterDescriptor filterDescriptor, out IColumnFilterDescriptor filter, out string columnName, out CacheColumnFilter columnFilter,  out bool isFilter2Active)
        {
            filter = (IColumnFilterDescriptor)filterDescriptor;
            columnName = filter.Column.UniqueName;
            columnFilter = new CacheColumnFilter
            {
                ColumnName = columnName,
                Filters = new List<CacheFilterValue>()
            };

            // A filter counts as active only when it is flagged active and has a non-null value.
            bool isFilter1Active = filter.FieldFilter.Filter1.IsActive && filter.FieldFilter.Filter1.Value != null;
            isFilter2Active = filter.FieldFilter.Filter2.IsActive && filter.FieldFilter.Filter2.Value != null;

            if (filter.DistinctFilter.FilterDescriptors.Any(
                descriptor => descriptor.IsActive))
            {
                this.CreateColumnFiltersForDescriptors(filter,columnFilter);
            }

            // Filter1 follows the distinct-value filter in the list, so that filter comes first
            // when both are present.
            if (isFilter1Active)
            {
                var filter1Value = this.NeedsDataConversion(columnName)
                        ? this.GetColumnFilterValue(columnName, filter.FieldFilter.Filter1.Value.ToString())
                        : filter.FieldFilter.Filter1.Value.ToString();

                columnFilter.Filters.Add(
                    new CacheFilterValue
                    {
                        Value = filter1Value,
                        Operator = GetOperator(filter.FieldFilter.Filter1.Operator),
                        LogicalCondition = LogicalOperator.And
                    });
            }
        }

        /// <summary>
        /// Same distinct-value translation as CreateColumnFiltersForDescriptors, but with values
        /// sent unconverted.
        /// </summary>
        private void CreateNonPersistColumnFiltersForDescriptors(IColumnFilterDescriptor filter, NonPersistentColumnFilter nonPersistColumnFilter)
        {
            var descriptors = new List<string>();
            var filterOperator = FilterOperator.IsContainedIn;
                // The count covers every distinct descriptor, active or not.
                if (filter.DistinctFilter.FilterDescriptors.Count() > 500)
            {
                filterOperator = FilterOperator.IsNotContainedIn;
                // Requires distinctLists to hold this column, filled by an earlier
                // GetDistinctFiltersUsingQuery call.
                descriptors.AddRange(this.distinctLists[filter.Column.UniqueName]);
                // Keeps the cached values that match no descriptor's value. Example: 800 cached
                // values and 600 descriptors leave 200, which are sent as IsNotContainedIn.
                descriptors.RemoveAll(
                    item => filter.DistinctFilter.FilterDescriptors.Any(
                        d => (d.Value).ToString().Equals(item)));
            }
            else {
                // Up to 500 descriptors: the active values are sent as an IsContainedIn list.
                descriptors =
                    filter.DistinctFilter.FilterDescriptors.Where(
                        descriptor => descriptor.IsActive).Select(item =>item.Value.ToString()).ToList();


            }

            var values = new List<object>();
            foreach (var descriptor in descriptors)
            {
                values.Add(descriptor);
            }

            // An empty value list adds no filter.
            if(values.Any())
                {
                    nonPersistColumnFilter.Filters.Add(
                        new CacheFilterValue
                        {
                        Values = values,
                        Operator = filterOperator,
                        LogicalCondition = LogicalOperator.Or
                        });
                }
            }

        /// <summary>
        /// Translates a column's distinct-value selection into one list filter. Above 500
        /// descriptors it sends the unmatched cached values with IsNotContainedIn; otherwise it
        /// sends the active values with IsContainedIn.
        /// </summary>
        private void CreateColumnFiltersForDescriptors(IColumnFilterDescriptor filter, CacheColumnFilter columnFilter)
        {
            var descriptors = new List<string>();
            var filterOperator = FilterOperator.IsContainedIn;
                if (filter.DistinctFilter.FilterDescriptors.Count() > 500)
                    {
                filterOperator = FilterOperator.IsNotContainedIn;
                descriptors.AddRange(this.distinctLists[filter.Column.UniqueName]);
                descriptors.RemoveAll(
                    item => filter.DistinctFilter.FilterDescriptors.Any(
                        d => (d.Value).ToString().Equals(item)));
                    }
            else {
                descriptors =
                    filter.DistinctFilter.FilterDescriptors.Where(
                        descriptor => descriptor.IsActive).Select(item =>item.Value.ToString()).ToList();


            }

            var values = new List<object>();
            foreach (var descriptor in descriptors)
            {
                var value = descriptor;
                // Each value is converted separately when the column needs data conversion.
                if (this.NeedsDataConversion(filter.Column.UniqueName))
                {
                    value = this.GetColumnFilterValue(filter.Column.UniqueName, value);
                }
                values.Add(value);
            }

            // When no values remain, the column filter keeps only whatever Filter1 and Filter2
            // add.
            if(values.Any())
                {
                    columnFilter.Filters.Add(
                        new CacheFilterValue
                        {
                            Values = values,
                            Operator = filterOperator,
                            LogicalCondition = LogicalOperator.Or
                        });
                }
        }

        /// <summary>
        /// Operators without a mapping fall back to IsEqualTo.
        /// </summary>
        private static FilterOperator GetOperator(Telerik.Windows.Data.FilterOperator filterOperator)
        {
            // FilterOperator here is the Core.Queries type through the using alias, so each case
            // maps a grid operator to the same-named query operator.
            FilterOperator op = FilterOperator.IsEqualTo;

            switch (filterOperator)
            {
                case Telerik.Windows.Data.FilterOperator.Contains:
                    op = FilterOperator.Contains;
                    break;
                case Telerik.Windows.Data.FilterOperator.DoesNotContain:
                    op = FilterOperator.DoesNotContain;
                    break;
                case Telerik.Windows.Data.FilterOperator.EndsWith:
                    op = FilterOperator.EndsWith;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsContainedIn:
                    op = FilterOperator.IsContainedIn;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsEmpty:
                    op = FilterOperator.IsEmpty;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsEqualTo:
                    op = FilterOperator.IsEqualTo;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsGreaterThan:
                    op = FilterOperator.IsGreaterThan;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsGreaterThanOrEqualTo:
                    op = FilterOperator.IsGreaterThanOrEqualTo;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsLessThan:
                    op = FilterOperator.IsLessThan;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsLessThanOrEqualTo:
                    op = FilterOperator.IsLessThanOrEqualTo;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsNotContainedIn:
                    op = FilterOperator.IsNotContainedIn;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsNotEmpty:
                    op = FilterOperator.IsNotEmpty;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsNotEqualTo:
                    op = FilterOperator.IsNotEqualTo;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsNotNull:
                    op = FilterOperator.IsNotNull;
                    break;
                case Telerik.Windows.Data.FilterOperator.IsNull:
                    op = FilterOperator.IsNull;
                    break;
                case Telerik.Windows.Data.FilterOperator.StartsWith:
                    op = FilterOperator.StartsWith;
                    break;
                default:
                    op = FilterOperator.IsEqualTo;
                    break;
            }
            return op;
        }
        #endregion Query Paramter Methods

        

        #region refresh methods
        /// <summary>
        /// Reloads the view from the server and discards results of queries already in flight.
        /// </summary>
        public void RefreshCurrentView()
        {
            // After a fault or an empty filtered page the count can be zero, so it is restored to
            // AssumedVirtualItemCount to give the view rows to request again.
            if (this.VirtualItemCount == 0)
            {
                this.VirtualItemCount = this.AssumedVirtualItemCount;
            }

            // The flag takes effect in the next BuildQueryParameters, which the reload's LoadItems
            // call triggers.
            this.clearPendingQueries = true;
            base.Refresh();
        }

        /// <summary>
        /// Filters and sorts are read from the descriptors whenever parameters are built, so a full
        /// refresh applies both changes.
        /// </summary>
        public void RefreshFilters()
        {
            this.RefreshCurrentView();
        }

        public void RefreshSortDescriptors()
        {
            this.RefreshCurrentView();
        }
        #endregion refresh methods

        /// <summary>
        /// Default: no column needs conversion, so filter values are sent as their string form.
        /// </summary>
        public virtual bool NeedsDataConversion(string columnName)
        {
            return false;
        }

        /// <summary>
        /// Default: no client-side filtering, so items pass through unchanged.
        /// </summary>
        public virtual IEnumerable GetFilteredItems(IEnumerable<IViewModel> items)
        {
            return items;
        }

        /// <summary>
        /// Only items already in SourceCollection that implement ISelectableItem are affected;
        /// pages loaded later are selected only through SelectAllMode.
        /// </summary>
        public void SelectLoadedItems()
        {
            var selectableItems = this.SourceCollection.OfType<ISelectableItem>();
            this.SetSelection(selectableItems, true);
        }

        public void UnselectLoadedItems()
        {
            var selectableItems = this.SourceCollection.OfType<ISelectableItem>();
            this.SetSelection(selectableItems, false);
        }

        /// <summary>
        /// Sets the flag on each item in turn; a lazy sequence is enumerated here.
        /// </summary>
        private void SetSelection(IEnumerable<ISelectableItem> items, bool isselected)
        {

            foreach (var item in items)
            {
                item.IsSelected = isselected;
            }
        }
        #endregion Private methods

        #region Private Methods

        #region Branching off LoadItems

        /// <summary>
        /// Applies the server's answer to a navigation query: the item's index and the total count
        /// when found.
        /// </summary>
        private void HandleNavigationResult(Result result)
        {
            var queryResult = (GetQueryIndexResult)result;

            // An index of -1 means the item is not in the filtered result.
            if (queryResult.ItemIndex != -1)
            {
                this.VirtualItemCount = queryResult.TotalCount;
                this.RequestedIndex = queryResult.ItemIndex;
            }
            else
            {
                // When the item is not found, the total count is left unchanged and the view is
                // sent to the first row.
                this.RequestedIndex = 0;
            }
        }
        #endregion Branching off LoadItems
        #endregion Private Methods
    }
}
