using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers
{
    /// <summary>
    /// The view models of a model collection, as an explorer item shows its children.
    /// </summary>
    public static class ViewModelCollectionExtensions
    {
        /// <summary>
        /// A view model for each model, made by the owner's frame's view model factory.
        /// </summary>
        public static ObservableCollection<TViewModel> AsViewModelCollection<TModel, TViewModel>(this IEnumerable<TModel> models, IViewModel owner)
            where TViewModel : class
        {
            return new ObservableCollection<TViewModel>(
                models.Select(model => owner.Frame.ViewModelFactory.CreateViewModel<TViewModel, TModel>(model, owner.Frame, null, null)));
        }

        /// <summary>
        /// The number of items of an observable collection.
        /// </summary>
        public static int Count(this INotifyCollectionChanged items)
        {
            return ((IEnumerable)items).Cast<object>().Count();
        }
    }
}
