using System;
using System.Collections.Generic;
using System.Windows.Data;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface for any view model which acts as the parent for the <see cref="ILazyItemViewModelWithParentContext"/>
    /// </summary>
    public partial interface ILazyParentViewModel : ILazyItemViewModel
    {
        /// <summary>
        /// Event is fired when the collection of children contained within this view model is updated (refreshed)
        /// </summary>
        event EventHandler<System.Collections.Specialized.NotifyCollectionChangedEventArgs> ChildrenUpdated;

        /// <summary>
        /// Gets all children.
        /// </summary>
        /// <value>All children.</value>
        IList<ILazyItemViewModel> AllChildren
        {
            // Holds every child, including ones hidden by the filter; FilteredChildren holds only
            // the visible ones.
            get;
        }

        /// <summary>
        /// Gets the indexed collection.
        /// </summary>
        /// <value>The indexed collection.</value>
        IObservableCollection<ILazyItemViewModel> IndexedCollection
        {
            get;
        }

        /// <summary>
        /// Gets the children after applying the filter and sorting defined on the collection.
        /// The children may not necessarily have already loaded their view models.
        /// </summary>
        SuspendableObservableCollection<ILazyItemViewModel> FilteredChildren
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the collection of immediate children within this view model has loaded.
        /// </summary>
        /// <value><c>true</c> if children loaded; otherwise, <c>false</c>.</value>
        bool ChildrenLoaded
        {
            get;
        }

        /// <summary>
        /// Loads the children.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="workEventArgs">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        void LoadChildren(object sender, System.ComponentModel.DoWorkEventArgs workEventArgs);

        /// <summary>
        /// Forces the load children.
        /// </summary>
        void ForceLoadChildren();

        /// <summary>
        /// Gets a value indicating whether it has children.
        /// </summary>
        /// <value><c>true</c> if it has children; otherwise, <c>false</c>.</value>
        bool HasValidChildren
        {
            get;
        }

        /// <summary>
        /// Gets the children view.
        /// </summary>
        /// <value>The children view.</value>
        CollectionViewSource ChildrenView
        {
            get;
        }

        /// <summary>
        /// Flag whether to refresh on expand
        /// </summary>
        bool RefreshOnExpand { get; set; }

        /// <summary>
        /// Refreshes the filters and sorting.
        /// </summary>
        void RefreshFiltersAndSorting(LiveShapingArgs eventArgs);

        /// <summary>
        /// Determines whether this instance has dummy child.
        /// </summary>
        /// <returns>
        /// True: if it has a dummy child.
        /// </returns>
        bool HasDummyChild();

        /// <summary>
        /// Adds the dummy child.
        /// </summary>
        void AddDummyChild();

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value><c>true</c> if this instance is expanded; otherwise, <c>false</c>.</value>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Retrieves the hierarchical filtered items of this object.
        /// </summary>
        /// <returns>
        /// Filtered children.
        /// </returns>
        IList<ILazyItemViewModel> RetrieveHierarchicalFilteredViewModels();

        /// <summary>
        /// Retrieves the hierarchical models of this object.
        /// </summary>
        /// <returns>
        /// Children models.
        /// </returns>
        IList<Entity> RetrieveHierarchicalModels();

        /// <summary>
        /// Determines whether [has any filters].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [has any filters]; otherwise, <c>false</c>.
        /// </returns>
        bool HasAnyFilters();

        /// <summary>
        /// Per-node filtering and display settings; HierarchyLevel gives the depth of this node in
        /// the tree.
        /// </summary>
        IVirtualCollectionFilteringStrategy VirtualCollectionFilteringStrategy { get; set; }

        bool SearchApplied { get; set; }

        bool UsePlantStructureSorting { get; set; }

        int HierarchyLevel { get; set; }

        bool ShowEmptyFolder { get; set; }

        /// <summary>
        /// Gets or sets the columns already filtered.
        /// </summary>
        /// <value>The columns already filtered.</value>
        List<string> ColumnsAlreadyFiltered { get; set; }

        /// <summary>
        /// Flag whether parent container valid
        /// </summary>
        bool AddOrModifyChildInProgress { get; set; }

        /// <summary>
        /// Flag denotes the rename process is started for the clild which is in this collection
        /// </summary>
        bool RenameChildInProgress { get; set; }

        #region interface functional methods
        /// <summary>
        /// Gets a value indicating if operations e.g. create, delete or move are currently 
        /// executedin the ViewModel instances of this collection.
        /// </summary>
        /// <value><c>true</c> if the operation is in progress; otherwise, <c>false</c>.</value>
        bool OperationInProgress { get; set; }
        #endregion interface functional methods
    }
}
