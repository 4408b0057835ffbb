/*
 * Models a link-editor port that can hold nested child ports, one for each element or interface in
 * its view model tree. The node creates a top-level port, and CreateInputPorts or
 * CreateOutputPorts then walks its element's children: input ports follow left ports and output
 * ports follow right ports. Each candidate passes a visibility, enablement and edge-creation
 * filter before CreatePort makes or reuses a child port and recurses into it. Element-backed ports
 * are containers that render only when collapsed and cannot start edges. An edge counter keeps the
 * template's mapped-edge flag in step with this port's edges.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.YGraph
{
    public class YLinkPort : YPortBase
    {
        public YLinkPort(YBaseGraph graph) : base(graph)
        {
        }

        #region Properties

        /// <summary>
        /// Element-backed ports count as complex; other view models, including interfaces, do not.
        /// </summary>
        public override bool IsComplex => ViewModel is ElementViewModel;

        /// <summary>
        /// Interface ports always count as expanded; any other non-null view model is read as an
        /// element and uses its expanded flag.
        /// </summary>
        public override bool IsExpanded => ViewModel != null && (ViewModel is InterfaceViewModel || ((ElementViewModel)ViewModel).IsNodeExpanded);
        #endregion Properties

        #region Public methods

        public override void CreatePortBasedOnState()
        {
            // Complex ports draw themselves only while collapsed; non-complex ports always draw.
            if (IsComplex)
            {
                if (!((BaseEntityViewModel)ViewModel).IsNodeExpanded)
                {
                    CreateRenderedPort();
                }
            }
            else
            {
                CreateRenderedPort();
            }
        }

        #endregion Public methods

        #region Protected methods

        protected override double GetOffsetX()
        {
            return 6;
        }

        protected override double GetOffsetY()
        {
            return 5.5;
        }

        /// <summary>
        /// Counts the edges reported through EdgeAdded and EdgeDeleted, and never goes below zero.
        /// </summary>
        private int _mappedEdgeCount;

        public override void EdgeAdded()
        {
            // Marks the template as having edges and clears the mark only when the last edge on
            // this port is deleted.
            _mappedEdgeCount++;
            PortTemplate.HasMappedEdges = true;
        }

        public override void EdgeDeleted()
        {
            // Extra deletions are absorbed: after two edges are added, one delete leaves 1 with
            // the flag true, a second leaves 0 with the flag false, and a third stays at 0.
            if (_mappedEdgeCount > 0)
            {
                _mappedEdgeCount--;
            }

            PortTemplate.HasMappedEdges = _mappedEdgeCount > 0;
        }

        #endregion Protected methods

        public override YPortBase CreatePort(PortDirection direction, PortAlignment alignment, DefaultPort portTemplate, object portViewModel)
        {
            // Owner.Owner is the graph of the owning node; a port already bound for this node and
            // view model is reused instead of duplicated.
            var linkPort = Owner.Owner.GetBindedPort(Owner.ViewModel, portViewModel, direction, alignment) as YLinkPort;
            if (linkPort == null)
            {
                linkPort = new YLinkPort(Canvas)
                           {
                               Owner = Owner,
                               Parent = this,
                               Direction = direction,
                               Alignment = alignment,
                               PortTemplate = portTemplate,
                               ViewModel = portViewModel
                           };
            }
            else
            {
                // A reused port is reattached under this port as its parent, and keeps its
                // direction, alignment and view model.
                linkPort.Owner = Owner;
                linkPort.Parent = this;
                linkPort.PortTemplate = portTemplate;
            }

            // Recursion point: each child builds its own children, so the whole element tree below
            // is built depth first.
            if (direction == PortDirection.InPort)
            {
                linkPort.CreateInputPorts();
            }
            else
            {
                linkPort.CreateOutputPorts();
            }

            return linkPort;
        }

        public void CreateInputPorts()
        {
            var elementView = ViewModel as ElementViewModel;

            // Interface ports end the recursion and always render.
            if (ViewModel is InterfaceViewModel)
            {
                CreateRenderedPort();
            }
            else if (elementView != null)
            {
                // Children are built before the rendered port, and the element itself renders only
                // when collapsed.
                foreach (var port in elementView.Children)
                {
                    CreateInputChildPorts(port);
                }

                if (!elementView.IsNodeExpanded)
                {
                    CreateRenderedPort();
                }
            }
        }

        public void CreateOutputPorts()
        {
            var elementView = ViewModel as ElementViewModel;

            if (ViewModel is InterfaceViewModel)
            {
                CreateRenderedPort();
            }
            else if (elementView != null)
            {
                foreach (var port in elementView.Children)
                {
                    CreateOutputChildPorts(port);
                }

                if (!elementView.IsNodeExpanded)
                {
                    CreateRenderedPort();
                }
            }
        }

        private void CreateInputChildPorts(object portViewModel)
        {
            // Elements contribute their left port, and interfaces contribute theirs through the
            // check below; other children add nothing.
            if (portViewModel is ElementViewModel elementViewModel)
            {
                if (elementViewModel.LeftPort != null)
                {
                    AddInputPort(elementViewModel.LeftPort);
                }
            }

            if (portViewModel is InterfaceViewModel interfaceViewModel && interfaceViewModel.LeftPort != null)
            {
                AddInputPort(interfaceViewModel.LeftPort);
            }
        }

        private void AddInputPort(object portViewModel)
        {
            switch (portViewModel)
            {
                // Left in/out ports need edge creation allowed, visibility and enablement; group
                // ports are taken without checks.
                case LeftInPortViewModel leftInPortViewModel when !leftInPortViewModel.AllowEdgeCreation || !leftInPortViewModel.Visibility || !leftInPortViewModel.IsEnable:
                    break;
                case LeftInPortViewModel leftInPortViewModel:
                    InputChildPorts.Add(CreatePort(PortDirection.InPort, PortAlignment.Left, leftInPortViewModel, leftInPortViewModel.ParentInterfaceViewModel));
                    break;
                case LeftOutPortViewModel leftOutPortViewModel when !leftOutPortViewModel.AllowEdgeCreation || !leftOutPortViewModel.Visibility || !leftOutPortViewModel.IsEnable:
                    break;
                case LeftOutPortViewModel leftOutPortViewModel:
                    InputChildPorts.Add(CreatePort(PortDirection.InPort, PortAlignment.Left, leftOutPortViewModel, leftOutPortViewModel.ParentInterfaceViewModel));
                    break;
                case GroupLeftPortViewModel groupLeftPortViewModel:
                    InputChildPorts.Add(CreatePort(PortDirection.InPort, PortAlignment.Left, groupLeftPortViewModel, groupLeftPortViewModel.ParentViewModel));
                    break;
            }
        }

        private void AddOutPort(object portViewModel)
        {
            switch (portViewModel)
            {
                case GroupRightPortViewModel groupRightPortViewModel:
                    OutputChildPorts.Add(CreatePort(PortDirection.OutPort, PortAlignment.Right, portViewModel as DefaultPort, groupRightPortViewModel.ParentViewModel));
                    break;
                case RightOutPortViewModel rightOutPortViewModel when !rightOutPortViewModel.AllowEdgeCreation || !rightOutPortViewModel.Visibility || !rightOutPortViewModel.IsEnable:
                    break;
                case RightOutPortViewModel rightOutPortViewModel:
                    OutputChildPorts.Add(CreatePort(PortDirection.OutPort, PortAlignment.Right, portViewModel as DefaultPort, rightOutPortViewModel.ParentInterfaceViewModel));
                    break;
                // A positive guard with the same three conditions as the right-out case; a
                // right-in port that fails it matches no case and is skipped.
                case RightInPortViewModel rightInPortViewModel when rightInPortViewModel.AllowEdgeCreation && rightInPortViewModel.Visibility && rightInPortViewModel.IsEnable:
                    OutputChildPorts.Add(CreatePort(PortDirection.OutPort, PortAlignment.Right, portViewModel as DefaultPort, rightInPortViewModel.ParentInterfaceViewModel));
                    break;
            }
        }

        private void CreateOutputChildPorts(object portViewModel)
        {
            if (portViewModel is ElementViewModel elementViewModel)
            {
                if (elementViewModel.RightPort != null)
                {
                    AddOutPort(elementViewModel.RightPort);
                }
            }

            if (portViewModel is InterfaceViewModel interfaceViewModel && interfaceViewModel.RightPort != null)
            {
                AddOutPort(interfaceViewModel.RightPort);
            }
        }

        /// <summary>
        /// Never reports an invalid identifier, so the base check never rejects a parent.
        /// </summary>
        protected override bool IsPortIdentifierInvalid(YPortBase portParent)
        {
            return false;
        }

        public override bool CanCreateEdge()
        {
            // Only non-element ports can start edges.
            return !IsComplex;
        }

        protected override void CreateGraphPort(System.Nullable<yWorks.Geometry.PointD> location = default, PortControlStyleBase portControlStyle = null)
        {
            // The graph port is created only once the view model is attached to a frame; otherwise
            // nothing is drawn.
            if (((ViewModelBase)ViewModel).Frame != null)
            {
                base.CreateGraphPort(location, portControlStyle);
            }
        }
    }
}
