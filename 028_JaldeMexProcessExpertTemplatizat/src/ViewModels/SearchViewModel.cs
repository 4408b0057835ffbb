/*
 * Abstract base for a search panel: each assignment to SearchValue is passed to SendQuery, which
 * subclasses implement, and SearchChangeCommand feeds SearchValue from the text carried by a
 * routed event. Results live in a suspendable observable collection that Sort rebuilds with a
 * SearchComparer, one pass per sort descriptor, using a snapshot of the first result order kept in
 * OriginalCollection. GetAndUpdateRecentSearchHistory reads a per-user comma-separated history
 * kept under the query's first letter, lists up to three matching entries and then saves the
 * query. Frame must be set before Context, the close command or the history code are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls.DataGrid.Behaviors;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using Telerik.Windows.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class SearchViewModel : ObservableViewModelBase, ISearchProvider
    {
        #region Private members

        private string searchValue;
        private RelayCommand<RoutedEventArgs> searchChangeCommand;
        private SuspendableObservableCollection<SearchItemViewModel> collectionResults;
        private bool isSearchComplete;
        private string emptyText;
        private bool hasResults;
        private bool isSearching;
        private string selectedTextValue;
        private string searchText;
        private RelayCommand<RoutedEventArgs> closeSearchCommand;
        private IEnumerable<string> searchHistoryResults;
        private bool isSearchHistoryVisible;

        #endregion Private members

        #region Properties

        /// <summary>
        /// Called on every SearchValue assignment; subclasses run the search and fill
        /// CollectionResults.
        /// </summary>
        public abstract void SendQuery(string queryValue);

        public string SearchValue
        {
            get { return this.searchValue; }
            // There is no equality check, so assigning the same text sends the query again; the
            // query is sent before the change is raised.
            set
            {
                this.searchValue = value;
                this.SendQuery(value);

                this.RaiseViewModelPropertyChanged("SearchValue");
            }
        }

        [RaisePropertyChanged]
        public RelayCommand<RoutedEventArgs> SearchChangeCommand
        {
            get { return this.searchChangeCommand; }
            set
            {
                if (this.searchChangeCommand != value)
                {
                    this.searchChangeCommand = value;
                    this.RaiseViewModelPropertyChanged("SearchChangeCommand");
                }
            }
        }

        [RaisePropertyChanged]
        public SuspendableObservableCollection<SearchItemViewModel> CollectionResults
        {
            get { return this.collectionResults; }
            set
            {
                if (this.collectionResults != value)
                {
                    this.collectionResults = value;
                    this.RaiseViewModelPropertyChanged("CollectionResults");
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsSearchComplete
        {
            get { return this.isSearchComplete; }
            set
            {
                if (this.isSearchComplete != value)
                {
                    this.isSearchComplete = value;
                    this.RaiseViewModelPropertyChanged("IsSearchComplete");
                }
            }
        }

        [RaisePropertyChanged]
        public string EmptyText
        {
            get { return this.emptyText; }
            set
            {
                if (this.emptyText != value)
                {
                    this.emptyText = value;
                    this.RaiseViewModelPropertyChanged("EmptyText");
                }
            }
        }

        [RaisePropertyChanged]
        public bool HasResults
        {
            get { return this.hasResults; }
            set
            {
                if (this.hasResults != value)
                {
                    this.hasResults = value;
                    this.RaiseViewModelPropertyChanged("HasResults");
                }
            }
        }

        /// <summary>
        /// Context and the close command read through this frame; both fail if it is null.
        /// </summary>
        public IViewFrame Frame { get; set; }

        [RaisePropertyChanged]
        public bool IsSearching
        {
            get { return this.isSearching; }
            set
            {
                if (this.isSearching != value)
                {
                    this.isSearching = value;
                    this.RaiseViewModelPropertyChanged("IsSearching");
                }
            }
        }

        [RaisePropertyChanged]
        public string SelectedTextValue
        {
            get { return this.selectedTextValue; }
            set
            {
                if (this.selectedTextValue != value)
                {
                    this.selectedTextValue = value;
                    this.RaiseViewModelPropertyChanged("SelectedTextValue");
                }
            }
        }

        [RaisePropertyChanged]
        public string SearchText
        {
            get { return this.searchText; }
            set
            {
                if (this.searchText != value)
                {
                    this.searchText = value;
                    this.RaiseViewModelPropertyChanged("SearchText");
                }
            }
        }

        public TemplatizationContext Context
        {
            // ContextInfo must be a TemplateExplorerContext, otherwise the cast throws
            // InvalidCastException.
            get { return ((TemplateExplorerContext)Frame.ContextInfo); }
        }

        [RaisePropertyChanged]
        public RelayCommand<RoutedEventArgs> CloseSearchCommand
        {
            get { return this.closeSearchCommand; }
            set
            {
                if (this.closeSearchCommand != value)
                {
                    this.closeSearchCommand = value;
                    this.RaiseViewModelPropertyChanged("CloseSearchCommand");
                }
            }
        }

        [RaisePropertyChanged]
        public IEnumerable<string> SearchHistoryResults
        {
            get { return this.searchHistoryResults; }
            set
            {
                if (this.searchHistoryResults != value)
                {
                    this.searchHistoryResults = value;
                    this.RaiseViewModelPropertyChanged("SearchHistoryResults");
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsSearchHistoryVisible
        {
            get { return this.isSearchHistoryVisible; }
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
        /// Filled from CollectionResults on a Sort call made while it is null or empty and kept
        /// afterwards; it is passed to every SearchComparer.
        /// </summary>
        public List<SearchItemViewModel> OriginalCollection { get; private set; }

        #endregion

        #region Sort grid items, to grid items
        public void Sort()
        {
            // The snapshot is taken only once; later Sort calls keep the order they first saw,
            // even if the results changed since.
            if (this.OriginalCollection == null || this.OriginalCollection.Count == 0)
            {
                this.OriginalCollection = new List<SearchItemViewModel>();
                foreach (SearchItemViewModel si in this.CollectionResults)
                {
                    this.OriginalCollection.Add(si);
                }
            }

            SearchComparer searchComparer = new SearchComparer { OriginalCollection = this.OriginalCollection, SortDescriptors = this.SortDescriptors };

            // Each descriptor index triggers a full rebuild: two descriptors give two passes, with
            // SortIndex 0 and then 1. With no descriptors one pass with index 0 still runs.
            if (this.SortDescriptors.Count > 0)
            {
                for (int i = 0; i < this.SortDescriptors.Count; i++)
                {
                    this.SortGrid(searchComparer, i);
                }
            }
            else
            {
                this.SortGrid(searchComparer, 0);
            }
        }

        void SortGrid(SearchComparer comparer, int index)
        {
            // The copy is needed because Clear would otherwise empty the very items being
            // re-added.
            List<SearchItemViewModel> tempSource = this.CollectionResults.ToList();

            // Notifications are suspended so Clear and the adds that follow do not raise one event
            // per item.
            this.CollectionResults.SuspendNotification();
            this.CollectionResults.Clear();

            comparer.SortIndex = index;
            foreach (SearchItemViewModel si in tempSource)
            {
                // Each item is re-inserted through SortedAdd using the comparer with this pass's
                // SortIndex.
                this.CollectionResults.SortedAdd(si, comparer);
            }

            this.CollectionResults.ResumeNotification();

            // The property change is raised after notifications resume so bindings refresh the
            // whole list once.
            this.RaiseViewModelPropertyChanged(() => this.CollectionResults);
        }

        public SortDescriptorCollection SortDescriptors { get; private set; }
        #endregion

        #region Construction
        protected SearchViewModel(IViewFrame frame)
        {
            this.Frame = frame;

            this.CollectionResults = new SuspendableObservableCollection<SearchItemViewModel>();
            this.SearchChangeCommand = new RelayCommand<RoutedEventArgs>(this.SearchChange);
            this.CloseSearchCommand = new RelayCommand<RoutedEventArgs>(ExecuteCloseSearchCommand);
            this.SortDescriptors = new SortDescriptorCollection();
        }

        /// <summary>
        /// Turns off the editor's searching state in the context, not this view model's
        /// IsSearching.
        /// </summary>
        private void ExecuteCloseSearchCommand(RoutedEventArgs eventArgs)
        {
            this.Context.Editor.IsSearching = false;
        }

        #endregion End of Construction

        #region Commands

        protected void SearchChange(RoutedEventArgs e)
        {
            // An OriginalSource that is not a string becomes null, which is still assigned and
            // passed on to SendQuery.
            string searchBoxText = e.OriginalSource as string;
            this.SearchValue = searchBoxText;
        }

        #endregion

        #region Dispose resources

        protected override void CleanUpmanagedResources()
        {
            this.SearchChangeCommand = null;

            if (this.CollectionResults != null)
            {
                // Each result item is disposed with the panel.
                foreach (SearchItemViewModel si in this.CollectionResults)
                {
                    si.Dispose();
                }
            }
            
            base.CleanUpmanagedResources();
        }
        #endregion

        #region Search History
        public void GetAndUpdateRecentSearchHistory(string queryValue, bool showHistory, string searchHistoryRegistryKey)
        {
            // History is hidden first, so a blank query leaves it hidden and returns without
            // reading or saving anything.
            this.IsSearchHistoryVisible = false;

            // Get search history
            if (string.IsNullOrWhiteSpace(queryValue))
            {
                return;
            }
            // History is stored per upper-case first character, e.g. the query "abc" reads the "A"
            // value under the given key.
            var firstChar = queryValue[0].ToString().ToUpperInvariant();
            var currentRegistryValue = ClientContext.Instance.PersistenceStorageProvider.GetValue(PersistenceType.UserSpecific, searchHistoryRegistryKey, firstChar);
            List<string> requiredHistoryValues = null;

            // Default list holding just the query; it is kept when nothing is stored or
            // showHistory is false.
            this.SearchHistoryResults = new List<string> { queryValue };
            if (!string.IsNullOrWhiteSpace(currentRegistryValue))
            {
                    // The stored value is parsed even when showHistory is false, so the save call
                    // below receives the existing entries.
                    requiredHistoryValues = currentRegistryValue.Split(new[] { ',' }).ToList();
                if (showHistory)
                {
                    // Only entries starting with the query, ignoring case under the current
                    // culture, are offered.
                    var requiredResults = requiredHistoryValues.Where(x => x.StartsWith(queryValue, StringComparison.CurrentCultureIgnoreCase)).ToList();
                    // Keeps the last three matches in stored order: for five matches a1 to a5, the
                    // first two are removed, leaving a3, a4, a5, which Reverse then lists as a5,
                    // a4, a3.
                    if (requiredResults.Count > 3)
                    {
                        var count = requiredResults.Count - 3;
                        requiredResults.RemoveRange(0, count);
                    }
                    this.SearchHistoryResults = Enumerable.Reverse(requiredResults);
                    if (this.SearchHistoryResults != null && this.SearchHistoryResults.Any())
                    {
                        // History is shown unless the only match equals the query ignoring case;
                        // e.g. query "ab" with the single match "AB" stays hidden, while a match
                        // "abc" shows it.
                        if(this.SearchHistoryResults.Count() != 1 || !string.Equals(queryValue, this.SearchHistoryResults.First(),
                                                    StringComparison.CurrentCultureIgnoreCase))
                        {
                                    this.IsSearchHistoryVisible = true; 
                        }
                        
                    }
                }
            }
            // The query is saved for every non-blank input, with the parsed entries or null when
            // nothing was stored under that letter.
            ClientEssentials.UIFramework.Helpers.SearchHelper.SaveSearchTextToHistoryStorage(queryValue, requiredHistoryValues, searchHistoryRegistryKey);


        }
        #endregion
    }
}
