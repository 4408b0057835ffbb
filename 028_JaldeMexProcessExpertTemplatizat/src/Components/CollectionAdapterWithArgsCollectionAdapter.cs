using System;
using System.Collections.Specialized;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    /// <summary>
    /// Collection adapter creating its view models through a creator delegate
    /// </summary>
    public class CollectionAdapterWithArgsCollectionAdapter<T, TVm> : CollectionAdapter<T, TVm>
    {
        private readonly Func<Object, IViewFrame, Object, Object, Object> creator;

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="enumerable"></param>
        /// <param name="creator"></param>
        public CollectionAdapterWithArgsCollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<Object, IViewFrame, Object, Object, Object> creator)
            : base(frame, enumerable)
        {
            this.creator = creator;
            // Initialize runs here, after the creator is stored, so the base class can generate
            // view models through it; with a null creator no collection is generated.
            Initialize();
        }

        /// <summary>
        /// Initliialize the CollectionAdapter, must be overrided. Use it to start the Collection generation.
        /// </summary>
        protected sealed override void Initialize()
        {
            if (creator != null)
            {
                base.Initialize();
            }
        }

        /// <summary>
        /// Creates the view model for the given model through the creator
        /// </summary>
        /// <param name="model">model</param>
        /// <returns>new view model</returns>
        protected override TVm CreateViewModel(object model)
        {
            // The creator receives the model, the frame, the default arguments for that model
            // (null when no DefaultArguments delegate is set) and a null fourth argument. Its
            // result must be castable to TVm.
            return (TVm)creator(model, ViewFrame, DefaultArguments != null ? DefaultArguments(model) : null, null);
        }
    }
}
