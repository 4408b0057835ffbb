/*
 * Decides which graph ports a link drawn from a given source port may end on, and caches the
 * answer per source port. GetTargetPortCandidates and GetPortCandidates read a static cache. On a
 * miss, or when the graph's node count has changed, the CalculatePortCandidates overloads walk
 * every port of every node and filter them with IsTargetPortCompatible. They pass the remaining
 * ports to UpdateValidPortCandidates, which runs the CanCreateLink domain query and turns the
 * interfaces it returns into valid candidates. IsTargetPortValid applies the same compatibility
 * test to a single port.
 */
using System.Linq;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;
using yWorks.Graph.Styles;
using InstanceInterface = JaldeMex.ProcessExpert.Instantiation.InstanceInterface;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    public class LinkPortCandidateProvider : PortCandidateProvider
    {
        public LinkPortCandidateProvider(INode node) : base(node)
        {
        }

        protected override PortCandidateValidity IsTargetPortValid(CanvasControl canvas, CanvasFoundation.Model.YPortBase sourcePortBase, CanvasFoundation.Model.YPortBase targetPortBase)
        {
            // Incompatible ports are hidden rather than shown as invalid, so only ports that could
            // be connected appear.
            if (false == IsTargetPortCompatible(canvas, sourcePortBase, targetPortBase))
            {
                return PortCandidateValidity.INVALID_AND_HIDDEN;
            }
            return PortCandidateValidity.VALID;
        }

        public static bool IsTargetPortCompatible(CanvasControl canvas, CanvasFoundation.Model.YPortBase sourcePortBase, CanvasFoundation.Model.YPortBase targetPortBase)
        {
            var sourceViewModel = sourcePortBase?.ViewModel as InterfaceViewModel;
            var targetViewModel = targetPortBase?.ViewModel as InterfaceViewModel;
            bool isTargetPortCompatible = true;
            // Element view models are rejected outright, so only interface-to-interface links are
            // considered; a null target falls through to the final else and is rejected too.
            if (targetPortBase?.ViewModel is ElementViewModel)
            {
                isTargetPortCompatible = false;
            }
            else if (null != sourceViewModel && null != targetViewModel)
            {
                // An interface exposes a left and a right port: the right one is used when
                // visible, otherwise the left, and the same choice is made for the source.
                var targetPort = targetViewModel.RightPort.Visibility ? targetViewModel.RightPort : targetViewModel.LeftPort;
                var sourcePort = sourceViewModel.RightPort.Visibility ? sourceViewModel.RightPort : sourceViewModel.LeftPort;
                if (false == targetPort.IsEnable || false == targetPort.AllowEdgeCreation)
                {
                    isTargetPortCompatible = false;
                }
                else
                {
                    var parentFrameViewModel = sourcePort.ParentInterfaceViewModel.ParentInstanceViewModel.Frame.Content as FrameViewModel;
                    // In a frame showing an ApplicationInstance, a link is refused when neither
                    // endpoint belongs to the center node, so every link there must touch the
                    // center instance; in other frames any enabled target that allows edge
                    // creation is accepted.
                    if (parentFrameViewModel.TargetModel is Application.ApplicationInstance && IsConnectingMainNode(sourcePort, targetPort))
                    {
                       isTargetPortCompatible = false;
                    }
                    else
                    {
                        isTargetPortCompatible = true;
                    }
               }
            }
            else
            {
               isTargetPortCompatible = false;
            }

            return isTargetPortCompatible;
        }

        private static bool IsConnectingMainNode(PortViewModel sourcePort, PortViewModel targetPort)
        {
            // True only when both parent instances are non-center, e.g. a center-to-other pair
            // returns false and the link is allowed.
            return false == sourcePort.ParentInterfaceViewModel.ParentInstanceViewModel.IsCenterNode && false == targetPort.ParentInterfaceViewModel.ParentInstanceViewModel.IsCenterNode;
        }

        /// <summary>
        /// Node count recorded at the last calculation; a change in it is the only thing that
        /// clears the whole cache, so edits that keep the count reuse the earlier entries.
        /// </summary>
        private static int nodeCount = 0;
        /// <summary>
        /// Static cache shared by all provider instances, mapping a source port to its computed
        /// target candidates.
        /// </summary>
        private static Dictionary<IPort, IEnumerable<IPortCandidate>> portCandidates = new Dictionary<IPort, IEnumerable<IPortCandidate>>();

        public override IEnumerable<IPortCandidate> GetTargetPortCandidates(IInputModeContext context, IPortCandidate source)
        {
            // Requests from the input mode are always treated as new links.
            return GetPortCandidates(context, source.Port, true);
        }

        public static IEnumerable<IPortCandidate> GetPortCandidates(IInputModeContext context, IPort sourcePort, bool newLink)
        {
            IGraph graph = context.GetGraph();
            // When the node count differs, every cached entry is dropped first, then only the
            // requested source is recomputed.
            if (nodeCount != graph.Nodes.Count)
            {
                Dispose();

                CalculatePortCandidates(context, sourcePort, newLink);
            }
            else if (false == portCandidates.ContainsKey(sourcePort))
            {
                CalculatePortCandidates(context, sourcePort, newLink);
            }

            // Both branches above ensure the key exists whenever it was missing, so this lookup
            // finds an entry.
            return portCandidates[sourcePort];
        }

        private static void CalculatePortCandidates(IInputModeContext context, IPort sourcePort, bool newLink)
        {
            IGraph graph = context.GetGraph();
            // Recording the count here lets the next call on a graph with the same count take the
            // cached path.
            nodeCount = graph.Nodes.Count;
            // Flattens every node's ports into one sequence, including the ports on the source's
            // own node.
            var ports = graph.Nodes.SelectMany(node => node.Ports, (node, port) => port);
            List<IPortCandidate> targetCandidates = CalculatePortCandidates(context, sourcePort, ports, newLink);
            // Overwrites an existing entry instead of using Add, which would throw on a duplicate
            // key.
            if (portCandidates.ContainsKey(sourcePort))
            {
                portCandidates[sourcePort] = targetCandidates;
            }
            else
            {
                portCandidates.Add(sourcePort, targetCandidates);
            }
        }

        private static List<IPortCandidate> CalculatePortCandidates(IInputModeContext context, IPort sourcePort, IEnumerable<IPort> ports, bool newLink)
        {
            YBaseGraph canvas = context.CanvasControl as YBaseGraph;
            Dictionary<PortViewModel, IPort> targetPorts = new Dictionary<PortViewModel, IPort>();
            var sourcePortBase = canvas.GraphItemsMapper.GetPortBase(sourcePort);
            var sourceViewModel = sourcePortBase?.ViewModel as InterfaceViewModel;
            // Returns an empty list and fills targetPorts with the ports that passed the local
            // checks; UpdateValidPortCandidates then adds candidates to that same list.
            var candidates = CalculatePortCandidates(context, sourcePort, ports, targetPorts, newLink);
            UpdateValidPortCandidates(targetPorts, sourceViewModel, candidates, newLink);
            return candidates;
        }

        private static List<IPortCandidate> CalculatePortCandidates(IInputModeContext context, IPort sourcePort, IEnumerable<IPort> ports, Dictionary<PortViewModel, IPort> targetPorts, bool isLinkMove)
        {
            YBaseGraph canvas = context.CanvasControl as YBaseGraph;
            var sourcePortBase = canvas.GraphItemsMapper.GetPortBase(sourcePort);
            var sourceViewModel = sourcePortBase?.ViewModel as InterfaceViewModel;
            List<IPortCandidate> candidates = new List<IPortCandidate>();
            // Each graph port is mapped back to its YPortBase and kept only if
            // IsTargetPortCompatible accepts it, which also requires both view models to be
            // interfaces.
            foreach (var port in ports)
            {
                var targetPortBase = canvas.GraphItemsMapper.GetPortBase(port);
                if (IsTargetPortCompatible(canvas, sourcePortBase, targetPortBase))
                {
#pragma warning disable 184
                    if (null == (targetPortBase?.ViewModel as ElementViewModel))
                    {
                        var targetViewModel = targetPortBase?.ViewModel as InterfaceViewModel;
                        if (null != sourceViewModel && null != targetViewModel)
                        {
                            var targetPort = targetViewModel.RightPort.Visibility ? targetViewModel.RightPort : targetViewModel.LeftPort;
                            // Keys are the visible view-model ports and values the graph ports, so
                            // the domain result can be mapped back; Add throws ArgumentException
                            // if two graph ports resolve to the same view-model port.
                            targetPorts.Add(targetPort, port);
                        }
                    }
#pragma warning restore 184
                }
            }

            return candidates;
        }

        private static void UpdateValidPortCandidates(Dictionary<PortViewModel, IPort> targetPorts, InterfaceViewModel sourceViewModel, List<IPortCandidate> validPortCandidates, bool newLink)
        {
            // The same visible-side rule as IsTargetPortCompatible picks the source's view-model
            // port.
            var sourcePort = sourceViewModel.RightPort.Visibility ? sourceViewModel.RightPort : sourceViewModel.LeftPort;
            List<Application.Source.Queries.Arguments.InstanceInterfaceInformaion> targetInstanceInterfaces = new List<Application.Source.Queries.Arguments.InstanceInterfaceInformaion>();
            // One destination entry per surviving target, pairing its parent instance model with
            // its interface model.
            foreach (var port in targetPorts.Keys)
            {
                targetInstanceInterfaces.Add(new Application.Source.Queries.Arguments.InstanceInterfaceInformaion() { Instance = port.ParentInterfaceViewModel.ParentInstanceViewModel.ApplicationInstanceModel, InstanceInterface = (InstanceInterface)port.Model });

            }

            Application.Queries.CanCreateLinkArgs queryArgs = new Application.Queries.CanCreateLinkArgs
            {
                SourceInstance = sourcePort.ParentInterfaceViewModel.ParentInstanceViewModel.ApplicationInstanceModel,
                SourceInterface = (InstanceInterface)sourcePort.Model,
                Destination = targetInstanceInterfaces,
                NewLink = newLink,
            };

            // Only a successful ResultObject whose Result is a List of InstanceInterface adds
            // candidates; any other outcome leaves the list empty, so no target is offered.
            var result = sourceViewModel.Frame.DomainObjectService.ExecuteQuery(new Application.Queries.CanCreateLink { Target = queryArgs }).Result as FoundationEssentials.DataContracts.ResultObject<object>;
            if (null != result && result.IsSuccess)
            {
                var portsToChange = result.Result as List<InstanceInterface>;
                if (null != portsToChange)
                {
                    foreach (var instanceInterface in portsToChange)
                    {
                        // Each returned interface is matched by reference against the target
                        // ports' models, and each match becomes a VALID DefaultPortCandidate on
                        // its graph port; an interface listed twice yields two candidates.
                        validPortCandidates.AddRange(targetPorts.Keys.Where(port => port.Model == (object)instanceInterface).Select(item =>
                                new DefaultPortCandidate(targetPorts[item]) { Validity = PortCandidateValidity.VALID }));
                    }
                }
            }
        }

        internal static void Dispose()
        {
            // Clears only the cached candidates and leaves nodeCount unchanged.
            portCandidates.Clear();
        }
    }
}
