/*
 * Builds and maintains the yWorks graph view of a templatization work area, turning block, member
 * and binding view models into template nodes, ports and edges for the shared content-manager
 * base. The base class calls the overrides here to pick port view models from bindings, decide
 * port direction and alignment, check bindings and create nodes and edges. Deferred view models
 * never become ordinary nodes: they are routed to a DeferredPortManager, whose created ports are
 * re-announced through DeferredPortsCreated. Constituent view models are watched for IsExcluded
 * changes so their nodes can be removed or re-added, and Dispose must run to undo those
 * subscriptions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Model;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    /// <summary>
    /// Specialises ContentManagerBase for template graphs; internal callers in the work area use
    /// the explode, implode and reverse methods, which report the affected graph items through the
    /// internal events.
    /// </summary>
    public class YTemplateContentManager : ContentManagerBase
    {
        /// <summary>
        /// Created in the constructor and set to null in Dispose, so it must not be used after
        /// disposal.
        /// </summary>
        public DeferredPortManager DeferredPortManager { get; private set; }
        public event GraphItemsCreated DeferredPortsCreated;

        internal event GraphPortExplode PortExploded;
        internal event GraphPortImplode PortImploded;
        internal event GraphPortAlignmentChange PortAlignmentChanged;

        /// <summary>
        /// Every constituent whose PropertyChanged this manager has hooked, including excluded ones
        /// that have no node, so Dispose can unhook them all.
        /// </summary>
        private readonly List<GraphConstituentViewModel> subscribedConstituents = new List<GraphConstituentViewModel>();

        public YTemplateContentManager(YGraphTemplatizationControl graph)
            : base(graph)
        {
            DeferredPortManager = new DeferredPortManager(graph);
            DeferredPortManager.DeferredPortCreated += OnDeferredPortCreated;
        }

        /// <summary>
        /// Forwards a deferred port to DeferredPortsCreated as a one-item list, but only once its
        /// graph port exists; a port with a null Port raises nothing.
        /// </summary>
        private void OnDeferredPortCreated(DeferredPortManager sender, YPortBase port)
        {
            if (port.Port != null)
            {
                if (DeferredPortsCreated != null)
                {
                    DeferredPortsCreated(this, new List<IModelItem> { port.Port });
                }
            }
        }

        #region Port binding members

        /// <summary>
        /// Reports true only for an exposed port whose target is an exposed nested view model;
        /// every other pairing, including the reverse, is false.
        /// </summary>
        protected override bool IsSourcePortOnInputPin(object sourcePortViewModel, object targetPortViewModel)
        {
            if (sourcePortViewModel is GraphExposedPortViewModel && targetPortViewModel is GraphExposedNestedViewModel)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null for a deferred source so it is not treated as a node port; any other source
        /// view model is returned as is.
        /// </summary>
        protected override object GetSourcePortViewModel(object binding)
        {
            object portViewModel = null;
            IPortContainer sourceViewModel = (binding as IGraphBinding).SourceViewModel;

            if (!(sourceViewModel is IDeferredViewModel))
            {
                portViewModel = sourceViewModel;
            }

            return portViewModel;
        }

        /// <summary>
        /// Mirrors GetSourcePortViewModel for the destination side of the binding.
        /// </summary>
        protected override object GetTargetPortViewModel(object binding)
        {
            object portViewModel = null;
            IPortContainer targetViewModel = (binding as IGraphBinding).DestinationViewModel;

            if (!(targetViewModel is IDeferredViewModel))
            {
                portViewModel = targetViewModel;
            }

            return portViewModel;
        }

        /// <summary>
        /// Picks ports by direction: Input gives one port, Output gives one, InOut gives up to two,
        /// and any other direction or a view model without a direction falls back to a single InOut
        /// port.
        /// </summary>
        protected override List<YPortBase> CreatePorts(object portViewModel, bool isReverseAlignment)
        {
            List<YPortBase> ports = new List<YPortBase>();

            if (portViewModel is IDirectionableViewModel)
            {
                IDirectionableViewModel directionViewModel = portViewModel as IDirectionableViewModel;

                if (directionViewModel.Direction == DirectionType.Input)
                {
                    ports = GenerateInputPorts(portViewModel, isReverseAlignment);
                }
                else if (directionViewModel.Direction == DirectionType.Output)
                {
                    ports = GenerateOutputPorts(portViewModel, isReverseAlignment);
                }
                else if (directionViewModel.Direction == DirectionType.InOut)
                {
                    ports = GenerateInOutPorts(portViewModel, isReverseAlignment);
                }
                else
                {
                    ports = GenerateInvalidPorts(portViewModel);
                }
            }
            else if (portViewModel is GraphExtendedPortViewModel)
            {
                ports = GenerateExtendedPorts(portViewModel);
            }
            else
            {
                ports = GenerateInvalidPorts(portViewModel);
            }

            return ports;
        }

        /// <summary>
        /// Extended ports ignore reverse alignment: a binding from the left yields an output on the
        /// right edge, otherwise an input on the left edge.
        /// </summary>
        private List<YPortBase> GenerateExtendedPorts(object portViewModel)
        {
            List<YPortBase> ports = new List<YPortBase>();

            if ((portViewModel as GraphExtendedPortViewModel).BindingFromLeft)
            {
                YTemplatePort portBlock = new YTemplatePort(Canvas)
                {
                    ViewModel = portViewModel,
                    Direction = PortDirection.Output,
                    Alignment = PortAlignment.Right
                };
                ports = new List<YPortBase> { portBlock };
            }
            else
            {
                YTemplatePort portBlock = new YTemplatePort(Canvas)
                {
                    ViewModel = portViewModel,
                    Direction = PortDirection.Input,
                    Alignment = PortAlignment.Left
                };
                ports = new List<YPortBase> { portBlock };
            }

            return ports;
        }

        /// <summary>
        /// A member that is not an IGraphicalMember gets one InOut port with no alignment set;
        /// otherwise one port per non-null side, so a member with neither side gets an empty list.
        /// </summary>
        private List<YPortBase> GenerateInOutPorts(object portViewModel, bool isReverseAlignment)
        {
            List<YPortBase> ports = new List<YPortBase>();

            IGraphicalMember graphicalMember = portViewModel as IDirectionableViewModel as IGraphicalMember;

            if (graphicalMember == null)
            {
                ports = new List<YPortBase> { new YTemplatePort(Canvas) { ViewModel = portViewModel, Direction = PortDirection.InOut } };
            }
            else
            {
                List<YPortBase> list = new List<YPortBase>();

                if (graphicalMember.LeftPort != null)
                {
                    // The left side is the input; with reverse alignment it moves to the right,
                    // for example on a transform running from B to A.
                    PortAlignment alignment = isReverseAlignment ? PortAlignment.Right : PortAlignment.Left;
                    list.Add(new YTemplatePort(Canvas) { ViewModel = portViewModel, Direction = PortDirection.Input, Alignment = alignment });
                }

                if (graphicalMember.RightPort != null)
                {
                    // The right side is the output; reverse alignment moves it to the left,
                    // keeping it opposite the input.
                    PortAlignment alignment = isReverseAlignment ? PortAlignment.Left : PortAlignment.Right;
                    list.Add(new YTemplatePort(Canvas) { ViewModel = portViewModel, Direction = PortDirection.Output, Alignment = alignment });
                }

                ports = list;
            }

            return ports;
        }

        /// <summary>
        /// Inputs sit on the left unless the owner is reversed, in which case they sit on the
        /// right.
        /// </summary>
        private List<YPortBase> GenerateInputPorts(object portViewModel, bool isReverseAlignment)
        {
            PortAlignment alignment = isReverseAlignment ? PortAlignment.Right : PortAlignment.Left;
            YTemplatePort portBlock = new YTemplatePort(Canvas)
            {
                ViewModel = portViewModel,
                Direction = PortDirection.Input,
                Alignment = alignment
            };

            return new List<YPortBase> { portBlock };
        }

        /// <summary>
        /// Outputs sit on the right unless reversed; they are always on the opposite side from
        /// inputs.
        /// </summary>
        private List<YPortBase> GenerateOutputPorts(object portViewModel, bool isReverseAlignment)
        {
            PortAlignment alignment = isReverseAlignment ? PortAlignment.Left : PortAlignment.Right;
            YTemplatePort portBlock = new YTemplatePort(Canvas)
            {
                ViewModel = portViewModel,
                Direction = PortDirection.Output,
                Alignment = alignment
            };

            return new List<YPortBase> { portBlock };
        }
        /// <summary>
        /// Fallback for unknown directions: one InOut port with no alignment set.
        /// </summary>
        private List<YPortBase> GenerateInvalidPorts(object portViewModel)
        {
           return new List<YPortBase> { new YTemplatePort(Canvas) { ViewModel = portViewModel, Direction = PortDirection.InOut } };
        }

        #endregion

        #region Port alignment members

        /// <summary>
        /// The owner is checked first, so for a transform owner its FromBtoA flag decides
        /// regardless of the port type.
        /// </summary>
        protected override bool IsReverseAlignment(object portOwnerViewModel, object portViewModel)
        {
            bool isReverseAlignment = false;

            if (portOwnerViewModel is GraphTransformViewModel)
            {
                GraphTransformViewModel mirrorViewModel = portOwnerViewModel as GraphTransformViewModel;
                isReverseAlignment = mirrorViewModel != null && mirrorViewModel.FromBtoA;
            }
            else if (portViewModel is GraphExposedPortViewModel)
            {
                GraphExposedPortViewModel exposedPort = portViewModel as GraphExposedPortViewModel;
                // An exposed input bound toward an ED block, or an exposed output bound toward a
                // block, is reversed; for example an Input with ToBlock stays unreversed.
                isReverseAlignment = (exposedPort.Direction == DirectionType.Input && exposedPort.LeftRight == RuleType.ToEDBlock)
                                     || (exposedPort.Direction == DirectionType.Output && exposedPort.LeftRight == RuleType.ToBlock);
            }
            else
            {
                isReverseAlignment = false;
            }

            return isReverseAlignment;
        }

        #endregion

        #region UX handling

        /// <summary>
        /// Finds the node by reference equality of its view model; an unknown block is ignored.
        /// </summary>
        internal void ShowHideUncheckedUnbound(object graphBlock)
        {
            YNodeBase nodeBlock = NodeCollection.Nodes.Find(node => node.ViewModel == graphBlock);

            if (nodeBlock != null)
            {
                nodeBlock.ResetAffectedPorts(false);
            }
        }
        #endregion

        #region Binding members

        /// <summary>
        /// Reference comparison, so a port matches only when it is the very object the binding
        /// names as source.
        /// </summary>
        public override bool IsSourcePortExist(object portViewModel, object binding)
        {
            return portViewModel == ((IGraphBinding)binding).SourceViewModel;
        }

        public override bool IsTargetPortExist(object portViewModel, object binding)
        {
            return portViewModel == ((IGraphBinding)binding).DestinationViewModel;
        }

        /// <summary>
        /// Maps a port view model to the view model that owns it: a member's owning block, a link
        /// element itself taken as GraphObject (null if it is not one), or a block itself; null and
        /// any other type give null.
        /// </summary>
        protected override object GetPortOwnerViewModel(object portViewModel)
        {
            object portOwnerViewModel = null;

            if (portViewModel == null)
            {
                portOwnerViewModel = null;
            }
            else if (portViewModel is GraphMemberViewModel)
            {
                portOwnerViewModel = (portViewModel as GraphMemberViewModel).GraphBlock;
            }
            else if (portViewModel is GraphLinkElementViewModel)
            {
                // The as-cast yields null if the link element is not a GraphObject, so no owner is
                // reported for it.
                portOwnerViewModel = portViewModel as GraphObject;
            }
            else if (portViewModel is GraphBlockViewModel)
            {
                portOwnerViewModel = portViewModel;
            }
            else
            {
                portOwnerViewModel = null;
            }

            return portOwnerViewModel;
        }

        /// <summary>
        /// Ports on the same owner may only be joined output to input; for example a block's output
        /// to its own input is valid, but input to output on that block is not. Ports on different
        /// owners, or where both owners resolve to null, fall under the equality check as written.
        /// </summary>
        protected override bool IsBindingValid(YPortBase sourcePort, YPortBase targetPort)
        {
            bool isValid = true;

            object oSource = GetPortOwnerViewModel(sourcePort.ViewModel);
            object oTarget = GetPortOwnerViewModel(targetPort.ViewModel);

            if (oSource == oTarget)
            {
                isValid = sourcePort.Direction == PortDirection.Output && targetPort.Direction == PortDirection.Input;
            }
            else
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// A binding whose source is deferred has no ordinary source node, so only non-deferred
        /// sources count as two-node bindings.
        /// </summary>
        protected override bool IsBindingForTwoNodes(object binding)
        {
            return !(((IGraphBinding)binding).SourceViewModel is IDeferredViewModel);
        }

        /// <summary>
        /// The first binding that names a destination for a deferred source fixes its Target and
        /// creates the deferred node; later bindings leave an already set Target alone, so the node
        /// is created once this way.
        /// </summary>
        protected override void OnPortBindingIdentified(object binding)
        {
            IGraphBinding graphBinding = binding as IGraphBinding;
            IPortContainer sourceViewModel = graphBinding.SourceViewModel;

            if (sourceViewModel is IDeferredViewModel)
            {
                IDeferredViewModel deferredViewModel = sourceViewModel as IDeferredViewModel;
                // Uses the binding's Destination object, not DestinationViewModel, as the deferred
                // target.
                object targetViewModel = graphBinding.Destination;

                if (deferredViewModel.Target == null && targetViewModel != null)
                {
                    deferredViewModel.Target = targetViewModel;
                    DeferredPortManager.CreateDeferredNode(deferredViewModel, Ports);
                }
            }
        }

        /// <summary>
        /// Deferred view models live in the DeferredPortManager rather than the node collection, so
        /// they are removed there together with the current ports.
        /// </summary>
        protected override void RemoveNode(object nodeObject)
        {
            if (nodeObject is IDeferredViewModel)
            {
                DeferredPortManager.RemoveDeferredNode(nodeObject, Ports);
            }
            else
            {
                base.RemoveNode(nodeObject);
            }
        }

        /// <summary>
        /// Deferred objects go to the DeferredPortManager; constituents are subscribed and tracked
        /// even when excluded, so clearing IsExcluded later can add their node; all other objects
        /// are added straight away.
        /// </summary>
        protected override void AddNodeInstance(object nodeObject)
        {
            if (nodeObject is IDeferredViewModel)
            {
                DeferredPortManager.CreateDeferredNode(nodeObject, Ports);
            }
            else
            {
                GraphConstituentViewModel constituent = nodeObject as GraphConstituentViewModel;

                if (constituent == null)
                {
                    AddNode(nodeObject, false);
                }
                else
                {
                    constituent.PropertyChanged += OnViewModelPropertyChanged;
                    subscribedConstituents.Add(constituent);

                    if (!constituent.IsExcluded)
                    {
                        AddNode(nodeObject, false);
                    }
                }
            }
        }

        /// <summary>
        /// Every node gets this manager as its Owner so it can reach back into the graph content.
        /// </summary>
        public override YNodeBase CreateNode(object nodeObject)
        {
            return new YTemplateNode(Canvas) { Owner = this, ViewModel = nodeObject };
        }

        /// <summary>
        /// Reacts only to IsExcluded; IsSelected and empty or missing property names are ignored.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            bool isPropertyNameValid = e != null && !string.IsNullOrEmpty(e.PropertyName);
            bool isSelected = isPropertyNameValid && e.PropertyName.Equals("IsSelected");
            bool isExcluded = isPropertyNameValid && !isSelected && e.PropertyName.Equals("IsExcluded");

            if (isExcluded)
            {
                // A null or non-true value is treated as not excluded, so the node is added back.
                object value = isExcluded && sender != null ? sender.GetValue("IsExcluded") : null;

                if (value != null && (bool)value)
                {
                    // Goes through the RemoveNode override, so a deferred sender is removed
                    // through the DeferredPortManager.
                    RemoveNode(sender);
                }
                else
                {
                    AddNode(sender, true);
                }
            }
        }

        /// <summary>
        /// Edges carry the binding as IGraphBinding, which is null if the binding is of another
        /// type.
        /// </summary>
        protected override YEdgeBase GetEdge(YPortBase sourcePort, YPortBase targetPort, object binding, bool forSimplifiedView)
        {
            return new YTemplateEdge(Canvas, sourcePort, targetPort, binding as IGraphBinding) { ForSimplifiedView = forSimplifiedView };
        }

        #endregion

        #region IO Port related methods

        /// <summary>
        /// Replaces each port of the given member on the node with separate in/out ports, clearing
        /// its mapped-edge flag first, then reports that port's edges through PortExploded.
        /// </summary>
        internal void ExplodePort(object graphBlock, object portViewModel)
        {
            YNodeBase nodeBlock = NodeCollection.Nodes.Find(node => node.ViewModel == graphBlock);

            if (nodeBlock != null)
            {
                // Affected ports are reset on the node before any port is rebuilt.
                nodeBlock.ResetAffectedPorts(false);

                List<YPortBase> ports = nodeBlock.GetPorts(true).FindAll(port => port.ViewModel == portViewModel);

                if (ports != null)
                {
                    ports.ForEach(explodedPort =>
                    {
                        YTemplatePort port = explodedPort as YTemplatePort;
                        // Assumes every matching port is a YTemplatePort; another port type would
                        // make this cast null.
                        port.PortTemplate.HasMappedEdges = false;
                        port.RemoveGraphPort();
                        port.CreateInOutPorts();

                        if (PortExploded != null)
                        {
                            PortExploded(this, GetEdges(port));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Reverses ExplodePort: the in/out ports of each matching port are removed and the single
        /// rendered port is created again, then its edges are reported through PortImploded.
        /// </summary>
        internal void ImplodePort(object graphBlock, object portViewModel)
        {
            YNodeBase nodeBlock = NodeCollection.Nodes.Find(node => node.ViewModel == graphBlock);

            if (nodeBlock != null)
            {
                nodeBlock.ResetAffectedPorts(false);

                List<YPortBase> ports = nodeBlock.GetPorts(true).FindAll(port => port.ViewModel == portViewModel);

                if (ports != null)
                {
                    ports.ForEach(implodedPort =>
                    {
                        YTemplatePort port = implodedPort as YTemplatePort;
                        port.RemoveInOutPorts();
                        port.CreateRenderedPort();

                        if (PortImploded != null)
                        {
                            PortImploded(this, GetEdges(port));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Flips every port on the node: Left becomes Right and any other alignment becomes Left,
        /// each port is repositioned, and one PortAlignmentChanged carries the node.
        /// </summary>
        internal void ReversePortAlignment(object graphBlock)
        {
            YNodeBase nodeBlock = NodeCollection.Nodes.Find(node => node.ViewModel == graphBlock);

            if (nodeBlock != null)
            {
                nodeBlock.GetPorts(true).ForEach(port =>
                {
                    port.Alignment = port.Alignment == PortAlignment.Left ? PortAlignment.Right : PortAlignment.Left;
                    port.RepositionPort();
                });

                if (PortAlignmentChanged != null)
                {
                    PortAlignmentChanged(this, new List<IModelItem> { nodeBlock.Node });
                }
            }
        }

        /// <summary>
        /// Same flip as the whole-node overload but only for ports of the given member; the event
        /// still reports the whole node, even when no port matched.
        /// </summary>
        internal void ReversePortAlignment(object graphBlock, object portViewModel)
        {
            YNodeBase nodeBlock = NodeCollection.Nodes.Find(node => node.ViewModel == graphBlock);

            if (nodeBlock != null)
            {
                nodeBlock.GetPorts(true).FindAll(p => p.ViewModel == portViewModel).ForEach(port =>
                {
                    port.Alignment = port.Alignment == PortAlignment.Left ? PortAlignment.Right : PortAlignment.Left;
                    port.RepositionPort();
                });

                if (PortAlignmentChanged != null)
                {
                    PortAlignmentChanged(this, new List<IModelItem> { nodeBlock.Node });
                }
            }
        }

        /// <summary>
        /// Output becomes Input and any other direction, including InOut, becomes Output; ports are
        /// repositioned, and no event is raised here.
        /// </summary>
        internal void ReversePortDirection(object graphBlock)
        {
            YNodeBase nodeBlock = NodeCollection.Nodes.Find(node => node.ViewModel == graphBlock);

            if (nodeBlock != null)
            {
                nodeBlock.GetPorts(true).ForEach(port =>
                {
                    if (port != null)
                    {
                        port.Direction = port.Direction == PortDirection.Output ? PortDirection.Input : PortDirection.Output;
                        port.RepositionPort();
                    }
                });
            }
        }

        internal void ReversePortDirection(object graphBlock, object portViewModel)
        {
            YNodeBase nodeBlock = NodeCollection.Nodes.Find(node => node.ViewModel == graphBlock);

            if (nodeBlock != null)
            {
                // One view model can own several ports, for example the left and right ports of an
                // InOut member, so every match is reversed.
                nodeBlock.GetPorts(true).FindAll(p => p.ViewModel == portViewModel).ForEach(portView =>
                {
                    portView.Direction = portView.Direction == PortDirection.Output ? PortDirection.Input : PortDirection.Output;
                    portView.RepositionPort();
                });
            }
        }

        /// <summary>
        /// Collects the graph edges attached to the port, incoming first and then outgoing,
        /// skipping entries whose Edge is null.
        /// </summary>
        private List<IModelItem> GetEdges(YTemplatePort port)
        {
            var list = new List<IModelItem>();

            var incEdges = port.IncomingEdges.FindAll(ie => ie.Edge != null).Select(ie => ie.Edge);
            list.AddRange(incEdges);

            var outoEdges = port.OutgoingEdges.FindAll(ie => ie.Edge != null).Select(ie => ie.Edge);
            list.AddRange(outoEdges);

            return list;
        }
        #endregion

        /// <summary>
        /// Unhooks the deferred-port handler before disposing the manager and clearing the
        /// property, so no further deferred events reach this instance.
        /// </summary>
        public override void Dispose()
        {
            DeferredPortManager.DeferredPortCreated -= OnDeferredPortCreated;
            DeferredPortManager.Dispose();
            DeferredPortManager = null;

            // Removes the handler from every node whose view model is a GraphObject; removing a
            // handler that was never added is a no-op for .NET events.
            NodeCollection.Nodes.ForEach(node =>
            {
                if (node.ViewModel is GraphObject)
                {
                    (node.ViewModel as GraphObject).PropertyChanged -= OnViewModelPropertyChanged;
                }
            });

            // Excluded constituents have no node, so the tracked list is needed to unhook them
            // too; it is cleared before the base disposes the graph content.
            subscribedConstituents.ForEach(constituent => constituent.PropertyChanged -= OnViewModelPropertyChanged);
            subscribedConstituents.Clear();

            base.Dispose();
        }
    }
}
