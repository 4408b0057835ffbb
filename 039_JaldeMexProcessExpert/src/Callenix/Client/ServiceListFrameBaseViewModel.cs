namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System.Collections.Specialized;
    using System.Windows.Media;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;
    using Collections;
    using FoundationEssentials.ClientNotification;
    using ProjectWorkArea.Explorer;

    /// <summary>
    /// Service List FrameBase View Model.
    /// </summary>
    ///  <typeparam name="T">type of the Model</typeparam>
    public class ServiceListFrameBaseViewModel<T> : FrameContent, IContextualHelpProvider where T : class
    {
        /// <summary>
        /// Gets the grid data view model.
        /// </summary>
        /// <value>The grid data view model.</value>
        public GridViewDataControlViewModel GridDataViewModel { get; private set; }

        /// <summary>
        /// Gets or sets the frame title icon.
        /// </summary>
        /// <value>
        /// The frame title icon.
        /// </value>
        [RaisePropertyChanged]
        public Geometry FrameTitleIcon
        {
            get
            {
                return frameTitleIcon;
            }

            set
            {
                // Equality guard keeps repeated assignment of the same icon from raising a change
                // notification and re-rendering bound views.
                if (frameTitleIcon != value)
                {
                    frameTitleIcon = value;
                    this.RaiseViewModelPropertyChanged("FrameTitleIcon");
                }
            }
        }

        /// <summary>
        /// Gets or sets the frame title.
        /// </summary>
        /// <value>The frame title.</value>
        [RaisePropertyChanged]
        public string FrameTitle
        {
            get
            {
                return this.frameTitle;
            }

            set
            {
                // Ordinal string comparison; setting an equal title raises no notification, so
                // bindings only refresh on a real change.
                if (this.frameTitle != value)
                {
                    this.frameTitle = value;
                    this.RaiseViewModelPropertyChanged("FrameTitle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the grid items source.
        /// </summary>
        /// <value>
        /// The grid items source.
        /// </value>
        [RaisePropertyChanged]
        public INotifyCollectionChanged GridItems
        {
            get
            {
                return gridItems;
            }

            set
            {
                // Reference comparison: assigning the same collection instance again is a no-op,
                // but a new wrapper over the same models still raises GridItems.
                if (gridItems != value)
                {
                    gridItems = value;
                    this.RaiseViewModelPropertyChanged("GridItems");
                }
            }
        }

        /// <summary>
        /// The model collection.
        /// </summary>
        private readonly IObservableCollection<T> modelCollection;

        /// <summary>
        /// Kept so the view-model collection built on load is owned by the same parent the grid
        /// view model was given.
        /// </summary>
        private readonly TransientItemViewModel parentViewModel;

        private Geometry frameTitleIcon;
        private string frameTitle;
        private INotifyCollectionChanged gridItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceListFrameBaseViewModel{T}" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="modelCollection">The model collection.</param>
        public ServiceListFrameBaseViewModel(TransientItemViewModel parent, IObservableCollection<T> modelCollection)
        {
            parentViewModel = parent;
            this.modelCollection = modelCollection;
            // The grid view model is created eagerly with no model, so GridDataViewModel is never
            // null, even before LoadDataContext runs.
            GridDataViewModel = new GridViewDataControlViewModel(null, parent);
        }

        /// <summary>
        /// Loads the data context.
        /// </summary>
        public override void LoadDataContext()
        {
            // Each model is wrapped as a ServiceBaseViewModel under the parent; the grid binds to
            // this wrapper, not to the raw model collection.
            GridItems = modelCollection.AsViewModelCollection<T, ServiceBaseViewModel>(parentViewModel);
            // Signalled only after GridItems is assigned, so listeners waiting for load completion
            // see the populated grid source.
            this.LoadDataContextFinished();
        }

        /// <summary>
        /// A standard model change notification has occurred.
        /// </summary>
        /// <param name="message">Encapsulates the notification message.</param>
        protected override void OnNotification(NotificationItemBase message)
        {
        }

        /// <summary>
        /// Determines whether this instance can handle the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle the specified item; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every help request, so this frame always answers with its own topic
            // regardless of the item.
            return true;
        }

        /// <summary>
        /// Gets the help context related to the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        /// A help context string for the specified <paramref name="item" />; or null, if there is no information available.
        /// </returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Virtual so derived frames can point to a different help topic; the base always maps
            // to the service entity page.
            return new HelpContext("PE.ServiceEntity", false);
        }
    }
}
