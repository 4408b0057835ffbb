/*
 * Builds link nodes, ports and edges from view models for a link editor graph, and gives new nodes
 * a location around a single centre node. When a node is created, FindPosition places the centre
 * node in the middle of the canvas. Other nodes go to its left if an edge runs from them into the
 * centre node, and to its right otherwise. GetGraphPoint stacks them in columns spaced by offset.
 * Nodes created before the centre node is placed wait in nonPlacedNodes, and isMainNodePlaced
 * records when they can be placed. Each interface view model yields up to two ports, and edges are
 * oriented from the publisher side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.YGraph
{
    public class LinksEditorContentManager : ContentManagerBase
    {
        /// <summary>
        /// Set once the centre node has a location, computed here or stored. Until then, non-centre
        /// nodes are queued in nonPlacedNodes instead of being positioned.
        /// </summary>
        private bool isMainNodePlaced = false;
        /// <summary>
        /// Gap in graph units left between neighbouring nodes, both between columns and within a
        /// column.
        /// </summary>
        private const double offset = 50;
        /// <summary>
        /// GetGraphPoint keeps stacking into a column while the nodes beyond its end node number at
        /// most this. Above that count, the new node opens a column further out.
        /// </summary>
        private const int nodeLimit = 3;

        /// <summary>
        /// Every control passed to SetNodePosition, in call order; only the first one is centred
        /// and classified.
        /// </summary>
        internal readonly List<YNodeControlBase> NodeListOnEditor = new List<YNodeControlBase>();
        /// <summary>
        /// Controls PlaceNode assigned here because their linked Right ports are at least as many
        /// as their linked None ports; no duplicates are added.
        /// </summary>
        private readonly List<YNodeControlBase> leftNodes = new List<YNodeControlBase>();
        /// <summary>
        /// Controls whose linked ports are mostly direction None, the left-aligned ones; no
        /// duplicates are added.
        /// </summary>
        private readonly List<YNodeControlBase> rightNodes = new List<YNodeControlBase>();
        /// <summary>
        /// Non-centre nodes created before the centre node was placed. FindPosition runs again for
        /// each of them and clears the list once the centre node counts as placed.
        /// </summary>
        private readonly List<YNodeBase> nonPlacedNodes = new List<YNodeBase>();

        public LinksEditorContentManager(YBaseGraph graph)
            : base(graph)
        {

        }

        /// <summary>
        /// This method gives the instance of node on basis of model sent.
        /// </summary>
        /// <param name="nodeObject">Object representing node model.</param>
        public override YNodeBase CreateNode(object nodeObject)
        {
            // The node keeps this manager as Owner and the model as ViewModel; FindPosition later
            // reads that ViewModel as an InstanceViewModel.
            YNodeBase nodeBase = new YLinkNode(Canvas) { Owner = this, ViewModel = nodeObject };

            return nodeBase;
        }

        protected override void OnNodeCreated(YNodeBase sender)
        {
            // The node is positioned first, then the base handling runs.
            FindPosition(sender);

            base.OnNodeCreated(sender);
        }

        /// <summary>
        /// This method gives all the node instances on basis of models sent.
        /// </summary>
        public override void DrawNodes(System.Collections.IList nodes)
        {
            // The base class builds the node objects and their ports. The rest of this method only
            // triggers each node's CreateNode, deferred through the canvas dispatcher at Send
            // priority.
            this.CreateNodeObjectsWithBindedAndNonBindedPorts(nodes);

            if (nodes.Count > 1)
            {
                // The new-node list is read here, when the work is queued, and the deferred loop
                // uses that list.
                List<YNodeBase> newNodes = NodeCollection.GetNewNodes();

                Canvas.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                          new Action(() =>
                          {
                              foreach (var node in newNodes)
                              {
                                  node.CreateNode();
                              }
                          }));
            }
            else if (nodes.Count == 1)
            {
                 // With a single model, its node is found by Equals on the view model, and nothing
                 // is queued if none matches. An empty list falls through both branches and does
                 // nothing.
                 var node = NodeCollection.Nodes.FirstOrDefault(x => x.ViewModel.Equals(nodes[0]));
                 if (node != null)
                 {
                     Canvas.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                           new Action(() =>
                           {
                                    node.CreateNode();
                           }));

                 }
            }
        }

        /// <summary>
        /// Gives a newly created node its first location. Only nodes with no stored position that
        /// still sit at (0,0) are moved. A centre node whose position is stored only releases the
        /// queue.
        /// </summary>
        private void FindPosition(YNodeBase sender)
        {
            if (!IsNodePositionExists(sender))
            {
                // A node that is already off the origin keeps its location.
                if (sender.Location.Equals(new Point(0, 0)))
                {
                    InstanceViewModel instanceViewModel = sender.ViewModel as InstanceViewModel;
                    if (instanceViewModel != null)
                    {
                        // The location setters work on the control hosted by the node's style.
                        YNodeControlBase nodeControl = (sender.Node.Style as NodeControlStyleBase).Control as YNodeControlBase;
                        if (instanceViewModel.IsCenterNode)
                        {
                            // The centre node goes to the middle of the canvas. The flag is set
                            // before the queue is walked, so the recursive calls position the
                            // queued nodes instead of adding them back to the list being
                            // enumerated, which would throw.
                            SetIntialNodeLocation(nodeControl);
                            isMainNodePlaced = true;
                            foreach (var node in nonPlacedNodes)
                            {
                                FindPosition(node);
                            }
                            nonPlacedNodes.Clear();
                        }
                        else
                        {
                            if (!isMainNodePlaced)
                            {
                                // If the flag is still false, the centre node still counts as
                                // placed when the node collection holds one whose position is
                                // stored.
                                YNodeBase mainNode = this.NodeCollection.Nodes.FirstOrDefault(x => (x.ViewModel as InstanceViewModel).IsCenterNode);
                                isMainNodePlaced = mainNode != null && IsNodePositionExists(mainNode);
                            }

                            if (isMainNodePlaced)
                            {
                                // A node with an edge into the centre node goes on the minimum
                                // (left) side. All other nodes go on the right, including those
                                // with no edge to the centre.
                                if (IsCenterNodeTarget(sender))
                                {
                                    //Find free position for new node.
                                    Point point = GetGraphPoint(true, sender.Node);
                                    SetNodeLocationAtPoint(nodeControl, point);
                                }
                                else
                                {
                                    Point point = GetGraphPoint(false, sender.Node);
                                    SetNodeLocationAtPoint(nodeControl, point);
                                }

                            }
                            else
                            {
                                // Waits here until the centre node is placed, when FindPosition
                                // runs again for it.
                                nonPlacedNodes.Add(sender);
                            }
                        }
                    }
                }
            }
            else if ((sender.ViewModel as InstanceViewModel)?.IsCenterNode == true)
            {
                // A centre node with a stored position also counts as placed, so queued nodes
                // are placed now.
                isMainNodePlaced = true;
                foreach (var node in nonPlacedNodes)
                {
                    FindPosition(node);
                }
                nonPlacedNodes.Clear();
            }
        }

        /// <summary>
        /// Stored positions live on the centre node's ApplicationInstance. A centre node needs an
        /// entry with its own key there; any other node needs an entry with its key in the list of
        /// the centre node found in Graph.Nodes by tag. Returns false for nodes whose view model is
        /// not an InstanceViewModel, or when the graph has no centre node.
        /// </summary>
        private bool IsNodePositionExists(YNodeBase node)
        {
            bool isNodeExist = false;
            InstanceViewModel instanceViewModel = node.ViewModel as InstanceViewModel;
            if (instanceViewModel != null)
            {
                if (instanceViewModel.IsCenterNode)
                {
                    var appInstance = instanceViewModel.Model as ApplicationInstance;
                    isNodeExist = appInstance.NodeInstancesPositions.Any(x => x.InstanceKey == appInstance.Key);
                }
                else
                {
                    INode mainNode = Graph.Nodes.FirstOrDefault(x => (x.Tag as InstanceViewModel).IsCenterNode);
                    if (mainNode != null)
                    {
                        ApplicationInstance mainNodeInstance = (mainNode.Tag as InstanceViewModel).Model as ApplicationInstance;

                        isNodeExist = mainNodeInstance.NodeInstancesPositions.Any(x => x.InstanceKey == ((instanceViewModel as InstanceViewModel).Model as ApplicationInstance).Key);
                    }
                }
            }
            return isNodeExist;
        }

        /// <summary>
        /// Returns the top-left point for refNode on the left (isMinPoint) or right of the current
        /// layout.
        /// </summary>
        private Point GetGraphPoint(bool isMinPoint, INode refNode)
        {
            Point point = new Point(0, 0);

            // With exactly two nodes, the newcomer sits beside the centre node at its Y. Example:
            // centre at (100, 200) and width 80 give (-30, 200) on the left or (230, 200) on the
            // right.
            if (Graph.Nodes.Count == 2)
            {
                var mainNode = Graph.Nodes.FirstOrDefault(x => (x.Tag as InstanceViewModel).IsCenterNode);

                if (mainNode != null)
                {
                    if (isMinPoint)
                    {
                        return new Point(mainNode.Layout.X - refNode.Layout.Width - offset, mainNode.Layout.Y);
                    }
                    else
                    {
                        return new Point(mainNode.Layout.X + refNode.Layout.Width + offset, mainNode.Layout.Y);
                    }
                }
            }
            else
            {
                var mainNode = Graph.Nodes.FirstOrDefault(x => (x.Tag as InstanceViewModel).IsCenterNode);
                ApplicationInstance mainNodeInstance = (mainNode.Tag as InstanceViewModel).Model as ApplicationInstance;
                // Rounded to two decimals like the collected positions. It is the reference for
                // choosing the upper or lower spot and the Y of any new column.
                Point storedPoint = new Point(Math.Round(mainNode.Layout.X, 2), Math.Round(mainNode.Layout.Y, 2));
                List<Tuple<Point, INode>> positions = new List<Tuple<Point, INode>>();
                foreach (var node in Graph.Nodes)
                {
                    // A node counts as taking a spot if it has a stored entry or is off the origin
                    // on either axis (tolerance 0.0001). Nodes still at the origin with no entry,
                    // such as ones not yet placed, are left out.
                    if (mainNodeInstance.NodeInstancesPositions.Any(x => x.InstanceKey == ((node.Tag as InstanceViewModel).Model as ApplicationInstance).Key)
                        || !node.Layout.X.CompareEquals(0, 0.0001)
                        || !node.Layout.Y.CompareEquals(0, 0.0001))
                    {
                        Point pt = new Point(Math.Round(node.Layout.X, 2), Math.Round(node.Layout.Y, 2));
                        positions.Add(new Tuple<Point, INode>(pt, node));
                    }
                }


                if (positions.Count > 0)
                {
                    if (!isMinPoint)
                    {
                        // Sorted by X, then by descending Y, the last item is in the rightmost
                        // column and is its smallest-Y node.
                        positions = positions.OrderBy(p => p.Item1.X).ThenByDescending(p => p.Item1.Y).ToList();
                        var lastPoint = positions.Last();
                        if ((lastPoint.Item2.Tag as InstanceViewModel).IsCenterNode)
                        {
                            // If that rightmost node is the centre node itself, a new column opens
                            // one width plus offset to its right, level with it.
                            return new Point((lastPoint.Item1.X + refNode.Layout.Width + offset), lastPoint.Item1.Y);
                        }
                        else
                        {
                            // The rest of that column, still in descending Y order, so First is
                            // the node with the largest Y.
                            var sameColumnList = positions.Where(p => (p.Item1.X).CompareEquals(lastPoint.Item1.X, 0.0001) && p.Item1.Y > lastPoint.Item1.Y).ToList();
                            if (sameColumnList.Count > 0)
                            {
                                Tuple<Point, INode> previousGraphItem = sameColumnList.First();
                                // upperLimit lies one node height plus offset beyond the
                                // smallest-Y end, and lowerLimit one offset past the far edge of
                                // the largest-Y node. The one nearer the centre node by squared
                                // distance wins. Example: a column at X 230 with nodes at Y 200
                                // and 330 (height 60), a new height of 60 and the centre at (100,
                                // 200). Upper (230, 90) scores 29000 and lower (230, 440) scores
                                // 74500, so upper is returned.
                                Point upperLimit = new Point(lastPoint.Item1.X, lastPoint.Item1.Y - refNode.Layout.Height - offset);
                                Point lowerLimit = new Point(previousGraphItem.Item1.X, previousGraphItem.Item1.Y + previousGraphItem.Item2.Layout.Height + offset);

                                if (Point.Subtract(upperLimit, storedPoint).LengthSquared < Point.Subtract(lowerLimit, storedPoint).LengthSquared)
                                {
                                    // More than nodeLimit other nodes means the column is full.
                                    // The node then starts a column one width plus offset further
                                    // right, at the centre node's Y.
                                    if (sameColumnList.Count > nodeLimit)
                                    {
                                        return new Point(upperLimit.X + refNode.Layout.Width + offset, storedPoint.Y);
                                    }
                                    else
                                    {
                                        return upperLimit;
                                    }
                                }
                                else
                                {
                                    if (sameColumnList.Count > nodeLimit)
                                    {
                                        return new Point(lowerLimit.X + refNode.Layout.Width + offset, storedPoint.Y);
                                    }
                                    else
                                    {
                                        return lowerLimit;
                                    }
                                }
                            }
                            // A column holding only its end node grows toward smaller Y.
                            return new Point(lastPoint.Item1.X, lastPoint.Item1.Y - refNode.Layout.Height - offset);
                        }
                    }
                    else
                    {
                        // For the left side the sort is by X, then by ascending Y, so the first
                        // item is the smallest-Y node of the leftmost column.
                        positions = positions.OrderBy(p => p.Item1.X).ThenBy(p => p.Item1.Y).ToList();
                        var firstPoint = positions.First();
                        if ((firstPoint.Item2.Tag as InstanceViewModel).IsCenterNode)
                        {
                            // Next to a lone centre node, the new column opens on its left.
                            return new Point((firstPoint.Item1.X - refNode.Layout.Width - offset), firstPoint.Item1.Y);
                        }
                        else
                        {
                            // The other nodes of that column, in ascending Y, so Last has the
                            // largest Y and defines lowerLimit.
                            var sameColumnList = positions.Where(p => (p.Item1.X).CompareEquals(firstPoint.Item1.X, 0.0001) && p.Item1.Y > firstPoint.Item1.Y).ToList();
                            if (sameColumnList.Count > 0)
                            {
                                Tuple<Point, INode> previousGraphItem = sameColumnList.Last();
                                Point upperLimit = new Point(firstPoint.Item1.X, firstPoint.Item1.Y - refNode.Layout.Height - offset);
                                Point lowerLimit = new Point(previousGraphItem.Item1.X, previousGraphItem.Item1.Y + previousGraphItem.Item2.Layout.Height + offset);

                                // Same nearer-limit rule as on the right side, but full columns
                                // open a new column further left.
                                if (Point.Subtract(upperLimit, storedPoint).LengthSquared < Point.Subtract(lowerLimit, storedPoint).LengthSquared)
                                {
                                    if (sameColumnList.Count > nodeLimit)
                                    {
                                        return new Point(upperLimit.X - refNode.Layout.Width - offset, storedPoint.Y);
                                    }
                                    else
                                    {
                                        return upperLimit;
                                    }
                                }
                                else
                                {
                                    if (sameColumnList.Count > nodeLimit)
                                    {
                                        return new Point(lowerLimit.X - refNode.Layout.Width - offset, storedPoint.Y);
                                    }
                                    else
                                    {
                                        return lowerLimit;
                                    }
                                }
                            }
                            // A column holding only its end node grows toward smaller Y here too.
                            return new Point(firstPoint.Item1.X, firstPoint.Item1.Y - refNode.Layout.Height - offset);
                        }
                    }
                }
            }
            // Reached only when two nodes exist and neither is a centre node, or when no node
            // qualified for positions.
            return point;
        }

        /// <summary>
        /// Finds the first edge joining this node and the centre node, matching ends by
        /// ApplicationInstance key. An edge from the node to the centre gives true and one from the
        /// centre to the node gives false. No such edge, or no centre node in the graph, also gives
        /// false.
        /// </summary>
        private bool IsCenterNodeTarget(YNodeBase node)
        {
            var isThere = false;
            var mainNode = this.Graph.Nodes.FirstOrDefault(x => (x.Tag as InstanceViewModel).IsCenterNode);
            if (mainNode != null)
            {
                foreach (YEdgeBase edge in this.Edges)
                {
                    // Edges missing either end are skipped.
                    if (edge.SourceNode != null && edge.TargetNode != null)
                    {
                        if ((((edge.TargetNode).ViewModel as InstanceViewModel)
                                .Model as ApplicationInstance).Key ==
                            (((mainNode).Tag as InstanceViewModel)
                                .Model as ApplicationInstance).Key &&
                            (((edge.SourceNode).ViewModel as InstanceViewModel)
                                .Model as ApplicationInstance).Key ==
                            (((node).ViewModel as InstanceViewModel)
                                .Model as ApplicationInstance).Key)
                        {
                            isThere = true;
                            break;
                        }
                        else if ((((edge.SourceNode).ViewModel as InstanceViewModel)
                                .Model as ApplicationInstance).Key ==
                            (((mainNode).Tag as InstanceViewModel)
                                .Model as ApplicationInstance).Key &&
                            (((edge.TargetNode).ViewModel as InstanceViewModel)
                                .Model as ApplicationInstance).Key ==
                            (((node).ViewModel as InstanceViewModel)
                                .Model as ApplicationInstance).Key)
                        {
                            isThere = false;
                            break;
                        }
                    }
                }
            }
            return isThere;
        }

        /// <summary>
        /// Create edge on basis of binding passed and is view of type simplified view.
        /// </summary>
        protected override YEdgeBase GetEdge(YPortBase sourcePort, YPortBase targetPort, object binding, bool forSimplifiedView)
        {
            YLinkEdge edge = new YLinkEdge(this.Canvas, sourcePort, targetPort, binding) { ForSimplifiedView = forSimplifiedView };

            return edge;
        }

        /// <summary>
        /// Method to check that source port is linked or not.
        /// </summary>
        public override bool IsSourcePortExist(object portViewModel, object binding)
        {
            // A binding that is not an EdgeViewModel never matches.
            EdgeViewModel edgeViewModel = binding as EdgeViewModel;

            if (edgeViewModel == null)
            {
                return false;
            }
            // Both sides are typed as object, so this compares references: the port view model
            // must be the edge's own SourceInterface instance.
            return edgeViewModel.SourceInterface != null && portViewModel is InterfaceViewModel && portViewModel == edgeViewModel.SourceInterface;
        }

        /// <summary>
        /// This method gives port direction.
        /// </summary>
        /// <param name="portViewModel">Object Representing view model of port.</param>
        protected override PortDirection GetPortDirection(object portViewModel)
        {
            // The result is Right only when the interface's right port exists, is visible and
            // enabled, and is a right in or out port. Everything else, left ports included, is
            // None.
            PortDirection portDirection = PortDirection.None;
            InterfaceViewModel interfaceViewModel = portViewModel as InterfaceViewModel;
            if (interfaceViewModel != null && interfaceViewModel.RightPort != null && interfaceViewModel.RightPort.Visibility && interfaceViewModel.RightPort.IsEnable)
            {
                if(interfaceViewModel.RightPort is RightOutPortViewModel || (interfaceViewModel.RightPort is RightInPortViewModel))
                {
                    portDirection = PortDirection.Right;
                }
            }

            return portDirection;
        }


        /// <summary>
        /// Records the control. Only the first call centres it and classifies it, deferred at
        /// Background priority on the application dispatcher; later calls only add to
        /// NodeListOnEditor.
        /// </summary>
        public void SetNodePosition(YNodeControlBase node)
        {
            NodeListOnEditor.Add(node);

            if (NodeListOnEditor.Count == 1)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    SetIntialNodeLocation(node);
                    PlaceNode(node);
                }), DispatcherPriority.Background);                           
            }
        }

        private void PlaceNode(YNodeControlBase node)
        {
            // Only ports with at least one incoming or outgoing edge are counted, and a node with
            // none is left unclassified.
            List<YPortBase> ports = this.Canvas.GraphItemsMapper.GetNodeBase(node.Item).GetPorts(true).Where(x => x.IncomingEdges.Count > 0 || x.OutgoingEdges.Count > 0).ToList();
            if (ports.Count == 0)
            {
                return;
            }
            // Direction None marks left-aligned ports, as set in AddPort. More linked None ports
            // than Right ports puts the node in rightNodes, and ties go to leftNodes. Example: two
            // linked left ports and one linked right port give rightNodes.
            if (ports.Count(x => x.Direction == PortDirection.None) > ports.Count(x => x.Direction == PortDirection.Right))
            {
                if (!rightNodes.Contains(node))
                {
                    rightNodes.Add(node);
                }
            }
            else
            {
                if (!leftNodes.Contains(node))
                {
                    leftNodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Moves the node's top-left corner to point, then sets the graph node's centre to that
        /// location plus half the control's rendered size. Nothing happens if the mapper has no
        /// node for the control.
        /// </summary>
        private void SetNodeLocationAtPoint(YNodeControlBase node, Point point)
        {
            var nodeBase = this.Canvas.GraphItemsMapper.GetNodeBase(node.Item);
            if (nodeBase != null)
            {
                nodeBase.SetLocation(point, true);
            }

            if (nodeBase != null)
            {
                Point centerPoint = new Point();
                centerPoint.X = nodeBase.Location.X + node.ActualWidth / 2;
                centerPoint.Y = nodeBase.Location.Y + node.ActualHeight / 2;

                ((GraphControl)Canvas).Graph.SetNodeCenter(node.Item, (PointD)centerPoint);
            }
        }

        /// <summary>
        /// Centres the control in the canvas's rendered size. Example: an 800 by 600 canvas and a
        /// 120 by 40 node give top-left (340, 280) and centre (400, 300).
        /// </summary>
        private void SetIntialNodeLocation(YNodeControlBase node)
        {
            FrameworkElement canvas = (FrameworkElement)node.Canvas;
            double height = canvas.ActualHeight;
            double width = canvas.ActualWidth;

            var nodeBase = this.Canvas.GraphItemsMapper.GetNodeBase(node.Item);
            if (nodeBase != null)
            {
                nodeBase.SetLocation(new Point((width / 2) - node.ActualWidth / 2, (height / 2) - node.ActualHeight / 2), true);
            }

            if (nodeBase != null)
            {
                Point centerPoint = new Point();
                centerPoint.X = nodeBase.Location.X + node.ActualWidth / 2;
                centerPoint.Y = nodeBase.Location.Y + node.ActualHeight / 2;

                ((GraphControl)Canvas).Graph.SetNodeCenter(node.Item, (PointD)centerPoint);
            }
        }

        protected override object GetSourcePortViewModel(object binding)
        {
            // Orients the edge from the publisher. If the link's source interface has the
            // Publisher role, SourceInterface is the source port; otherwise the two interfaces
            // swap. The cast throws if the binding is not an EdgeViewModel.
            return ((EdgeViewModel)binding).LinkModel.SourceInterface.Role != RoleType.Publisher ? ((EdgeViewModel)binding).DestinationInterface : ((EdgeViewModel)binding).SourceInterface;
        }

        protected override object GetTargetPortViewModel(object binding)
        {
            // Returns whichever interface GetSourcePortViewModel did not pick for the same
            // binding.
            return ((EdgeViewModel)binding).LinkModel.SourceInterface.Role != RoleType.Publisher ? ((EdgeViewModel)binding).SourceInterface : ((EdgeViewModel)binding).DestinationInterface;
        }

        /// <summary>
        /// This method gives the view model of any port object.
        /// </summary>
        /// <param name="portViewModel">Object which represents an instance of any port.</param>
        protected override object GetPortOwnerViewModel(object portViewModel)
        {
            // The cast throws InvalidCastException for anything but an InterfaceViewModel.
            return ((InterfaceViewModel)portViewModel).ParentInstanceViewModel;
        }

        /// <summary>
        /// Create port on basis of portviewmodel and alignment.
        /// </summary>
        protected override List<YPortBase> CreatePorts(object portViewModel, bool isReverseAlignment)
        {
            // Built in a fixed order, left port first and then right port, each through AddPort.
            List<YPortBase> ports = new List<YPortBase>();

            InterfaceViewModel interfaceViewModel = portViewModel as InterfaceViewModel;

            if (interfaceViewModel != null)
            {
                if (interfaceViewModel.LeftPort != null)
                {
                    ports.Add(AddPort(interfaceViewModel.LeftPort));
                }
                if (interfaceViewModel.RightPort != null)
                {
                    ports.Add(AddPort(interfaceViewModel.RightPort));
                }
            }

            return ports;
        }

        /// <summary>
        /// Maps a port view model to a YLinkPort. Left in and out ports get direction None and left
        /// alignment; right out and in ports get direction Right and right alignment. The port view
        /// model becomes the template and its parent interface the ViewModel. Returns null when
        /// edge creation is disallowed or the type matches no case.
        /// </summary>
        private YLinkPort AddPort(object portViewModel)
        {
            YLinkPort port = null;
            switch (portViewModel)
            {
                case LeftInPortViewModel leftInPort:
                    if (leftInPort.AllowEdgeCreation)
                        port = CreatePort(PortDirection.None, PortAlignment.Left, leftInPort, leftInPort.ParentInterfaceViewModel);
                    else port = null;
                    break;
                case LeftOutPortViewModel leftOutPort:
                    if (leftOutPort.AllowEdgeCreation)
                        port = CreatePort(PortDirection.None, PortAlignment.Left, leftOutPort, leftOutPort.ParentInterfaceViewModel);
                    else port = null;
                    break;
                case RightOutPortViewModel rightOutPort:
                    if (rightOutPort.AllowEdgeCreation)
                        port = CreatePort(PortDirection.Right, PortAlignment.Right, (DefaultPort)portViewModel, rightOutPort.ParentInterfaceViewModel);
                    else port = null;
                    break;
                case RightInPortViewModel rightInPort:
                    if (rightInPort.AllowEdgeCreation)
                        port = CreatePort(PortDirection.Right, PortAlignment.Right, (DefaultPort)portViewModel, rightInPort.ParentInterfaceViewModel);
                    else port = null;
                    break;
            }

            return port;
        }

        private YLinkPort CreatePort(PortDirection direction, PortAlignment alignment, DefaultPort portTemplate, object portViewModel)
        {
            YLinkPort port = new YLinkPort(this.Canvas) { Direction = direction, Alignment = alignment, PortTemplate = portTemplate, ViewModel = portViewModel };
            return port;
        }

        /// <summary>
        /// Method to check that target port is linked or not.
        /// </summary>
        public override bool IsTargetPortExist(object portViewModel, object binding)
        {
            // A binding that is not an EdgeViewModel never matches.
            EdgeViewModel edgeViewModel = binding as EdgeViewModel;

            if (edgeViewModel == null)
            {
                return false;
            }
            // As with the source check, this compares references against the edge's own
            // DestinationInterface.
            return edgeViewModel.DestinationInterface != null && portViewModel is InterfaceViewModel && portViewModel == edgeViewModel.DestinationInterface;
        }
    }
}
