/*
 * Builds browser item view models for a collection of Entity models and exposes them through a WPF
 * collection view with live filtering. The constructor stores the owning browser view model and
 * then calls Initialize. Initialize runs the base generation only when that view model is set,
 * then takes the default view of the generated Collection and turns on live filtering. Each model
 * passes through CreateViewModel, which picks a folder or reference view model by runtime type.
 * Cleanup removes the filter and both view references before the base cleanup runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities.CustomCollections;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    /// <summary>
    /// Collection adapter creating the browser item view models with live filtering
    /// </summary>
    public class BrowserCollectionAdapter : CollectionAdapter<Entity, BrowserItemViewModel>
    {
        /// <summary>
        /// Passed to every item view model created here; while it is null, Initialize does nothing.
        /// </summary>
        private readonly BaseBrowserViewModel browserViewModel;

        private ICollectionView collectionView;
        public ICollectionView CollectionView
        {
            get { return collectionView; }
            private set
            {
                if (collectionView != value)
                {
                    collectionView = value;
                    RaiseViewModelPropertyChanged(() => CollectionView);
                }
            }
        }

        private ICollectionViewLiveShaping collectionViewLiveShaping;
        public ICollectionViewLiveShaping CollectionViewLiveShaping
        {
            get { return collectionViewLiveShaping; }
            private set
            {
                if (collectionViewLiveShaping != value)
                {
                    collectionViewLiveShaping = value;
                    RaiseViewModelPropertyChanged(() => CollectionViewLiveShaping);
                }
            }
        }

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="enumerable"></param>
        /// <param name="browserViewModel"></param>
        /// <param name="arguments"></param>
        /// <param name="postGenerate"></param>
        public BrowserCollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, BaseBrowserViewModel browserViewModel, Func<Object, Object> arguments, ViewModelGeneratedEventHandler postGenerate)
            : base(frame, enumerable, arguments, postGenerate)
        {
            // Assigned before Initialize runs, because Initialize skips all generation while this
            // field is null.
            this.browserViewModel = browserViewModel;
            Initialize();
        }
        #region OVERRIDES

        /// <summary>
        /// Initliialize the CollectionAdapter, must be overrided. Use it to start the Collection generation.
        /// </summary>
        protected sealed override void Initialize()
        {
            if (browserViewModel != null)
            {
                base.Initialize();
                // The default view is the view WPF uses when Collection is bound directly, so a
                // Filter set on CollectionView applies to those bindings.
                CollectionView = CollectionViewSource.GetDefaultView(Collection);
                ActivateLiveShaping();
            }
        }

        /// <summary>
        /// Creates the BrowserItemViewModel depending on the type of Entity
        /// </summary>
        /// <param name="model">Entity</param>
        /// <returns>new BrowserItemViewModel</returns>
        protected override BrowserItemViewModel CreateViewModel(object model)
        {
            // Group is tested before Reference, so a model that is both gets a folder view model;
            // any other type yields null.
            var group = model as Group;
            if (group != null)
            {
                return new BrowserFolderViewModel(group, ViewFrame, browserViewModel);
            }

            var reference = model as Reference;
            if (reference != null)
            {
                return new BrowserReferenceViewModel(reference, ViewFrame, browserViewModel);
            }

            return null;
        }

        protected override ObservableCollection<BrowserItemViewModel> CreateModelCollection()
        {
            return new MarshalObservableCollection<BrowserItemViewModel>();
        }

        private void ActivateLiveShaping()
        {
            // The hard cast throws InvalidCastException if the default view does not implement
            // ICollectionViewLiveShaping.
            CollectionViewLiveShaping = (ICollectionViewLiveShaping)CollectionView;
            CollectionViewLiveShaping.IsLiveFiltering = true;
            // With these names listed, a change to IsLastVersion or IsSupported on an item makes
            // the view re-run its Filter for that item without a Refresh.
            CollectionViewLiveShaping.LiveFilteringProperties.Add("IsLastVersion");
            CollectionViewLiveShaping.LiveFilteringProperties.Add("IsSupported");
        }

        protected override void CleanUpmanagedResources()
        {
            if (CollectionView != null)
            {
                // The filter delegate is removed from the view before the reference is dropped;
                // live shaping is released too, and the base cleanup runs last.
                CollectionView.Filter = null;
                CollectionView = null;
            }
            CollectionViewLiveShaping = null;
            base.CleanUpmanagedResources();
        }

        #endregion
    }
}
