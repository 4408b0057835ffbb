namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Data;
    using CommonDragDropServices;
    using ClientEssentials.Extensions;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Browser;
    using ClientEssentials.UIFramework.Helpers;
    using CommonResources.Resources;
    using Components;
    using Core;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.ClientNotification;
    using FoundationEssentials.Queries;
    using ServiceCommunication;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using Templatization.Queries;
    using Templatization;
    using Telerik.Windows.Data;
    using Utilities;
    using Utilities.CustomCollections;
    using Utilities.Filtering;
    using Utilities.MVVM;
    using Utilities.WPF;
    using Resources.Base;

    /// <summary>
    /// Class representing the BrowserViewModel
    /// </summary>
    public abstract class BaseBrowserViewModel : ToolEditorViewModel, IDragHandler, IDragSource, INotifiable, IDistinctFilterCollectionViewModel, IContextualHelpProvider
    {
        #region Private Members
        private readonly Timer refreshFilterTimer;
        private string isexpandedPath;
        private bool modeChangedOnce;
        private ICollectionView flatCollectionView;
        private ICollectionViewLiveShaping flatCollectionViewLiveShaping;

        private string currentSearch;
        private RelayCommand<BrowserModeEventArgs> browserModeSwitched;
        private bool filterModified;
        private string busyText;
        private bool browserDispose;
        private bool allowDrag;
        private bool isloading = true;
        private BrowserItemsControlMode browserItemsMode = BrowserItemsControlMode.FlatMode;
        private bool hasSupportedTemplates = true;

        #endregion Private Members

        #region Constructor
        /// <summary>
        ///  Initializes a new instance of the <see cref="BaseBrowserViewModel"/> class.
        /// </summary>
        /// <param name="viewFrame">The viewFrame property</param>
        protected BaseBrowserViewModel(IViewFrame viewFrame) : base(viewFrame)
        {
            // Filter refreshes are debounced: each RefreshFilters call stops and restarts this
            // 1000 ms timer, so a burst of changes produces one refresh one second after the last
            // change. The handler stops the timer itself, so AutoReset does not cause repeated
            // refreshes.
            this.refreshFilterTimer = new Timer(1000);
            this.refreshFilterTimer.Elapsed += this.OnRefreshTimerElapsed;
            this.refreshFilterTimer.Enabled = true;
            this.refreshFilterTimer.AutoReset = true;
            // Filters stay off until the first load completes. While this is false, RefreshFilters
            // does nothing and EvaluateFilters hides every item.
            this.AllowEvaluateFilters = false;

            this.TemplateReferencesDictionary = new Dictionary<BaseTemplate, List<Reference>>();
            this.TemplatesViewModelsDictionary = new Dictionary<BaseTemplate, BrowserItemTemplateViewModel>();

            this.ToolName = Strings.Browser;

            this.IsOnlyEditMode = true;

            this.InitializeFilters();
            this.BrowserModeSwitchedCommand = new RelayCommand<BrowserModeEventArgs>(this.OnBrowserModeSwitched);
            this.IsExpandedPath = "IsExpanded";

            this.BusyText = TextResources.ActionLoadingWithEllipsis;

            // subscribe to global notifications
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<MovedItems>(this);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether we are allowing filter evaluations.
        /// </summary>
        protected bool AllowEvaluateFilters { get; set; }

        /// <summary>
        /// Gets or sets the dictionary containing all the references that are under each templates in the library.
        /// The encapsulated type is BaseTemplate since the references needs somewhere to be assigned to if the object is
        /// an Interface or a Facet. Using BaseTemplate as the key type is the most generic type we have available.
        /// </summary>
        public Dictionary<BaseTemplate, List<Reference>> TemplateReferencesDictionary { get; set; }

        /// <summary>
        /// Gets a dictionary that holds every base template mapped with their view model ensures that there's only
        /// one view model instance per base template instance.
        /// </summary>
        protected Dictionary<BaseTemplate, BrowserItemTemplateViewModel> TemplatesViewModelsDictionary { get; private set; }

        private BrowserCollectionAdapter collectionAdapter;
        /// <summary>
        /// Gets or sets the collection of items for the browser pane
        /// </summary>
        [RaisePropertyChanged]
        public BrowserCollectionAdapter CollectionAdapter
        {
            get { return this.collectionAdapter; }

            set
            {
                if (this.collectionAdapter != value)
                {
                    this.collectionAdapter = value;
                    this.RaiseViewModelPropertyChanged("CollectionAdapter");
                }
            }
        }

        private ObservableCollection<BrowserItemTemplateViewModel> flatCollection;
        /// <summary>
        /// Gets or sets the flat collection of items for the browser pane
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<BrowserItemTemplateViewModel> FlatCollection
        {
            get { return this.flatCollection; }

            set
            {
                if (this.flatCollection != value)
                {
                    this.flatCollection = value;
                    this.RaiseViewModelPropertyChanged("FlatCollection");
                }
            }
        }

        /// <summary>
        /// Gets or sets the context under which the search history of this browser is stored.
        /// </summary>
        public string BrowserSearchHistoryContext { get; set; }

        private bool isSearching;
        /// <summary>
        /// Gets or sets a value indicating whether a search is in progress.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSearching
        {
            get
            {
                return this.isSearching;
            }

            set
            {
                if (this.isSearching != value)
                {
                    this.isSearching = value;
                    this.RaiseViewModelPropertyChanged("IsSearching");
                }
            }
        }

        /// <summary>
        /// Gets the flat collection of items for the browser pane
        /// </summary>
        public ICollectionView FlatCollectionView
        {
            get
            {
                return this.flatCollectionView;
            }

            set
            {
                if (value == this.flatCollectionView)
                {
                    return;
                }

                this.flatCollectionView = value;
                this.RaiseViewModelPropertyChanged("FlatCollectionView");
            }
        }

        /// <summary>
        /// Gets or sets the flat collection of items for the browser pane
        /// </summary>
        public ICollectionViewLiveShaping FlatCollectionViewLiveShaping
        {
            get
            {
                return this.flatCollectionViewLiveShaping;
            }

            set
            {
                if (value == this.flatCollectionViewLiveShaping)
                {
                    return;
                }

                this.flatCollectionViewLiveShaping = value;
                this.RaiseViewModelPropertyChanged("FlatCollectionViewLiveShaping");
            }
        }

        /// <summary>
        /// Gets or sets the value depending on which type of templates has been selected
        /// for the Basic and Advanced node tabs.
        /// </summary>
        public BrowserItemsControlMode BrowserItemsMode
        {
            get
            {
                return this.browserItemsMode;
            }

            set
            {
                if (this.browserItemsMode == value)
                {
                    return;
                }

                this.browserItemsMode = value;
                this.RaiseViewModelPropertyChanged("BrowserItemsMode");
            }
        }

        /// <summary>
        /// Gets or sets the filter list reprensenting all current filters
        /// </summary>
        public List<FilterItem> Filters { get; private set; }

        private bool isSearchHistoryVisible = false;
        private IEnumerable<string> searchHistoryResults;
        /// <summary>
        /// Gets or sets the current search
        /// </summary>
        public string CurrentSearch
        {
            get
            {
                return this.currentSearch;
            }

            set
            {
                // The setter has no equality check, so assigning the same text still re-runs
                // history handling and schedules a refresh.
                this.currentSearch = value;
                this.SearchText = value;
                var searchHistoryVisibility = false;
                this.IsSearchHistoryVisible = searchHistoryVisibility;
                // This marks that the filters changed, so the next browser mode switch forces a
                // refresh.
                this.filterModified = true;
                this.IsSearching = true;
                var showHistory = true;
                // When a history entry has just been picked, the suggestion list is not shown
                // again.
                if (!string.IsNullOrWhiteSpace(this.SelectedTextValue))
                {
                    showHistory = false;
                }

                // Get/Update the recent search history
                this.GetAndUpdateRecentSearchHistory(value, showHistory);
                this.RefreshFilters();
                this.RaiseViewModelPropertyChanged("CurrentSearch");
            }
        }

        /// <summary>
        /// Gets or sets the recent search history items that should visible
        /// </summary>
        /// <param name="queryValue">Value of "searchText"</param>
        /// <param name="showHistory">Value of "showHistory"</param>
        private void GetAndUpdateRecentSearchHistory(string queryValue, bool showHistory)
        {
            var recentSearch = string.Empty;

            // Resetting the IsSearchHistoryVisible value to false before getting and updating the list
            this.IsSearchHistoryVisible = false;
            
            // CurrentSearch Text Box could be empty
            if (string.IsNullOrWhiteSpace(queryValue))
            {
                return;
            }

            // <"Search Query Text", List of Results>
            string firstLetter = queryValue[0].ToString().ToUpperInvariant();
            recentSearch = ClientContext.Instance.PersistenceStorageProvider.GetValue(PersistenceType.Global, this.BrowserSearchHistoryContext, firstLetter);
            List<string> searchHistory = null;
            // This default makes the current query the only result when nothing is stored yet or
            // history is not being shown.
            this.SearchHistoryResults = new List<string> { queryValue };

            if (!string.IsNullOrWhiteSpace(recentSearch))
            {
                // Stored history is a single comma-separated string, so a search term that
                // contains a comma is split into several entries when read back.
                searchHistory = recentSearch.Split(',').ToList();

                // Showing the search history when the CurrentSearch textbox lost focus
                if (showHistory)
                {
                    // This keeps prefix matches in stored order, oldest first. Dropping from the
                    // front keeps the newest three. For example, five matches a,b,c,d,e become
                    // c,d,e, and after Reverse they are shown as e,d,c.
                    var tempSearchHistory = searchHistory.Where(x => x.StartsWith(queryValue, StringComparison.CurrentCultureIgnoreCase)).ToList();

                    //// Showing maximum of 3 results
                    if (tempSearchHistory.Count > 3)
                    {
                        var counttoremove = tempSearchHistory.Count - 3;
                        tempSearchHistory.RemoveRange(0, counttoremove);
                    }

                    //// Reversing the filetrd collection so that the latest search query is shown at top of the raw list
                    this.SearchHistoryResults = tempSearchHistory.Reverse<string>();

                    //// If the search history count is 1 (or) if the search history exactly matches the entered text, then not showing the data in the recent search list
                    if (this.SearchHistoryResults != null && this.SearchHistoryResults.Any())
                    {
                        // A single suggestion that equals the typed text, ignoring case, adds
                        // nothing, so the list stays hidden.
                        if (!(this.SearchHistoryResults.Count() == 1 && string.Equals(queryValue, this.SearchHistoryResults.First(), StringComparison.CurrentCultureIgnoreCase)))
                        {
                            this.IsSearchHistoryVisible = true;
                        }
                        else
                        {
                            ////IsSearchHistoryVisible should be false if the search results doesnt have any results
                            this.IsSearchHistoryVisible = false;
                        }
                    }
                }
            }

            // Update Search results
            SearchHelper.SaveSearchTextToHistoryStorage(queryValue, searchHistory, this.BrowserSearchHistoryContext);
        }

        /// <summary>
        /// Gets or sets a value indicating whether dragging is allowed
        /// </summary>
        [RaisePropertyChanged]
        public bool AllowDrag
        {
            get
            {
                return this.allowDrag;
            }

            set
            {
                if (this.allowDrag != value)
                {
                    this.allowDrag = value;
                    this.RaiseViewModelPropertyChanged("AllowDrag");
                }
            }
        }

        /// <summary>
        /// Gets or sets the command associated with the browserModeSwitched event.
        /// </summary>
        public RelayCommand<BrowserModeEventArgs> BrowserModeSwitchedCommand
        {
            get
            {
                return this.browserModeSwitched;
            }

            set
            {
                if (this.browserModeSwitched != value)
                {
                    this.browserModeSwitched = value;
                    this.RaiseViewModelPropertyChanged("BrowserModeSwitchedCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the path of the property holding the expanded state of an item
        /// </summary>
        public string IsExpandedPath
        {
            get
            {
                return this.isexpandedPath;
            }

            set
            {
                if (this.isexpandedPath != value)
                {
                    this.isexpandedPath = value;
                    this.RaiseViewModelPropertyChanged("IsExpandedPath");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the recent search history is visible
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSearchHistoryVisible
        {
            get
            {
                return this.isSearchHistoryVisible;
            }

            set
            {
                if (this.isSearchHistoryVisible != value)
                {
                    this.isSearchHistoryVisible = value;
                    this.RaiseViewModelPropertyChanged("IsSearchHistoryVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the search history results
        /// </summary>
        [RaisePropertyChanged]
        public IEnumerable<string> SearchHistoryResults
        {
            get
            {
                return this.searchHistoryResults;
            }

            set
            {
                if (this.searchHistoryResults != value)
                {
                    this.searchHistoryResults = value;
                    this.RaiseViewModelPropertyChanged("SearchHistoryResults");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the selected item value in the search box
        /// </summary>
        private string selectedTextValue;

        /// <summary>
        /// Gets or sets the selected item value in the search box
        /// </summary>
        [RaisePropertyChanged]
        public string SelectedTextValue
        {
            get
            {
                return this.selectedTextValue;
            }

            set
            {
                if (this.selectedTextValue != value)
                {
                    this.selectedTextValue = value;
                    this.RaiseViewModelPropertyChanged("SelectedTextValue");
                }
            }
        }

        /// <summary>
        /// Gets or sets the search text value
        /// </summary>
        private string searchText;

        /// <summary>
        /// Gets or sets the search text value
        /// </summary>
        [RaisePropertyChanged]
        public string SearchText
        {
            get
            {
                return this.searchText;
            }

            set
            {
                if (this.searchText != value)
                {
                    this.searchText = value;
                    this.RaiseViewModelPropertyChanged("SearchText");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the browsers current filtered collection has supported templates.
        /// </summary>
        public bool HasSupportedTemplates
        {
            get
            {
                return this.hasSupportedTemplates;
            }

            set
            {
                if (this.hasSupportedTemplates != value)
                {
                    this.hasSupportedTemplates = value;
                    this.RaiseViewModelPropertyChanged("HasSupportedTemplates");
                }
            }
        }

        /// <summary>
        /// Gets or sets the busy text.
        /// The empty is resourced as we don't want to set the busy text as empty unnecessarily.
        /// </summary>
        public string BusyText
        {
            get
            {
                return this.busyText;
            }

            set
            {
                if (this.busyText != value)
                {
                    this.busyText = value;
                    this.RaiseViewModelPropertyChanged("BusyText");
                }
            }
        }
        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Initializes the available filters for this browser
        /// </summary>
        private void InitializeFilters()
        {
            this.Filters = this.GenerateFilters();
            foreach (FilterItem filterItem in this.Filters)
            {
                // Adding or removing any filter schedules a refresh, unless the filter reports
                // Handled.
                filterItem.FilterAdded += this.FilterAddedHandler;
                filterItem.FilterRemoved += this.FilterRemovedHandler;
            }
        }

        /// <summary>
        /// Raised By a Filter Item when the Filter Is Added
        /// </summary>
        /// <param name="sender">An Object Representing The Sender</param>
        /// <param name="args">Event Arguments</param>
        private void FilterAddedHandler(object sender, EventArgs args)
        {
            this.FilterHandler((FilterItem)sender);
        }

        /// <summary>
        /// Raised by a Filter Item when the Filter is Removed
        /// </summary>
        /// <param name="sender">An Object Representing the Sender</param>
        /// <param name="args">Event arguments</param>
        private void FilterRemovedHandler(object sender, EventArgs args)
        {
            this.FilterHandler((FilterItem)sender);
        }

        /// <summary>
        /// Takes Action upon A FilterAdded And Filter Removed Event
        /// </summary>
        /// <param name="filterItem">The Filter item that fired the event</param>
        private void FilterHandler(FilterItem filterItem)
        {
            this.filterModified = true;
            if (!filterItem.Handled)
            {
                this.RefreshFilters();
            }
        }

        /// <summary>
        /// Method used when an update on Templatization occurs (Progress to unplugged mode).
        /// </summary>
        public void Update()
        {
            // The dictionaries are cleared before the view models are disposed, so no lookup can
            // return a disposed instance. Update then leaves the browser in a pre-startup state
            // and re-runs the editor mode change.
            this.TemplateReferencesDictionary.Clear();
            this.TemplatesViewModelsDictionary.Clear();

            if (this.FlatCollectionView != null)
            {
                // The filter is detached before the view is dropped, so the default view stops
                // calling back into this instance.
                this.FlatCollectionView.Filter = null;
                this.FlatCollectionView = null;
            }

            this.FlatCollectionViewLiveShaping = null;

            if (this.CollectionAdapter != null)
            {
                this.CollectionAdapter.Dispose();
            }

            if (this.FlatCollection != null)
            {
                foreach (BrowserItemTemplateViewModel itemTemplateViewModel in this.FlatCollection)
                {
                    itemTemplateViewModel.Dispose();
                }

                this.FlatCollection.Clear();
            }

            this.IsStartupComplete = false;
            this.OnEditorModeChange();
        }

        /// <summary>
        /// Loads the base templates if the node is selected.
        /// </summary>
        protected void LoadBaseTemplates()
        {
            this.Frame.DomainObjectService.ExecuteQuery(new GetRoot()).ProceedWith(this.BaseTemplatesResult);
        }

        /// <summary>
        /// The result of the ListTemplatesByType.
        /// </summary>
        /// <param name="result">The result.</param>
        private void BaseTemplatesResult(Result result)
        {
            // Sets the bool to say we can not evaluate filters
            this.AllowEvaluateFilters = false;

            // Sets the bool to say we are loading so we do not fire events when we do not want to.
            this.isloading = true;

            BackgroundWorker bgw = new BackgroundWorker();
            bgw.DoWork += (sender, args) =>
            {
                // For template editors, loading is abandoned when the context or this browser has
                // already been disposed.
                if (this.Frame.ContextInfo != null && this.Frame.ContextInfo is BaseTemplateEditorContext)
                {
                    if (this.Context == null || this.Context.IsDisposed || this.browserDispose)
                    {
                        return;
                    }
                }

                // Sets the collection.
                ResultObject<Root> rootResult = (ResultObject<Root>)result;

                // A marshalling collection is used because items are added from this background
                // thread.
                this.FlatCollection = new MarshalObservableCollection<BrowserItemTemplateViewModel>();

                this.CollectionAdapter = new BrowserCollectionAdapter(this.Frame, (INotifyCollectionChanged)rootResult.Result.Children, this, null, this.CollectionViewModelGenerated);
                this.CollectionAdapter.ItemDeleted += this.ItemDeleted;

                this.FlatCollectionView = CollectionViewSource.GetDefaultView(this.FlatCollection);

                // Filters and live shaping are attached on the UI thread. The call does not wait,
                // so it may run after the code below.
                DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
                {
                    this.CollectionAdapter.CollectionView.Filter = this.TreeViewFilter;
                    this.FlatCollectionView.Filter = this.EvaluateFilters;

                    this.ActivateLiveShaping();
                }, false);

                // This is the bulk in-use calculation for everything generated during load.
                // Per-item calculation was skipped while isloading was true.
                this.CalculateTemplatesInUse(this.FlatCollection.ToList());

                // This is a hotfix so that we can safely analyze the templates on browser load without
                // breaking the load process for categories without any supported templates.
                this.AllowEvaluateFilters = true;

                // Marks when we are no longer in a laoding state.
                this.isloading = false;

                // Validates all templates
                this.ValidateTemplates();
            };

            bgw.RunWorkerCompletedSafe((sender, args) =>
            {
                // The busy state ends when the worker completes, including when the load was
                // abandoned early or failed; a failure is reported to the user.
                this.IsToolBusy = false;
            }, error => this.IsToolBusy = false);

            bgw.RunWorkerAsync();
        }

        /// <summary>
        /// Validates all supported templates.
        /// </summary>
        protected void ValidateTemplates()
        {
            List<BrowserItemTemplateViewModel> viewModels = this.FlatCollection.ToList();
            this.ValidateSupportedTemplate(viewModels, false);
        }

        /// <summary>
        /// Validates the supported template of the provided viewmodel.
        /// </summary>
        /// <param name="itemTemplateToValidate">The <see cref="BrowserItemTemplateViewModel"/> to validate.</param>
        public void ValidateTemplate(BrowserItemTemplateViewModel itemTemplateToValidate)
        {
            List<BrowserItemTemplateViewModel> viewModels = new List<BrowserItemTemplateViewModel> { itemTemplateToValidate };
            this.ValidateSupportedTemplate(viewModels);
        }

        /// <summary>
        /// Validates the supported status of the templates being dropped on the browser.
        /// </summary>
        /// <param name="viewModels">The list of <see cref="BrowserItemTemplateViewModel"/> to calculate supported templates for.</param>
        /// <param name="IsSave">When false, the supported status will not be set back on the client model.</param>
        public virtual void ValidateSupportedTemplate(List<BrowserItemTemplateViewModel> viewModels, bool IsSave = true)
        {
            // Now that we have validated the templates, we want to make sure filters can be in use.
            this.AllowEvaluateFilters = true;
        }

        /// <summary>
        /// Calculates which of the provided templates are in use.
        /// </summary>
        /// <param name="viewModels">The view models to analyze.</param>
        protected virtual void CalculateTemplatesInUse(List<BrowserItemTemplateViewModel> viewModels)
        {
        }

        /// <summary>
        /// Checks if the provided view model is in use
        /// </summary>
        /// <param name="viewModel">The view model to analyze</param>
        protected virtual void CalculateTemplateInUse(BrowserItemTemplateViewModel viewModel)
        {
        }

        /// <summary>
        /// Handles the deletion of an item and everything associated with it.
        /// </summary>
        /// <param name="sender">Sender object that associated with event</param>
        /// <param name="e">Notify changes required for event trigger</param>
        public void ItemDeleted(object sender, NotifyCollectionChangedEventArgs e)
        {
            // OldItems is assumed to be non-null, which holds for Remove and Replace events.
            foreach (BrowserReferenceViewModel browserReferenceViewModel in e.OldItems.OfType<BrowserReferenceViewModel>())
            {
                List<Reference> list = this.FindListReferences(browserReferenceViewModel);

                if (list != null)
                {
                    BaseTemplate baseTemplateKey = this.FindBaseTemplateKey(browserReferenceViewModel);

                    // A template stays in the flat list while any reference to it remains. It
                    // leaves only when its last reference is removed.
                    list.Remove(browserReferenceViewModel.Model);

                    if (list.Count == 0 && baseTemplateKey != null)
                    {
                        this.TemplateReferencesDictionary.Remove(baseTemplateKey);

                        // deletedTemplateViewModel can be null here. SetLastVersion is called
                        // only after the null check, since it dereferences item.Model.
                        BrowserItemTemplateViewModel deletedTemplateViewModel = this.FlatCollection.FirstOrDefault(i => i.Model.Equals(baseTemplateKey));
                        this.FlatCollection.Remove(deletedTemplateViewModel);

                        if (deletedTemplateViewModel != null)
                        {
                            // Sets the state to the last state
                            this.SetLastVersion(deletedTemplateViewModel, false);

                            this.TemplatesViewModelsDictionary.Remove(baseTemplateKey);
                        }
                    }
                }
            }

            if (e.OldItems.Count > 0)
            {
                this.RefreshFilters();
            }
        }

        /// <summary>
        /// Finds the list of references that contains the model of the provided view model.
        /// </summary>
        /// <param name="browserReferenceViewModel">The reference view model to look for.</param>
        /// <returns>The list of references containing the model, or null.</returns>
        private List<Reference> FindListReferences(BrowserReferenceViewModel browserReferenceViewModel)
        {
            return this.TemplateReferencesDictionary
                .Select(pair => pair.Value)
                .FirstOrDefault(list => list.Contains(browserReferenceViewModel.Model));
        }

        /// <summary>
        /// Finds the base template under which the model of the provided view model is referenced.
        /// </summary>
        /// <param name="browserReferenceViewModel">The reference view model to look for.</param>
        /// <returns>The base template key, or null.</returns>
        private BaseTemplate FindBaseTemplateKey(BrowserReferenceViewModel browserReferenceViewModel)
        {
            return this.TemplateReferencesDictionary
                .Where(pair => pair.Value.Contains(browserReferenceViewModel.Model))
                .Select(pair => pair.Key)
                .FirstOrDefault();
        }

        /// <summary>
        /// Method used when the collection adapter generates a view model.
        /// </summary>
        /// <param name="sender">The generated view model.</param>
        /// <param name="e">Event specific arguments.</param>
        public void CollectionViewModelGenerated(ObservableViewModelBase sender, ViewModelGeneratedEventArgs e)
        {
            BrowserReferenceViewModel browserReferenceViewModel = sender as BrowserReferenceViewModel;
            if (browserReferenceViewModel != null)
            {
                // The flat list holds one view model per target BaseTemplate. Further references
                // to an existing target reuse it and only extend its reference list.
                if (this.TemplateReferencesDictionary.ContainsKey(browserReferenceViewModel.GetTargetBaseTemplate()))
                {
                    this.TemplateReferencesDictionary[browserReferenceViewModel.GetTargetBaseTemplate()].Add(browserReferenceViewModel.Model);
                    BrowserItemTemplateViewModel existingViewModel = this.FlatCollection.FirstOrDefault(i => i.Model.Equals(browserReferenceViewModel.GetTargetBaseTemplate()));
                    browserReferenceViewModel.BrowserItemTemplateViewModel = existingViewModel;
                    this.RefreshFilters();
                    return;
                }

                this.TemplateReferencesDictionary.Add(browserReferenceViewModel.GetTargetBaseTemplate(), new List<Reference> { browserReferenceViewModel.Model });
                // A new target gets its own view model, which is registered in the dictionary
                // before SetLastVersion. Otherwise the version ranking would not see it.
                BrowserItemTemplateViewModel newViewModel = new BrowserItemTemplateViewModel(browserReferenceViewModel.GetTargetBaseTemplate(), this.Frame);
                this.FlatCollection.Add(newViewModel);
                this.TemplatesViewModelsDictionary.Add(newViewModel.GetTargetBaseTemplate(), newViewModel);
                browserReferenceViewModel.BrowserItemTemplateViewModel = newViewModel;

                // Sets the state to the last state
                this.SetLastVersion(newViewModel, true);

                // During the initial load these per-item calls are skipped, because the loader
                // computes them for the whole list afterwards.
                if (!this.isloading)
                {
                    this.CalculateTemplateInUse(newViewModel);
                    this.ValidateTemplate(newViewModel);
                }
            }
            else
            {
                BrowserFolderViewModel folderViewModel = sender as BrowserFolderViewModel;
                if (folderViewModel != null)
                {
                    // Nested folders get the tree filter as they are generated, so filtering
                    // applies at every depth.
                    folderViewModel.CollectionAdapter.CollectionView.Filter = this.TreeViewFilter;
                }
            }
        }

        /// <summary>
        /// Method used when a derived class attempts to change the target of one of its references.
        /// </summary>
        /// <param name="target">The new target.</param>
        /// <param name="referenceViewModel">The <see cref="BrowserReferenceViewModel"/> being updated.</param>
        public void ChangeTarget(BaseTemplate target, BrowserReferenceViewModel referenceViewModel)
        {
            if (target == null)
            {
                return;
            }

            BaseTemplate templateKey;
            BrowserItemTemplateViewModel newViewModel;
            // For a target not yet tracked, a new entry holding only this reference is added.
            // The old target keeps its entry while other references still point at it.
            if (!this.TemplateReferencesDictionary.ContainsKey(target))
            {
                // Copy list of referesces from the old target
                templateKey = referenceViewModel.BrowserItemTemplateViewModel.GetTargetBaseTemplate();

                if (templateKey == null)
                {
                    return;
                }

                List<Reference> oldReferences;
                if (this.TemplateReferencesDictionary.TryGetValue(templateKey, out oldReferences))
                {
                    oldReferences.Remove(referenceViewModel.Model);
                }

                bool oldTargetUnused = oldReferences == null || oldReferences.Count == 0;
                if (oldTargetUnused)
                {
                    this.TemplateReferencesDictionary.Remove(templateKey);

                    // Remove old target view model
                    this.FlatCollection.Remove(referenceViewModel.BrowserItemTemplateViewModel);
                }

                this.TemplateReferencesDictionary.Add(target, new List<Reference> { referenceViewModel.Model });

                // Create new target viewModel
                newViewModel = new BrowserItemTemplateViewModel(target, this.Frame);
                this.FlatCollection.Add(newViewModel);

                // Update dictionary
                if (oldTargetUnused)
                {
                    this.TemplatesViewModelsDictionary.Remove(templateKey);
                }

                this.TemplatesViewModelsDictionary.Add(target, newViewModel);

                // Update targetviewmodel
                referenceViewModel.BrowserItemTemplateViewModel = newViewModel;

                // Sets the state to the last state
                this.SetLastVersion(newViewModel, true);

                // Calculate InUse for the new viewModel
                this.CalculateTemplateInUse(newViewModel);

                // Validate the new viewModel
                this.ValidateTemplate(newViewModel);
            }
            else
            {
                // The target is already tracked, so its existing view model is shared and nothing
                // else changes.
                newViewModel = this.FlatCollection.FirstOrDefault(i => i.Model.Equals(target));
                referenceViewModel.BrowserItemTemplateViewModel = newViewModel;
            }
        }

        /// <summary>
        /// Allows a derived class to dynamically generate the list of filters available for that browser instance
        /// </summary>
        /// <returns>A List containing the applicable browser filters for the current browser</returns>
        protected virtual List<FilterItem> GenerateFilters()
        {
            List<FilterItem> filterList = new List<FilterItem>();
            // Text search is a case-insensitive substring match on Identifier. An empty or
            // whitespace search lets every item through. The cast assumes every filtered object is
            // a BrowserItemViewModel.
            filterList.Add(new FilterItem(info => string.IsNullOrWhiteSpace(this.CurrentSearch) ||
                            ((BrowserItemViewModel)info).Identifier.ToUpperInvariant().Contains(this.CurrentSearch.ToUpperInvariant()))
            { Name = "TextSearchFilter", HasVisualRepresentation = false, FilterOperation = FilterOperation.And, IsSelected = true });

            // Unsupported items are always hidden by this default AND filter.
            filterList.Add(new FilterItem(info => ((BrowserItemViewModel)info).IsSupported)
            { Name = "IsSupported", IsSelected = true, FilterOperation = FilterOperation.And, HasVisualRepresentation = false });

            return filterList;
        }

        /// <summary>
        /// Sets the existing highest version of that template.
        /// </summary>
        /// <param name="item">The ItemViewModel</param>
        /// <param name="isCreate">Determine if the template was created or loaded</param>
        public void SetLastVersion(BrowserItemTemplateViewModel item, bool isCreate)
        {
            // On delete, the item is removed first so it takes no part in the ranking. On create,
            // it must already be in the dictionary.
            if (!isCreate)
            {
                ////Remove the item from dictionary so the item can be replaced
                ////with another state.
                this.TemplatesViewModelsDictionary.Remove(item.Model);
            }

            // Only templates in Current state that share the identifier and the same kind,
            // Interface or Template, are compared. Exactly one of them, the highest Version, is
            // marked last. For example, versions 1, 3 and 2 are ordered 3, 2, 1, and only 3 gets
            // IsLastVersion.
            List<BrowserItemTemplateViewModel> filteredTemplates = this.TemplatesViewModelsDictionary
                   .Where(pair => pair.Key.Identifier == item.Identifier && ((item.Model is Interface) ? (pair.Key is Interface) : (pair.Key is Template)) && pair.Key.State == StateType.Current)
                   .Select(pair => pair.Value)
                   .OrderByDescending(template => template.Version)
                   .ToList();

            for (int i = 0; i < filteredTemplates.Count; i++)
            {
                filteredTemplates[i].IsLastVersion = i == 0;
            }
        }

        /// <summary>
        /// Method used to restart the refresh timer for the filter evaluations.
        /// </summary>
        protected void RefreshFilters()
        {
            // Requests made before filters are allowed are dropped rather than queued.
            if (!this.AllowEvaluateFilters)
            {
                return;
            }

            try
            {
                this.refreshFilterTimer.Stop();
                this.refreshFilterTimer.Start();
            }
            catch (ObjectDisposedException)
            {
                //Based on the same observed issue on the reference manager
                //(Issue in RM and TPA wherein it could crash when quickly resizing the browser.)
                //currently we have no remedy other than not to throw this exception.
            }
        }
        
        /// <summary>
        /// Method used to refresh the filterview after the 1s timer has executed.
        /// </summary>
        private async void RefreshAfterTimerElapse()
        {
            this.IsToolBusy = true;

            // This delay allows collectionviews to Ready
            await Task.Delay(15);

            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
            {
                // Runs on the array of "browser items" and enables/disables
                // the visibility of an entire category.
                if (this.FlatCollectionView != null)
                {
                    this.FlatCollectionView.Refresh();
                }

                // Due to MVVM we need to ensure our treeview runs through the items and refreshes each category because if we add more categories
                // while our filter is applied we need to ensure that the filter is active on categories, sub categories and base templates.
                if (this.CollectionAdapter != null)
                {
                    this.RecursivelyRefreshTreeView(this.CollectionAdapter);
                }

                // IsToolBusy and IsSearching are cleared only after both the flat view and every
                // tree level have been refreshed.
                this.IsToolBusy = false;
                this.IsSearching = false;
            }, true);
        }

        /// <summary>
        /// Method used to go into each folder category and refresh the children.
        /// </summary>
        /// <param name="adapter">The BrowserCollectionAdapter</param>
        private void RecursivelyRefreshTreeView(BrowserCollectionAdapter adapter)
        {
            // This takes the same lock as the adapter disposal in CleanUpmanagedResources, so a
            // tree refresh never walks adapters while they are being disposed. The lock is
            // reentrant, so the recursion does not deadlock.
            lock (this)
            {
                if (adapter != null)
                {
                    if (adapter.Collection != null)
                    {
                        foreach (BrowserFolderViewModel browserViewModel in adapter.Collection.Where(item => item is BrowserFolderViewModel))
                        {
                            // Child folders are refreshed before their own parent view.
                            // EvaluateFilters decides a folder's visibility from its children's
                            // IsVisible, so those values must be current when the parent is
                            // evaluated.
                            this.RecursivelyRefreshTreeView(browserViewModel.CollectionAdapter);
                        }
                    }

                    if (adapter.CollectionView != null)
                    {
                        adapter.CollectionView.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Method used when the refresh timer elapses.
        /// </summary>
        /// <param name="sender">Object that triggers the event</param>
        /// <param name="e">Event specific objects</param>
        private void OnRefreshTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped first so that AutoReset cannot fire again. A refresh happens
            // again only when RefreshFilters restarts the timer.
            this.refreshFilterTimer.Stop();
            
            // When the treeview is loading then we dont need to refresh the filter because it will refresh the filter.
            // This avoids NullReferanceExceptions
            if (!this.isloading)
            {
                // This call runs on a timer thread. It is async void, so exceptions thrown after
                // the await are not seen here, and any UI work must go through the dispatcher.
                this.RefreshAfterTimerElapse();
            }
        }

        /// <summary>
        /// Method used when the browser mode is changed between Advanced and Base mode.
        /// </summary>
        /// <param name="args">Event specific arguments.</param>
        private void OnBrowserModeSwitched(BrowserModeEventArgs args)
        {
            this.IsToolBusy = true;

            // A mode switch refreshes only the first time, or after the search or filters change.
            // Otherwise the previous filtering result still applies.
            if (this.filterModified || !this.modeChangedOnce)
            {
                this.RefreshFilters();
                this.filterModified = false;
                this.modeChangedOnce = true;
            }

            this.IsToolBusy = false;
        }

        /// <summary>
        /// Evaluating filters for the browser work area
        /// </summary>
        /// <param name="o">Object to be filtered</param>
        /// <returns>True if the object (o) passes the filter</returns>
        private bool EvaluateFilters(object o)
        {
            // Evaluating the filters only if we have loaded flat collection
            if (!this.AllowEvaluateFilters)
            {
                return false;
            }

            // Variable to be returned
            bool booleanToReturn;

            // BrowserFolderViewModel means that it is a base folder, hence visibility of the folder will depend upon the items in
            // the collection
            BrowserFolderViewModel folderObject = o as BrowserFolderViewModel;

            // A folder is visible when any child folder is already visible, or when at least one
            // reference directly inside it passes the filters. As a side effect, this sets
            // IsVisible and, during a text search, expands the folder.
            if (folderObject != null)
            {
                if (folderObject.CollectionAdapter.Collection.Any(item => item is BrowserFolderViewModel))
                {
                    // Checks whether any child folder is visible
                    booleanToReturn = folderObject.CollectionAdapter.Collection.OfType<BrowserFolderViewModel>().Any(item => item.IsVisible);

                    if (booleanToReturn)
                    {
                        folderObject.IsVisible = true;
                        if (!string.IsNullOrWhiteSpace(this.CurrentSearch))
                        {
                            folderObject.IsExpanded = true;
                        }

                        return true;
                    }
                }

                // Checks that atleast one Base Template is visible. If true, we change the visibility of the Categlory node
                booleanToReturn = folderObject.CollectionAdapter.Collection.Where(item => item is BrowserReferenceViewModel)
                            .Any(this.RunFilters);

                // IsVisible is written here so that the parent folder's evaluation can read it.
                folderObject.IsVisible = booleanToReturn;
                if (!string.IsNullOrWhiteSpace(this.CurrentSearch) && booleanToReturn)
                {
                    folderObject.IsExpanded = true;
                }

                return booleanToReturn;
            }

            // If its not a BrowserFolderViewModel, it must be be a BrowserReferenceViewModel
            booleanToReturn = this.RunFilters(o);

            return booleanToReturn;
        }

        /// <summary>
        /// Runs the logic behind execution of the filters.
        /// </summary>
        /// <param name="value">The value to be checked against the filter.</param>
        /// <returns>A bool value indicating if the value passed the filters.</returns>
        protected virtual bool RunFilters(object value)
        {
            // filtersToRun will contain a collection of successfully evaluated and selected filters which need to be ran
            List<FilterItem> filtersToRun = new List<FilterItem>();

            //// Using dispatcher since this is changing UI thus invoking this method from the UI thread.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
            {
                // The selected filters are read on the UI thread because the filter list is shared
                // with bound UI. The code waits for that read before using filtersToRun.
                filtersToRun = this.Filters.Where(item => item.IsSelected.Value == true).ToList();
            }
            , false);

            // or filters
            var orFilters = filtersToRun.Where(item => item.FilterOperation == FilterOperation.Or).ToList();

            // flagging and evaluate value, if all or flags are false means value didn't pass any of the or filters
            // hence false will be returned and are filters are ignored since there is no need to evaluate them
            bool andFlag = orFilters.Count == 0;
            if (andFlag)
            {
                // we won't return if there is no "or" filters in the filterstorun since it is possible one found
                // on the filters visible list thus proper filtering will have to take place
                if (this.Filters.Any(item => item.FilterOperation == FilterOperation.Or))
                {
                    return false;
                }
            }

            // When orFilters is empty, andFlag starts as true and the aggregate leaves it
            // unchanged. With OR filters, the starting value is false, so at least one of them
            // must evaluate to true.
            andFlag = orFilters.Aggregate(andFlag, (current, allOrFilter) => current || allOrFilter.Evaluate(value));

            bool orFlag = andFlag;

            // the previous result is the one used for the or filters
            return filtersToRun.Where(item => item.FilterOperation == FilterOperation.And)
                .Aggregate(orFlag, (current, andFilter) => current && andFilter.Evaluate(value));
        }

        /// <summary>
        /// Sets the flag based on items visibility if the item is a top level folder
        /// </summary>
        /// <param name="obj">Object to be filtered</param>
        /// <returns>True if the template passes the filter</returns>
        private bool TreeViewFilter(object obj)
        {
            return this.EvaluateFilters(obj);
        }

        /// <summary>
        /// Activates live filtering.
        /// </summary>
        protected virtual void ActivateLiveShaping()
        {
            // This assumes the default view supports live shaping, which holds for the
            // ListCollectionView that WPF creates over an ObservableCollection.
            this.FlatCollectionViewLiveShaping = (ICollectionViewLiveShaping)this.FlatCollectionView;
            this.FlatCollectionViewLiveShaping.IsLiveFiltering = true;
        }

        #region DragAndDrop
        /// <summary>
        /// Gets the DragData through the data passed in.
        /// </summary>
        /// <param name="dragDropInformation">DragDropInformation the DragData will be stored within</param>
        /// <returns>An instance of the IDataObject representing the dragData</returns>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // Encapsulates the dragged object in a list so that the drop logic
            // doesn't have to code for details about the drag source's data context.
            return new DataObject(typeof(IEnumerable<object>), new List<object> { dragDropInformation.DragSource });
        }

        /// <summary>
        /// Gets the status of the drag operation.
        /// </summary>
        /// <param name="dragDropInformation">The DragDropInformation of the drag operation.</param>
        /// <returns>A DragStatus representing the DragAllowed.</returns>
        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            // Only reference view models are allowed to drag
            if (dragDropInformation.DragSource is BrowserReferenceViewModel || dragDropInformation.DragSource is BrowserItemTemplateViewModel)
            {
                return Helper.ValidDrag(
                    string.Format(CultureInfo.CurrentCulture, Strings.DragOverFeedbackBrowser, ((BrowserItemViewModel)dragDropInformation.DragSource).Identifier) +
                    string.Format(CultureInfo.CurrentCulture, Strings.VersionFormat, ((BrowserItemViewModel)dragDropInformation.DragSource).Version));
            }

            return Helper.InvalidDrag(string.Empty);
        }

        /// <summary>
        /// Checks if the host can handle dropping the item that provided the drag source..
        /// </summary>
        /// <param name="dragSource">The <see cref="IDragSource"/> that  supports the drag operation.</param>
        /// <returns>A bool value indicating whether the dragged items can be dropped on the host.</returns>
        public bool CanHandle(IDragSource dragSource)
        {
            return true;
        }
        #endregion DragAndDrop

        /// <summary>
        /// Method used to clean up any managed resourcrs.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // The handler is detached and the timer stopped before disposal, so an elapsed event
            // already queued cannot start a refresh on a torn-down instance.
            this.refreshFilterTimer.Elapsed -= this.OnRefreshTimerElapsed;
            this.refreshFilterTimer.Stop();
            this.refreshFilterTimer.Dispose();
            this.AllowDrag = false;
            this.TemplateReferencesDictionary.Clear();
            this.TemplatesViewModelsDictionary.Clear();
            if (this.FlatCollectionView != null)
            {
                this.FlatCollectionView.Filter = null;
                this.FlatCollectionView = null;
            }

            this.FlatCollectionViewLiveShaping = null;

            lock (this)
            {
                if (this.CollectionAdapter != null)
                {
                    this.CollectionAdapter.ItemDeleted -= this.ItemDeleted;
                    this.CollectionAdapter.Dispose();
                }
            }

            if (this.FlatCollection != null)
            {
                foreach (BrowserItemTemplateViewModel itemTemplateViewModel in this.FlatCollection)
                {
                    itemTemplateViewModel.Dispose();
                }

                this.FlatCollection.Clear();
            }

            foreach (FilterItem filter in this.Filters)
            {
                filter.FilterAdded -= this.FilterAddedHandler;
                filter.FilterRemoved -= this.FilterRemovedHandler;
                filter.Dispose();
            }

            this.Filters.Clear();

            base.CleanUpmanagedResources();

            // remove notification subscription
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
            // This flag is checked by an in-flight background load, which then abandons its work.
            this.browserDispose = true;
        }

        /// <summary>
        /// Notifies the consumer with event messages
        /// </summary>
        /// <param name="message">Encapsulation of messages service to UI</param>
        public virtual void Notify(NotificationItemBase message)
        {
            var evt = message as MovedItems;
            // Only MovedItems notifications from the "Global" system trigger a refresh. The
            // comparison is ordinal and case-sensitive.
            if (evt != null && string.CompareOrdinal(evt.System, "Global") == 0)
            {
                // if any template(s) have been cut/pasted (or dragged/dropped), moved to different folders (or embeded towards other stuff)
                // then, we refresh the filters. Normally containing browser tab should own the update logic
                this.RefreshFilters();
            }
        }

        /// <summary>
        /// Return all filters that used at current browser pane.
        /// </summary>
        /// <param name="uniqueName">Unique name of column.</param>
        /// <param name="filterDescriptors">The filters that used at current browser pane.</param>
        /// <returns>Distinct data that used for data bind</returns>
        public System.Collections.IEnumerable GetDistinctFilters(string uniqueName, CompositeFilterDescriptorCollection filterDescriptors)
        {
            // Filter unsupported
            List<BrowserItemTemplateViewModel> filteredItems = this.FlatCollection.Where(i => i.IsSupported).ToList();

            if (!string.IsNullOrEmpty(this.CurrentSearch))
            {
                filteredItems = filteredItems.Where(i => i.Identifier.IndexOf(this.CurrentSearch, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            }

            foreach (Telerik.Windows.Controls.GridView.IColumnFilterDescriptor filterDescriptor in filterDescriptors.Where(item => !((Telerik.Windows.Controls.GridView.IColumnFilterDescriptor)item).Column.UniqueName.Equals(uniqueName)))
            {
                filteredItems = this.CreateFilterData(filteredItems, filterDescriptor);
            }

            // Distinct uses the values' default equality. A null value from GetValue appears once
            // as a possible choice.
            return (from item in filteredItems select item.GetValue(uniqueName)).Distinct();
        }

        /// <summary>
        /// Filter the browser items with the given filter.
        /// </summary>
        /// <param name="items">Browser items to filter.</param>
        /// <param name="filterDescriptor">The filters that used at current browser pane.</param>
        /// <returns>Filtered browser items.</returns>
        private List<BrowserItemTemplateViewModel> CreateFilterData(List<BrowserItemTemplateViewModel> items, Telerik.Windows.Controls.GridView.IColumnFilterDescriptor filterDescriptor)
        {
            List<object> distinctValues = filterDescriptor.DistinctFilter.DistinctValues.ToList();
            string propertyName = filterDescriptor.Column.UniqueName;

            List<FilterData> filterDatas = new List<FilterData>();
            // Checked distinct values form one IsEqualTo filter that matches any of them. With
            // none checked, only the field filters apply.
            if (distinctValues.Any())
            {
                FilterData distinctFilter = new FilterData
                {
                    Operator = FilterOperator.IsEqualTo,
                    LogicalOperator = FilterCompositionLogicalOperator.And,
                    Name = propertyName
                };

                foreach (var value in distinctValues)
                {
                    distinctFilter.Values.Add(value.ToString());
                }

                filterDatas.Add(distinctFilter);
            }

            this.CreateFieldFilters(filterDatas, filterDescriptor);

            return GetFilteredItems(items, filterDatas, propertyName).ToList();
        }

        /// <summary>
        /// Returns the Filtered Items based on the conditions.
        /// </summary>
        /// <param name="items">Browser items to filter</param>
        /// <param name="filters">Items filters that used at current browser pane.</param>
        /// <param name="propertyName">Name of the filter property.</param>
        /// <returns>Filtered browser items.</returns>
        public static IList<BrowserItemTemplateViewModel> GetFilteredItems(IList<BrowserItemTemplateViewModel> items, List<FilterData> filters, string propertyName)
        {
            // filteredItemsList that we want to do the filtering on.
            List<BrowserItemTemplateViewModel> itemsToFilter = new List<BrowserItemTemplateViewModel>(items);
            // itemsList starts as the same list object as itemsToFilter, not a copy. An AND step
            // clears and refills it, which also overwrites itemsToFilter, so a later OR step
            // restarts from the narrowed set rather than the original items.
            List<BrowserItemTemplateViewModel> itemsList = itemsToFilter;

            // Contains the filtered results after executing filter 
            List<BrowserItemTemplateViewModel> intermediateFilteredItemsList = new List<BrowserItemTemplateViewModel>();

            //// Contains the final distinct results after filtering
            List<BrowserItemTemplateViewModel> finalFilteredItemsList = new List<BrowserItemTemplateViewModel>();

            foreach (FilterData filterData in filters)
            {
                // Collecting the filter operator, logical operator, values needed for filtering from filterData collection
                IList<string> filterValues = filterData.Values;
                FilterOperator filterOperator = filterData.Operator;
                switch (filterOperator)
                {
                    case FilterOperator.IsEqualTo:
                        // Each condition keeps an item when any one of its values matches. Null
                        // property values never match, except under IsEmpty.
                        intermediateFilteredItemsList.AddRange(itemsList.Where(item => filterValues.Any(filterValue => item.GetValue(propertyName) != null && item.GetValue(propertyName).ToString().Equals(filterValue, StringComparison.OrdinalIgnoreCase))));
                        break;
                    case FilterOperator.StartsWith:
                        intermediateFilteredItemsList.AddRange(itemsList.Where(item => filterValues.Any(filterValue => item.GetValue(propertyName) != null && item.GetValue(propertyName).ToString().StartsWith(filterValue, StringComparison.OrdinalIgnoreCase))));
                        break;
                    case FilterOperator.EndsWith:
                        intermediateFilteredItemsList.AddRange(itemsList.Where(item => filterValues.Any(filterValue => item.GetValue(propertyName) != null && item.GetValue(propertyName).ToString().EndsWith(filterValue, StringComparison.OrdinalIgnoreCase))));
                        break;
                    case FilterOperator.IsNotEqualTo:
                        // With several values, IsNotEqualTo and DoesNotContain keep an item that
                        // differs from any one value, not from all of them.
                        intermediateFilteredItemsList.AddRange(itemsList.Where(item => filterValues.Any(filterValue => item.GetValue(propertyName) != null && !item.GetValue(propertyName).ToString().Equals(filterValue, StringComparison.OrdinalIgnoreCase))));
                        break;
                    case FilterOperator.Contains:
                        intermediateFilteredItemsList.AddRange(itemsList.Where(item => filterValues.Any(filterValue => item.GetValue(propertyName) != null && item.GetValue(propertyName).ToString().ToUpperInvariant().Contains(filterValue.ToUpperInvariant()))));
                        break;
                    case FilterOperator.DoesNotContain:
                        intermediateFilteredItemsList.AddRange(itemsList.Where(item => filterValues.Any(filterValue => item.GetValue(propertyName) != null && !item.GetValue(propertyName).ToString().ToUpperInvariant().Contains(filterValue.ToUpperInvariant()))));
                        break;
                    case FilterOperator.IsEmpty:
                        intermediateFilteredItemsList.AddRange(itemsList.Where(item => string.IsNullOrWhiteSpace(item.GetValue(propertyName)?.ToString())));
                        break;
                    case FilterOperator.IsNotEmpty:
                        intermediateFilteredItemsList.AddRange(itemsList.Where(item => !string.IsNullOrWhiteSpace(item.GetValue(propertyName)?.ToString())));
                        break;
                }

                //// Filtering all the distinct results for each filter and storing the results.
                finalFilteredItemsList.Clear();
                finalFilteredItemsList.AddRange(intermediateFilteredItemsList.Distinct());

                //// If the next filter is an "OR" filter, then we need to evaluate it on the original collection of items.
                if (filterData.LogicalOperator == FilterCompositionLogicalOperator.Or)
                {
                    itemsList = itemsToFilter;
                }

                //// If the next filter is an "AND" filter, then we need to evaluate it on the filtered collection of items.
                else if (filterData.LogicalOperator == FilterCompositionLogicalOperator.And)
                {
                    itemsList.Clear();
                    itemsList.AddRange(intermediateFilteredItemsList);
                    intermediateFilteredItemsList.Clear();
                }
            }

            return finalFilteredItemsList.Distinct().ToList();
        }

        /// <summary>
        /// Fils the filters data.
        /// </summary>
        /// <param name="filters">The filter to fill.</param>
        /// <param name="filterDescriptor">The filterdescriptor to check against.</param>
        private void CreateFieldFilters(List<FilterData> filters, Telerik.Windows.Controls.GridView.IColumnFilterDescriptor filterDescriptor)
        {
            // Both field filter values are converted with ToString without a null check. An empty
            // value leaves that condition out, apart from the IsEmpty and IsNotEmpty operators
            // added below.
            string value1 = filterDescriptor.FieldFilter.Filter1.Value.ToString();
            string value2 = filterDescriptor.FieldFilter.Filter2.Value.ToString();
            var operator1 = filterDescriptor.FieldFilter.Filter1.Operator;
            var operator2 = filterDescriptor.FieldFilter.Filter2.Operator;
            var composition = filterDescriptor.FieldFilter.LogicalOperator;
            var propertyName = filterDescriptor.Column.UniqueName;

            if (!string.IsNullOrWhiteSpace(value1))
            {
                FilterData primaryFilter = new FilterData
                {
                    Operator = operator1,
                    LogicalOperator = composition,
                    Name = propertyName
                };

                primaryFilter.Values.Add(value1);
                filters.Add(primaryFilter);
            }

            if (!string.IsNullOrWhiteSpace(value2))
            {
                // The second condition has no LogicalOperator set, so it uses FilterData's default
                // composition.
                FilterData secondaryFilter = new FilterData
                {
                    Operator = operator2,
                    Name = propertyName
                };

                secondaryFilter.Values.Add(value2);
                filters.Add(secondaryFilter);
            }

            // IsEmpty and IsNotEmpty need no value, so they are added separately. Such a filter
            // has no Values entries, and GetFilteredItems ignores the values for these operators.
            if (operator1 == FilterOperator.IsEmpty || operator1 == FilterOperator.IsNotEmpty)
            {
                FilterData singlefilter = new FilterData
                {
                    Operator = operator1,
                    LogicalOperator = composition,
                    Name = propertyName
                };

                filters.Add(singlefilter);
            }

            if (operator2 == FilterOperator.IsEmpty || operator2 == FilterOperator.IsNotEmpty)
            {
                FilterData singlefilter = new FilterData
                {
                    Operator = operator2,
                    Name = propertyName
                };

                filters.Add(singlefilter);
            }
        }

        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The help topic depends on the editor hosting this browser. Any editor other than the
            // interface and facet editors gets the last key.
            if (this.Context.Editor is InterfaceEditorViewModel)
            {
                return new HelpContext("GT.IE.TemplateBrowserPane", false);
            }
            else if (this.Context.Editor is FacetEditorViewModel)
            {
                return new HelpContext("GT.FE.TemplateBrowserPane", false);
            }

            return new HelpContext("GT.CE.TemplateBrowserPane", false);
        }

        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This provider only handles requests that do not name a specific help item.
            return item.HelpItem == null;
        }

        #endregion Methods
    }
}
