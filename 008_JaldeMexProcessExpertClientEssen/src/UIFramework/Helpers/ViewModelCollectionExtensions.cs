using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using JaldeMex.ProcessExpert.Collections;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers
{
    /// <summary>
    /// The view models of a model collection, as an explorer item shows its children.
    /// </summary>
    public static class ViewModelCollectionExtensions
    {
        /// <summary>
        /// A view model for each model, made by the owner's frame's view model factory; it follows
        /// the models when they are an observable collection.
        /// </summary>
        public static ObservableTransformedCollection<TViewModel> AsViewModelCollection<TModel, TViewModel>(this IEnumerable<TModel> models, IViewModel owner, IExtraConstructionStateInfo stateInfo = null)
            where TViewModel : class
        {
            var viewModels = new ObservableTransformedCollection<TViewModel>(notify => notify());
            Func<TModel, TViewModel> create = model => owner.Frame.ViewModelFactory.CreateViewModel<TViewModel, TModel>(model, owner.Frame, null, stateInfo);
            if (models is IObservableCollection<TModel> observableModels)
            {
                viewModels.AddSource(observableModels, create);
            }
            else
            {
                viewModels.AddTransformed(models.Select(create).ToArray());
            }

            return viewModels;
        }

        /// <summary>
        /// The number of items of an observable collection.
        /// </summary>
        public static int Count(this INotifyCollectionChanged items)
        {
            return ((IEnumerable)items).Cast<object>().Count();
        }

        /// <summary>
        /// The number of items of the given type in an observable collection.
        /// </summary>
        public static int Count<T>(this INotifyCollectionChanged items)
        {
            return ((IEnumerable)items).OfType<T>().Count();
        }
    }
}
