using JaldeMex.ProcessExpert.Collections;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <typeparam name="TParentModel">Type of the parent model.</typeparam>
    public interface IItemCollectionManager<in TParentModel> where TParentModel : class
    {
        /// <summary>
        /// Gets the observable collection view model parent.
        /// </summary>
        /// <param name="lazyItemConstructionInfo">The lazy item construction info which contains the information about the
        /// item instances, account type and construction needed by lazy item view models</param>
        /// <param name="parent">The parent item of the item to be determined as the context</param>
        /// <param name="item">The item which is used to get virtual members</param>
        /// <returns>Returns the collection of childrens of the item</returns>
        IObservableCollection<ILazyItemViewModel> GetObservableCollection(
            LazyItemConstructionInfo lazyItemConstructionInfo,
            ILazyParentViewModel parent,
            TParentModel item);
    }
}
