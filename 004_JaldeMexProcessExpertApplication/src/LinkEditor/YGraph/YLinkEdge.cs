/*
 * Decides how one link edge in the links editor graph is drawn and cleaned up, based on the link's
 * binding type. Edges whose link model is a graphical line, or whose binding is not an
 * EdgeViewModel, are drawn as an orange polyline. All other edges, outside the simplified view,
 * draw no line and instead add connector view models to the connector groups of the two end
 * members and restyle their ports. GetEdgeStyle drives creation through ApplyPortConnectorStyle,
 * AddConnector, GetConnectorGroup and GetConnector, while RemoveGraphEdge and RemoveConnectors
 * undo it. Connector groups live on the member view models and are shared by every edge touching
 * that side, so connectors are told apart by full path and link model.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.YGraph
{
    using System.Linq;
    using System.Windows.Media;
    using JaldeMex.ProcessExpert.CanvasFoundation.Model;
    using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
    using JaldeMex.ProcessExpert.CanvasFoundation.UI;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using yWorks.Graph;
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;

    /// <summary>
    /// Represents YLinkEdge.
    /// </summary>
    public class YLinkEdge : YEdgeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="YLinkEdge"/> class.
        /// </summary>
        /// <param name="canvas">The graph.</param>
        /// <param name="sourcePort">Port representing the source end of the edge.</param>
        /// <param name="targetPort">Port representing the target end of the edge.</param>
        /// <param name="binding">The Binding.</param>
        public YLinkEdge(YBaseGraph canvas, YPortBase sourcePort, YPortBase targetPort, object binding)
            : base(canvas, sourcePort, targetPort, binding)
        {
        }

        /// <summary>
        /// Gets the Binding Type.
        /// </summary>
        /// <returns>The Binding Type as BindingType</returns>
        protected override BindingType GetBindingType()
        {
            // Only an EdgeViewModel binding carries a link model; any other binding, null
            // included, falls through to BindingSource.
            var edgebinding = this.Binding as EdgeViewModel;
            if (edgebinding != null)
            {
                // A graphical-line link is drawn as an edge; every other link type is shown as
                // connectors on the ports.
                if (edgebinding.LinkModel.InterfaceLinkBindingType == Templatization.BindingType.GraphicalLine)
                {
                    return BindingType.BindingSource;
                }
                else
                {
                    return BindingType.BindingDesintation;
                }
            }
            else
            {
                return BindingType.BindingSource;
            }
        }

        /// <summary>
        /// Gets the edge style.
        /// </summary>
        /// <returns>A polyline edge style for source links; otherwise null.</returns>
        public override yWorks.Graph.Styles.IEdgeStyle GetEdgeStyle()
        {
            // For connector links in the full view no line is drawn: connectors are added on both
            // ports and the method returns null. In the simplified view, connector links also take
            // the polyline branch.
            if (this.GetBindingType() == BindingType.BindingDesintation && !this.ForSimplifiedView)
            {
                this.ApplyPortConnectorStyle(this.Binding);
            }
            else
            {
                // Ports that have a template but no bindings left in the matching connector group
                // are reset to the empty style, so a port keeps a connector look only while its
                // group still holds bindings.
                if (this.SourcePort.PortTemplate != null && !this.IsConnectorExists(this.SourcePort))
                {
                    this.SourcePort.SetEmptyPortStyle();
                }

                if (this.TargetPort.PortTemplate != null && !this.IsConnectorExists(this.TargetPort))
                {
                    this.TargetPort.SetEmptyPortStyle();
                }

                // A 1-pixel orange line ending in a white circle with a gray outline at the target
                // end.
                var style = new yWorks.Graph.Styles.PolylineEdgeStyle()
                {
                    Pen = new Pen(Brushes.Orange, 1),
                    TargetArrow = new yWorks.Graph.Styles.Arrow()
                    {
                        Brush = Brushes.White,
                        Pen = new Pen(Brushes.Gray, 1),
                        Type = yWorks.Graph.Styles.ArrowType.Circle
                    }
                };

                return style;
            }

            // Reached only from the connector branch, where null leaves the edge with no drawn
            // style.
            return null;
        }

        /// <summary>
        /// Returns true when the connector group on the port's side of its member holds at least
        /// one binding: the right group for output ports, the left group for any other direction. A
        /// view model that is not a BaseEntityViewModel, or a missing group, gives false.
        /// </summary>
        private bool IsConnectorExists(YPortBase port)
        {
            var viewModel = (port as YGraphItemBase).ViewModel as BaseEntityViewModel;
            var isExists = false;
            if (viewModel != null)
            {
                var connectorGroupBindingViewModel = port.Direction == PortDirection.Output ? viewModel.RightConnectorGroup : viewModel.LeftConnectorGroup;
                if (connectorGroupBindingViewModel != null)
                {
                    if (connectorGroupBindingViewModel.ConnectorGroupBindings.Any())
                    {
                        isExists = true;
                    }
                }
            }

            return isExists;
        }

        /// <summary>
        /// Adds a connector on the source port and then on the target port, linking each to both
        /// end members' view models; only the second call is flagged as the destination port, so
        /// GetConnector matches it by destination path.
        /// </summary>
        private void ApplyPortConnectorStyle(object binding)
        {
            var frame = (binding as EdgeViewModel)?.Frame;
            var connector = this.AddConnector(binding, null, this.SourcePort, frame, false);
            if (connector != null)
            {
                connector.SourceGraphItemViewModel = (this.SourcePort as YGraphItemBase).ViewModel;
                connector.DestinationGraphItemViewModel = (this.TargetPort as YGraphItemBase).ViewModel;
            }

            connector = this.AddConnector(binding, null, this.TargetPort, frame, true);
            if (connector != null)
            {
                connector.SourceGraphItemViewModel = (this.SourcePort as YGraphItemBase).ViewModel;
                connector.DestinationGraphItemViewModel = (this.TargetPort as YGraphItemBase).ViewModel;
            }
        }

        /// <summary>
        /// Builds a backslash-separated path by walking ImmediateParent up to the top. For example,
        /// an interface "Out1" under "BlockA" under "Root" gives "Root\BlockA\Out1". When the
        /// interface has no immediate parent, its parent instance's identifier is prefixed instead,
        /// giving "Inst\Out1".
        /// </summary>
        private string GetFullpath(BaseEntityViewModel sourceInterfaceVm)
        {
            var parent = sourceInterfaceVm.ImmediateParent;
            var path = sourceInterfaceVm.Identifier;

            if (parent == null)
            {
                path = sourceInterfaceVm.ParentInstanceViewModel.Identifier + "\\" + path;
            }

            while (parent != null)
            {
                path = parent.Identifier + "\\" + path;

                parent = parent.ImmediateParent;
            }

            return path;
        }

        /// <summary>
        /// Creates a connector for one port of this edge, first removing any connector in the same
        /// group with the same path and link model, so calling it again for the same edge does not
        /// leave duplicates.
        /// </summary>
        private LinksEditorGraphConnectorViewModel AddConnector(object binding, object model, YPortBase port, IViewFrame frame, bool isDestinationPort)
        {
            // This direct cast throws if the binding is not an EdgeViewModel; GetEdgeStyle only
            // reaches this path when GetBindingType found one.
            var edgeViewModel = (EdgeViewModel)binding;
            var isSource = true;
            // isSource tells whether this edge's source port sits in the same parent instance as
            // the link's source interface; if not, source and destination paths are swapped so
            // they are seen from the source port's instance. With no parent instance the link's
            // own orientation is kept.
            var parentInstanceVM = ((BaseEntityViewModel)(this.SourcePort as YGraphItemBase).ViewModel).ParentInstanceViewModel;
            if (parentInstanceVM != null)
            {
                isSource = parentInstanceVM.Identifier.Equals(edgeViewModel.SourceInterface.ParentInstanceViewModel.Identifier);
            }

            var sourceFullPath = this.GetFullpath(isSource ? edgeViewModel.SourceInterface : edgeViewModel.DestinationInterface);

            var destinationFullPath = this.GetFullpath(isSource ? edgeViewModel.DestinationInterface : edgeViewModel.SourceInterface);

            var memberViewModel = (port as YGraphItemBase).ViewModel;
            var connectorGroupViewModel = this.GetConnectorGroup(model, port, frame, memberViewModel, edgeViewModel);

            (port.Port as ITagOwner).Tag = connectorGroupViewModel;

            var existingConnector = this.GetConnector(connectorGroupViewModel, sourceFullPath, destinationFullPath, isDestinationPort);

            if (existingConnector != null)
            {
                connectorGroupViewModel.RemoveConnectorBinding(existingConnector);
            }

            // IsDestinationConnector comes from the port alignment, not from the isDestinationPort
            // flag, which only selects how an existing connector is matched.
            var connector = new LinksEditorGraphConnectorViewModel(model, binding, frame)
            {
                SourceFullPath = sourceFullPath,
                DestinationFullPath = destinationFullPath,
                Parent = connectorGroupViewModel,
                IsDestinationConnector = port.Alignment == PortAlignment.OutputPort
            };

            connectorGroupViewModel.AddConnectorBinding(connector);

            // Restyling after the add lets the port style reflect the group's updated bindings.
            this.ApplyConnectorStyle(port, connectorGroupViewModel);

            return connector;
        }

        /// <summary>
        /// Ports with neither input nor output alignment keep their current style.
        /// </summary>
        private void ApplyConnectorStyle(YPortBase port, LinksEditorGraphConnectorGroupViewModel connectorGroupViewModel)
        {
            if (port.Alignment == PortAlignment.InputPort)
            {
                port.ApplyPortStyle(new LinksEditorConnectorInputPortStyle(connectorGroupViewModel));
            }
            else if (port.Alignment == PortAlignment.OutputPort)
            {
                port.ApplyPortStyle(new LinksEditorConnectorOutputPortStyle(connectorGroupViewModel));
            }
        }

        /// <summary>
        /// memberViewModel is dynamic, so LeftConnectorGroup and RightConnectorGroup are resolved
        /// at run time on whatever view model the port carries. Input ports use the left group and
        /// every other direction the right group; a missing group is created and stored back on the
        /// member.
        /// </summary>
        private LinksEditorGraphConnectorGroupViewModel GetConnectorGroup(object model, YPortBase port, IViewFrame frame, dynamic memberViewModel, EdgeViewModel binding)
        {
            LinksEditorGraphConnectorGroupViewModel connectorGroupViewModel = null;

            if (port.Direction == PortDirection.Input)
            {
                var leftConnectorGroup = memberViewModel.LeftConnectorGroup;
                if (leftConnectorGroup == null)
                {
                    leftConnectorGroup = memberViewModel.LeftConnectorGroup = new LinksEditorGraphConnectorGroupViewModel(model, frame);
                }

                // Each call clears the group's selection.
                leftConnectorGroup.IsSelected = false;
                connectorGroupViewModel = leftConnectorGroup;
            }
            else
            {
                var rightConnectorGroup = memberViewModel.RightConnectorGroup;
                if (rightConnectorGroup == null)
                {
                    rightConnectorGroup = memberViewModel.RightConnectorGroup = new LinksEditorGraphConnectorGroupViewModel(model, frame);
                }

                rightConnectorGroup.IsSelected = false;
                connectorGroupViewModel = rightConnectorGroup;
            }

            // The group is shared by all edges on that side, so its BindingViewModel ends up as
            // the edge that touched it last.
            connectorGroupViewModel.BindingViewModel = binding;

            return connectorGroupViewModel;
        }

        /// <summary>
        /// On the destination side connectors are matched by destination path, on the source side
        /// by source path; both also require the same link model as this edge. A null group returns
        /// null.
        /// </summary>
        private LinksEditorGraphConnectorViewModel GetConnector(LinksEditorGraphConnectorGroupViewModel connectorGroupViewModel, string sourceFullPath, string destinationFullPath, bool isDestination)
        {
            LinksEditorGraphConnectorViewModel connector = null;

            if (isDestination)
            {
                connector = connectorGroupViewModel?.ConnectorGroupBindings.FirstOrDefault(x => x.DestinationFullPath == destinationFullPath && x.BindingViewModel.LinkModel == ((EdgeViewModel)this.Binding).LinkModel);
            }
            else
            {
                connector = connectorGroupViewModel?.ConnectorGroupBindings.FirstOrDefault(x => x.SourceFullPath == sourceFullPath && x.BindingViewModel.LinkModel == ((EdgeViewModel)this.Binding).LinkModel);
            }

            return connector;
        }

        /// <summary>
        /// Removes the Graph Edge.
        /// </summary>
        protected override void RemoveGraphEdge()
        {
            // isSource and isTarget are true when the port no longer lists this edge, meaning that
            // end has already been detached.
            var isSource = this.SourcePort.OutgoingEdges.Contains(this) == false;
            var isTarget = this.TargetPort.IncomingEdges.Contains(this) == false;
            // Edges still attached at both ends, and line-drawn links, are removed by the base
            // implementation alone; connector cleanup runs only for connector links with a
            // detached end.
            if ((!isSource && !isTarget) || this.BindingType == BindingType.BindingSource)
            {
                base.RemoveGraphEdge();
                return;
            }

            var sourceVM = (this.SourcePort as YGraphItemBase).ViewModel as BaseEntityViewModel;
            var targetVM = (this.TargetPort as YGraphItemBase).ViewModel as BaseEntityViewModel;

            if (targetVM != null && isTarget)
            {
                LinksEditorGraphConnectorGroupViewModel connectorGroupViewModel = null;
                // Input ports keep connectors in the left group and all other directions in the
                // right group, matching GetConnectorGroup.
                if (this.TargetPort.Direction == PortDirection.Input)
                {
                    connectorGroupViewModel = targetVM.LeftConnectorGroup;
                }
                else
                {
                    connectorGroupViewModel = targetVM.RightConnectorGroup;
                }

                if (connectorGroupViewModel != null)
                {
                    this.RemoveConnectors(this.TargetPort, connectorGroupViewModel);
                }
            }

            if (sourceVM != null && isSource)
            {
                LinksEditorGraphConnectorGroupViewModel connectorGroupViewModel = null;
                if (this.SourcePort.Direction == PortDirection.Input)
                {
                    connectorGroupViewModel = sourceVM.LeftConnectorGroup;
                }
                else
                {
                    connectorGroupViewModel = sourceVM.RightConnectorGroup;
                }

                if (connectorGroupViewModel != null)
                {
                    this.RemoveConnectors(this.SourcePort, connectorGroupViewModel);
                }
            }
        }

        /// <summary>
        /// Removes the first connector in the group that belongs to this edge's link model. It then
        /// resets the port to the empty style if the group is now empty, or reapplies the connector
        /// style for the connectors that remain. The port may be either end of the edge despite the
        /// parameter name.
        /// </summary>
        private void RemoveConnectors(YPortBase sourcePort, LinksEditorGraphConnectorGroupViewModel connectorGroupViewModel)
        {
            var connector = connectorGroupViewModel.ConnectorGroupBindings.FirstOrDefault(x => x.BindingViewModel.LinkModel == (this.Binding as EdgeViewModel).LinkModel);
            if (connector != null)
            {
                connectorGroupViewModel.RemoveConnectorBinding(connector);
            }

            if (!connectorGroupViewModel.ConnectorGroupBindings.Any())
            {
                sourcePort.SetEmptyPortStyle();
            }
            else
            {
                this.ApplyConnectorStyle(sourcePort, connectorGroupViewModel);
            }
        }
    }
}
