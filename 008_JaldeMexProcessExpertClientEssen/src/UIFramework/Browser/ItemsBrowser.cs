/*
 * Loads a tree of lazy item view models, keeps a flat list of its leaf items, and shows them
 * either as a tree or as a filtered and sorted grid, with search text, search history and column
 * filters. LoadItem creates the root, wires the default filters and starts VirtualItemsProvider.
 * Each provider CollectionUpdated event is marshalled to the UI dispatcher and, under
 * LockedUpdate, routed through UpdateInstances into AllInstances and FilteredItems. LoadComplete
 * then resumes grid notifications, sorts and sets Loaded, which switches later additions from
 * plain appends to sorted inserts. Search and filter changes go to the grid's filtering strategy
 * or to TreeRoot's, depending on BrowserItemsMode, while the provider is paused.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser.VirtualCollection;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationUtils.Binding.ObjectBinder;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.ExceptionHandling;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.Utilities.Filtering;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.PropertyNotificationCommon;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.FoundationUtils;
using Telerik.Windows.Data;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser
{
    public abstract class ItemsBrowser<TParentModel> : InteractiveViewModelBase, IGridController,
        IItemsController, ICustomFilteringHandler, IMainController, IBusyIndicator, INotifiable where TParentModel : class
    {
        /// <summary>
        /// Lock object exposed through LockedUpdate; provider updates, AddItem and RemoveItem all
        /// take it before touching FilteredItems.
        /// </summary>
        private readonly object lockedUpdate = new object();
        /// <summary>
        /// Before Loaded, ApplyFiltersAndSort adds up the items it appends and resumes
        /// FilteredItems notifications once the total passes this value. For example, batches of 50
        /// and 50 give 50, which is not above 90, and then 100, which resets the count to 0 and
        /// resumes.
        /// </summary>
        private const int NotificationThreshhold = 90;
        private const string SearchIdentifier = "SearchIdentifier";
        /// <summary>
        /// Running count of items appended since the last threshold resume; it is used only while
        /// Loaded is false.
        /// </summary>
        private int notificationCount;
        private object bringToView;
        private CollectionViewSource gridCollectionView;
        private CollectionViewSource treeCollectionView;
        /// <summary>
        /// Tree source used when ShowRoot is true, in which case it holds only TreeRoot. Otherwise
        /// the tree view binds to the root's ChildrenView.
        /// </summary>
        private readonly SuspendableObservableCollection<ILazyItemViewModel> folders =
            new SuspendableObservableCollection<ILazyItemViewModel>();
        /// <summary>
        /// Set by OnFilterAdded and OnFilterRemoved, and cleared by OnBrowserModeSwitched after it
        /// has decided whether the other mode needs refreshing.
        /// </summary>
        private bool filtersModified;
        private string currentSearchText;
        /// <summary>
        /// Orders the sorted inserts into FilteredItems made after loading and by AddItem and
        /// RefreshSortAndFilters.
        /// </summary>
        private readonly VirtualCollectionComparer comparer;
        /// <summary>
        /// Set on every CurrentSearchText assignment; OnBrowserModeSwitched clears it once both
        /// modes hold the same text.
        /// </summary>
        private bool searchTextChanged;
        /// <summary>
        /// Last search text entered in each mode; OnBrowserModeSwitched compares the two to decide
        /// whether the search must be reapplied.
        /// </summary>
        private string searchTextInTreeView;
        private string searchTextInGridView;

        private object bringSelectedItemToView;
        private object expandNode;

        /// <summary>
        /// One FilterData reused for every search; RefreshSearchFilter clears its Values and adds
        /// at most the current text each time.
        /// </summary>
        private readonly FilterData searchFilterData = new FilterData
        {
            Name = SearchIdentifier
        };

        /// <summary>
        /// Starts in the busy state with FilteredItems suspended, so items streamed in by the
        /// provider do not raise a grid notification per item. The title shows a loading suffix,
        /// and its prefix depends on the frame's InternalName.
        /// </summary>
        protected ItemsBrowser(IViewFrame frame, Func<TParentModel, ILazyParentViewModel> rootViewModelCreator)
            : base(frame)
        {
            // Cleared by LoadComplete or by a provider update, but only when no search text is
            // pending; RefreshSearchFilter clears it otherwise.
            IsBusy = true;
            BusyText = TextResources.ActionLoadingWithEllipsis;
            if (frame.InternalName == "LinkEditor")
            {
                Title = string.Format(CultureInfo.InvariantCulture, "{0}({1})", TextResources.SWBrowser, TextResources.ActionLoadingWithEllipsis);
            }
            else
            {
                Title = string.Format(CultureInfo.InvariantCulture, "{0}({1})", TextResources.TemplateBrowser, TextResources.ActionLoadingWithEllipsis);
            }

            comparer = new VirtualCollectionComparer(this);
            RootCreator = rootViewModelCreator;
            VirtualItemsProvider = new VirtualItemsProvider();
            // Both handlers are removed again in CleanUpmanagedResources before the provider is
            // disposed.
            VirtualItemsProvider.CollectionUpdated += ItemsCollectionUpdated;
            VirtualItemsProvider.LoadComplete += LoadComplete;
            AllowOnlyDrag = true;
            AllInstances = new List<ILazyItemViewModel>();
            FilteredItems = new SuspendableObservableCollection<ILazyItemViewModel>();
            // SortGrid and SortFilteredItems replace FilteredItems with a new collection and build
            // a new CollectionViewSource over it, so this view is not permanent.
            GridCollectionView = new CollectionViewSource { Source = FilteredItems };
            TreeCollectionView = new CollectionViewSource { Source = folders };
            SortDescriptions = new SuspendableObservableCollection<SortDescription>();
            Filters = new System.Collections.ObjectModel.ObservableCollection<ColumnFilterDataItem>();
            // Any change to SortDescriptions re-sorts the grid immediately through SortGrid.
            SortDescriptions.CollectionChanged += OnSortDescriptionsChanged;
            // Stays suspended until the notification threshold is passed or LoadComplete resumes
            // it; UpdateInstances suspends it again after each batch while loading.
            FilteredItems.SuspendNotification();
            // Property name of IsExpanded on ILazyParentViewModel, exposed so the view can bind
            // node expansion by name.
            IsExpandedPath = PropertyNameExtractor.GetPropertyName<ILazyParentViewModel>(vm => vm.IsExpanded);
            BrowserItemsMode = BrowserItemsControlMode.Tree;
            DeferredSortDescriptions = new SuspendableObservableCollection<SortDescription>();
            VirtualCollectionFilteringStrategy = new VirtualCollectionFilteringStrategy(this, this);
            BrowserModeSwitchedCommand = new RelayCommand<BrowserModeEventArgs>(OnBrowserModeSwitched);
            searchFilterData.LogicalOperator = Telerik.Windows.Data.FilterCompositionLogicalOperator.And;
            searchFilterData.Operator = Telerik.Windows.Data.FilterOperator.Contains;
            FilterAndSortOnViewModelColumns = new List<string>();
            AllowEvaluateFilters = true;
            searchTextInTreeView = string.Empty;
            searchTextInGridView = string.Empty;
        }

        /// <summary>
        /// Leaves RootCreator null; LoadItem calls RootCreator, so a derived class using this
        /// constructor has to assign it before LoadItem.
        /// </summary>
        protected ItemsBrowser(IViewFrame frame)
            : this(frame, null)
        {
        }

        /// <summary>
        /// Maps the last segment of a grid binding path to the name passed to Model.GetValue.
        /// SortGrid uses it for every column not listed in FilterAndSortOnViewModelColumns.
        /// </summary>
        public abstract string GetColumnMappingFromBinding(string bindingMember);

        protected Func<TParentModel, ILazyParentViewModel> RootCreator { get; set; }

        /// <summary>
        /// When false, RefreshFilters returns at once, so filter add and remove events have no
        /// effect.
        /// </summary>
        protected bool AllowEvaluateFilters { get; set; }

        /// <summary>
        /// When true, RefreshFilters skips its 100 ms delay; the method is still async void and
        /// returns to its caller without the refresh being awaited.
        /// </summary>
        protected bool RefreshFiltersSynchronously { get; set; }

        /// <summary>
        /// History is stored per first character, upper-cased invariantly, as one comma-separated
        /// string. When shown, it keeps the last three prefix matches and reverses them. Example:
        /// stored "abc,abd,ab,abe" with query "ab" gives four matches, drops the first, and shows
        /// abe, ab, abd. The list is hidden when the only match equals the query.
        /// </summary>
        private void GetAndUpdateRecentSearchHistory(string queryValue, bool showHistory)
        {
            string recentSearchString = string.Empty;
            // The popup is hidden first, and a blank query returns before anything is read or
            // saved.
            IsSearchHistoryVisible = false;
            if (string.IsNullOrWhiteSpace(queryValue))
            {
                return;
            }
            string key = queryValue[0].ToString().ToUpperInvariant();
            recentSearchString = ClientContext.Instance.PersistenceStorageProvider.GetValue(PersistenceType.SearchHistory, BrowserSearchHistoryContext, key);
            List<string> recentSearches = null; 
            // Default result used when nothing is stored or showHistory is false.
            SearchHistoryResults = new List<string>() { queryValue };
            if (!string.IsNullOrWhiteSpace(recentSearchString))
            {
                recentSearches = recentSearchString.Split(',').ToList();
                if (showHistory)
                {
                    List<string> filteredHistory = (recentSearches.Where(x => x.StartsWith(queryValue, StringComparison.CurrentCultureIgnoreCase))).ToList();                   
                    if (filteredHistory.Count > 3)
                    {
                        int count = filteredHistory.Count - 3;
                        filteredHistory.RemoveRange(0, count);
                    }
                    SearchHistoryResults = filteredHistory.AsEnumerable().Reverse();
                    if (SearchHistoryResults != null && SearchHistoryResults.Any())
                    {
                        if (SearchHistoryResults.Count() != 1 ||
                            !string.Equals(queryValue, SearchHistoryResults.First(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            IsSearchHistoryVisible = true;
                        }
                    }
                }
            }
            
            // recentSearches is null when no history existed for this key.
            SearchHelper.SaveSearchTextToHistoryStorage(queryValue, recentSearches, BrowserSearchHistoryContext);
        }


        /// <summary>
        /// Pauses the provider and rebuilds FilteredItems by re-ordering it once for each
        /// SortDescription. OrderBy is stable, so the last description becomes the primary key and
        /// earlier ones break ties. With no descriptions, items are ordered by the model's
        /// Identifier. The provider is resumed at the end.
        /// </summary>
        public void SortGrid()
        {
            GridCollectionView.DeferRefresh();
            FilteredItems.SuspendNotification();
            VirtualItemsProvider.Pause();

            if (SortDescriptions.Any())
            {
                foreach (var sortDescription in SortDescriptions)
                {
                    // View-model columns are read from the item itself, and other columns from its
                    // Model.
                    if (FilterAndSortOnViewModelColumns.Contains(sortDescription.PropertyName))
                    {
                        // Local copy so the lambda captures this iteration's description rather
                        // than the loop variable.
                        var sortDescriptionKey = sortDescription;
                        if (sortDescription.Direction == System.ComponentModel.ListSortDirection.Ascending)
                        {
                            FilteredItems = new SuspendableObservableCollection<ILazyItemViewModel>(
                        FilteredItems.OrderBy(item => item.GetValue(sortDescriptionKey.PropertyName)));
                        }
                        else
                        {
                            FilteredItems = new SuspendableObservableCollection<ILazyItemViewModel>(
                        FilteredItems.OrderByDescending(item => item.GetValue(sortDescriptionKey.PropertyName)));
                        }
                    }
                    else
                    {
                        // Only the last segment of the binding path is mapped. For example,
                        // "Model.Name" becomes "Name" before GetColumnMappingFromBinding is
                        // called.
                        var parameter = sortDescription.PropertyName.Split('.').Last();
                        if (sortDescription.Direction == System.ComponentModel.ListSortDirection.Ascending)
                        {
                            FilteredItems = new SuspendableObservableCollection<ILazyItemViewModel>(
                        FilteredItems.OrderBy(item => item.Model.GetValue(GetColumnMappingFromBinding(parameter))));
                        }
                        else
                        {
                            FilteredItems = new SuspendableObservableCollection<ILazyItemViewModel>(
                        FilteredItems.OrderByDescending(item => item.Model.GetValue(GetColumnMappingFromBinding(parameter))));
                        }
                    }
                }
            }
            else if (!SortDescriptions.Any())
            {
                // Passing false keeps SortFilteredItems from raising the change and resuming the
                // provider, since the lines below do both once.
                SortFilteredItems("Identifier", false);
            }

            // FilteredItems now refers to a new collection, so bindings must be told and the grid
            // view source rebuilt over it.
            RaiseViewModelPropertyChanged(() => FilteredItems);
            GridCollectionView = new CollectionViewSource { Source = FilteredItems };
            VirtualItemsProvider.Resume();
        }

        /// <summary>
        /// Orders FilteredItems by the given model column. Only when raisePropertyChanged is true
        /// does it publish the new collection, rebuild the grid view and resume the provider.
        /// </summary>
        private void SortFilteredItems(string parameter, bool raisePropertyChanged)
        {
            FilteredItems = new SuspendableObservableCollection<ILazyItemViewModel>(
                FilteredItems.OrderBy(item => item.Model.GetValue(parameter)));
            if (!raisePropertyChanged)
            {
                return;
            }
            RaiseViewModelPropertyChanged(() => FilteredItems);
            GridCollectionView = new CollectionViewSource { Source = FilteredItems };
            VirtualItemsProvider.Resume();
        }

        /// <summary>
        /// Sort order requested before loading; LoadComplete copies it into SortDescriptions and
        /// into the root's SortDescriptions, but only where those are still empty.
        /// </summary>
        protected SuspendableObservableCollection<SortDescription> DeferredSortDescriptions { get; private set; }

        protected VirtualItemsProvider VirtualItemsProvider { get; set; }

        /// <summary>
        /// Null until the first LoadItem call builds it with GenerateFilters; later calls reuse it.
        /// </summary>
        public IList<FilterItem> DefaultFilters { get; private set; }

        /// <summary>
        /// Flat list of every non-parent item received from the provider; filtering for the grid
        /// always starts from this list.
        /// </summary>
        public List<ILazyItemViewModel> AllInstances { get; private set; }

        /// <summary>
        /// Chooses whether the tree shows the root node itself, through folders, or starts at its
        /// children, through ChildrenView.
        /// </summary>
        public bool ShowRoot { get; set; }

        public CollectionViewSource GridCollectionView
        {
            get
            {
                return gridCollectionView;
            }
            set
            {
                gridCollectionView = value;
                RaiseViewModelPropertyChanged(() => GridCollectionView);
            }
        }

        public CollectionViewSource TreeCollectionView
        {
            get
            {
                return treeCollectionView;
            }
            set
            {
                treeCollectionView = value;
                RaiseViewModelPropertyChanged(() => TreeCollectionView);
            }
        }

        public SuspendableObservableCollection<ILazyItemViewModel> FilteredItems { get; private set; }

        public SuspendableObservableCollection<SortDescription> SortDescriptions { get; private set; }

        public FilterItem LastModifiedFilter { get; private set; }

        public string SearchColumnBindingName { get; set; }

        public bool Loaded { get; private set; }

        public bool ExpandFirstLeaf { get; set; }

        public bool UsePlantStructureSorting { get; set; }

        public bool ShowEmptyFolder { get; set; }

        public bool SearchApplied { get; set; }

        /// <summary>
        /// Exposes RunDefaultFilters as a predicate so that callers can apply the selected default
        /// filters to single items.
        /// </summary>
        public Func<object, bool> DefaultFiltersRunner
        {
            get { return RunDefaultFilters; }
        }

        public IVirtualCollectionFilteringStrategy VirtualCollectionFilteringStrategy { get; set; }

        public event EventHandler TreeRootCreated;
        public event EventHandler LoadCompleteEvent;

        public object BringToView
        {
            get
            {
                return bringToView;
            }
            set
            {
                bringToView = value;
                RaiseViewModelPropertyChanged(() => BringToView);
            }
        }

        public object BringSelectedItemToView
        {
            get
            {
                return bringSelectedItemToView;
            }
            set
            {
                bringSelectedItemToView = value;
                RaiseViewModelPropertyChanged(() => BringSelectedItemToView);
            }
        }

        /// <summary>
        /// Builds the value list for a column filter. If the first active filter is on this same
        /// column, values come from all instances passed through the default filters, so the
        /// column's own filter does not narrow its choices. Otherwise they come from the current
        /// FilteredItems. With no active filters, the default-filtered full list is used.
        /// </summary>
        public IList<string> GetDistinctFilterValues(string columnName)
        {
            List<string> values = new List<string>();

            var itemsInFiltersView = Filters.Any()
                ? Filters.First().ColumnName == columnName
                      ? this.VirtualCollectionFilteringStrategy.RunDefaultFilters(AllInstances)
                      : FilteredItems
                : this.VirtualCollectionFilteringStrategy.RunDefaultFilters(AllInstances);
            // Column values are read from the view model or from the Model, matching the rule
            // SortGrid uses.
            values.AddRange(FilterAndSortOnViewModelColumns.Contains(columnName)
                                ? itemsInFiltersView.Select(model => model.GetValue(columnName))
                                : itemsInFiltersView.Select(item => item.Model.GetValue(columnName)));

            // Values are sorted with the default string comparer and duplicates are then removed.
            return values.OrderBy(item => item).Distinct().ToList();
        }

        /// <summary>
        /// Names of columns whose values come from the view model through GetValue rather than from
        /// its Model.
        /// </summary>
        public IList<string> FilterAndSortOnViewModelColumns { get; private set; }

        public IList<ColumnFilterDataItem> Filters { get; private set; }

        public object ExpandNode
        {
            get
            {
                return expandNode;
            }
            set
            {
                expandNode = value;
                RaiseViewModelPropertyChanged(() => ExpandNode);
            }
        }

        /// <summary>
        /// Set by each LoadItem call; members that use it, such as LoadComplete and the refresh
        /// methods, expect LoadItem to have run first.
        /// </summary>
        public ILazyParentViewModel TreeRoot { get; private set; }

        private object selectedItem;

        /// <summary>
        /// The item the user selected in the browser's view.
        /// </summary>
        public object SelectedItem { get { return selectedItem; } set { if (selectedItem != value) { selectedItem = value; RaiseViewModelPropertyChanged(() => SelectedItem); } } }

        [RaisePropertyChanged]
        public bool IsBusy { get { return isBusy; } set { if (isBusy != value) { isBusy = value; RaiseViewModelPropertyChanged(() => IsBusy); } } }

        private bool isBusy = false;

        /// <summary>
        /// Hides the busy indicator, for example while another dialog runs; ResumeBusyIndicator
        /// shows it again.
        /// </summary>
        public void SuspendBusyIndicator()
        {
            IsBusy = false;
        }

        public void ResumeBusyIndicator()
        {
            IsBusy = true;
        }

        /// <summary>
        /// Holds the value of BusyText
        /// </summary>
        [RaisePropertyChanged]
        public string BusyText { get { return busyText; } set { if (busyText != value) { busyText = value; RaiseViewModelPropertyChanged(() => BusyText); } } }

        /// <summary>
        /// Backstore variable to BusyText
        /// </summary>
        private string busyText;

        /// <summary>
        /// Holds the value of Title
        /// </summary>
        [RaisePropertyChanged]
        public string Title { get { return title; } set { if (title != value) { title = value; RaiseViewModelPropertyChanged(() => Title); } } }

        /// <summary>
        /// Backstore variable to Title
        /// </summary>
        private string title;

        /// <summary>
        /// Holds the value of IsExpandedPath
        /// </summary>
        [RaisePropertyChanged]
        public string IsExpandedPath { get { return isExpandedPath; } set { if (isExpandedPath != value) { isExpandedPath = value; RaiseViewModelPropertyChanged(() => IsExpandedPath); } } }

        /// <summary>
        /// Backstore variable to IsExpandedPath
        /// </summary>
        private string isExpandedPath;

        /// <summary>
        /// Holds the value of AllowOnlyDrag
        /// </summary>
        [RaisePropertyChanged]
        public bool AllowOnlyDrag { get { return allowOnlyDrag; } set { if (allowOnlyDrag != value) { allowOnlyDrag = value; RaiseViewModelPropertyChanged(() => AllowOnlyDrag); } } }

        /// <summary>
        /// Backstore variable to AllowOnlyDrag
        /// </summary>
        private bool allowOnlyDrag;

        /// <summary>
        /// Flag for the view to show that navigation to an item is running; nothing in this class
        /// changes it.
        /// </summary>
        [RaisePropertyChanged]
        public bool ItemNavigationInProgress { get { return itemNavigationInProgress; } set { if (itemNavigationInProgress != value) { itemNavigationInProgress = value; RaiseViewModelPropertyChanged(() => ItemNavigationInProgress); } } }

        private bool itemNavigationInProgress;

        [RaisePropertyChanged]
        public bool IsSearching { get { return isSearching; } set { if (isSearching != value) { isSearching = value; RaiseViewModelPropertyChanged(() => IsSearching); } } }

        private bool isSearching;

        [RaisePropertyChanged]
        public bool IsSearchHistoryVisible { get { return isSearchHistoryVisible; } set { if (isSearchHistoryVisible != value) { isSearchHistoryVisible = value; RaiseViewModelPropertyChanged(() => IsSearchHistoryVisible); } } }

        private bool isSearchHistoryVisible;
        
        [RaisePropertyChanged]
        public IEnumerable<string> SearchHistoryResults { get { return searchHistoryResults; } set { if (searchHistoryResults != value) { searchHistoryResults = value; RaiseViewModelPropertyChanged(() => SearchHistoryResults); } } }

        private IEnumerable<string> searchHistoryResults;

        /// <summary>
        /// Context key passed to persistence storage so that each browser keeps its own search
        /// history.
        /// </summary>
        public string BrowserSearchHistoryContext { get; set; }

        [RaisePropertyChanged]
        public string SelectedTextValue { get { return selectedTextValue; } set { if (selectedTextValue != value) { selectedTextValue = value; RaiseViewModelPropertyChanged(() => SelectedTextValue); } } }

        private string selectedTextValue;

        [RaisePropertyChanged]
        public string SearchText { get { return searchText; } set { if (searchText != value) { searchText = value; RaiseViewModelPropertyChanged(() => SearchText); } } }

        private string searchText;

        /// <summary>
        /// Setting a value triggers a search. The text is recorded for the current mode, history is
        /// updated and shown only when SelectedTextValue is blank, and RefreshSearchFilter is
        /// started without being awaited.
        /// </summary>
        public string CurrentSearchText
        {
            get
            {
                return currentSearchText;
            }
            set
            {
                this.IsSearchHistoryVisible = false;
                currentSearchText = value;
                this.SearchText = value;
                IsSearching = true;
                searchTextChanged = true;
                if (BrowserItemsMode == BrowserItemsControlMode.Tree)
                {
                    searchTextInTreeView = value;
                }
                else
                {
                    searchTextInGridView = value;
                }
                bool showHistory = true;
                // A non-blank SelectedTextValue means the text was picked from somewhere else, so
                // the history popup is not reopened.
                if (!string.IsNullOrWhiteSpace(SelectedTextValue))
                {
                    showHistory = false;
                }
                GetAndUpdateRecentSearchHistory(value, showHistory);
                RefreshSearchFilter();
            }
        }

        [RaisePropertyChanged]
        public BrowserItemsControlMode BrowserItemsMode
        {
            get
            {
                return browserItemsMode;
            }
            set
            {
                if (browserItemsMode != value)
                {
                    browserItemsMode = value;
                    RaiseViewModelPropertyChanged(() => BrowserItemsMode);
                }
            }
        }

        private BrowserItemsControlMode browserItemsMode;

        [RaisePropertyChanged]
        public RelayCommand<BrowserModeEventArgs> BrowserModeSwitchedCommand
        {
            get
            {
                return browserModeSwitchedCommand;
            }
            set
            {
                if (browserModeSwitchedCommand != value)
                {
                    browserModeSwitchedCommand = value;
                    RaiseViewModelPropertyChanged(() => BrowserModeSwitchedCommand);
                }
            }
        }

        private RelayCommand<BrowserModeEventArgs> browserModeSwitchedCommand;

        /// <summary>
        /// Lets derived classes take the same lock as the provider update path.
        /// </summary>
        protected object LockedUpdate
        {
            get { return lockedUpdate; }
        }

        /// <summary>
        /// Runs when the provider finishes loading. It resumes grid notifications, sorts the grid,
        /// sets Loaded so later additions are sorted inserts, optionally expands the tree to its
        /// first leaf, and applies deferred sort descriptions. The busy state is kept while search
        /// text is pending, because RefreshSearchFilter clears it.
        /// </summary>
        protected virtual void LoadComplete(object sender, EventArgs e)
        {
            FilteredItems.ResumeNotification();
            SortGrid();
            if (string.IsNullOrWhiteSpace(CurrentSearchText))
            {
                IsBusy = false;
            }
            BusyText = string.Empty;
            // The title is set to the SW browser text whatever the frame was, replacing the
            // loading title from the constructor.
            Title = TextResources.SWBrowser;
            Loaded = true;
            RaiseViewModelPropertyChanged(() => Loaded);
            if (ExpandFirstLeaf)
            {
                // The root is expanded even when it has no visible children; descent happens only
                // when some exist.
                TreeRoot.IsExpanded = true;
                if (TreeRoot.FilteredChildren.Count > 0)
                {
                    ExpandToFirstLeaf();
                }
            }
            if (DeferredSortDescriptions.Count > 0)
            {
                // Deferred descriptions are copied only into empty lists, so any sort already
                // chosen by the user is kept.
                if(!this.SortDescriptions.Any())
                {
                    SortDescriptions.SuspendNotification();
                    SortDescriptions.Clear();
                    SortDescriptions.AddRange(DeferredSortDescriptions);
                    SortDescriptions.ForceReset();
                }
                // The root's sort descriptions are reached through the concrete
                // LazyParentViewModel type; other root types are skipped.
                var parent = TreeRoot as LazyParentViewModel<TParentModel>;
                if (parent != null && !parent.SortDescriptions.Any())
                {
                    parent.SortDescriptions.SuspendNotification();
                    parent.SortDescriptions.Clear();
                    parent.SortDescriptions.AddRange(DeferredSortDescriptions);
                    parent.SortDescriptions.ForceReset();
                }              
            }
        }

        /// <summary>
        /// Provider events are marshalled to the UI dispatcher at Background priority and processed
        /// under LockedUpdate, so list changes happen on the UI thread one batch at a time.
        /// </summary>
        private void ItemsCollectionUpdated(object sender, NotifyCollectionChangedEventArgs e)
        {
            DispatchHelper.MarshalIfNeeded(System.Windows.Application.Current.Dispatcher, () =>
            {
                lock (LockedUpdate)
                {
                    UpdateInstances(e);
                    if (string.IsNullOrWhiteSpace(CurrentSearchText))
                    {
                        IsBusy = false;
                    }
                }
            },false, DispatcherPriority.Background);            
        }

        private void OnSortDescriptionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SortGrid();
        }

        /// <summary>
        /// Runs the new items through all filters. After Loaded, survivors are inserted in sorted
        /// order with notifications live. Before that, they are appended unsorted and notifications
        /// are resumed past the threshold; LoadComplete's SortGrid gives the final order.
        /// </summary>
        protected void ApplyFiltersAndSort(IList<ILazyItemViewModel> items)
        {
            var models = this.VirtualCollectionFilteringStrategy.RunAllFilters(items, false, false).ToList();
            if (Loaded)
            {
                FilteredItems.AddSortedRange(models, comparer);
                return;
            }
            notificationCount += models.Count;
            FilteredItems.AddRange(models);
            if (notificationCount > NotificationThreshhold)
            {
                notificationCount = 0;
                FilteredItems.ResumeNotification();
            }
        }

        /// <summary>
        /// Only Add and Remove actions are handled; Replace, Move and Reset are ignored here.
        /// </summary>
        protected virtual void UpdateInstances(NotifyCollectionChangedEventArgs eventArgs)
        {
            try
            {
                switch (eventArgs.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        HandleAddNotification(eventArgs.NewItems.OfType<ILazyItemViewModel>());
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        HandleRemoveNotification(eventArgs.OldItems.OfType<ILazyItemViewModel>());
                        break;
                }
            }
            finally
            {
                // While loading, FilteredItems is suspended again after every batch, so a
                // threshold resume lasts only until the end of that batch.
                if (!Loaded)
                {
                    FilteredItems.SuspendNotification();
                }
            }
            
        }

        /// <summary>
        /// Expands removed parents into all their descendant leaves, detaches the model event
        /// handlers and drops those leaves from both AllInstances and FilteredItems. Every model
        /// must be an Entity, because the direct cast throws otherwise.
        /// </summary>
        private void HandleRemoveNotification(IEnumerable<ILazyItemViewModel> removedItems)
        {
            IList<ILazyItemViewModel> instancesToRemove = new List<ILazyItemViewModel>();
            foreach (var instance in removedItems)
            {
                var parent = instance as ILazyParentViewModel;
                if (parent != null)
                {
                    RecursivelyFindAllInstances(parent, ref instancesToRemove);
                }
                else
                {
                    instancesToRemove.Add(instance);
                }
            }

            foreach (var item in instancesToRemove)
            {
                var entity = (Entity)item.Model;
                entity.Deleted -= OnItemDeleted;
                entity.PropertyChanged -= OnItemModelPropertyChanged;
            }

            AllInstances.RemoveRange(instancesToRemove);
            FilteredItems.RemoveRange(instancesToRemove);
        }

        /// <summary>
        /// Expands added parents into their descendant leaves, stores them in AllInstances, filters
        /// them into FilteredItems and then attaches Deleted and PropertyChanged handlers. Models
        /// must be Entity for the cast.
        /// </summary>
        private void HandleAddNotification(IEnumerable<ILazyItemViewModel> addedItems)
        {
            IList<ILazyItemViewModel> instancesToAdd = new List<ILazyItemViewModel>();
            foreach (var instance in addedItems)
            {
                var parent = instance as ILazyParentViewModel;
                if (parent != null)
                {
                    RecursivelyFindAllInstances(parent, ref instancesToAdd);
                }
                else
                {
                    instancesToAdd.Add(instance);
                }
            }

            AllInstances.AddRange(instancesToAdd);
            ApplyFiltersAndSort(instancesToAdd);

            foreach (var item in instancesToAdd)
            {
                var entity = (Entity)item.Model;
                entity.Deleted += OnItemDeleted;
                entity.PropertyChanged += OnItemModelPropertyChanged;
            }
        }

        /// <summary>
        /// Finds the owning view model by model reference with a linear search over AllInstances;
        /// models not found there are ignored. The refresh is queued on the dispatcher at
        /// Background priority.
        /// </summary>
        protected virtual void OnItemModelPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var viewModel = AllInstances.FirstOrDefault(item => item.Model == sender);
            if (viewModel == null)
            {
                return;
            }
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => RefreshSortAndFilters(viewModel, propertyChangedEventArgs.PropertyName)));
        }

        /// <summary>
        /// Re-evaluates one leaf after a model change, and parent view models are skipped. A leaf
        /// that now fails the filters is removed from the grid. One that passes is removed and
        /// re-inserted at its sorted position, but only if the changed property matters to live
        /// shaping, a filter or a sort.
        /// </summary>
        private void RefreshSortAndFilters(ILazyItemViewModel viewModel, string propertyName)
        {
            if (!(viewModel is ILazyParentViewModel))
            {
                var runFilters = this.VirtualCollectionFilteringStrategy.RunAllFilters(new List<ILazyItemViewModel> { viewModel }, false, false);
                if (runFilters.Any())
                {
                    // These are substring checks. For example, the property "Name" matches a sort
                    // on "Model.Name" and also one on "DisplayName".
                    if (FilteredItems.Any(filter => filter.LiveShapingProperties.Contains(propertyName)) ||
                        Filters.Any(filter => filter.Name.Contains(propertyName)) ||
                        SortDescriptions.Any(sortDescription => sortDescription.PropertyName.Contains(propertyName)))
                    {
                        FilteredItems.Remove(viewModel);
                        FilteredItems.SortedAdd(runFilters.First(), comparer);
                        // A finished rename clears the parent's flag and asks the view to scroll
                        // to the renamed item.
                        if (viewModel.Parent != null && viewModel.Parent.RenameChildInProgress)
                        {
                            viewModel.Parent.RenameChildInProgress = false;
                            BringSelectedItemToView = viewModel;
                        }
                    }
                }
                else
                {
                    FilteredItems.Remove(viewModel);
                }
            }
        }

        /// <summary>
        /// Hook for derived classes; it is attached to each leaf model's Deleted event.
        /// </summary>
        protected virtual void OnItemDeleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Depth-first: the direct leaf children of a node are added before its child parents are
        /// visited, and parent nodes themselves are never added.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "OK")]
        protected void RecursivelyFindAllInstances(ILazyParentViewModel parent, ref IList<ILazyItemViewModel> instances)
        {
            instances.AddRange(parent.AllChildren.Where(item => !(item is ILazyParentViewModel)));

            foreach (var child in parent.AllChildren.OfType<ILazyParentViewModel>())
            {
                RecursivelyFindAllInstances(child, ref instances);
            }
        }

        /// <summary>
        /// On the first call, builds the default filters and subscribes to their add and remove
        /// events. It then creates and expands the root, installs it in the tree view and starts
        /// the provider load. TreeRootCreated and LoadCompleteEvent are both raised right after
        /// BeginLoad returns, independent of the provider's LoadComplete.
        /// </summary>
        public void LoadItem(TParentModel rootEntity)
        {
            if (DefaultFilters == null)
            {
                DefaultFilters = GenerateFilters();
                // Top-level filters marked Handled are not subscribed, and their children are
                // skipped with them.
                foreach (var filterItem in DefaultFilters.Where(item => !item.Handled))
                {
                    filterItem.FilterAdded += OnFilterAdded;
                    filterItem.FilterRemoved += OnFilterRemoved;

                    if (filterItem.Children != null && filterItem.Children.Any())
                    {
                        // If any child of a filter is unhandled, all of its children are
                        // subscribed, including handled ones.
                        if (filterItem.Children.Where(item => !item.Handled).Any())
                        {
                            foreach (FilterItem listfilterItem in filterItem.Children)
                            {
                                listfilterItem.FilterAdded += OnFilterAdded;
                                listfilterItem.FilterRemoved += OnFilterRemoved;
                            }
                        }
                    }
                }
                OnGenerateFilters();
                RaiseViewModelPropertyChanged(() => DefaultFilters);
            }

            // RootCreator must be set, because calling a null delegate here throws.
            TreeRoot = RootCreator(rootEntity);
            TreeRoot.FilteredChildren.CollectionChanged += OnChildrenChanged;
            TreeRoot.IsExpanded = true;
            if (ShowRoot)
            {
                folders.Add(TreeRoot);
            }
            else
            {
                TreeCollectionView = TreeRoot.ChildrenView;
            }
            VirtualItemsProvider.BeginLoad(TreeRoot);
            if (TreeRootCreated != null)
            {
                TreeRootCreated(this, null);
            }
            if (LoadCompleteEvent != null)
            {
                LoadCompleteEvent(this, null);
            }
        }

        protected virtual void OnGenerateFilters()
        {           
        }

        /// <summary>
        /// Refreshes the tree view synchronously on the dispatcher while the root is expanded;
        /// otherwise it marks the root to refresh when it is next expanded.
        /// </summary>
        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (TreeRoot.IsExpanded)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => TreeCollectionView.View.Refresh());
            }
            else
            {
                TreeRoot.RefreshOnExpand = true;
            }
        }

        /// <summary>
        /// Brings the newly shown mode up to date. If the search text differs between modes, the
        /// search is reapplied and the text is copied into the new mode's slot. If only filters
        /// changed, filters are refreshed. Example: "pump" typed in tree mode, then a switch to
        /// grid, runs RefreshSearchFilter and sets the grid text to "pump".
        /// </summary>
        private void OnBrowserModeSwitched(BrowserModeEventArgs obj)
        {
            if (searchTextChanged || filtersModified)
            {
                if (searchTextChanged && !(string.Equals(searchTextInTreeView, searchTextInGridView)))
                {
                    RefreshSearchFilter();
                    if (BrowserItemsMode == BrowserItemsControlMode.Grid)
                    {
                        searchTextInGridView = searchTextInTreeView;
                    }
                    else
                    {
                        searchTextInTreeView = searchTextInGridView;
                    }
                    searchTextChanged = false;
                }
                else if (filtersModified)
                {
                    RefreshFilters();
                }
                // Cleared even when the search branch ran instead of RefreshFilters.
                filtersModified = false;
            }
            // Before loading completes, a switch into grid mode sorts the items received so far.
            if (!Loaded && obj.BrowserItemsControlMode == BrowserItemsControlMode.Grid)
            {
                SortGrid();
            }
        }

        /// <summary>
        /// Gathers top-level default filters and their children and picks the selected ones on the
        /// UI thread. An item passes only if every selected filter accepts it, so with nothing
        /// selected every item passes. Because &amp;&amp; short-circuits, Evaluate is not called
        /// after the first rejecting filter.
        /// </summary>
        protected virtual bool RunDefaultFilters(object item)
        {
            var filtersToRun = DefaultFilters.ToList();
            foreach (var filterItem in DefaultFilters)
            {
                if (filterItem.Children != null && filterItem.Children.Any())
                {
                    filtersToRun.AddRange(filterItem.Children);
                }
            }
            List<FilterItem> filtersToEvaulate = new List<FilterItem>();
            DispatchHelper.MarshalIfNeeded(System.Windows.Application.Current.Dispatcher, () =>
                filtersToEvaulate = filtersToRun.Where(value => value.IsSelected.Value).ToList(), false);

            return filtersToEvaulate.Aggregate(true, (current, filter) => current && filter.Evaluate(item));
        }

        /// <summary>
        /// Rebuilds FilteredItems from AllInstances through all filters with notifications
        /// suspended, then refreshes the grid view. The branch with active filters also calls
        /// DeferRefresh first.
        /// </summary>
        public void Filter()
        {
            if (Filters.Any())
            {
                GridCollectionView.DeferRefresh();
                FilteredItems.SuspendNotification();
                FilteredItems.Clear();
                FilteredItems.AddRange(this.VirtualCollectionFilteringStrategy.RunAllFilters(AllInstances, false, false));
                FilteredItems.ResumeNotification();
            }
            else
            {
                FilteredItems.SuspendNotification();
                FilteredItems.Clear();
                FilteredItems.AddRange(this.VirtualCollectionFilteringStrategy.RunAllFilters(AllInstances, false, false));
                FilteredItems.ResumeNotification();
            }
            GridCollectionView.View.Refresh();
        }

        /// <summary>
        /// Marks the browser busy, waits 200 ms, then pauses the provider and applies or removes
        /// the search filter on SearchColumnBindingName. It uses the grid's strategy in grid mode
        /// and TreeRoot's otherwise. The finally block always clears the busy and searching flags,
        /// resumes the provider and, in grid mode, sorts again.
        /// </summary>
        private async void RefreshSearchFilter()
        {
            IsBusy = true;
            BusyText = TextResources.ActionSearchingWithEllipsis;
            await Task.Delay(200);
            try
            {
                VirtualItemsProvider.Pause();

                searchFilterData.Values.Clear();
                var virtualCollectionFilteringStrategy = BrowserItemsMode == BrowserItemsControlMode.Grid
                    ? this.VirtualCollectionFilteringStrategy
                    : ((IItemsController)TreeRoot).VirtualCollectionFilteringStrategy;
                bool otherFiltersAvailable = BrowserItemsMode == BrowserItemsControlMode.Grid
                                                 ? Filters.Any()
                                                 : ((IItemsController)TreeRoot).Filters.Any();
                if (string.IsNullOrWhiteSpace(CurrentSearchText))
                {
                    // With blank search text, the root still counts as filtered if other column
                    // filters are active.
                    TreeRoot.SearchApplied = otherFiltersAvailable;
                    virtualCollectionFilteringStrategy.RemoveFilterOnColumn(SearchColumnBindingName, new List<FilterData> { searchFilterData });
                }
                else
                {
                    TreeRoot.SearchApplied = true;
                    searchFilterData.Values.Add(CurrentSearchText);
                    virtualCollectionFilteringStrategy.ApplyFiltersOnColumn(SearchColumnBindingName, new List<FilterData>{searchFilterData});
                }
                IsBusy = false;
            }           
            finally
            {
                IsBusy = false;
                BusyText = string.Empty;
                IsSearching = false;
                VirtualItemsProvider.Resume();
                if (BrowserItemsMode == BrowserItemsControlMode.Grid)
                {
                    SortGrid();
                }
            }
        }

        /// <summary>
        /// Inserts one leaf into the grid at its sorted position if it passes the filters, then
        /// lets its parent refresh its own filtering and sorting. Parent models are rejected with
        /// ArgumentException. ResumeNotification makes the insert visible even before loading
        /// completes.
        /// </summary>
        public void AddItem(ILazyItemViewModel item)
        {
            if (item.Model is TParentModel)
            {
                throw new ArgumentException("Parent item cannot be added using this API.");
            }
            lock (LockedUpdate)
            {
                var runFilters =
                    this.VirtualCollectionFilteringStrategy.RunAllFilters(new List<ILazyItemViewModel> {item}, false, false).ToList();
                FilteredItems.ResumeNotification();
                FilteredItems.AddSortedRange(runFilters, comparer);
                item.Parent.RefreshFiltersAndSorting(new LiveShapingArgs(new List<ILazyItemViewModel> { item }, string.Empty));
            }
        }

        /// <summary>
        /// Removes one leaf from the grid and from its parent's filtered children, with
        /// notifications resumed on both, then refreshes the parent. Parent models are rejected
        /// with ArgumentException.
        /// </summary>
        public void RemoveItem(ILazyItemViewModel item)
        {
            if (item.Model is TParentModel)
            {
                throw new ArgumentException("Parent item cannot be removed using this API.");
            }
            lock (LockedUpdate)
            {
                FilteredItems.ResumeNotification();
                FilteredItems.Remove(item);
                item.Parent.FilteredChildren.ResumeNotification();
                item.Parent.FilteredChildren.Remove(item);
                item.Parent.RefreshFiltersAndSorting(new LiveShapingArgs(new List<ILazyItemViewModel> { item }, string.Empty));
            }
        }

        /// <summary>
        /// Default filter set is empty; derived classes return the filters LoadItem wires up.
        /// </summary>
        protected virtual List<FilterItem> GenerateFilters()
        {
            return new List<FilterItem>();
        }

        /// <summary>
        /// Remembers which filter changed, marks filters as modified for the next mode switch, and
        /// refreshes.
        /// </summary>
        private void OnFilterRemoved(object sender, EventArgs e)
        {
            LastModifiedFilter = sender as FilterItem;
            filtersModified = true;
            RefreshFilters();
        }

        private void OnFilterAdded(object sender, EventArgs e)
        {
            LastModifiedFilter = sender as FilterItem;
            filtersModified = true;
            RefreshFilters();
        }

        /// <summary>
        /// Async void: the caller does not wait. Unless RefreshFiltersSynchronously is set it waits
        /// 100 ms, then pauses the provider and re-filters either the tree, through TreeRoot, or
        /// the grid, through Filter. The provider is resumed and the busy flag cleared even if
        /// filtering throws.
        /// </summary>
        protected async void RefreshFilters()
        {
            if (!AllowEvaluateFilters)
            {
                return;
            }
            IsBusy = true;
            if (!RefreshFiltersSynchronously)
            {
                await Task.Delay(100);
            }
            try
            {
                VirtualItemsProvider.Pause();
                if (BrowserItemsMode == BrowserItemsControlMode.Tree)
                {
                    // In tree mode the root's SearchApplied flag is kept in step with whether
                    // search text is present before it re-filters.
                    TreeRoot.SearchApplied = !string.IsNullOrWhiteSpace(CurrentSearchText);
                    ((IItemsController)TreeRoot).Filter();
                }
                else
                {
                    Filter();
                }
            }
            finally
            {
                IsBusy = false;
                VirtualItemsProvider.Resume();
            }
        }

        /// <summary>
        /// Detaches every handler this class attached: provider, sort list, root children, default
        /// filters and their children, and each instance's model events. It then disposes the
        /// provider and instances, empties both lists and unsubscribes from server notifications.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            VirtualItemsProvider.CollectionUpdated -= ItemsCollectionUpdated;
            VirtualItemsProvider.LoadComplete -= LoadComplete;
            SortDescriptions.CollectionChanged -= OnSortDescriptionsChanged;
            VirtualItemsProvider.Dispose();
            if (TreeRoot != null)
            {
                TreeRoot.FilteredChildren.CollectionChanged -= OnChildrenChanged;
            }
            if (DefaultFilters != null)
            {
                foreach (var parent in DefaultFilters)
                {
                    parent.FilterAdded -= OnFilterAdded;
                    parent.FilterRemoved -= OnFilterRemoved;

                    if (parent.Children != null && parent.Children.Any())
                    {
                        foreach (var child in parent.Children)
                        {
                            child.FilterAdded -= OnFilterAdded;
                            child.FilterRemoved -= OnFilterRemoved;
                        }
                    }
                }
            }

            foreach (var instance in AllInstances)
            {
                DisposeInstance(instance);
            }
            AllInstances.Clear();
            FilteredItems.Clear();
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }

        /// <summary>
        /// Uses a type-tested cast, so a non-Entity model is still disposed without event cleanup.
        /// </summary>
        protected virtual void DisposeInstance(ILazyItemViewModel lazyItemViewModel)
        {
            var entity = lazyItemViewModel.Model as Entity;
            if (entity != null)
            {
                entity.Deleted -= OnItemDeleted;
                entity.PropertyChanged -= OnItemModelPropertyChanged;
            }
            lazyItemViewModel.Dispose();
        }

        /// <summary>
        /// Hook for derived classes to react to server notifications.
        /// </summary>
        public virtual void Notify(NotificationItemBase message)
        {
        }

        /// <summary>
        /// Expands toward the first leaf with the provider paused. It starts at the root when the
        /// root is shown, otherwise at the first visible child.
        /// </summary>
        private void ExpandToFirstLeaf()
        {
            try
            {
                VirtualItemsProvider.Pause();
                if (ShowRoot)
                {
                    ExpandFirstVisibleLeaf(TreeRoot);
                }
                else
                {
                    if (TreeRoot.FilteredChildren.Count > 0)
                    {
                        ExpandFirstVisibleLeaf(TreeRoot.FilteredChildren.First());
                    }
                }
            }
            finally
            {
                VirtualItemsProvider.Resume();
            }            
            
        }

        /// <summary>
        /// Expands a parent node and walks its visible children in order, recursing into each child
        /// that is a parent and stopping at the first leaf. Example: children F1, F2, L1, F3 expand
        /// F1 and F2 with their subtrees and stop at L1, leaving F3 collapsed.
        /// </summary>
        private void ExpandFirstVisibleLeaf(ILazyItemViewModel lazyItemViewModel)
        {
            var lazyParentViewModel = lazyItemViewModel as ILazyParentViewModel;
            if (lazyParentViewModel != null)
            {
                lazyParentViewModel.IsExpanded = true;
                foreach (var visibleChild in lazyParentViewModel.FilteredChildren)
                {
                    if (!(visibleChild is ILazyParentViewModel))
                    {
                        break;
                    }
                    ExpandFirstVisibleLeaf(visibleChild);
                }
            }
        }
    }
}
