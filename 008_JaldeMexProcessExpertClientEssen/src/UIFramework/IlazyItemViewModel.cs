using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface for every Lazy ItemViewModel
    /// </summary>
    public interface ILazyItemViewModel : IViewModel, IDisposable
    {
        /// <summary>
        /// Gets the view model which contains the item.
        /// </summary>
        /// <value>
        /// The view model of the item containing this view model.
        /// </value>
        IViewModel ViewModel { get; }

        /// <summary>
        /// Flag whether the view model has been loaded.
        /// </summary>
        bool ViewModelLoaded { get; }

        /// <summary>
        /// This get the parent view model context
        /// </summary>
        ILazyParentViewModel Parent { get; }

        /// <summary>
        /// This allows to specify properties which live shaping will be subscribed to for item filtering
        /// </summary>
        IList<string> LiveShapingProperties { get; }
    }
}
