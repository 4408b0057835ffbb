namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using CustomCollections;
    using FoundationUtils;
    using JaldeMex.ProcessExpert.Collections;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Utilities.Extensions;
    using JaldeMex.ProcessExpert.Utilities.WPF;

    /// <summary>
    /// LazyParentViewModel extension to IItemsController, which represents a Lazy object, providing basic members when extending from a ViewModel object
    /// </summary>
    /// <typeparam name="TParentModel">Model which is the base of the View Model</typeparam>
    public abstract class LazyParentViewModel<TParentModel> : LazyItemViewModel, ILazyParentViewModel, ICustomFilteringHandler
        where TParentModel : class
    {
        private readonly object syncObject = new object();

        private readonly Lazy<List<WeakReference>> loadedViewModels = new Lazy<List<WeakReference>>();

        private readonly ILazyItemViewModel dummyObject;

        private bool searchApplied;

        private bool isexpanded;

        private bool notfirstTimeExpand = true;

        private IObservableCollection<ILazyItemViewModel> collection;

        private bool usePlantStructureSorting;

        private bool showEmptyFolder;

        private bool defaultColumnAlreadyFiltered;

        /// <summary>
        /// Extending constructor to <see cref="LazyItemViewModel"/> extends the Model to a specified abstract type
        /// </summary>
        /// <param name="lazyItemConstructionInfo">Lazy information about the ViewModel</param>
        /// <param name="itemCollectionManager">A member that handles Item collections of a given type</param>
        /// <exception cref="System.ArgumentNullException">lazyItemConstructionInfo is null.</exception>
        protected LazyParentViewModel(LazyItemConstructionInfo lazyItemConstructionInfo, IItemCollectionManager<TParentModel> itemCollectionManager)
            : base(lazyItemConstructionInfo)
        {
            // The placeholder child has no model and this folder as parent; while it is the only
            // entry in FilteredChildren the tree shows an expander before any real child is
            // loaded.
            this.dummyObject = new LazyItemViewModel(new LazyItemConstructionInfo { LazyViewModelContextWithParent = new LazyItemWithParentViewModelContext { Model = null, ViewFrame = null, Parent = this } });

            // Only the root owns sort descriptions and filters; every descendant shares the root's
            // instances, so a change at any level applies to the whole tree.
            if (this.Parent == null)
            {
                this.SortDescriptions = new SuspendableObservableCollection<SortDescription>();
                this.Filters = new ObservableCollection<ColumnFilterDataItem>();
            }
            else
            {
                this.SortDescriptions = this.Parent.SortDescriptions;
                this.Filters = this.Parent.Filters;
            }

            // Every folder subscribes to the shared collection, so one change to SortDescriptions
            // makes each folder sort itself through its own handler.
            this.SortDescriptions.CollectionChanged += this.SortDescriptionsCollectionChanged;
            this.VirtualCollectionFilteringStrategy = new VirtualCollectionFilteringStrategy(this);

            // Initialized on the Client Dispatcher thread to ensure that all property bindings as well as events handlers are not initialized on a background worker thread
            DispatchHelper.MarshalIfNeeded(
                Application.Current.Dispatcher,
                () =>
                {
                    // The children collections are created on the dispatcher so that their change
                    // notifications and bindings belong to the UI thread.
                    this.AllChildren = new SuspendableObservableCollection<ILazyItemViewModel>();
                    this.FilteredChildren = new SuspendableObservableCollection<ILazyItemViewModel>();
                    // Collection synchronization lets background loading write to these
                    // collections while WPF reads them, with both sides locking on syncObject.
                    BindingOperations.EnableCollectionSynchronization(this.AllChildren, this.syncObject);
                    BindingOperations.EnableCollectionSynchronization(this.FilteredChildren, this.syncObject);
                    this.collection = itemCollectionManager.GetObservableCollection(lazyItemConstructionInfo, this, this.ItemModel);
                    // The dummy must be added before ChildrenView wraps FilteredChildren, so the
                    // first binding already sees the expander placeholder.
                    this.AddDummyChild();
                    this.ChildrenView = new CollectionViewSource { Source = this.FilteredChildren };

                    // The handler is attached last; a change raised earlier would reach
                    // OnChildrenCollectionChanged before ChildrenView exists.
                    this.collection.CollectionChanged += this.OnChildrenCollectionChanged;
                },
                false);

            this.FilterAndSortOnViewModelColumns = new List<string>();
            this.ColumnsAlreadyFiltered = new List<string>();
        }

        /// <summary>
        /// Delegate to the ChildFolderCreated event.
        /// </summary>
        /// <param name="folder">The folder instance</param>
        public delegate void FolderCreationHandler(ILazyItemViewModel folder);

        /// <summary>
        /// Event handler for the ChildrenUpdated event, which handles the loading of children
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> ChildrenUpdated;

        /// <summary>
        /// Event handler for the ChildItemsRemoved event, which handles the removing of children
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> ChildItemsRemoved;

        /// <summary>
        /// Event handler for the ChildFolderCreated event. Executed when a child folder is created whether during normal folder refresh or after an instance creation where a folder was created under the hood.
        /// </summary>
        public event FolderCreationHandler ChildFolderCreated;

        /// <summary>
        /// Gets the Children View , which is a <see cref="CollectionViewSource"/>, holding all of the data of the Lazy object
        /// </summary>
        public CollectionViewSource ChildrenView { get; private set; }

        /// <summary>
        /// Gets the Filters (List) that hold the filter information.
        /// </summary>
        public IList<ColumnFilterDataItem> Filters { get; private set; }

        /// <summary>
        /// Gets or sets Virtual Collection Filtering Strategy Instance.
        /// </summary>
        public IVirtualCollectionFilteringStrategy VirtualCollectionFilteringStrategy { get; set; }

        /// <summary>
        /// Gets SortDescriptions, collection of sort descriptions
        /// </summary>
        public SuspendableObservableCollection<SortDescription> SortDescriptions { get; private set; }

        /// <summary>
        /// Gets or sets Hierarchy level
        /// </summary>
        public int HierarchyLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether rename child.
        /// </summary>
        public bool RenameChildInProgress { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether op-work is currently being processed, which is used to prevent filtering from applying during an operation such as rename and also used via an inheritance chain
        /// </summary>
        public bool OperationInProgress { get; set; }

        /// <summary> 
        /// Gets the UnderlyingModelList. 
        /// </summary> 
        public IObservableCollection<ILazyItemViewModel> IndexedCollection
        {
            // This is the collection from the item collection manager; AllChildren is filled from
            // it only when the folder loads.
            get { return this.collection; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether use plant structure sorting.
        /// </summary>
        public bool UsePlantStructureSorting
        {
            // Only the root's own field counts; every other level reads the root through the
            // parent chain, so setting this on a child has no visible effect.
            get
            {
                bool value = false;
                if (this.Parent == null)
                {
                    value = this.usePlantStructureSorting;
                }
                else
                {
                    value = this.Parent.UsePlantStructureSorting;
                }

                return value;
            }

            set
            {
                this.usePlantStructureSorting = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show empty folder.
        /// </summary>
        public bool ShowEmptyFolder
        {
            // Like the sorting flag, only the root's value counts for the whole tree.
            get
            {
                bool value = false;
                if (this.Parent == null)
                {
                    value = this.showEmptyFolder;
                }
                else
                {
                    value = this.Parent.ShowEmptyFolder;
                }

                return value;
            }

            set
            {
                this.showEmptyFolder = value;
            }
        }

        /// <summary>
        /// Gets the ItemModel, which passes the Model of the view frame to the expression statement
        /// </summary>
        public TParentModel ItemModel
        {
            get
            {
                // This is a direct cast, so a model that is not a TParentModel throws
                // InvalidCastException.
                return (TParentModel)this.Model;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Is Expanded to open in the View. On expansion the children are loaded, sorted and the view is refreshed on the application dispatcher
        /// </summary>
        public virtual bool IsExpanded
        {
            get
            {
                return this.isexpanded;
            }

            set
            {
                if (this.isexpanded != value)
                {
                    this.isexpanded = value;
                    this.RaiseViewModelPropertyChanged("IsExpanded");
                    if (value)
                    {
                        // notfirstTimeExpand starts true, so the first expansion always loads,
                        // whatever ChildrenLoaded says.
                        if (this.notfirstTimeExpand || !this.ChildrenLoaded)
                        {
                            this.notfirstTimeExpand = false;
                            this.ForceLoadChildren();
                            // After a load, RefreshOnExpand is set so that the sort and view
                            // refresh below always run.
                            this.RefreshOnExpand = true;
                        }
                    }

                    // An expansion with no new load still re-sorts when an earlier sort or filter
                    // change was put off while the folder was collapsed.
                    if (value && this.RefreshOnExpand)
                    {
                        // Check if Children needs to be Sorted
                        this.SortTree();
                        Application.Current.Dispatcher.Invoke(
                            () =>
                            {
                                this.ChildrenView.View.Refresh();
                            });
                    }
                }
            }
        }

        /// <summary>
        /// Gets FilterAndSortOnViewModelColumns, which relates the columns that have been filtered and sorted
        /// </summary>
        public IList<string> FilterAndSortOnViewModelColumns { get; private set; }

        /// <summary>
        /// Gets or sets Columns  we already filtered.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public List<string> ColumnsAlreadyFiltered { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether add or modify child.
        /// </summary>
        public bool AddOrModifyChildInProgress { get; set; }

        /// <summary>
        /// Gets the children of the folder.
        /// </summary>
        public IList<ILazyItemViewModel> AllChildren { get; private set; }

        /// <summary>
        /// Gets the children of the folder which passed the filters.
        /// </summary>
        public SuspendableObservableCollection<ILazyItemViewModel> FilteredChildren { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the children are loaded.
        /// </summary>
        public bool ChildrenLoaded { get; private set; }

        /// <summary>
        /// Gets a value indicating whether any child passes the filters.
        /// </summary>
        public bool HasValidChildren
        {
            get
            {
                // This runs the filters on every call and counts the result, so its cost grows
                // with the number of children.
                return this.VirtualCollectionFilteringStrategy.RunAllFilters(this.AllChildren, false, false).Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether search is applied.
        /// </summary>
        public bool SearchApplied
        {
            // Only the root's field counts; descendants read it through the parent chain.
            get
            {
                bool value = false;
                if (this.Parent == null)
                {
                    value = this.searchApplied;
                }
                else
                {
                    value = this.Parent.SearchApplied;
                }

                return value;
            }

            set
            {
                this.searchApplied = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the view needs to be refreshed on expansion.
        /// </summary>
        public bool RefreshOnExpand { get; set; }

        /// <summary>
        /// Gets the column mapping for the given binding member.
        /// </summary>
        /// <param name="bindingMember">binding member of the column</param>
        /// <returns>the mapped column name</returns>
        public abstract string GetColumnMappingFromBinding(string bindingMember);

        /// <summary>
        /// This method applies the filter on the parent (folder) on the TFilterableModel collection.
        /// </summary>
        /// <param name="folder">The Folder to be filtered.</param>
        /// <returns>true on success and false on failure</returns>
        public bool AllFiltersPassed(ILazyParentViewModel folder)
        {
            // With no filters, every folder passes. Otherwise every filter column must already
            // appear in the folder's ColumnsAlreadyFiltered.
            return !this.Filters.Any() || this.Filters.All(item => folder.ColumnsAlreadyFiltered.Contains(item.ColumnName));
        }

        /// <summary>
        /// returns whether default filters are passed through the folders
        /// </summary>
        /// <param name="folder">folder to be filtered</param>
        /// <returns>boolean value for checking of any default filter is applied to any column or not.</returns>
        public bool AllDefaultFiltersPassed(ILazyParentViewModel folder)
        {
            // Only the identifier filters are checked. When filters exist but none is on an
            // identifier column, res stays false and the result is false.
            var res = false;
            var defaultfilter = this.Filters.Where(item => this.IsIdentifierColumn(item.ColumnName));
            if (defaultfilter.Any())
            {
                res = defaultfilter.All(item => folder.ColumnsAlreadyFiltered.Contains(item.ColumnName));
            }

            return !this.Filters.Any() || res;
        }

        /// <summary>
        /// Updates the columns already filtered for the given folder.
        /// </summary>
        /// <param name="folder">folder to be updated</param>
        /// <param name="columnName">column name to be added</param>
        private void UpdateFilteredColumnsForFolder(ILazyParentViewModel folder, string columnName = "")
        {
            // The list is rebuilt from scratch: identifier filter columns first, then the given
            // column once. For example, filters on Identifier and Type with column Size give
            // Identifier, Size.
            folder.ColumnsAlreadyFiltered.Clear();
            folder.ColumnsAlreadyFiltered.AddRange(this.Filters.Where(item => this.IsIdentifierColumn(item.ColumnName)).Select(item => item.ColumnName));
            if (!string.IsNullOrWhiteSpace(columnName) && !folder.ColumnsAlreadyFiltered.Contains(columnName))
            {
                folder.ColumnsAlreadyFiltered.Add(columnName);
            }
        }

        /// <summary>
        /// Gets filtered instances of given collection
        /// </summary>
        /// <param name="parent">parent folder object</param>
        /// <param name="ignoreColumn">column to be ignored for fitering</param>
        /// <returns>instances data filtered for given columnname</returns>
        public IList<ILazyItemViewModel> GetFilteredInstances(ILazyParentViewModel parent, string ignoreColumn)
        {
            IList<ILazyItemViewModel> columnFilteredList = null;

            // When the folder or an ancestor already passes the filters and the identifier filters
            // hold, all children are taken as they are, without filtering them again.
            if (this.IsParentHierarchyFiltered(parent, ignoreColumn) && this.AllDefaultFiltersPassed(parent))
            {
                columnFilteredList = parent.AllChildren;
            }
            else
            {
                var folders = parent.AllChildren.Where(item => item is ILazyParentViewModel).ToList();
                var instances = parent.AllChildren.Where(item => !(item is ILazyParentViewModel)).ToList();

                // Instances are filtered on the identifier column with ignoreColumn left out;
                // folders are handled separately below.
                columnFilteredList = this.VirtualCollectionFilteringStrategy.RunFiltersForDefaultColumn(instances, ignoreColumn);

                // GenerateFilterList appends to the list returned by the strategy, so that list
                // must accept additions.
                this.GenerateFilterList(ignoreColumn, columnFilteredList, folders);
            }

            return columnFilteredList;
        }

        /// <summary>
        /// Adds the children of the folders which pass the filters to the filtered list.
        /// </summary>
        /// <param name="ignoreColumn">column to be ignored for filtering</param>
        /// <param name="columnFilteredList">list of filtered items</param>
        /// <param name="folders">folders to be checked</param>
        private void GenerateFilterList(string ignoreColumn, IList<ILazyItemViewModel> columnFilteredList, List<ILazyItemViewModel> folders)
        {
            // A folder that passes contributes its children directly. Otherwise the folder itself
            // is listed only if a recursive search finds at least one matching instance under it.
            foreach (ILazyParentViewModel folder in folders.Cast<ILazyParentViewModel>())
            {
                if (this.VirtualCollectionFilteringStrategy.RunAllFiltersForFolder(folder, ignoreColumn) && this.AllDefaultFiltersPassed(folder))
                {
                    columnFilteredList.AddRange(folder.AllChildren);
                }
                else if (folder.AllChildren.Any() && this.GetFilteredInstances(folder, ignoreColumn).Any())
                {
                    columnFilteredList.Add(folder);
                }
            }
        }

        /// <summary>
        /// returns distinct list of the given column name
        /// </summary>
        /// <param name="columnName">column name for distinct values</param>
        /// <returns>list of distinct values</returns>
        public IList<string> GetDistinctFilterValues(string columnName)
        {
            var values = new List<string>();
            // Before the folder has loaded, this returns an empty list and has no side effects.
            if (this.ChildrenLoaded)
            {
                bool isSearchActive;
                bool isfirstFilter;

                this.CheckForSearch(columnName, out isSearchActive, out isfirstFilter);
                // The explicit interface cast reads Filters through ICustomFilteringHandler. The
                // field is reused later by the recursive helpers, so it must be set before they
                // run.
                this.defaultColumnAlreadyFiltered = ((ICustomFilteringHandler)this).Filters.Any(item => this.IsIdentifierColumn(item.ColumnName));
                var allChildren = this.AllChildren.ToList();

                allChildren = this.UpdateSearchedData(columnName, isSearchActive, isfirstFilter, allChildren);

                IEnumerable<ILazyItemViewModel> defaultFilteredInstances;

                // For the first filter, only the default filters are applied, so the value list
                // for that column is not narrowed by the column's own filter. Later filters run
                // against all active filters.
                if (isfirstFilter)
                {
                    defaultFilteredInstances = this.VirtualCollectionFilteringStrategy.RunDefaultFilters(allChildren).Where(item => !(item is ILazyParentViewModel));
                }
                else
                {
                    defaultFilteredInstances = this.VirtualCollectionFilteringStrategy.RunAllFilters(allChildren, this.defaultColumnAlreadyFiltered, false).Where(item => !(item is ILazyParentViewModel));
                }

                // FilterAndSort must run before GetChildren, because it decides whether values are
                // read from the view model or from its model.
                this.FilterAndSort(columnName);

                // The values are sorted but duplicates are not removed here.
                values = this.GetChildren(columnName, isfirstFilter, allChildren, defaultFilteredInstances).OrderBy(item => item).ToList();
            }

            return values;
        }

        /// <summary>
        /// Checks whether a search is active and whether the given column is the first filter.
        /// </summary>
        /// <param name="columnName">column name to be checked</param>
        /// <param name="isSearchActive">whether a search is active</param>
        /// <param name="isfirstFilter">whether the column is the first filter</param>
        private void CheckForSearch(string columnName, out bool isSearchActive, out bool isfirstFilter)
        {
            // The identifier search is stored as a filter on "ViewModel.Identifier". It does not
            // count as the first filter, so the first other filter is checked instead.
            isSearchActive = this.Filters.Any(item => item.ColumnName.Equals("ViewModel.Identifier"));
            // With no filters at all, any column counts as the first filter.
            isfirstFilter = !this.Filters.Any() || this.Filters.First().ColumnName == this.GetColumnMappingFromBinding(columnName);
            if (isSearchActive)
            {
                var firstFilter = this.Filters.FirstOrDefault(item => !item.ColumnName.Equals("ViewModel.Identifier"));
                if (firstFilter != null)
                {
                    isfirstFilter = firstFilter.ColumnName == this.GetColumnMappingFromBinding(columnName);
                }
            }
        }

        /// <summary>
        /// Gets the values of the given column of the children and of the children of the folders.
        /// </summary>
        /// <param name="columnName">column name for the values</param>
        /// <param name="isfirstFilter">whether the column is the first filter</param>
        /// <param name="allChildren">children of the folder</param>
        /// <param name="defaultFilteredInstances">instances which passed the filters</param>
        /// <returns>list of values</returns>
        private List<string> GetChildren(string columnName, bool isfirstFilter, List<ILazyItemViewModel> allChildren, IEnumerable<ILazyItemViewModel> defaultFilteredInstances)
        {
            var children = new List<string>();
            // Registered columns are read from the view model, and all other columns are read from
            // the model.
            children.AddRange(
                this.FilterAndSortOnViewModelColumns.Contains(columnName)
                    ? defaultFilteredInstances.Select(model => ObjectExtensions.GetValue(model, columnName))
                    : defaultFilteredInstances.Select(item => ObjectExtensions.GetValue(item.Model, columnName)));

            foreach (var folder in allChildren.OfType<ILazyParentViewModel>())
            {
                this.GetDistinctFolderChildren(folder, ref children, columnName, isfirstFilter);
            }

            return children;
        }

        /// <summary>
        /// Registers the columns which are filtered and sorted on the view model.
        /// </summary>
        /// <param name="columnName">column name to be registered</param>
        private void FilterAndSort(string columnName)
        {
            // These four columns are read from the view model instead of the model; the list only
            // grows, and a column is never added twice.
            if (columnName == "FullPath" || columnName == "DataValid" || columnName == "LinkValid" || columnName == "AssignedState")
            {
                if (!this.FilterAndSortOnViewModelColumns.Contains(columnName))
                {
                    this.FilterAndSortOnViewModelColumns.Add(columnName);
                }
            }
        }

        /// <summary>
        /// Gets the children with respect to the search and the filters applied.
        /// </summary>
        /// <param name="columnName">column name for the values</param>
        /// <param name="isSearchActive">whether a search is active</param>
        /// <param name="isfirstFilter">whether the column is the first filter</param>
        /// <param name="allChildren">children of the folder</param>
        /// <returns>list of children</returns>
        private List<ILazyItemViewModel> UpdateSearchedData(string columnName, bool isSearchActive, bool isfirstFilter, List<ILazyItemViewModel> allChildren)
        {
            if (isfirstFilter)
            {
                if (isSearchActive)
                {
                    // For the first filter with a search active, the children are narrowed by the
                    // identifier search only.
                    allChildren = this.VirtualCollectionFilteringStrategy.RunFiltersForDefaultColumn(this.AllChildren, "Identifier").ToList();
                }
            }
            else if (this.defaultColumnAlreadyFiltered)
            {
                // This also rewrites ColumnsAlreadyFiltered as a side effect, which changes later
                // results of AllFiltersPassed for this folder.
                allChildren = this.GetFilteredInstances(this, columnName).ToList();
                this.UpdateFilteredColumnsForFolder(this, columnName);
            }
            else
            {
                allChildren = this.AllChildren.ToList();
            }

            return allChildren;
        }

        /// <summary>
        /// Adds the values of the given column of the children of the folder recursively.
        /// </summary>
        /// <param name="folder">folder to be checked</param>
        /// <param name="children">list of values</param>
        /// <param name="columnName">column name for the values</param>
        /// <param name="isfirstFilter">whether the column is the first filter</param>
        private void GetDistinctFolderChildren(ILazyParentViewModel folder, ref List<string> children, string columnName, bool isfirstFilter)
        {
            // Folders that have not loaded yet add no values, so the list only covers loaded parts
            // of the tree.
            if (folder.ChildrenLoaded)
            {
                var isSearchActive = this.Filters.Any(item => item.ColumnName.Equals("ViewModel.Identifier"));
                var allChildren = folder.AllChildren.ToList();
                allChildren = this.GetAllChildren(folder, columnName, isfirstFilter, isSearchActive, allChildren);

                if (this.FilterAndSortOnViewModelColumns.Contains(columnName))
                {
                    this.FilterAndSortWithViewModels(children, columnName, isfirstFilter, allChildren);
                }
                else
                {
                    this.FilterAndSortWithoutViewModels(children, columnName, isfirstFilter, allChildren);
                }

                // Once an identifier filter is active, the recursion continues only into
                // subfolders that survived filtering.
                IList<ILazyItemViewModel> items = this.defaultColumnAlreadyFiltered ? allChildren : folder.AllChildren;
                foreach (var childFolder in items.OfType<ILazyParentViewModel>())
                {
                    this.GetDistinctFolderChildren(childFolder, ref children, columnName, isfirstFilter);
                }
            }
        }

        /// <summary>
        /// Adds the values of the given column of the models of the filtered children.
        /// </summary>
        /// <param name="children">list of values</param>
        /// <param name="columnName">column name for the values</param>
        /// <param name="isfirstFilter">whether the column is the first filter</param>
        /// <param name="allChildren">children of the folder</param>
        private void FilterAndSortWithoutViewModels(List<string> children, string columnName, bool isfirstFilter, List<ILazyItemViewModel> allChildren)
        {
            if (isfirstFilter)
            {
                children.AddRange(
                    this.VirtualCollectionFilteringStrategy.RunDefaultFilters(allChildren)
                        .Where(item => !(item is ILazyParentViewModel))
                        .Select(lazyItemViewModel => ObjectExtensions.GetValue(lazyItemViewModel.Model, columnName)));
            }
            else
            {
                children.AddRange(
                    this.VirtualCollectionFilteringStrategy.RunAllFilters(allChildren, this.defaultColumnAlreadyFiltered, false)
                        .Where(item => !(item is ILazyParentViewModel))
                        .Select(lazyItemViewModel => ObjectExtensions.GetValue(lazyItemViewModel.Model, columnName)));
            }
        }

        /// <summary>
        /// Adds the values of the given column of the filtered children view models.
        /// </summary>
        /// <param name="children">list of values</param>
        /// <param name="columnName">column name for the values</param>
        /// <param name="isfirstFilter">whether the column is the first filter</param>
        /// <param name="allChildren">children of the folder</param>
        private void FilterAndSortWithViewModels(List<string> children, string columnName, bool isfirstFilter, List<ILazyItemViewModel> allChildren)
        {
            if (isfirstFilter)
            {
                children.AddRange(
                    this.VirtualCollectionFilteringStrategy.RunDefaultFilters(allChildren)
                        .Where(item => !(item is ILazyParentViewModel))
                        .Select(lazyItemViewModel => ObjectExtensions.GetValue(lazyItemViewModel, columnName)));
            }
            else
            {
                children.AddRange(
                    this.VirtualCollectionFilteringStrategy.RunAllFilters(allChildren, this.defaultColumnAlreadyFiltered, false)
                        .Where(item => !(item is ILazyParentViewModel))
                        .Select(lazyItemViewModel => ObjectExtensions.GetValue(lazyItemViewModel, columnName)));
            }
        }

        /// <summary>
        /// Gets the children of the folder with respect to the search and the filters applied.
        /// </summary>
        /// <param name="folder">folder to be checked</param>
        /// <param name="columnName">column name for the values</param>
        /// <param name="isfirstFilter">whether the column is the first filter</param>
        /// <param name="isSearchActive">whether a search is active</param>
        /// <param name="allChildren">children of the folder</param>
        /// <returns>list of children</returns>
        private List<ILazyItemViewModel> GetAllChildren(ILazyParentViewModel folder, string columnName, bool isfirstFilter, bool isSearchActive, List<ILazyItemViewModel> allChildren)
        {
            if (isfirstFilter)
            {
                if (isSearchActive)
                {
                    allChildren = this.VirtualCollectionFilteringStrategy.RunFiltersForDefaultColumn(folder.AllChildren, "Identifier").ToList();
                }
            }
            else if (this.defaultColumnAlreadyFiltered)
            {
                allChildren = this.GetFilteredInstances(folder, columnName).ToList();
                this.UpdateFilteredColumnsForFolder(folder, columnName);
            }
            else
            {
                allChildren = folder.AllChildren.ToList();
            }

            return allChildren;
        }

        /// <summary>
        /// Checks whether the column is an identifier column.
        /// </summary>
        /// <param name="columnName">column name to be checked</param>
        /// <returns>true if the column is an identifier column</returns>
        private bool IsIdentifierColumn(string columnName)
        {
            // Both the model path and the view model path of the identifier count as identifier
            // columns.
            return columnName.Equals("Identifier") || columnName.Equals("ViewModel.Identifier");
        }

        /// <summary>
        /// Applies the filters and the sorting on the dispatcher thread.
        /// </summary>
        /// <param name="eventArgs">The arguments which contains the items to be filtered.</param>
        public void RefreshFiltersAndSorting(LiveShapingArgs eventArgs)
        {
            // Invoke blocks until the UI thread has applied the filters and sorted. The
            // in-progress flag is cleared only after that, so ApplyFilters still sees it as set.
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    this.ApplyFilters(eventArgs);
                    this.SortTree();
                    this.AddOrModifyChildInProgress = false;
                });
        }

        /// <summary>
        /// get all children , for refreshing tree level data.
        /// </summary>
        /// <returns>list of children of lazyparentviewmodels.</returns>
        public IList<Entity> RetrieveHierarchicalModels()
        {
            List<Entity> entities = new List<Entity>();
            // Subfolders are visited before this level's instances, so deeper entities come first
            // in the list; only filtered children are included.
            foreach (
                LazyParentViewModel<TParentModel> childFolder in
                    this.FilteredChildren.OfType<LazyParentViewModel<TParentModel>>())
            {
                entities.AddRange(childFolder.RetrieveHierarchicalModels());
            }

            entities.AddRange(
                this.FilteredChildren.Where(item => !(item is LazyParentViewModel<TParentModel>))
                    .Select(item => item.Model)
                    .OfType<Entity>());
            return entities;
        }

        /// <summary>
        /// level wise list of filtered children
        /// </summary>
        /// <returns>list of children.</returns>
        public IList<ILazyItemViewModel> RetrieveHierarchicalFilteredViewModels()
        {
            List<ILazyItemViewModel> filteredViewModels = new List<ILazyItemViewModel>();
            foreach (
                LazyParentViewModel<TParentModel> childFolder in
                    this.FilteredChildren.OfType<LazyParentViewModel<TParentModel>>())
            {
                filteredViewModels.AddRange(childFolder.RetrieveHierarchicalFilteredViewModels());
            }

            filteredViewModels.AddRange(this.FilteredChildren.Where(item => !(item is LazyParentViewModel<TParentModel>)));
            return filteredViewModels;
        }

        /// <summary>
        /// This is the Action/Event response to the SortDescription Collection changed event, which executes a sort of the tree.
        /// </summary>
        /// <param name="sender">who has sent event</param>
        /// <param name="e">event arguments</param>
        private void SortDescriptionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.SortTree();
        }

        /// <summary>
        /// This method is used for sorting of the tree.
        /// </summary>
        public void SortTree()
        {
            var executeOnRefresh = false;
            // Any sort description turns off plant structure sorting, which is shared from the
            // root.
            if (this.SortDescriptions.Any())
            {
                this.UsePlantStructureSorting = false;
                // A collapsed or unloaded folder only marks the sort as pending, and IsExpanded
                // runs it later.
                if (!this.IsExpanded || !this.ChildrenLoaded)
                {
                    this.RefreshOnExpand = true;
                    executeOnRefresh = true;
                }
                else
                {
                    this.FilteredChildren.Sort(item => item, new VirtualCollectionComparer(this));
                    this.FilteredChildren.ForceReset();
                }
            }
            else
            {
                executeOnRefresh = this.SortWithoutDescriptions(executeOnRefresh);
            }

            // The view is refreshed only when a sort actually ran now.
            if (!executeOnRefresh)
            {
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        this.ChildrenView.View.Refresh();
                    });
            }
        }

        /// <summary>
        /// sorts treeview without sortDescription, hence sorts by alphabetical order
        /// </summary>
        /// <param name="executeOnRefresh">checks whether method is executed on refresh or not</param>
        /// <returns>bool value.</returns>
        private bool SortWithoutDescriptions(bool executeOnRefresh)
        {
            if (!this.IsExpanded || !this.ChildrenLoaded)
            {
                this.RefreshOnExpand = true;
                executeOnRefresh = true;
            }
            else
            {
                // The keys are positions in AllChildren. The dictionary throws if two folders
                // share a key, for example if two folders are missing from AllChildren and both
                // get -1.
                var folders = this.FilteredChildren.OfType<ILazyParentViewModel>().ToDictionary(childFolder => this.AllChildren.IndexOf(childFolder));

                var sortedIndexList = new List<int>();
                foreach (var key in folders.Keys)
                {
                    sortedIndexList.SortedAdd(key);
                }

                // Reinsert all the parent items at sorted position
                int insertionIndex = 0;
                // Folders are moved to the front in their original load order, and the comparer
                // sort below then runs on that arrangement.
                foreach (var index in sortedIndexList)
                {
                    this.FilteredChildren.Remove(folders[index]);
                    this.FilteredChildren.Insert(insertionIndex++, folders[index]);
                }

                this.FilteredChildren.Sort(item => item, new VirtualCollectionComparer(this));
                this.FilteredChildren.ForceReset();
            }

            return executeOnRefresh;
        }

        /// <summary>
        /// Apply filter is called from outside to apply filter
        /// </summary>
        private void OnFilter()
        {
            if (this.ChildrenLoaded)
            {
                this.ClearAndApplyFilters(this.AllChildren);
            }
        }

        /// <summary>
        /// Event response to ChildrenChanged event is execuuted here, when child are created, deleted or modified
        /// </summary>
        /// <param name="sender">who has sent event</param>
        /// <param name="e">event arguments</param>
        [SuppressMessage("PSXPESRules.PSXPESStyleRules", "SE6000:MustBreakInSwitchCase", Justification = "Reviewed. Suppression is OK here.Returning instead of break.")]
        [SuppressMessage("PSXPESRules.PSXPESStyleRules", "SE5000:MustDefaultWithSwitch", Justification = "Reviewed. Suppression is OK here.No default condition exists")]
        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var addedChildren = e.NewItems.OfType<ILazyItemViewModel>().ToList();
                    this.AddOrModifyChildInProgress = true;
                    this.AddChildren(addedChildren);

                    // ChildrenUpdated is raised after the children are added, but for a remove it
                    // is raised before they are removed and disposed.
                    if (this.ChildrenUpdated != null && addedChildren.Count > 0)
                    {
                        var eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedChildren);
                        this.ChildrenUpdated(this, eventArgs);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    var removedChildren = e.OldItems.Cast<ILazyItemViewModel>().ToList();
             
                    if (this.ChildrenUpdated != null && removedChildren.Count > 0)
                    {
                        var eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedChildren);
                        this.ChildrenUpdated(this, eventArgs);
                    }

                    // The removed children are disposed inside RemoveChildren, so handlers of
                    // ChildItemsRemoved must not use them.
                    this.RemoveChildren(removedChildren);
                    if (this.ChildItemsRemoved != null)
                    {
                        // ChildItemsRemoved is always raised with null arguments.
                        this.ChildItemsRemoved(this, null);
                    }

                    break;
            }
        }

        /// <summary>
        /// This deletes the dummy child from the FilteredChildren collection field.
        /// </summary>
        private void DeleteDummyChild()
        {
            if (this.HasDummyChild())
            {
                this.FilteredChildren.Remove(this.dummyObject);
            }
        }

        /// <summary>
        /// Method to load children to the underlying model
        /// </summary>
        /// <param name="sender">who has sent event</param>
        /// <param name="workEventArgs">event arguments</param>
        public void LoadChildren(object sender, DoWorkEventArgs workEventArgs)
        {
            var operationCanceled = false;
            var backgroundWorker = (BackgroundWorker)sender;
            var cancelEvent = ((ItemsLoaderArgs)workEventArgs.Argument).CancelEvent;
            // Blocks until the cancel event is signalled, so that only one load runs at a time.
            cancelEvent.WaitOne();
            if (!this.ChildrenLoaded)
            {
                lock (this.syncObject)
                {
                    this.AllChildren.AddRange(this.collection);
                }

                this.ChildrenLoaded = true;
                this.IsBusy = false;
            }

            this.UpdateChildrenAndApplyFilters();
            // Subfolders are loaded recursively on the same worker, and each one forwards its
            // ChildrenUpdated to this folder through OnLoaded.
            foreach (var lazyItemViewModel in this.collection.Where(item => item.Model is TParentModel).ToList())
            {
                if (backgroundWorker.CancellationPending)
                {
                    workEventArgs.Cancel = true;
                    cancelEvent.Set();
                    operationCanceled = true;
                }
                else
                {
                    var parentViewModel = (ILazyParentViewModel)lazyItemViewModel;
                    parentViewModel.ChildrenUpdated += this.OnLoaded;
                    // The references are weak, so this list does not keep child folders alive; it
                    // is used only to unsubscribe during cleanup.
                    this.loadedViewModels.Value.Add(new WeakReference(parentViewModel));
                    parentViewModel.LoadChildren(backgroundWorker, workEventArgs);
                }
            }

            // A cancellation that arrives after the loop is still reported, and the event is
            // signalled only once.
            if (!operationCanceled && backgroundWorker.CancellationPending)
            {
                workEventArgs.Cancel = true;
                cancelEvent.Set();
            }
        }

        /// <summary>
        /// Notifies the loaded children and applies the filters on them if any filter is applied.
        /// </summary>
        private void UpdateChildrenAndApplyFilters()
        {
            // Filters are applied only when someone listens to ChildrenUpdated and there is at
            // least one child.
            if (this.ChildrenUpdated != null)
            {
                var children = this.AllChildren.ToList();
                if (children.Count > 0)
                {
                    var eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, children);
                    this.ChildrenUpdated(this, eventArgs);
                    if (this.HasAnyFilters())
                    {
                        this.ApplyFilters(new LiveShapingArgs(children));
                    }
                }
            }
        }

        /// <summary>
        /// This member is used for checking whether any filter is applied or not
        /// </summary>
        /// <returns>boolean value regarding whether filter is applied or not.</returns>
        public virtual bool HasAnyFilters()
        {
            return this.Filters.Any();
        }

        /// <summary>
        /// Event response to Lazy loading, when completed
        /// </summary>
        /// <param name="sender">who has send the event</param>
        /// <param name="e">event arguments</param>
        private void OnLoaded(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.ChildrenUpdated != null)
            {
                this.ChildrenUpdated(this, e);
            }
        }

        /// <summary>
        /// Method to default loading of children which occurs before Lazy loading
        /// </summary>
        public void ForceLoadChildren()
        {
            if (this.HasDummyChild())
            {
                this.DeleteDummyChild();
            }

            if (!this.ChildrenLoaded)
            {
                // The Contains check stops duplicates when LoadChildren has already copied the
                // collection.
                foreach (var lazyItem in this.collection)
                {
                    if (!this.AllChildren.Contains(lazyItem))
                    {
                        this.AllChildren.Add(lazyItem);
                    }
                }

                this.ChildrenLoaded = true;
            }

            this.ClearAndApplyFilters(this.collection);
            // IsBusy stays set while an operation such as a rename is running.
            if (!this.OperationInProgress)
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Overridden Dispose calls. This method disposes the parent object and all its child
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();

            this.collection.CollectionChanged -= this.OnChildrenCollectionChanged;
            this.SortDescriptions.CollectionChanged -= this.SortDescriptionsCollectionChanged;
            // Dead references are skipped, and handlers are removed only from folders that are
            // still alive.
            foreach (var loadedViewModel in this.loadedViewModels.Value.Where(reference => reference.IsAlive && reference.Target is ILazyParentViewModel))
            {
                ((ILazyParentViewModel)loadedViewModel.Target).ChildrenUpdated -= this.OnLoaded;
            }

            foreach (var child in this.AllChildren)
            {
                child.Dispose();
            }

            // Items in both lists are disposed twice, so Dispose on a child must tolerate repeated
            // calls.
            foreach (var child in this.FilteredChildren)
            {
                child.Dispose();
            }

            this.AllChildren.Clear();
            this.FilteredChildren.Clear();

            this.collection.Dispose();
        }

        /// <summary>
        /// This member is used for return whether dummy child needs to be added.
        /// </summary>
        /// <returns>boolean value whether dummy object needs to be added or not.</returns>
        public bool HasDummyChild()
        {
            return this.FilteredChildren.Any(item => item == this.dummyObject);
        }

        /// <summary>
        /// Adds the dummy child placeholder when there are children to be loaded
        /// </summary>
        public void AddDummyChild()
        {
            if (this.collection.Count > 0)
            {
                // The placeholder is shown only when the folder has children and its own model
                // passes the default filters.
                var result = this.VirtualCollectionFilteringStrategy.RunDefaultFilters(new List<object> { this.ItemModel });
                if (result.Count > 0)
                {
                    // Notifications are resumed so the clear and add reach the view, then
                    // suspended again; the dummy is then the only child.
                    this.FilteredChildren.ResumeNotification();
                    this.FilteredChildren.Clear();
                    this.FilteredChildren.Add(this.dummyObject);
                    this.FilteredChildren.SuspendNotification();
                }
            }
        }

        /// <summary>
        /// Used in the LiveShaping context in the ChildrenCollectionChanged Add Action of the Switch Statement. This method adds FilteredChildren
        /// </summary>
        /// <param name="children">children to be added</param>
        private void AddChildren(IList<ILazyItemViewModel> children)
        {
            this.AllChildren.AddRange(children);
            if (this.ChildFolderCreated != null)
            {
                // Only the first added child is reported, even when it is not a folder, and the
                // list must not be empty or this throws.
                this.ChildFolderCreated.Invoke(children[0]);
            }

            // Folders that are added are loaded at once, at every depth, so that filtering can
            // look into them.
            this.RecursivelyForceLoadChildrenForAdd(children);

            this.ApplyFilters(new LiveShapingArgs(children));
            if (this.IsExpanded)
            {
                this.ChildrenView.View.Refresh();
            }
            else
            {
                this.RefreshOnExpand = true;
            }
        }

        /// <summary>
        /// Used in the LiveShaping context in the ChildrenCollectionChanged Add Action of the Switch Statement. This method loads the children of the folders that are being added.
        /// </summary>
        /// <param name="children">childrens collection</param>
        private void RecursivelyForceLoadChildrenForAdd(IEnumerable<ILazyItemViewModel> children)
        {
            foreach (ILazyParentViewModel folder in children.Where(item => item is ILazyParentViewModel))
            {
                folder.ForceLoadChildren();
                folder.ChildrenUpdated += this.OnLoaded;
                this.RecursivelyForceLoadChildrenForAdd(folder.AllChildren);
            }
        }

        /// <summary>
        /// Used in the LiveShaping context in the ChildrenCollectionChanged Remove Action of the Switch Statement. This method removes children
        /// </summary>
        /// <param name="children">list of children to be removed.</param>
        private void RemoveChildren(IList<ILazyItemViewModel> children)
        {
            if (this.AllChildren != null && this.FilteredChildren != null)
            {
                this.AllChildren.RemoveRange(children);
                foreach (var child in children)
                {
                    child?.Dispose();
                }

                // Notifications are resumed before the removal so the view sees the removed items.
                this.FilteredChildren.ResumeNotification();
                this.FilteredChildren.RemoveRange(children);
                this.RemoveFolder();
            }
        }

        /// <summary>
        /// This method removes folder.
        /// </summary>
        private void RemoveFolder()
        {
            // With ShowEmptyFolder off, a folder with no visible or valid children is taken out of
            // its parent, and that parent is removed in turn if it becomes empty.
            if (this.FilteredChildren.Count == 0 || !this.HasValidChildren)
            {
                if (!this.ShowEmptyFolder)
                {
                    this.ValidateParentVisibility(this);
                    return;
                }
            }

            if (this.ShowEmptyFolder && this.AllChildren.Count == 0)
            {
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        this.FilteredChildren.Clear();
                        this.ChildrenView.View.Refresh();
                    });
            }
        }

        /// <summary>
        /// This method is used for validating the parent visibility.
        /// </summary>
        /// <param name="folder">folder whose validation is done</param>
        private void ValidateParentVisibility(ILazyParentViewModel folder)
        {
            var parent = folder.Parent;
            var child = folder;
            if (parent != null)
            {
                parent.FilteredChildren.Remove(child);
                // The recursion climbs while ancestors become empty; at the root Parent is null
                // and it stops.
                if (!parent.FilteredChildren.Any() && !this.ShowEmptyFolder)
                {
                    this.ValidateParentVisibility(parent);
                }

                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        parent.ChildrenView.View.Refresh();
                    });
            }
        }

        /// <summary>
        /// Load all models
        /// </summary>
        /// <param name="folder">folder targetted for loading</param>
        private void LoadAllChildren(ILazyParentViewModel folder)
        {
            if (folder.AllChildren != null && folder.FilteredChildren != null)
            {
                // Filtering here uses only the default filters, and the result is re-added in
                // sorted order, folders first and then instances.
                var sortedList = this.VirtualCollectionFilteringStrategy.RunDefaultFilters(folder.AllChildren).ToList();

                var comparer = new VirtualCollectionComparer(folder);

                folder.FilteredChildren.SuspendNotification();

                folder.FilteredChildren.Clear();

                var folders = sortedList.Where(item => item is ILazyParentViewModel).ToList();
                var instances = sortedList.Where(item => !(item is ILazyParentViewModel)).ToList();

                foreach (ILazyParentViewModel childFolder in folders.Cast<ILazyParentViewModel>())
                {
                    childFolder.SearchApplied = folder.SearchApplied;
                    childFolder.ShowEmptyFolder = folder.ShowEmptyFolder;

                    // Unloaded subfolders get a placeholder, while loaded ones are rebuilt
                    // recursively.
                    if (!childFolder.ChildrenLoaded)
                    {
                        childFolder.AddDummyChild();
                    }
                    else
                    {
                        this.LoadAllChildren(childFolder);
                    }

                    folder.FilteredChildren.SortedAdd(childFolder, comparer);
                }

                folder.FilteredChildren.AddSortedRange(instances, comparer);
                folder.FilteredChildren.ForceReset();
            }
        }

        /// <summary>
        /// This method checks whether parent hierarchy is filtered or not
        /// </summary>
        /// <param name="folder">folder whose parent hierarchy needs to be filtered</param>
        /// <param name="ignoreColumn">column name for checking whether it needs to be ignored or not</param>
        /// <returns>returns boolean value</returns>
        private bool IsParentHierarchyFiltered(ILazyParentViewModel folder, string ignoreColumn = "")
        {
            // If this folder does not pass, the check walks up the ancestors; only the first call
            // honours ignoreColumn.
            var collectionFiltered = this.VirtualCollectionFilteringStrategy.RunAllFiltersForFolder(folder, ignoreColumn);
            if (!collectionFiltered && folder.Parent != null)
            {
                collectionFiltered = this.IsParentHierarchyFiltered(folder.Parent);
                if (collectionFiltered)
                {
                    // A folder that is covered by a filtered ancestor inherits that ancestor's
                    // list of filtered columns.
                    folder.ColumnsAlreadyFiltered.Clear();
                    folder.ColumnsAlreadyFiltered.AddRange(folder.Parent.ColumnsAlreadyFiltered);
                }
            }

            return collectionFiltered;
        }

        /// <summary>
        /// This method is used for expansion of folder on applying of filters.
        /// </summary>
        private void ExpandFolderOnFiltered()
        {
            if (this.FilteredChildren.Count > 0 && this.SearchApplied)
            {
                this.IsExpanded = true;
            }

            if (this.IsExpanded)
            {
                Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        this.ChildrenView.View.Refresh();
                    });
            }
            else
            {
                this.RefreshOnExpand = true;
            }
        }

        /// <summary>
        /// Used in the Filtering context of this ViewModel, when filtering has been applied by the user
        /// </summary>
        /// <param name="items">children.</param>
        private void ClearAndApplyFilters(IList<ILazyItemViewModel> items)
        {
            var returnrequired = false;

            // Only the root turns plant structure sorting off, and only when sort descriptions
            // exist.
            if (this.Parent == null && this.UsePlantStructureSorting)
            {
                this.UsePlantStructureSorting = !this.SortDescriptions.Any();
            }

            var comparer = new VirtualCollectionComparer(this);

            // isParentFiltered is also true when there are no filters at all.
            var isParentFiltered = !this.Filters.Any() || this.IsParentHierarchyFiltered(this, "");

            // The filter below must be set before it runs, because RunAllFilters takes this flag.
            this.defaultColumnAlreadyFiltered = this.ColumnsAlreadyFiltered.Any();

            // CheckParentStatus may swap items for FilteredChildren or end the method early.
            this.CheckParentStatus(ref items, ref returnrequired, isParentFiltered);

            if (!returnrequired)
            {
                var filteredList = this.VirtualCollectionFilteringStrategy.RunAllFilters(items, this.defaultColumnAlreadyFiltered, false).ToList();

                this.FilteredChildren.SuspendNotification();

                this.FilteredChildren.Clear();

                if (filteredList.Any())
                {
                    var folders = filteredList.Where(item => item is ILazyParentViewModel).ToList();
                    var instances = filteredList.Where(item => !(item is ILazyParentViewModel)).ToList();
                    this.AddDummyChildren(comparer, folders);

                    this.FilteredChildren.AddSortedRange(instances, comparer);
                }

                this.FilteredChildren.ForceReset();

                this.ExpandFolderOnFiltered();
            }
        }

        /// <summary>
        /// This method is used for adding dummy children to trees.
        /// </summary>
        /// <param name="comparer">comparer to compare</param>
        /// <param name="folders">folders in the level object</param>
        private void AddDummyChildren(VirtualCollectionComparer comparer, List<ILazyItemViewModel> folders)
        {
            foreach (ILazyParentViewModel childFolder in folders.Cast<ILazyParentViewModel>())
            {
                childFolder.SearchApplied = this.SearchApplied;
                childFolder.ShowEmptyFolder = this.ShowEmptyFolder;

                // With no filters, an unloaded folder is shown with its placeholder; with filters,
                // a folder must hold matches unless empty folders are shown and no search is
                // active.
                if (!childFolder.ChildrenLoaded && !this.Filters.Any())
                {
                    childFolder.AddDummyChild();
                    this.FilteredChildren.SortedAdd(childFolder, comparer);
                }
                else if (this.IsValidFolder(childFolder) || (this.ShowEmptyFolder && !this.SearchApplied))
                {
                    if (!this.FilteredChildren.Contains(childFolder))
                    {
                        this.FilteredChildren.SortedAdd(childFolder, comparer);
                    }
                }
            }
        }

        /// <summary>
        /// This method is used for checking parent hierarchy.
        /// </summary>
        /// <param name="items">collection of items</param>
        /// <param name="returnRequired">boolean param to check whether reuturn is required</param>
        /// <param name="isParentFiltered">boolean param to check whether pasrent is filtered</param>
        private void CheckParentStatus(ref IList<ILazyItemViewModel> items, ref bool returnRequired, bool isParentFiltered)
        {
            if (isParentFiltered)
            {
                this.LoadAllChildren(this);
                if (this.AllFiltersPassed(this))
                {
                    this.ExpandFolderOnFiltered();
                    returnRequired = true;
                }
                else
                {
                    items = this.FilteredChildren;
                }
            }
        }

        /// <summary>
        /// This member is used to check whether folder is valid or not.
        /// </summary>
        /// <param name="folder">folder to be checked</param>
        /// <returns>boolean value.</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Reviewed. Suppression is OK here.")]
        private bool IsValidFolder(ILazyParentViewModel folder)
        {
            var folderStatus = false;
            var comparer = new VirtualCollectionComparer(this);

            var isParentFiltered = !this.Filters.Any() || this.IsParentHierarchyFiltered(folder);

            // The field is shared across the recursion, so this call overwrites the value set by
            // its caller.
            this.defaultColumnAlreadyFiltered = false;

            IList<ILazyItemViewModel> items = folder.AllChildren;

            if (isParentFiltered)
            {
                this.defaultColumnAlreadyFiltered = true;
                this.LoadAllChildren(folder);
                folderStatus = this.AddFilteredChildrenToFolder(folder, folderStatus, comparer, items);
                if (!folderStatus)
                {
                    items = folder.FilteredChildren;
                }
            }

            if (!folderStatus)
            {
                var filteredList = this.VirtualCollectionFilteringStrategy.RunAllFilters(items, this.defaultColumnAlreadyFiltered, false).ToList();

                var instancesAvailable = false;

                folder.FilteredChildren.SuspendNotification();

                folder.FilteredChildren.Clear();

                if (filteredList.Any())
                {
                    this.AddFolderAndItems(folder, comparer, filteredList);
                    instancesAvailable = true;
                }
                else
                {
                    folder.FilteredChildren.ForceReset();
                }

                if (instancesAvailable)
                {
                    folderStatus = this.ExpandFolder(folder);
                }
            }

            return folderStatus;
        }

        /// <summary>
        /// Method used to expand the folder.
        /// </summary>
        /// <param name="folder">folder instance that needs to be expanded</param>
        /// <returns>true on success and false on failure</returns>
        private bool ExpandFolder(ILazyParentViewModel folder)
        {
            folder.FilteredChildren.ForceReset();

            bool areLeavesFiltered = folder.FilteredChildren.Where(item => !(item is ILazyParentViewModel)).Any();

            var lazyFolderItems = folder.FilteredChildren.Where(item => item is ILazyParentViewModel);

            // A folder is also expanded when any child folder of it is already open.
            var isExpanded = lazyFolderItems.Any() && lazyFolderItems.Any(x => ((ILazyParentViewModel)x).IsExpanded);

            bool isAllFiltersPassed = this.VirtualCollectionFilteringStrategy.RunAllFilters(folder.FilteredChildren, false, true).Any();

            bool anyChildFiltered = folder.FilteredChildren.Any();

            var isExpandFolder = areLeavesFiltered || isAllFiltersPassed || isExpanded;

            if (anyChildFiltered && folder.SearchApplied && isExpandFolder)
            {
                folder.IsExpanded = true;

                // The result reports whether any child is visible, and it does not depend on the
                // expansion.
                return anyChildFiltered;
            }

            folder.IsExpanded = false;
            return anyChildFiltered;
        }

        /// <summary>
        /// Member for adding the filtered children to the folder
        /// </summary>
        /// <param name="folder">folder object</param>
        /// <param name="folderStatus">variable to hold the folder status.</param>
        /// <param name="comparer">comparer to be used</param>
        /// <param name="items">filter items hierarchically</param>
        /// <returns>boolean value.</returns>
        private bool AddFilteredChildrenToFolder(ILazyParentViewModel folder, bool folderStatus, VirtualCollectionComparer comparer, IList<ILazyItemViewModel> items)
        {
            if (this.AllFiltersPassed(folder))
            {
                folder.ForceLoadChildren();

                var filteredchilds = this.VirtualCollectionFilteringStrategy.RunAllFilters(items, false, false).ToList();

                var instances = filteredchilds.Where(item => !(item is ILazyParentViewModel));

                // When every match is an instance, the filtered children are set directly and the
                // folder is expanded. When nothing matches, it collapses, and in both cases the
                // folder counts as settled.
                if (instances.Any() && instances.Count() == filteredchilds.Count())
                {
                    folder.FilteredChildren.SuspendNotification();
                    folder.FilteredChildren.Clear();
                    folder.FilteredChildren.AddSortedRange(instances, comparer);
                    folder.FilteredChildren.ForceReset();
                    folder.IsExpanded = true;
                    folderStatus = true;
                }
                else if (!filteredchilds.Any())
                {
                    folder.IsExpanded = false;
                    folderStatus = true;
                }
            }

            return folderStatus;
        }

        /// <summary>
        /// Member for adding the folder and its items to sorted FilteredChildren 
        /// </summary>
        /// <param name="folder">folder object</param>
        /// <param name="comparer">comparer to be used</param>
        /// <param name="filteredList">list of items which are filtered.</param>
        private void AddFolderAndItems(ILazyParentViewModel folder, VirtualCollectionComparer comparer, List<ILazyItemViewModel> filteredList)
        {
            var folders = filteredList.Where(item => item is ILazyParentViewModel).ToList();
            var instances = filteredList.Where(item => !(item is ILazyParentViewModel));

            foreach (ILazyParentViewModel childFolder in folders.Cast<ILazyParentViewModel>())
            {
                childFolder.SearchApplied = folder.SearchApplied;
                childFolder.ShowEmptyFolder = folder.ShowEmptyFolder;
                this.AddSortedItems(folder, comparer, childFolder);
            }

            folder.FilteredChildren.AddSortedRange(instances, comparer);
        }

        /// <summary>
        /// Member to add sorted items.
        /// </summary>
        /// <param name="folder">folder object</param>
        /// <param name="comparer">comparer to be used for sorting</param>
        /// <param name="childFolder">child folder item from iterated parent.</param>
        private void AddSortedItems(ILazyParentViewModel folder, VirtualCollectionComparer comparer, ILazyParentViewModel childFolder)
        {
            if (!childFolder.ChildrenLoaded && !this.Filters.Any())
            {
                childFolder.AddDummyChild();
                folder.FilteredChildren.SortedAdd(childFolder, comparer);
            }
            else if (this.IsValidFolder(childFolder) || (folder.ShowEmptyFolder && !folder.SearchApplied))
            {
                folder.FilteredChildren.SortedAdd(childFolder, comparer);
            }
        }

        /// <summary>
        /// This method applies the filter on the to the collecion on the column type (the arguments).
        /// </summary>
        /// <param name="eventArgs">The arguments which contains the columns details to be applied for filtering.</param>
        private void ApplyFilters(LiveShapingArgs eventArgs)
        {
            var comparer = new VirtualCollectionComparer(this);

            var filteredList = eventArgs.Items;
            var hasValidChildren = this.AllChildren.Count > 0;

            // While a child is being added or modified, the incoming items are taken without
            // filtering, and any child at all counts as valid.
            if (!this.AddOrModifyChildInProgress)
            {
                filteredList = this.VirtualCollectionFilteringStrategy.RunAllFilters(eventArgs.Items, false, false).ToList();
                hasValidChildren = this.HasValidChildren;
            }

            this.FilteredChildren.SuspendNotification();

            this.UpdateFilteredChildren(eventArgs, comparer, filteredList, hasValidChildren);

            // Notifications are suspended for the update and then pushed to the UI in one reset.
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    this.FilteredChildren.ForceReset();
                });

            if (filteredList.Any(item => item is ILazyParentViewModel))
            {
                // Child folders refresh themselves recursively, each one invoking on the
                // dispatcher.
                foreach (ILazyParentViewModel folder in filteredList.OfType<ILazyParentViewModel>())
                {
                    folder.RefreshFiltersAndSorting(new LiveShapingArgs(folder.AllChildren));
                }
            }

            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    this.ChildrenView.View.Refresh();
                });

            this.Refresh();
        }

        /// <summary>
        /// This method is used for updating the filtered children.
        /// </summary>
        /// <param name="eventArgs">argument which holds essential data for filtering children</param>
        /// <param name="comparer">comparer to be compared</param>
        /// <param name="filteredList">collection holding data for filters applied to collection.</param>
        /// <param name="hasValidChildren">boolean param to check whether children are available or not.</param>
        private void UpdateFilteredChildren(LiveShapingArgs eventArgs, VirtualCollectionComparer comparer, IList<ILazyItemViewModel> filteredList, bool hasValidChildren)
        {
            if (hasValidChildren && !this.HasDummyChild())
            {
                var filteredInstances = filteredList.Where(item => !(item is ILazyParentViewModel)).ToList();
                var filteredFolders = filteredList.OfType<ILazyParentViewModel>().ToList();

                this.HandleFilteredInstances(eventArgs, filteredInstances, comparer);
                this.HandleFilteredFolders(filteredFolders);
            }
            else if (hasValidChildren && this.HasDummyChild())
            {
                this.RefreshOnExpand = true;
                // While the placeholder is still shown, the real children are put off until
                // expansion and only the ancestors are updated.
                AddAndRefreshParent(this);
            }
            else if (!hasValidChildren)
            {
                this.DeleteDummyChild();
                this.FilteredChildren.RemoveRange(eventArgs.Items);
            }
        }

        /// <summary>
        /// This method is used for manipulating the filtered children.
        /// </summary>
        private void Refresh()
        {
            if (!this.FilteredChildren.Any() && !this.ShowEmptyFolder)
            {
                RemoveAndRefreshParent(this);
            }
            else if (!this.ShowEmptyFolder && this.FilteredChildren.Any() && this.SearchApplied)
            {
                this.IsExpanded = true;
            }
        }

        /// <summary>
        /// This methos is used for handling the filtered folders.
        /// </summary>
        /// <param name="filteredFolders">folder collection which are filtered hierarchically.</param>
        private void HandleFilteredFolders(List<ILazyParentViewModel> filteredFolders)
        {
            if (filteredFolders.Any())
            {
                this.FilteredChildren.RemoveRange(filteredFolders);
                foreach (ILazyParentViewModel folder in filteredFolders)
                {
                    if (this.ValidateAndRefreshFolder(folder))
                    {
                        AddAndRefreshParent(folder);
                    }
                }
            }
        }

        /// <summary>
        /// This methos is used for handling the filtered instances.
        /// </summary>
        /// <param name="eventArgs">It holds the essential data for the live shaping filter.</param>
        /// <param name="filteredInstances">collection of filtered items.</param>
        /// <param name="comparer">comparer to be compared with.</param>
        private void HandleFilteredInstances(LiveShapingArgs eventArgs, List<ILazyItemViewModel> filteredInstances, VirtualCollectionComparer comparer)
        {
            if (filteredInstances.Any())
            {
                this.AddAndUpdateFilteredinstances(eventArgs, filteredInstances, comparer);
            }
            else
            {
                // Parent is taken from each item, so every item must have a parent or this throws.
                var parentObjects = eventArgs.Items.Select(item => item.Parent).Distinct();
                foreach (var parent in parentObjects)
                {
                    parent.FilteredChildren.RemoveRange(eventArgs.Items);
                    AddAndRefreshParent(parent);
                }
            }
        }

        /// <summary>
        /// This method is used for adding and updating the filtered instances to the collection.
        /// </summary>
        /// <param name="eventArgs">It contains the required data for the live shaping operation.</param>
        /// <param name="filteredInstances">collection of filtered data.</param>
        /// <param name="comparer">comparer to be compared with</param>
        private void AddAndUpdateFilteredinstances(LiveShapingArgs eventArgs, List<ILazyItemViewModel> filteredInstances, VirtualCollectionComparer comparer)
        {
            // A change to a filtered, sorted or identifier property can move an item, so the items
            // are taken out and re-inserted in sorted order. Any other change only adds items that
            // are missing.
            if (this.Filters.Any(filter => filter.Name.Contains(eventArgs.PropertyName)) ||
                this.SortDescriptions.Any(sortDescription => sortDescription.PropertyName.Contains(eventArgs.PropertyName)) ||
                eventArgs.PropertyName == "Identifier" ||
                eventArgs.PropertyName == "ViewModel.Identifier")
            {
                this.FilteredChildren.RemoveRange(filteredInstances);
                this.FilteredChildren.AddSortedRange(filteredInstances, comparer);
            }
            else
            {
                foreach (var inst in filteredInstances)
                {
                    if (!this.FilteredChildren.Contains(inst))
                    {
                        this.FilteredChildren.SortedAdd(inst, comparer);
                    }
                }
            }

            AddAndRefreshParent(this);
        }

        /// <summary>
        /// This method is used for remove and refresh the parent.
        /// </summary>
        /// <param name="lazyParentViewModel">lazy parent in the hierarchy</param>
        private static void RemoveAndRefreshParent(ILazyParentViewModel lazyParentViewModel)
        {
            var parent = lazyParentViewModel.Parent;
            var child = lazyParentViewModel;

            bool noMoreChilDToRemove = false;

            // The walk climbs only while the parent becomes empty and still contains the child.
            while (parent != null && !noMoreChilDToRemove)
            {
                if (parent.FilteredChildren.Contains(child))
                {
                    Application.Current.Dispatcher.Invoke(() => parent.FilteredChildren.Remove(child));

                    Application.Current.Dispatcher.Invoke(
                               () =>
                               {
                                   parent.ChildrenView.View.Refresh();
                               });

                    // A collapsed parent is reloaded so that its placeholder is removed and its
                    // filters are applied again.
                    if (!parent.IsExpanded)
                    {
                        parent.ForceLoadChildren();
                    }

                    if (!parent.FilteredChildren.Any())
                    {
                        child = parent;
                        parent = parent.Parent;
                    }
                    else
                    {
                        noMoreChilDToRemove = true;
                    }
                }
                else
                {
                    noMoreChilDToRemove = true;
                }
            }
        }

        /// <summary>
        /// Method to refresh the parent node.
        /// </summary>
        /// <param name="lazyParentViewModel">lazy parent in the hierarchy</param>
        /// <returns>true on success and false on failure</returns>
        private bool ValidateAndRefreshFolder(ILazyParentViewModel lazyParentViewModel)
        {
            var comparer = new VirtualCollectionComparer(this);

            var filteredList = this.VirtualCollectionFilteringStrategy.RunAllFilters(lazyParentViewModel.AllChildren, false, false).ToList();

            lazyParentViewModel.FilteredChildren.SuspendNotification();
            lazyParentViewModel.FilteredChildren.Clear();
            var validationCheck = false;

            if (filteredList.Any())
            {
                var filteredInstances = filteredList.Where(item => !(item is ILazyParentViewModel)).ToList();
                if (filteredInstances.Any())
                {
                    validationCheck = true;

                    lazyParentViewModel.FilteredChildren.AddSortedRange(filteredInstances, comparer);
                    AddAndRefreshParent(lazyParentViewModel);
                }

                var filteredFolders = filteredList.OfType<ILazyParentViewModel>().ToList();
                foreach (var folder in filteredFolders)
                {
                    if (this.ValidateAndRefreshFolder(folder))
                    {
                        validationCheck = true;

                        AddAndRefreshParent(folder);
                    }
                }
            }
            else if (this.ShowEmptyFolder)
            {
                validationCheck = true;
            }

            if (validationCheck && lazyParentViewModel.SearchApplied)
            {
                lazyParentViewModel.IsExpanded = true;
            }

            return validationCheck;
        }

        /// <summary>
        /// This method is used for adding and refreshing the parent.
        /// </summary>
        /// <param name="lazyParentViewModel">lazy parent in the hierarchy</param>
        private static void AddAndRefreshParent(ILazyParentViewModel lazyParentViewModel)
        {
            var parent = lazyParentViewModel.Parent;
            var child = lazyParentViewModel;

            // The comparer is built for the starting folder and reused at every level above it.
            var comparer = new VirtualCollectionComparer(lazyParentViewModel);

            while (parent != null)
            {
                if (parent.FilteredChildren.Contains(child))
                {
                    RefreshParent(parent);
                }
                else
                {
                    // Ancestors that lost this branch get it back in sorted order, all the way to
                    // the root.
                    Application.Current.Dispatcher.Invoke(() => parent.FilteredChildren.SortedAdd(child, comparer));

                    RefreshParent(parent);
                }

                child = parent;
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// This method is used for refreshing the parent.
        /// </summary>
        /// <param name="parent">parent Which needs to be refreshed</param>
        private static void RefreshParent(ILazyParentViewModel parent)
        {
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    // A collapsed folder with a placeholder only marks a refresh for its
                    // expansion.
                    if (!parent.IsExpanded && parent.HasDummyChild())
                    {
                        parent.RefreshOnExpand = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(
                                () =>
                                {
                                    parent.ChildrenView.View.Refresh();
                                });
                    }
                });
        }

        /// <summary>
        /// This is a public method, which Applies a Filter from outside to apply/RE-Apply the Filters already available. This method is used when the user sets the values of the filter from the grid.
        /// </summary>
        public void Filter()
        {
            if (this.ChildrenLoaded)
            {
                this.OnFilter();
            }
        }
    }
}
