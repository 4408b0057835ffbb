namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using System.Collections.Generic;
    using CanvasFoundation.Controls;
    using CanvasFoundation.Core.Port;
    using ClientEssentials.UIFramework;
    using Instantiation;

    /// <summary>
    /// Element viewmodel class
    /// <para>Represents an element viewmodel in the Link Editor</para>
    /// </summary>
    public class ElementViewModel : NodeViewModel, IPortContainer
    {
        #region Private Variables

        /// <summary>
        /// backing field for property: LeftPort
        /// </summary>
        private GroupLeftPortViewModel leftPort;

        /// <summary>
        /// backing field for property: RightPort
        /// </summary>
        private GroupRightPortViewModel rigthPort;

        /// <summary>
        /// backing field for property: IsNodeExpanded
        /// </summary>
        private bool isNodeExpanded;
        #endregion Private Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementViewModel"/> class.
        /// <para>Called when the model does not have a view already created for this IViewFrame and is used to create a new viewmodel</para>
        /// </summary>
        /// <param name="frame">The IViewFrame that will display this viewmodel</param>
        /// <param name="instanceStruct">InstanceStruct as the element</param>
        public ElementViewModel(IViewFrame frame, InstanceStruct instanceStruct)
            : base(frame, instanceStruct)
        {
            // Must be set before InitialisePorts, because the ports are created from this model.
            InstanceStructModel = instanceStruct;
            InitialisePorts();
        }
        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// Gets or sets value indicating whether node is Expanded/Collapsed.
        /// </summary>
        public override bool IsNodeExpanded
        {
            get
            {
                return isNodeExpanded;
            }
            set
            {
                // Every assignment, even an unchanged value, notifies and triggers a graph expand
                // or collapse; the frame content must be a FrameViewModel or the cast throws.
                isNodeExpanded = value;
                RaiseViewModelPropertyChanged(() => IsNodeExpanded);
                ((FrameViewModel)Frame.Content).GraphBinder.ExpandCollapse(ParentInstanceViewModel, this);
            }
        }

        /// <summary>
        /// Gets or sets LeftPort viewmodel associated.
        /// </summary>
        public GroupLeftPortViewModel LeftPort
        {
            get
            {
                return leftPort;
            }

            set
            {
                leftPort = value;
                RaiseViewModelPropertyChanged(() => LeftPort);
            }
        }

        /// <summary>
        /// Gets or sets RightPort viewmodel associated.
        /// </summary>
        public GroupRightPortViewModel RightPort
        {
            get
            {
                return rigthPort;
            }

            set
            {
                rigthPort = value;
                RaiseViewModelPropertyChanged(() => RightPort);
            }
        }

        /// <summary>
        /// Gets or sets Order of the ViewModel inside its parent.
        /// </summary>
        public int Order { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Gets InstanceStruct of this ViewModel
        /// </summary>
        public InstanceStruct InstanceStructModel { get; private set; }

        /// <summary>
        /// Gets or sets a Port provider for the view model
        /// </summary>
        public PortProvider PortProvider { get; set; }

        /// <summary>
        /// Get all the ports of this component which are incompatible from the given port.
        /// </summary>
        /// <param name="source">
        /// Port source view model
        /// </param>
        /// <returns>Returns a list of <see cref="DefaultPort"/> considered incompatible</returns>
        public List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            // Both group ports are always returned, whatever the source port.
            return new List<DefaultPort> { LeftPort, RightPort };
        }

        /// <summary>
        /// Get the port of this component based on the event sender
        /// </summary>
        /// <param name="sender">
        /// Event the port will be retrieved from.
        /// </param>
        /// <returns>Return the port view model</returns>
        public DefaultPort GetPort(object sender)
        {
            // Always null for this node type.
            return null;
        }

        /// <summary>
        /// Get the opposite port (Out to In, In to Out)
        /// </summary>
        /// <param name="port">
        /// Port
        /// </param>
        /// <returns>
        /// Returns the opposite port view model or null if not found.
        /// </returns>
        public DefaultPort GetAlternativePort(DefaultPort port)
        {
            // Any left-side port, whether in, out or group, maps to the left group port.
            if (port is LeftInPortViewModel || port is LeftOutPortViewModel || port is GroupLeftPortViewModel)
            {
                return LeftPort;
            }

            // Any right-side port maps to the right group port; other ports give null.
            if (port is RightInPortViewModel || port is RightOutPortViewModel || port is GroupRightPortViewModel)
            {
                return RightPort;
            }

            return null;
        }

        public List<DefaultPort> GetSourcePorts()
        {
            // Always null for this node type.
            return null;
        }

        /// <summary>
        /// Get all the ports of this component which are compatible from the given port.
        /// </summary>
        /// <param name="source">
        /// Port source view model
        /// </param>
        /// <returns>Returns a list of <see cref="DefaultPort"/> considered compatible</returns>
        public List<DefaultPort> GetCompatiblePorts(DefaultPort source)
        {
            // Always null; callers must handle a null list.
            return null;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Initialises the Ports of the element
        /// </summary>
        private void InitialisePorts()
        {
            // One extra-info object is shared by both ports, so each port's ParentViewModel is
            // this element.
            var extraInfo = new GroupPortViewModelExtraInfo { ParentViewModel = this };

            // The "LeftPort" and "RightPort" keys select the factory's port view model; a
            // mismatched type becomes null through the as-cast.
            LeftPort = Frame.ViewModelFactory.CreateViewModel(InstanceStructModel, Frame, "LeftPort", extraInfo) as GroupLeftPortViewModel;
            RightPort = Frame.ViewModelFactory.CreateViewModel(InstanceStructModel, Frame, "RightPort", extraInfo) as GroupRightPortViewModel;
        }

        /// <summary>
        /// Adds the child elements of the element
        /// </summary>
        public void OrderElementsAccordingToElementRules()
        {
            // Only delegates to AddElements; no element ordering happens at this level.
            AddElements();
        }
        #endregion Private Methods
    }
}
