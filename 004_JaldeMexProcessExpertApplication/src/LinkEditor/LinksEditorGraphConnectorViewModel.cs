using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// Represents connector edge view model
    /// </summary>
    public class LinksEditorGraphConnectorViewModel : InteractiveViewModelBase, IGraphicalSelection, IDesignedObject
    {
        /// <summary>
        /// This property returns shapeGeometry link for connector
        /// </summary>
        public GraphicDesign GraphicDesign
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the the connector group for this instance.
        /// </summary>
        public LinksEditorGraphConnectorGroupViewModel Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the binding view model that this connector refers to.
        /// </summary>
        public EdgeViewModel BindingViewModel
        {
            // Set only by the constructor; it stays null when the argument is not an
            // EdgeViewModel.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the SourceGraphItemViewModel
        /// </summary>
        public object SourceGraphItemViewModel
        {
            // Both end view models are typed as object, so callers must test or cast them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DestinationGraphItemViewModel
        /// </summary>
        public object DestinationGraphItemViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field for IsDestinationConnector
        /// </summary>
        private bool isDestinationConnector;

        /// <summary>
        /// Backing field for IsSelected
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Backing field for DestinationFullPath
        /// </summary>
        private string destinationFullPath;

        /// <summary>
        /// Backing field for SourceFullPath
        /// </summary>
        private string sourceFullPath;

        /// <summary>
        /// Gets or sets the value indicating if the connector is a destination or source Connector.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public bool IsDestinationConnector
        {
            get
            {
                return this.isDestinationConnector;
            }

            set
            {
                if (this.isDestinationConnector != value)
                {
                    this.isDestinationConnector = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsDestinationConnector);
                }
            }
        }

        /// <summary>
        /// Gets or sets the destination connector full path
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public string DestinationFullPath
        {
            get
            {
                return this.destinationFullPath;
            }

            set
            {
                // Compared by string value, so assigning an equal path raises no notification.
                if (this.destinationFullPath != value)
                {
                    this.destinationFullPath = value;
                    this.RaiseViewModelPropertyChanged(() => this.DestinationFullPath);
                }
            }
        }

        /// <summary>
        /// Gets or sets the source connector full path
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public string SourceFullPath
        {
            get
            {
                return this.sourceFullPath;
            }

            set
            {
                if (this.sourceFullPath != value)
                {
                    this.sourceFullPath = value;
                    this.RaiseViewModelPropertyChanged(() => this.SourceFullPath);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinksEditorGraphConnectorViewModel" /> class.
        /// </summary>
        /// <param name="model">The Model</param>
        /// <param name="bindingViewModel">View model for link edge</param>
        /// <param name="frame">The Frame</param>
        public LinksEditorGraphConnectorViewModel(object model, object bindingViewModel, IViewFrame frame)
            : base(model, frame)
        {
            // The "as" cast means another type of binding is stored as null rather than throwing.
            this.BindingViewModel = bindingViewModel as EdgeViewModel;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this connector is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> in case of a connector is selected, otherwise <c>false</c>.
        /// </value>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsSelected);
                }
            }
        }

        #region IGraphicalSelection

        /// <summary>
        /// Method to handle updated selection event.
        /// </summary>
        public void UpdatedGraphicalSelection()
        {
        }

        #endregion
    }
}
