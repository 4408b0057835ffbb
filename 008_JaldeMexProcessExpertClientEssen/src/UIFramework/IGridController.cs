using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// View Model base class for grid view controllers.
    /// </summary>
    public interface IGridController : IItemsController, ICustomFilteringHandler
    {
        /// <summary>
        /// Gets the children after applying the filter and sorting defined on the collection.
        /// The children may not necessarily have already loaded their view models.
        /// </summary>
        SuspendableObservableCollection<ILazyItemViewModel> FilteredItems
        {
            // Items may be shown before their own view models are loaded, so check ViewModelLoaded
            // before using ViewModel.
            get;
        }

        /// <summary>
        /// Gets the list of all instances that implement <see cref="ILazyItemViewModel"/>
        /// </summary>
        List<ILazyItemViewModel> AllInstances { get; }
    }
}
