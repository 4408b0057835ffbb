namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using ClientEssentials.CustomCollections;
    using ClientEssentials.UIFramework;
    using Controls.DataGrid.Behaviors;
    using InstantiationWorkArea.ViewModels;
    using Utilities.MVVM;

    /// <summary>
    /// Application search view model.
    /// </summary>
    public abstract class ApplicationSearchViewModel : ObservableViewModelBase, ISearchProvider
    {
        /// <summary>
        /// Holds the collection's resuls
        /// </summary>
        private SuspendableObservableCollection<SearchItemViewModel> collectionResults;

        /// <summary>
        /// Search history results.
        /// </summary>
        private IEnumerable<string> searchHistoryResults;

        /// <summary>
        /// Holds the search change command.
        /// </summary>
        private RelayCommand<RoutedEventArgs> searchChangeCommand;

        /// <summary>
        /// Holds the search completion bool.
        /// </summary>
        private bool isSearchComplete;

        /// <summary>
        /// Holds the has results boolean.
        /// </summary>
        private bool hasResults;

        /// <summary>
        /// Holds the close search command.
        /// </summary>
        private RelayCommand<RoutedEventArgs> closeSearchCommand;

        /// <summary>
        /// Holds the flag for search visibility
        /// </summary>
        private bool isSearchHistoryVisible;

        /// <summary>
        /// Holds the search value
        /// </summary>
        private string searchValue;

        /// <summary>
        /// Holds the query 
        /// </summary>
        private string searchBoxText;

        /// <summary>
        /// Holds search text
        /// </summary>
        private string searchText;

        /// <summary>
        /// Holds the Selected Search Item from history
        /// </summary>
        private string selectedTextValue;

        /// <summary>
        /// Determine if the Search is being performed
        /// </summary>
        private bool isSearching;

        /// <summary>
        /// Sends the query.
        /// </summary>
        /// <param name="queryValue">The query value.</param>
        public abstract void SendQuery(string queryValue);

        /// <summary>
        /// Gets or sets the collection results.
        /// </summary>
        /// <value>The collection results.</value>
        [RaisePropertyChangedAttribute]
        public SuspendableObservableCollection<SearchItemViewModel> CollectionResults
        {
            get
            {
                return this.collectionResults;
            }

            private set
            {
                // This is a reference comparison. Assigning the same collection raises nothing.
                if (this.collectionResults != value)
                {
                    this.collectionResults = value;
                    this.RaiseViewModelPropertyChanged("CollectionResults");
                }
            }
        }

        /// <summary>
        /// Copy of the list order, copied serve as reference for sorting on search result
        /// </summary>
        public List<SearchItemViewModel> OriginalCollection { get; private set; }

        /// <summary>
        /// Sorts this instance.
        /// </summary>
        public void Sort()
        {
            ////Save the original collection for use in comparer to aid in listing
            if (this.OriginalCollection == null || this.OriginalCollection.Count == 0)
            {
                this.OriginalCollection = new List<SearchItemViewModel>();
                foreach (var item in this.CollectionResults)
                {
                    this.OriginalCollection.Add(item);
                }
            }

            var comparer = new SearchComparer { OriginalCollection = this.OriginalCollection, SortDescriptors = this.SortDescriptors };
            if (this.SortDescriptors.Count > 0)
            {
                // Each descriptor re-sorts the whole list, one pass per descriptor from first to
                // last. With 3 descriptors the list is rebuilt 3 times.
                for (int j = 0; j < this.SortDescriptors.Count; j++)
                {
                    this.SortGrid(comparer, j);
                }
            }
            else
            {
                // With no descriptors a single pass at index 0 runs, presumably going back to the
                // order in OriginalCollection.
                this.SortGrid(comparer, 0);
            }
        }

        /// <summary>
        /// Sorts the grid.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <param name="index">The sort index.</param>
        private void SortGrid(SearchComparer comparer, int index)
        {
            // A copy is taken first, because Clear empties the live collection that supplies the
            // items.
            List<SearchItemViewModel> temp = this.CollectionResults.ToList();
            // Notifications are suspended so the grid does not refresh once for every cleared or
            // re-added item. The property change on resume makes bindings read the result again.
            this.CollectionResults.SuspendNotification();
            this.CollectionResults.Clear();

            comparer.SortIndex = index;
            foreach (var eachAddedItem in temp)
            {
                this.CollectionResults.SortedAdd(eachAddedItem, comparer);
            }

            this.CollectionResults.ResumeNotification();
            this.RaiseViewModelPropertyChanged(() => this.CollectionResults);
        }

        /// <summary>
        /// Gets the sort descriptors.
        /// </summary>
        /// <value>The sort descriptors.</value>
        public Telerik.Windows.Data.SortDescriptorCollection SortDescriptors { get; private set; }

        /// <summary>
        /// Gets or sets the Search History Results
        /// </summary>
        [RaisePropertyChangedAttribute]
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
        /// Gets or sets the search change command.
        /// </summary>
        /// <value>The search change command.</value>
        [RaisePropertyChangedAttribute]
        public RelayCommand<RoutedEventArgs> SearchChangeCommand
        {
            get
            {
                return this.searchChangeCommand;
            }

            set
            {
                if (this.searchChangeCommand != value)
                {
                    this.searchChangeCommand = value;
                    this.RaiseViewModelPropertyChanged("SearchChangeCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is search complete.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is search complete; otherwise, <c>false</c>.
        /// </value>
        [RaisePropertyChangedAttribute]
        public bool IsSearchComplete
        {
            get
            {
                return this.isSearchComplete;
            }

            set
            {
                if (this.isSearchComplete != value)
                {
                    this.isSearchComplete = value;
                    this.RaiseViewModelPropertyChanged("IsSearchComplete");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a search has results.
        /// </summary>
        /// <value>
        ///     <c>true</c> if there are results; otherwise, <c>false</c>.
        /// </value>
        [RaisePropertyChangedAttribute]
        public bool HasResults
        {
            get
            {
                return this.hasResults;
            }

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
        /// Gets or sets the close search command.
        /// </summary>
        /// <value>The close search command.</value>
        [RaisePropertyChangedAttribute]
        public RelayCommand<RoutedEventArgs> CloseSearchCommand
        {
            get
            {
                return this.closeSearchCommand;
            }

            set
            {
                if (this.closeSearchCommand != value)
                {
                    this.closeSearchCommand = value;
                    this.RaiseViewModelPropertyChanged("CloseSearchCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public object SelectedItem
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether visibility of search history is set.
        /// </summary>
        /// <value>
        ///     <c>true</c> if visibility of search history is set; otherwise, <c>false</c>.
        /// </value>
        [RaisePropertyChangedAttribute]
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
        /// Gets or sets the selected search item from history.
        /// </summary>
        /// <value>The selected text value.</value>
        [RaisePropertyChangedAttribute]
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
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        [RaisePropertyChangedAttribute]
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
        /// Gets or sets the search value.
        /// </summary>
        /// <value>The search value.</value>
        public string SearchValue
        {
            get
            {
                return this.searchValue;
            }

            set
            {
                this.searchValue = value;
                // The query is sent before the property change is raised, and it is sent on every
                // assignment, even when the value has not changed.
                this.SendQuery(value);
                this.RaiseViewModelPropertyChanged("SearchValue");
            }
        }

        /// <summary>
        /// Gets or sets the search box text.
        /// </summary>
        /// <value>The search box text.</value>
        public string SearchBoxText
        {
            get
            {
                return this.searchBoxText;
            }

            set
            {
                this.searchBoxText = value;
                this.RaiseViewModelPropertyChanged("SearchBoxText");
            }
        }

        /// <summary>
        /// Gets the view frame.
        /// </summary>
        public IViewFrame Frame
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is searching.
        /// </summary>
        [RaisePropertyChangedAttribute]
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
        /// Initializes a new instance of the <see cref="ApplicationSearchViewModel" /> class.
        /// </summary>
        /// <param name="frame">The view frame.</param>
        protected ApplicationSearchViewModel(IViewFrame frame)
        {
            this.Frame = frame;
            // The search command sets SearchValue, and so triggers SendQuery, every time it runs.
            this.SearchChangeCommand = new RelayCommand<RoutedEventArgs>(this.SearchChange);
            this.CollectionResults = new SuspendableObservableCollection<SearchItemViewModel>();
            this.SearchHistoryResults = new List<string>();
            this.SortDescriptors = new Telerik.Windows.Data.SortDescriptorCollection();
        }

        /// <summary>
        /// Searches the change.
        /// </summary>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        protected void SearchChange(RoutedEventArgs e)
        {
            // The new text is taken from OriginalSource. A non-string source becomes null and is
            // still sent as the query.
            var value = e.OriginalSource as string;
            this.SearchValue = value;
        }

        /// <summary>
        /// Deletes the selected item.
        /// </summary>
        public void DeleteSelectedItem()
        {
            if (this.SelectedItem != null)
            {
                var selectedItem = this.SelectedItem as SearchItemViewModel;
                if (selectedItem != null)
                {
                    if (this.CollectionResults != null && this.CollectionResults.Count > 0)
                    {
                        this.CollectionResults.Remove(selectedItem);
                    }
                }

                // HasResults becomes false once the last item is gone. It is never set back to
                // true here.
                if (this.CollectionResults.Count == 0)
                {
                    this.HasResults = false;
                }
            }
        }
    }
}
