/*
 * Defines a graph edge for the template work area that chooses how a binding is drawn and keeps
 * connector groups on the port view models in step with it. GetEdgeStyle checks the binding type.
 * Ordinary bindings get a polyline style picked from the kinds of view models at both ends.
 * User-profile bindings in the full view instead register connector view models on the member view
 * models behind the source and target ports, restyle those ports and return no edge style. Each
 * connector is hooked to OnPathUpdate so later path changes restyle a port. RemoveGraphEdge and
 * Dispose undo this: removal detaches this binding's connector from each side that lost the edge
 * and then restyles or empties that port, while disposal unhooks and clears the connector groups
 * attached to both port styles.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using yWorks.Graph;
using yWorks.Graph.Styles;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Styles;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System.Collections.Generic;
using yWorks.Geometry;

using BindingType = JaldeMex.ProcessExpert.CanvasFoundation.Model.BindingType;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Model
{
    /// <summary>
    /// Edge whose Binding is expected to be a GraphBindingViewModel. Most members cast Binding to
    /// that type and read its inner binding type, so the style and connector handling depend on it.
    /// </summary>
    public class YTemplateEdge : YEdgeBase
    {
        public YTemplateEdge(YBaseGraph canvas, YPortBase sourcePort, YPortBase targetPort, IGraphBinding binding)
            : base(canvas, sourcePort, targetPort, binding)
        {
        }

        /// <summary>
        /// Reports UserProfile only when a binding is set and its inner templatization binding type
        /// is UserProfile. A null Binding yields Default rather than being dereferenced.
        /// </summary>
        protected override CanvasFoundation.Model.BindingType GetBindingType()
        {
            return Binding != null && (Binding as GraphBindingViewModel).Binding.BindingType == Templatization.BindingType.UserProfile ? BindingType.UserProfile : BindingType.Default;
        }

        /// <summary>
        /// A user-profile binding in the simplified view falls back to the default styles. In the
        /// full view it sets BindingType to UserProfile and builds connectors, which returns null,
        /// so the edge gets no style from here. Any other binding uses the default styles.
        /// </summary>
        public override IEdgeStyle GetEdgeStyle()
        {
            // These are the binding's own source and destination view models, not the yFiles
            // ports. Their concrete types decide which default style applies.
            IPortContainer bindingSourcePortViewModel = ((IGraphBinding)Binding).SourceViewModel;
            IPortContainer bindingTargetPortViewModel = ((IGraphBinding)Binding).DestinationViewModel;

            IEdgeStyle edgeStyle = null;

            if ((Binding as GraphBindingViewModel).Binding.BindingType == Templatization.BindingType.UserProfile)
            {
                if (ForSimplifiedView)
                {
                    // Return the default edge style in tree leaf mode 
                    edgeStyle = GetDefaultEdgeStyle(bindingSourcePortViewModel, bindingTargetPortViewModel);
                }
                else
                {
                    // Create the connector for source and target. 
                    BindingType = BindingType.UserProfile;
                    edgeStyle = UpdateConnectorsForSourceAndTarget(bindingSourcePortViewModel, bindingTargetPortViewModel);
                }
            }
            else
            {
                // Get Default Edge Style for interface block or normal block
                edgeStyle = GetDefaultEdgeStyle(bindingSourcePortViewModel, bindingTargetPortViewModel);
            }

            return edgeStyle;
        }

        /// <summary>
        /// Resets BindingType to Default. It then tests the end view models in a fixed order:
        /// interface-block pairs, then exposed-parameter pairs, then exposed-port or nested pairs.
        /// If none match, it uses the base style.
        /// </summary>
        private IEdgeStyle GetDefaultEdgeStyle(IPortContainer sourcePortViewModel, IPortContainer targetPortViewModel)
        {
            IEdgeStyle defaultEdgeStyle = null;
            BindingType = BindingType.Default;

            // Check for interface blocks - interface blocks containing 
            // Nested keywords or Port keywords
            if (IsPortsOfInterfaceBlocks(sourcePortViewModel, targetPortViewModel))
            {
                // Create a dotted line for interface blocks
                var defaultEdgeStyleForInterfaceBlocks = new PolylineEdgeStyleBase();
                // Orange pen, 1 unit wide, with a dash pattern of 5 on and 2 off in pen-width
                // units and a dash offset of 1.
                defaultEdgeStyleForInterfaceBlocks.Pen = new Pen(Brushes.Orange, 1) { DashStyle = new DashStyle(new double[] { 5, 2 }, 1) };
                defaultEdgeStyleForInterfaceBlocks.TargetArrow = Arrows.None;
                defaultEdgeStyle = defaultEdgeStyleForInterfaceBlocks;
            }
            // Check for ports of normal blocks exposed at top interface
            else if (IsPortsOfExposedParameterBlocks(sourcePortViewModel, targetPortViewModel))
            {
                // Gray line ending in a white-filled, gray-outlined diamond at the target end.
                defaultEdgeStyle = new PolylineEdgeStyleBase()
                {
                    Pen = new Pen(Brushes.Gray, 1),
                    TargetArrow = new Arrow()
                    {
                        Brush = Brushes.White,
                        Pen = new Pen(Brushes.Gray, 1),
                        Type = ArrowType.Diamond
                    }
                };
            }
            // Check for exposed ports
            else if (IsPortsOfExposedPortBlocks(sourcePortViewModel, targetPortViewModel))
            {
                // Solid orange line with no arrowhead, unlike the dashed interface-block style.
                defaultEdgeStyle = new PolylineEdgeStyleBase()
                {
                    Pen = new Pen(Brushes.Orange, 1),
                    TargetArrow = Arrows.None
                };
            }
            else
            {
                // Any other pair of end types keeps the base class style.
                defaultEdgeStyle = base.GetEdgeStyle();
            }

            return defaultEdgeStyle;
        }

        // Returns true, if ports are exposed port blocks
        private bool IsPortsOfExposedPortBlocks(IPortContainer sourcePortViewModel, IPortContainer targetPortViewModel)
        {
            // Both ends must be the same kind: two exposed ports or two nested view models. A
            // mixed pair matches neither test.
            return (sourcePortViewModel is GraphExposedPortViewModel && targetPortViewModel is GraphExposedPortViewModel)
                || (sourcePortViewModel is GraphNestedViewModel && targetPortViewModel is GraphNestedViewModel);
        }
        /// <summary>
        /// True only when both ends are exposed-parameter view models.
        /// </summary>
        private bool IsPortsOfExposedParameterBlocks(IPortContainer sourcePortViewModel, IPortContainer targetPortViewModel)
        {
            return sourcePortViewModel is GraphExposedParameterViewModel && targetPortViewModel is GraphExposedParameterViewModel;
        }
        // Returns true, if ports are of interface blocks 
        private bool IsPortsOfInterfaceBlocks(IPortContainer sourcePortViewModel, IPortContainer targetPortViewModel)
        {
            // Matches two mixed pairings, each in both orders: exposed nested with exposed port,
            // and exposed port with extended port.
            return ((sourcePortViewModel is GraphExposedNestedViewModel && targetPortViewModel is GraphExposedPortViewModel) ||
                (sourcePortViewModel is GraphExposedPortViewModel && targetPortViewModel is GraphExposedNestedViewModel) ||
                (sourcePortViewModel is GraphExposedPortViewModel && targetPortViewModel is GraphExtendedPortViewModel) ||
                (sourcePortViewModel is GraphExtendedPortViewModel && targetPortViewModel is GraphExposedPortViewModel));
        }

        // Update the connector for both source and target ends
        private IEdgeStyle UpdateConnectorsForSourceAndTarget(IPortContainer bindingSourcePortViewModel, IPortContainer bindingTargetPortViewModel)
        {
            string sourceFullPath = string.Empty;
            string destinationFullPath = string.Empty;

            dynamic sourceMemberViewModel;

            // Resolves the member view model behind each end together with its identifier. A null
            // member view model means no connector is built for that end below.
            sourceFullPath = GetViewModelDetails(bindingSourcePortViewModel, SourceNode, out sourceMemberViewModel);

            dynamic targetMemberViewModel;
            destinationFullPath = GetViewModelDetails(bindingTargetPortViewModel, TargetNode, out targetMemberViewModel);

            // Connectors are built only when both yFiles ports carry view models. Otherwise
            // nothing is registered and the method still returns null.
            if (((YGraphItemBase)TargetPort).ViewModel != null && ((YGraphItemBase)SourcePort).ViewModel != null)
            {
                // Rebuilds each end's full path so that its last segment is the identifier found
                // above. These corrected paths are what identify a connector within its group.
                string destinationFullPathcorrected = GetFullPath(bindingTargetPortViewModel as ViewModelBase, destinationFullPath);
                string sourceFullPathcorrected = GetFullPath(bindingSourcePortViewModel as ViewModelBase, sourceFullPath);
                var portMemberViewModel = ((YGraphItemBase)SourcePort).ViewModel;
                var portMemberViewModelTarget = ((YGraphItemBase)TargetPort).ViewModel;

                if (sourceMemberViewModel != null)
                {
                    // Source-port connector. IsDestination starts from false here and flips to
                    // true when the destination path belongs to the source port's owner.
                    GraphConnectorViewModel graphConnectorViewModel = AddConnector(SourcePort, portMemberViewModel, destinationFullPathcorrected, sourceFullPathcorrected, IsDestination(SourcePort, destinationFullPathcorrected, false));
                    if (graphConnectorViewModel != null)
                    {
                        // Both connectors record the same pair of port view models, source first,
                        // whichever port they are attached to.
                        graphConnectorViewModel.SourceGraphItemViewModel = portMemberViewModel;
                        graphConnectorViewModel.DestinationGraphItemViewModel = portMemberViewModelTarget;
                    }

                }

                if (targetMemberViewModel != null)
                {
                    // Mirror of the source case. The target port's connector defaults to being a
                    // destination and flips to false when the source path belongs to the target
                    // port's owner.
                    GraphConnectorViewModel graphConnectorViewModel = AddConnector(TargetPort, portMemberViewModelTarget, destinationFullPathcorrected, sourceFullPathcorrected, IsDestination(TargetPort, sourceFullPathcorrected, true));
                    if (graphConnectorViewModel != null)
                    {
                        graphConnectorViewModel.SourceGraphItemViewModel = portMemberViewModel;
                        graphConnectorViewModel.DestinationGraphItemViewModel = portMemberViewModelTarget;
                    }
                }
            }

            // No style changes for UP line here.
            return null;
        }

        /// <summary>
        /// Keeps defaultValue for a self loop, where both ports share one owner and an ownership
        /// test would match either end. Otherwise it inverts defaultValue when fullPath is owned by
        /// the port's owner.
        /// </summary>
        private bool IsDestination(YPortBase port, string fullPath, bool defaultValue)
        {
            bool result = defaultValue;
            // For block with self loop, the default logic is robust enough to figure
            // the destination port, as we don't depend on link selection UI. 
            if (SourceNode == TargetNode)
            {
                result = defaultValue;
            }
            // Change the results, if path is owned by port.
            else if (IsPathOwnedByPort(fullPath, port))
            {
                result = !defaultValue;
            }

            return result;
        }

        // Check if the path owned by port
        private bool IsPathOwnedByPort(string fullPath, YPortBase port, bool checkPortID = false)
        {
            // With checkPortID, the path must start with the owner identifier plus a backslash and
            // end with a backslash plus the port identifier. Without it, only the owner prefix
            // counts, and the backslash is required only if the path contains one. For example,
            // owner A matches both path A\B and path AB, because a path with no backslash is
            // tested by bare prefix.
            bool isValid = false;
            bool belongsToPort = false;

            if (checkPortID)
            {
                isValid = CheckPathAndPortValidity(port, fullPath);
                belongsToPort = fullPath.StartsWith(port.Owner.Identifier + @"\") && fullPath.EndsWith(@"\" + port.Identifier);
            }
            else
            {
                isValid = CheckPathValidity(port, fullPath);
                belongsToPort = fullPath.Contains(@"\") ? fullPath.StartsWith(port.Owner.Identifier + @"\") : fullPath.StartsWith(port.Owner.Identifier);

            }

            // If the validity check reports a missing piece, the result is false whatever the
            // ownership test gave.
            if (!isValid)
                return false;

            return belongsToPort;
        }

        // Check the port, owner and path
        private bool CheckPathAndPortValidity(YPortBase port, String fullPath)
        {
            // Same as CheckPathValidity, plus a non-null port identifier, which the checkPortID
            // branch compares with the end of the path.
            return fullPath != null && port != null && port.Identifier != null &&
                    port.Owner != null && port.Owner.Identifier != null;
        }
        // Check the port, owner and path
        private bool CheckPathValidity(YPortBase port, String fullPath)
        {
            return fullPath != null && port != null &&
                    port.Owner != null && port.Owner.Identifier != null;
        }


        // Apply connector styles onto the ports
        private GraphConnectorViewModel AddConnector(YPortBase port, dynamic memberViewModel, string sourceFullPath, string destinationFullPath, bool isDestination)
        {
            // Finds or creates the connector group for the port's side and stores it in the port's
            // Tag. It then drops any existing connector of this binding with the matching path and
            // adds a fresh one, so each binding and path keeps a single connector in the group.
            var graphBindingViewModel = Binding as GraphBindingViewModel;

            GraphConnectorGroupViewModel connectorGroupViewModel = GetConnectorGroup(port, memberViewModel, graphBindingViewModel);

            // Tag now refers to this group, replacing any earlier value on the yFiles port.
            port.Port.Tag = connectorGroupViewModel;

            GraphConnectorViewModel connectorViewModel = GetConnector(connectorGroupViewModel, sourceFullPath, destinationFullPath, isDestination);

            if (connectorViewModel != null)
            {
                connectorGroupViewModel.RemoveConnectorBinding(connectorViewModel);
            }

            connectorViewModel = new GraphConnectorViewModel(graphBindingViewModel.Binding, graphBindingViewModel.Frame, graphBindingViewModel, connectorGroupViewModel);
            connectorViewModel.IsDestinationConnector = isDestination;
            connectorViewModel.SourceFullPath = sourceFullPath;
            connectorViewModel.DestinationFullPath = destinationFullPath;
            // The handler lets later path changes on this connector restyle a port of this edge.
            connectorViewModel.PathUpdate += new PathUpdateDelegate(OnPathUpdate);

            connectorGroupViewModel.AddConnectorBinding(connectorViewModel);
            // Restyles the port from the group after the add, so the style is built over a group
            // that already contains the new connector.
            ApplyConnectorStyle(port, connectorGroupViewModel);

            return connectorViewModel;
        }

        /// <summary>
        /// Looks up this binding's connector by destination path when isDestination is true, and by
        /// source path otherwise. A null group yields null through the null-conditional access.
        /// </summary>
        private GraphConnectorViewModel GetConnector(GraphConnectorGroupViewModel connectorGroupViewModel, string sourceFullPath, string destinationFullPath, bool isDestination)
        {
            GraphConnectorViewModel connector = null;
            if (isDestination)
            {
                connector = connectorGroupViewModel?.ConnectorGroupBindings.FirstOrDefault(x => (x.DestinationFullPath == destinationFullPath &&
                                                                                                 x.BindingViewModel == Binding));
            }
            else
            {
                connector = connectorGroupViewModel?.ConnectorGroupBindings.FirstOrDefault(x => (x.SourceFullPath == sourceFullPath &&
                                                                                                 x.BindingViewModel == Binding));
            }

            return connector;
        }

        /// <summary>
        /// Input ports use the member's LeftConnectorGroup and every other direction uses
        /// RightConnectorGroup. The group is created on first use from the binding and frame, so
        /// later calls for the same member and side share it. memberViewModel is dynamic, so these
        /// properties are resolved at run time on whatever member type was passed.
        /// </summary>
        private GraphConnectorGroupViewModel GetConnectorGroup(YPortBase port, dynamic memberViewModel, GraphBindingViewModel graphBindingVm)
        {
            GraphConnectorGroupViewModel connectorGroupViewModel = null;
            if (port.Direction == PortDirection.In)
            {
                var leftGroup = memberViewModel.LeftConnectorGroup;

                if (leftGroup == null)
                {
                    memberViewModel.LeftConnectorGroup = new GraphConnectorGroupViewModel(graphBindingVm.Binding, graphBindingVm.Frame, port.Direction);
                }

                connectorGroupViewModel = (GraphConnectorGroupViewModel)memberViewModel.LeftConnectorGroup;
            }
            else
            {
                var rightGroup = memberViewModel.RightConnectorGroup;

                if (rightGroup == null)
                {
                    memberViewModel.RightConnectorGroup = new GraphConnectorGroupViewModel(graphBindingVm.Binding, graphBindingVm.Frame, port.Direction);
                }

                connectorGroupViewModel = (GraphConnectorGroupViewModel)memberViewModel.RightConnectorGroup;
            }
            return connectorGroupViewModel;
        }


        /// <summary>
        /// Applies the input connector style to left-aligned ports and the output style to
        /// right-aligned ones. A port with any other alignment keeps its current style.
        /// </summary>
        private void ApplyConnectorStyle(YPortBase port, GraphConnectorGroupViewModel connectorGroupViewModel)
        {
            if (port.Alignment == PortAlignment.Left)
            {
                port.ApplyPortStyle(new ConnectorInputPortStyle(connectorGroupViewModel));
            }
            else if (port.Alignment == PortAlignment.Right)
            {
                port.ApplyPortStyle(new ConnectorOutputPortStyle(connectorGroupViewModel));
            }
        }

        /// <summary>
        /// For a self loop, the flag picks the port: a source path change restyles the source port,
        /// any other change the target port. Otherwise the port that does not own the path is
        /// restyled: a path owned by the source owner restyles the target port, and the reverse. A
        /// path owned by neither changes nothing.
        /// </summary>
        private void OnPathUpdate(GraphConnectorGroupViewModel connectorGroupViewModel, string path, bool isSourcePathChanged)
        {
            if (SourceNode == TargetNode)
            {
                if (isSourcePathChanged)
                {
                    ApplyConnectorStyle(SourcePort, connectorGroupViewModel);
                }
                else
                {
                    ApplyConnectorStyle(TargetPort, connectorGroupViewModel);
                }
            }
            else
            {
                if (IsPathOwnedByPort(path, SourcePort))
                {
                    ApplyConnectorStyle(TargetPort, connectorGroupViewModel);
                }
                else if (IsPathOwnedByPort(path, TargetPort))
                {
                    ApplyConnectorStyle(SourcePort, connectorGroupViewModel);
                }
            }
        }

        /// <summary>
        /// For block nodes, takes the port view model as a GraphMemberViewModel when it is one, and
        /// otherwise as a GraphExtendedPortViewModel. For other nodes, the member is the view model
        /// on SourcePort read as a GraphLinkElementViewModel.
        /// </summary>
        private string GetViewModelDetails(IPortContainer PortViewModel, YNodeBase node, out dynamic MemberViewModel)
        {
            string identifier = string.Empty;

            if (node.IsBlockNode)
            {
                // Port or nested inside blocks 
                if (PortViewModel is GraphMemberViewModel)
                {
                    MemberViewModel = PortViewModel as GraphMemberViewModel;
                    identifier = MemberViewModel.Identifier;
                }
                else
                {
                    // Checking for exposed blocks 
                    MemberViewModel = PortViewModel as GraphExtendedPortViewModel;
                    identifier = MemberViewModel.Identifier;
                }
            }
            else
            {
                MemberViewModel = ((YGraphItemBase)SourcePort).ViewModel as GraphLinkElementViewModel;
                identifier = MemberViewModel.Identifier;
            }

            return identifier;
        }

        /// <summary>
        /// Builds the model's full identifier with Helper.GetFullIdentifier and replaces its last
        /// backslash segment when that segment differs from identifier. For example, path X\Y\Z
        /// with identifier W becomes X\Y\W. A null view model gives an empty string.
        /// </summary>
        private string GetFullPath(ViewModelBase viewModel, string identifier)
        {
            string returnValue = string.Empty;
            if (viewModel != null)
            {
                var tempViewModel = viewModel.Model;

                string fullPath = Helper.GetFullIdentifier(tempViewModel, (Core.ObjectContracts.IIdentifiable)tempViewModel);

                // Check if the last bit in the full path is the same as the identifier specified as input
                // If fullPath is $FNCT_XYZ\$TPIN_ABC\$TPIN_PQR. and we are passed in the path $TPIN_ABC,
                // Then we will return $FN_XYZ\$TPIN_ABC
                int indexOfDelimiter = fullPath.LastIndexOf("\\");
                // Skips both a path with no backslash (index -1) and one whose only backslash is
                // at index 0; such paths are returned unchanged.
                if (indexOfDelimiter > 0)
                {
                    var fullPathforID = fullPath.Substring(indexOfDelimiter + 1);
                    if (fullPathforID != identifier)
                    {
                        fullPath = string.Format("{0}{1}", fullPath.Substring(0, indexOfDelimiter + 1), identifier);
                    }
                }
                returnValue = fullPath;
            }

            return returnValue;
        }

        protected override void RemoveGraphEdge()
        {

            // A side whose edge list no longer holds this edge is the side being removed. If both
            // lists still hold it, the call counts as a port removal and connectors are left
            // alone.
            bool removeFromSource = !SourcePort.OutgoingEdges.Contains(this);
            bool removeFromTarget = !TargetPort.IncomingEdges.Contains(this);
            bool portRemove = !removeFromSource && !removeFromTarget;

            // Runs before any other teardown, so the source node leaves the target node's movable
            // children in every removal path.
            HandleEdgeRemovalForInputValueAndParameter();

            // Port removals and graphical lines, meaning non-user-profile bindings that are not
            // converting, go straight to the base removal. Other bindings first remove this
            // binding's connectors from each side that lost the edge.
            if (portRemove || IsGraphicalLine())
            {
                base.RemoveGraphEdge();
            }
            else
            {
                // Member view models are tried in order: GraphMemberViewModel, then
                // GraphLinkElementViewModel, then GraphExtendedPortViewModel. If none match, the
                // value stays null and that side is skipped.
                dynamic sourceMemberViewModel = ((YGraphItemBase)SourcePort).ViewModel as GraphMemberViewModel;
                if (sourceMemberViewModel == null)
                {
                    sourceMemberViewModel = ((YGraphItemBase)SourcePort).ViewModel as GraphLinkElementViewModel;
                }

                if (sourceMemberViewModel == null)
                {
                    sourceMemberViewModel = ((YGraphItemBase)SourcePort).ViewModel as GraphExtendedPortViewModel;
                }

                dynamic targetMemberViewModel = ((YGraphItemBase)TargetPort).ViewModel as GraphMemberViewModel;

                if (targetMemberViewModel == null)
                {
                    targetMemberViewModel = ((YGraphItemBase)TargetPort).ViewModel as GraphLinkElementViewModel;
                }

                if (targetMemberViewModel == null)
                {
                    targetMemberViewModel = ((YGraphItemBase)TargetPort).ViewModel as GraphExtendedPortViewModel;
                }

                UpdateSourcePort(sourceMemberViewModel, removeFromSource);
                UpdateTargetPort(targetMemberViewModel, removeFromTarget);

                base.RemoveGraphEdge();
            }
        }

        private bool IsGraphicalLine()
        {
            return (Binding as GraphBindingViewModel).Binding.BindingType != Templatization.BindingType.UserProfile && !(Binding as GraphBindingViewModel).IsConverting;
        }

        // Handle edge removal logic for a diferent scenario which occurs
        // when value and parameter are connected to nested member port 
        // and if either of the edge gets removed, the view model of the
        // sourcenode've to be removed from the members list of the nested member
        private void HandleEdgeRemovalForInputValueAndParameter()
        {
            // Acts only when the source node has exactly one output port and the target node lists
            // the source port's owner among its movable children. That owner is then removed from
            // the list.
            if (SourceNode != null && SourceNode.OutputPorts.Count == 1)
            {
                var sourceNodeViewModel = SourcePort.Owner;

                if (TargetNode != null && TargetNode.MovableChildren.Contains(sourceNodeViewModel))
                {
                    TargetNode.MovableChildren.Remove(sourceNodeViewModel);
                }
            }
        }


        /// <summary>
        /// Uses the left group for an input source port and the right group otherwise, as
        /// GetConnectorGroup does. It does nothing unless the source side actually lost the edge.
        /// </summary>
        private void UpdateSourcePort(dynamic sourceMemberViewModel, bool sourcePortEdgeRemove)
        {
            if (sourceMemberViewModel != null && sourcePortEdgeRemove)
            {
                GraphConnectorGroupViewModel connectorGroupViewModel = null;
                if (SourcePort.Direction == PortDirection.In)
                {
                    connectorGroupViewModel = (GraphConnectorGroupViewModel)sourceMemberViewModel.LeftConnectorGroup;
                }
                else
                {
                    connectorGroupViewModel = (GraphConnectorGroupViewModel)sourceMemberViewModel.RightConnectorGroup;
                }

                if (connectorGroupViewModel != null)
                {
                    RemoveConnectors(SourcePort, connectorGroupViewModel);
                }
            }
        }

        /// <summary>
        /// The target side always reads the left group, whereas the source side checks the port
        /// direction.
        /// </summary>
        private void UpdateTargetPort(dynamic targetMemberViewModel, bool targetPortEdgeRemove)
        {
            if (targetMemberViewModel != null && targetPortEdgeRemove)
            {
                GraphConnectorGroupViewModel connectorGroupViewModel = (GraphConnectorGroupViewModel)targetMemberViewModel.LeftConnectorGroup;

                if (connectorGroupViewModel != null)
                {
                    RemoveConnectors(TargetPort, connectorGroupViewModel);
                }
            }
        }

        /// <summary>
        /// Removes the first connector in the group that belongs to this binding and unhooks its
        /// OnPathUpdate handler. A new delegate works for that because delegates compare equal by
        /// target and method. The port then gets the empty style if the group is now empty, or is
        /// restyled from the remaining connectors.
        /// </summary>
        private void RemoveConnectors(YPortBase port, GraphConnectorGroupViewModel connectorGroupViewModel)
        {
            var connector = connectorGroupViewModel.ConnectorGroupBindings.FirstOrDefault(x => x.BindingViewModel == (GraphBindingViewModel)Binding);

            if (connector != null)
            {
                connector.PathUpdate -= new PathUpdateDelegate(OnPathUpdate);
                connectorGroupViewModel.RemoveConnectorBinding(connector);
            }

            if (!connectorGroupViewModel.ConnectorGroupBindings.Any())
            {
                port.SetEmptyPortStyle();
            }
            else
            {
                ApplyConnectorStyle(port, connectorGroupViewModel);
            }
        }

        /// <summary>
        /// Acts only when the port's current style is a PortControlStyleBase whose view model is a
        /// connector group. It unhooks this edge's handler from each connector, iterating over a
        /// ToList copy, then clears the whole group, including connectors of other bindings.
        /// </summary>
        private void RemoveConnectorEvents(YPortBase portBase)
        {
            if (portBase != null && portBase.Port != null && portBase.Port.Style is PortControlStyleBase)
            {
                PortControlStyleBase portUserControlStyleBase = portBase.Port.Style as PortControlStyleBase;
                if (portUserControlStyleBase.ViewModel is GraphConnectorGroupViewModel)
                {
                    var connectorGroupViewModel = portUserControlStyleBase.ViewModel as GraphConnectorGroupViewModel;
                    if (connectorGroupViewModel != null)
                    {
                        connectorGroupViewModel.ConnectorGroupBindings.ToList().ForEach(connectorVm => connectorVm.PathUpdate -= new PathUpdateDelegate(OnPathUpdate));
                        connectorGroupViewModel.RemoveAllConnectorBindings();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the connector handlers and groups on both ports before the base disposal runs.
        /// </summary>
        public override void Dispose()
        {
            RemoveConnectorEvents(SourcePort);
            RemoveConnectorEvents(TargetPort);
            base.Dispose();
        }
    }
}
