using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    ///   <para>Viewmodel class representing penetration of lazy ,placeholder fetched into a collection view</para>
    /// </summary>
    public class LazyItemViewModel : InteractiveViewModelBase, ILazyItemViewModel, IViewModel, IDisposable, IBusyIndicator
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Reviewed. Suppression is OK.")]
        protected readonly LazyItemConstructionInfo ItemConstructionInfo;

        protected IViewModel ItemViewModel { get; set; }

        public virtual IViewModel ViewModel
        {
            get
            {
                if (ItemViewModel != null)
                    return ItemViewModel;
                // Created on first access only; with no Frame the result stays null and creation
                // is retried on the next access, though ViewModelLoaded is already set.
                ItemViewModel = Frame?.ViewModelFactory.CreateViewModel<IViewModel, object>(Model, Frame, ItemConstructionInfo.LazyViewModelContextWithParent, null);
                // Set even when creation produced null.
                ViewModelLoaded = true;
                return ItemViewModel;
            }
        }
        public IList<string> LiveShapingProperties { get; private set; }


        #region BusyIndicator
        private bool busyIndicator;

        [RaisePropertyChanged]
        public bool IsBusy
        {
            get
            {
                return busyIndicator;
            }

            set
            {
                // Notifies only on an actual change, so repeated suspend or resume calls stay
                // silent.
                if (busyIndicator != value)
                {
                    busyIndicator = value;
                    RaiseViewModelPropertyChanged("IsBusy");
                }
            }
        }

        /// <summary>
        ///   <para>Suspend busy indicator functionality.</para>
        /// </summary>
        public void SuspendBusyIndicator()
        {
            IsBusy = false;
        }

        /// <summary>
        ///   <para>Resume busy indicator functionality.</para>
        /// </summary>
        public void ResumeBusyIndicator()
        {
            IsBusy = true;
        }





        #endregion 


        /// <summary>
        ///   <para>Responds to changes in the underlying model object.</para>
        /// </summary>
        /// <param name = "sender">
        ///   <para>Object which originated the event.</param>
        /// </para>
        /// <param name = "e">
        ///   <para>Information regarding the change event.</para>
        /// </param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Live shaping runs before the base notification so the parent re-sorts and re-filters
            // before bindings react.
            RefreshLiveShapingProperties(e);

            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        ///   <para>Refreshes the live shaping o properties.</para>
        /// </summary>
        /// <param name = "e">
        ///   <para>Property change event.</param>
        /// </para>
        protected void RefreshLiveShapingProperties(PropertyChangedEventArgs e)
        {
            // The list starts empty, so nothing is refreshed until properties are added to it.
            if (Parent != null && LiveShapingProperties.Contains(e.PropertyName))
            {
                // The parent is flagged before refreshing so it can tell this refresh came from a
                // child change.
                Parent.AddOrModifyChildInProgress = true;
                Parent.RefreshFiltersAndSorting(new LiveShapingArgs(new List<ILazyItemViewModel> { this }, e.PropertyName));
            }
        }

        /// <summary>
        ///   <para>Create a new instance of the <see cref = "LazyItemViewModel" /> class.</para>
        /// </summary>
        /// <param name = "lazyItemConstructionInfo">
        ///   <para>The lazy item construction info.</para>
        /// </param>
        public LazyItemViewModel(LazyItemConstructionInfo lazyItemConstructionInfo)
            : base(lazyItemConstructionInfo.LazyViewModelContextWithParent.Model, lazyItemConstructionInfo.LazyViewModelContextWithParent.ViewFrame)
        {
            // lazyItemConstructionInfo and its context must be non-null, since the base call
            // dereferences them first.
            ItemConstructionInfo = lazyItemConstructionInfo;
            LiveShapingProperties = new List<string>();
        }

        /// <summary>
        ///   <para>Gets the lazy construction information.</para>
        /// </summary>
        /// <value>The lazy construction information.</value>
        public LazyItemConstructionInfo LazyConstructionInfo
        {
            get
            {
                return ItemConstructionInfo;
            }
        }

        /// <summary>
        ///   <para>Gets a value indicating whether view model is loaded.</para>
        /// </summary>
        /// <value>
        ///   <c>true</c> if view model is loaded; otherwise, <c>false</c>.
        /// </value>
        public bool ViewModelLoaded { get; protected set; }

        /// <summary>
        ///   <para>Gets the parent.</para>
        /// </summary>
        /// <value>The parent.</value>
        public ILazyParentViewModel Parent
        {
            get
            {
                return ItemConstructionInfo.LazyViewModelContextWithParent.Parent;
            }
        }
        /// <summary>
        ///   <para>Cleans up the managed resources.</para>
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            // Only a view model that was actually created is disposed; a never-loaded item has
            // nothing to release.
            var disposable = ItemViewModel as IDisposable;

            if (disposable == null)
            {
                return;
            }

            disposable.Dispose();
        }

        /// <summary>
        /// <para>Returns id of the view model.</para>
        /// </summary>
        /// <returns>
        /// <para>The resulting id.</para>
        /// </returns>
        public override string ToString()
        {
            // A placeholder without a model reports a fixed text instead of an id.
            if (Model != null)
                return base.ToString();
            return "DummyObject";
        }
    }
}
