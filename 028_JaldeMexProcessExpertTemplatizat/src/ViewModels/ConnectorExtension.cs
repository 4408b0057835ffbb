using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public static class ConnectorExtension
    {
        /// <summary>
        /// Creates the left input port, the right output port, or both, to match Direction. For
        /// Undefined the existing ports stay as they are.
        /// </summary>
        public static void InitializeDefaultPorts(this IMemberDirection sender)
        {
            switch (sender.Direction)
            {
                case DirectionType.Undefined:
                    break;
                case DirectionType.Input:
                    sender.LeftPort = new PortInputArgument(sender);
                    break;
                case DirectionType.Output:
                    sender.RightPort = new PortOutputArgument(sender);
                    break;
                case DirectionType.Both:
                    sender.LeftPort = new PortInputArgument(sender);
                    sender.RightPort = new PortOutputArgument(sender);
                    break;

            }
        }

        /// <summary>
        /// Returns null unless binding is a GraphBindingViewModel. When sender is the binding's
        /// source, its right port is used, and the left port otherwise. SourceViewModel must not be
        /// null.
        /// </summary>
        public static DefaultPort GetDefaultPort(this IGraphicalMember sender, object binding)
        {
            var viewModel = binding as GraphBindingViewModel;
            if (viewModel == null)
            {
                return null;
            }
            if (!viewModel.SourceViewModel.Equals(sender))
            {
                return sender.LeftPort;
            }
            return sender.RightPort;
        }
    }


    /// <summary>
    ///     Port permettant de connecter les variables.
    /// </summary>
    public class PortInputSelection : PortInputArgument
    {
        /// <summary>
        ///     Initialise une nouvelle instance de la class <see cref="PortInputSelection" />
        /// </summary>
        /// <param name="logicalOwner">La variable qui contient le port.</param>
        public PortInputSelection(IPortContainer logicalOwner) : base(logicalOwner)
        {
        }
    }

    /// <summary>
    ///     Port permettant de connecter plusieurs variables.
    /// </summary>
    public class PortInterface : PortTemplatization
    {
        private bool isExploded;

        /// <summary>
        /// Gets the type of the <see cref="PortInterface"/> that corresponds to the <see cref="InterfaceType"/>.
        /// </summary>
        /// <value>
        /// The type of the interface.
        /// </value>
        public InterfaceType Type { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is "exploded".
        /// And if edge creation from this port is allowed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is exploded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExploded
        {
            get { return this.isExploded; }
            set
            {
                this.isExploded = value;
                // An exploded port never allows new edges; setting the flag always raises the
                // change, even when the value is the same.
                AllowEdgeCreation = !this.isExploded;
                OnPropertyChanged("IsExploded");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PortInterface" /> class.
        /// </summary>
        /// <param name="logicalOwner">logicalOwner is the object that contains the port.</param>
        /// <param name="type">The type.</param>
        public PortInterface(IPortContainer logicalOwner, InterfaceType type)
            : base(logicalOwner)
        {
            // Interface ports accept edges from the start, until IsExploded is set.
            this.InternalAllowEdgeCreation = true;
            this.Type = type;
        }
    }

    public class PortDeferredMagnetic : PortOutputMagnetic
    {
        /// <summary>
        /// Margin in graph units set on every move of the opposite port.
        /// </summary>
        private const double DeferredDistance = 2;

        public PortDeferredMagnetic(IPortContainer owner)
            : base(owner)
        {
            // Edges can never be started from a deferred magnetic port.
            InternalAllowEdgeCreation = false;
        }

        public override void OppositePortLocationChanges(DefaultPort opposite, PortMoveEventArgs e)
        {
            var nesting = opposite.LogicalOwner as GraphExposedPortViewModel;
            // Falls back to Left alignment when the opposite owner is not an exposed port or has
            // no model. Otherwise the port aligns Left for Input rule ports and Right for all
            // others.
            e.MagneticAlignment = nesting?.Model == null ? MagneticAlignment.Left : nesting.LeftRight == RuleType.Input
                    ? MagneticAlignment.Left 
                    : MagneticAlignment.Right;
            e.Margin = DeferredDistance;
        }
    }

    /// <summary>
    ///     Port de sortie permettant de selectionner la variable.
    ///     Utile car la variable est elle meme connecté.
    ///     Si on retire cette port, la variable n'est plus connecté, donc elle n'est plus liée avec le port.
    /// </summary>
    public class PortOutputSelection : PortOutputArgument
    {
        /// <summary>Initializes a new instance of the <see cref="PortOutputSelection" /> class.</summary>
        /// <param name="logicalOwner">Variable.</param>
        public PortOutputSelection(IPortContainer logicalOwner) : base(logicalOwner)
        {
        }
    }
}
