using System.Collections.Generic;
using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Services;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Class to manage ports and direction for link elements
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.GraphElementViewModel" />
    /// <seealso cref="JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.IPortContainer" />
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.IDirectionableViewModel" />
    public abstract class GraphLinkElementViewModel : GraphElementViewModel, IPortContainer, IDirectionableViewModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets the port provider.
        /// </summary>
        /// <value>The port provider.</value>
        public PortProvider PortProvider { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>The port.</value>
        public DefaultPort DefaultPort { get; protected set; }

        /// <summary>
        /// Gets the type of the direction.
        /// </summary>
        /// <value>
        /// The type of the direction.
        /// </value>
        public DirectionType Direction { get; set; } = DirectionType.InputOutput;

        /// <summary>
        /// Gets or sets the connector group.
        /// </summary>
        /// <value>The connector group.</value>
        public GraphConnectorGroupViewModel RightConnectorGroup { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphLinkElementViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        protected GraphLinkElementViewModel(Element model, IViewFrame frame) : base(model, frame)
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Initializes the ports.
        /// </summary>
        protected virtual void InitializePorts()
        {
        }
        #endregion

        #region Base overrides
        /// <summary>
        /// Called when initializing the element, before being drawn.
        /// </summary>
        protected override void OnInitialize()
        {
            // Base initialization runs before the ports are created, so subclasses can rely on
            // initialized state in InitializePorts.
            base.OnInitialize();

            // Runs during initialization before drawing, so ports exist by the time the element is
            // rendered.
            InitializePorts();
        }

        /// <summary>
        /// Gets the incompatible ports.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>Gets a list with the incompatible ports.</returns>
        public virtual List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            // By default no port is incompatible; subclasses restrict this.
            return new List<DefaultPort>();
        }

        /// <summary>
        /// Gets the specific port based on the interface model source.
        /// </summary>
        /// <param name="sender">The sender, that can be a DataFlow, Parameter or Binding.</param>
        /// <returns>The <see cref="DefaultPort"/>.</returns>
        public virtual DefaultPort GetPort(object sender)
        {
            // By default no port matches any sender; subclasses that own ports override this.
            return null;
        }

        /// <summary>
        /// Gets the alternative port.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <returns>The <see cref="DefaultPort"/>.</returns>
        public virtual DefaultPort GetAlternativePort(DefaultPort port)
        {
            return null;
        }

        /// <summary>
        /// This method is used to know what is the available source ports that the PortContainer posses.
        /// </summary>
        /// <returns>The elements of the PortContainer.</returns>
        public List<DefaultPort> GetSourcePorts()
        {
            // Always empty here, and since the method is not virtual, subclasses cannot supply
            // their own source ports through it.
            return new List<DefaultPort>();
        }

        /// <summary>
        /// This method is used to know what is the available target ports that the PortContainer posses.
        /// </summary>
        /// <param name="source">The origin focused port.</param>
        /// <returns>The elements of the PortContainer.</returns>
        public List<DefaultPort> GetCompatiblePorts(DefaultPort source)
        {
            // Always empty, whatever the source port, and not overridable.
            return new List<DefaultPort>();
        }

        /// <summary>
        /// Cleans up the unmanaged resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // The connector group reference is cleared before base cleanup so this element no
            // longer holds the group.
            RightConnectorGroup = null;

            base.CleanUpmanagedResources();
        }
        #endregion
    }
}
