/*
 * Builds and maintains a tree of graph ports for a template canvas node, deciding from the
 * attached view model whether a port draws itself and which child ports it gets on each side.
 * CreateInOutPorts walks the complex view model's collection. For each item, CreatePort either
 * reuses a port already bound for that owner and item or builds a new one, then recurses into that
 * child's own input or output creation, so the port tree follows the view model tree. Children
 * live in InputChildPorts and OutputChildPorts, and the removal methods tear them down recursively
 * before clearing the lists. The remaining overrides set edge-mapping flags, offsets, the cached
 * location and deferred view models used while rendering.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using yWorks.Controls;
using Point = yWorks.Geometry.PointD;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Model
{
    public class YTemplatePort : YPortBase
    {
        /// <summary>
        /// Each of these three accessors recasts ViewModel on every read and yields null when the
        /// cast fails, which is why callers null-check them.
        /// </summary>
        GraphComplexViewModel ComplexViewModel
        {
            get { return ViewModel as GraphComplexViewModel; }
        }

        GraphMemberViewModel MemberViewModel
        {
            get { return ViewModel as GraphMemberViewModel; }
        }

        GraphElementViewModel ElementViewModel
        {
            get { return ViewModel as GraphElementViewModel; }
        }

        public override bool IsComplex
        {
            get
            {
                // A complex view model counts as complex only when it has at least one item; with
                // a missing or empty collection the port behaves as a simple one.
                return (ComplexViewModel != null) &&
                       (ComplexViewModel.CollectionAdapter != null) &&
                       (ComplexViewModel.CollectionAdapter.Collection != null) &&
                       (ComplexViewModel.CollectionAdapter.Collection.Count > 0);
            }
        }

        public override string Identifier
        {
            get
            {
                // A member view model takes priority over an element view model, and if neither
                // cast succeeds the identifier is empty rather than null.
                var identifier = string.Empty;
                if (MemberViewModel != null)
                {
                    identifier = MemberViewModel.Identifier;
                }
                else if (ElementViewModel != null)
                {
                    identifier = ElementViewModel.Identifier;
                }

                return identifier;
            }
        }

        public override bool IsExpanded
        {
            get
            {
                // Compartment view models count as expanded whatever their IsVmExpanded flag says.
                return (ComplexViewModel != null) &&
                           ((ComplexViewModel is GraphCompartmentViewModel) ||
                            (ComplexViewModel.IsVmExpanded));
            }
        }

        /// <summary>
        /// Visual port's location that is cached(needed upon expand and collapse of Complex control)
        /// </summary>
        Point? VisualPortLocation { get; set; }

        public YTemplatePort(YBaseGraph graph)
            : base(graph)
        {
        }

        /// <summary>
        /// Input side is built before output side, and each side decides separately whether to call
        /// CreateRenderedPort for this port.
        /// </summary>
        internal void CreateInOutPorts()
        {
            CreateInputPorts();
            CreateOutputPorts();
        }

        /// <summary>
        /// Created for purpose, remove port on metric on Property Viewmodel exposing or removal
        /// </summary>
        internal void RemoveInOutPorts()
        {
            // Both child subtrees are removed before this port's own graph port.
            RemoveInputPorts();
            RemoveOutputPorts();
            RemoveGraphPort();
        }

        void RemoveInputPorts()
        {
            // Each child removes its graph port and then recurses into its own input children, so
            // the whole input subtree goes depth first; the cast requires every child to be a
            // YTemplatePort, as CreatePort produces.
            InputChildPorts.ForEach(inputChildPort =>
            {
                inputChildPort.RemoveGraphPort();
                ((YTemplatePort)inputChildPort).RemoveInputPorts();
            });

            // Clearing only after ForEach finishes avoids changing the list during its own
            // iteration.
            InputChildPorts.Clear();
        }

        void RemoveOutputPorts()
        {
            OutputChildPorts.ForEach(outputChildPort =>
            {
                outputChildPort.RemoveGraphPort();
                ((YTemplatePort)outputChildPort).RemoveOutputPorts();
            });

            OutputChildPorts.Clear();
        }

        internal void CreateInputPorts()
        {
            // Without a complex view model the port is simple, so it is only rendered and gets no
            // children.
            if (ComplexViewModel == null)
            {
                CreateRenderedPort();
                return;
            }

            // A complex view model with no items also renders only itself.
            if (ComplexViewModel.CollectionAdapter.Collection.Count == 0)
            {
                CreateRenderedPort();
                return;
            }

            // A collapsed complex port is always rendered, while an expanded one is rendered only
            // in the cases HandleExposedPortCreation allows.
            if (ComplexViewModel.IsVmExpanded)
            {
                HandleExposedPortCreation();
            }
            else
            {
                CreateRenderedPort();
            }

            // Children are built in both expanded and collapsed states, so the tree exists either
            // way.
            foreach (var portViewModel in ComplexViewModel.CollectionAdapter.Collection)
            {
                CreateInputChildPorts(portViewModel);
            }
        }

        /// <summary>
        /// Of expanded complex view models, only exposed elementary ones, and exposed nested ones
        /// whose left port interface is not exploded, get this port rendered; any other expanded
        /// type renders nothing here.
        /// </summary>
        void HandleExposedPortCreation()
        {
            if (ComplexViewModel is GraphExposedElementaryViewModel)
            {
                CreateRenderedPort();
                return;
            }

            if (ComplexViewModel is GraphExposedNestedViewModel)
            {
                var isExploded = (((ComplexViewModel as GraphExposedNestedViewModel).LeftPort as PortInterface)
                    .IsExploded);

                if (!isExploded)
                {
                    CreateRenderedPort();
                }
            }
        }

        /// <summary>
        /// Creation of input child port
        /// </summary>
        void CreateInputChildPorts(object portViewModel)
        {
            //Element portViewModel could be of GraphCompartmentViewModel it self....
            var directionableViewModel = portViewModel as IDirectionableViewModel;
            // Every branch that builds a port reads graphMemberViewModel, so items reaching those
            // branches must be GraphMemberViewModel.
            var graphMemberViewModel = portViewModel as GraphMemberViewModel;

            // Items without a direction are treated as nested containers: the child port is built
            // recursively but kept only if it ended up with input children of its own.
            if (directionableViewModel == null)
            {
                var portBase = CreatePort(PortDirection.Input, PortAlignment.Left,
                    graphMemberViewModel.LeftPort, portViewModel);

                if (portBase.InputChildPorts.Count > 0)
                {
                    InputChildPorts.Add(portBase);
                }
                return;
            }

            var graphExposedPortViewModelV = portViewModel as GraphExposedPortViewModel;

            // Plain input items get a left input port, except exposed ports whose LeftRight is
            // INPUT; CreateOutputChildPorts places those on the right instead.
            if (directionableViewModel.Direction == DirectionType.INPUT)
            {
                var graphExposedPortViewModel = portViewModel as GraphExposedPortViewModel;

                if ((graphExposedPortViewModel == null) ||
                    (graphExposedPortViewModel.LeftRight != RuleType.INPUT))
                {
                    InputChildPorts.Add(CreatePort(PortDirection.Input, PortAlignment.Left,
                        graphMemberViewModel.LeftPort, portViewModel));
                }

                return;
            }

            // Input-output items get a port on both sides, and this left one is an input.
            if (directionableViewModel.Direction == DirectionType.INPUT_OUTPUT)
            {
                InputChildPorts.Add(CreatePort(PortDirection.Input, PortAlignment.Left,
                    graphMemberViewModel.LeftPort, portViewModel));
                return;
            }

            // An exposed output item with LeftRight OUTPUT is mirrored into an output-direction
            // port on the left, and CreateOutputChildPorts skips it on the right; any other
            // combination adds nothing.
            if ((directionableViewModel.Direction == DirectionType.OUTPUT) &&
                (graphExposedPortViewModelV != null) &&
                (graphExposedPortViewModelV.LeftRight == RuleType.OUTPUT))
            {
                InputChildPorts.Add(CreatePort(PortDirection.Output, PortAlignment.Left,
                    graphMemberViewModel.LeftPort, portViewModel));
                return;
            }
        }

        /// <summary>
        /// Same gating as CreateInputPorts, except that an expanded exposed nested port is rendered
        /// without checking whether its interface is exploded.
        /// </summary>
        internal void CreateOutputPorts()
        {
            if (ComplexViewModel == null)
            {
                CreateRenderedPort();
                return;
            }

            if (ComplexViewModel.CollectionAdapter.Collection.Count == 0)
            {
                CreateRenderedPort();
                return;
            }

            if (ComplexViewModel.IsVmExpanded)
            {
                if (ComplexViewModel is GraphExposedElementaryViewModel)
                {
                    CreateRenderedPort();
                }
                else if (ComplexViewModel is GraphExposedNestedViewModel)
                {
                    CreateRenderedPort();
                }
            }
            else
            {
                CreateRenderedPort();
            }

            foreach (var portViewModel in ComplexViewModel.CollectionAdapter.Collection)
            {
                CreateOutputChildPorts(portViewModel);
            }
        }

        /// <summary>
        /// Mirror of CreateInputChildPorts for the right side: it uses RightPort templates and
        /// keeps a directionless child only if that child has output children.
        /// </summary>
        void CreateOutputChildPorts(object portViewModel)
        {
            var directionableViewModel = portViewModel as IDirectionableViewModel;
            var graphMemberViewModel = portViewModel as GraphMemberViewModel;

            if (directionableViewModel == null)
            {
                var portBase = CreatePort(PortDirection.Output, PortAlignment.Right,
                    graphMemberViewModel.RightPort, portViewModel);

                if (portBase.OutputChildPorts.Count > 0)
                {
                    OutputChildPorts.Add(portBase);
                }

                return;
            }

            if (directionableViewModel.Direction == DirectionType.OUTPUT)
            {
                var graphExposedPortViewModel = portViewModel as GraphExposedPortViewModel;

                if ((graphExposedPortViewModel == null) ||
                    (graphExposedPortViewModel.LeftRight != RuleType.OUTPUT))
                {
                    OutputChildPorts.Add(CreatePort(PortDirection.Output, PortAlignment.Right,
                        graphMemberViewModel.RightPort, portViewModel));
                }

                return;
            }

            if (directionableViewModel.Direction == DirectionType.INPUT_OUTPUT)
            {
                OutputChildPorts.Add(CreatePort(PortDirection.Output, PortAlignment.Right,
                    graphMemberViewModel.RightPort, portViewModel));
                return;
            }

            // Exposed input items with LeftRight INPUT land here as input-direction ports on the
            // right, matching the case skipped on the left.
            if (directionableViewModel.Direction == DirectionType.INPUT)
            {
                var inputViewModel = portViewModel as GraphExposedPortViewModel;

                if ((inputViewModel != null) &&
                    (inputViewModel.LeftRight == RuleType.INPUT))
                {
                    OutputChildPorts.Add(CreatePort(PortDirection.Input, PortAlignment.Right,
                        graphMemberViewModel.RightPort, portViewModel));
                }

                return;
            }
        }

        /// <summary>
        /// Only elementary view models are re-derived; other types keep their current direction,
        /// alignment and template, and RepositionPort runs only after a reset.
        /// </summary>
        public override void ResetPortDirection()
        {
            if (ViewModel is GraphElementaryViewModel)
            {
                var elementaryVm = ViewModel as IGraphicalMember;

                //Reset only in Elementary case for now as all port cases are tested only for elementary function,
                //complex, compartment ports are created by default in Complex Render.
                var direction = (ViewModel as IDirectionableViewModel).Direction;
                if (direction == DirectionType.INPUT)
                {
                    ResetElementaryInputPort(elementaryVm);
                }
                else if (direction == DirectionType.OUTPUT)
                {
                    ResetElementaryOutputPort(elementaryVm);
                }
                else if (direction == DirectionType.INPUT_OUTPUT)
                {
                    ResetElementaryInOutPort(elementaryVm);
                }

                RepositionPort();
            }
        }

        /// <summary>
        /// An input port prefers the left template, and when only a right template exists it stays
        /// an input but moves to the right; with neither template nothing changes.
        /// </summary>
        void ResetElementaryInputPort(IGraphicalMember elementaryVm)
        {
            if ((elementaryVm.LeftPort == null) &&
                (elementaryVm.RightPort != null))
            {
                Direction = PortDirection.Input;
                Alignment = PortAlignment.Right;
                PortTemplate = elementaryVm.RightPort;

                return;
            }

            if (elementaryVm.LeftPort != null)
            {
                Direction = PortDirection.Input;
                Alignment = PortAlignment.Left;
                PortTemplate = elementaryVm.LeftPort;
            }
        }

        /// <summary>
        /// An output port prefers the right template and falls back to the left one while staying
        /// an output; with neither template nothing changes.
        /// </summary>
        void ResetElementaryOutputPort(IGraphicalMember elementaryVm)
        {
            if ((elementaryVm.RightPort == null) &&
                (elementaryVm.LeftPort != null))
            {
                Direction = PortDirection.Output;
                Alignment = PortAlignment.Left;
                PortTemplate = elementaryVm.LeftPort;

                return;
            }

            if (elementaryVm.RightPort != null)
            {
                Direction = PortDirection.Output;
                Alignment = PortAlignment.Right;
                PortTemplate = elementaryVm.RightPort;
            }
        }

        /// <summary>
        /// Both blocks can run, so when both templates exist the right-side output settings
        /// overwrite the left-side input ones and the port ends as a right output; with only a left
        /// template it stays a left input.
        /// </summary>
        void ResetElementaryInOutPort(IGraphicalMember elementaryVm)
        {
            if (elementaryVm.LeftPort != null)
            {
                Direction = PortDirection.Input;
                Alignment = PortAlignment.Left;
                PortTemplate = elementaryVm.LeftPort;
            }

            if (elementaryVm.RightPort != null)
            {
                Direction = PortDirection.Output;
                Alignment = PortAlignment.Right;
                PortTemplate = elementaryVm.RightPort;
            }
        }

        /// <summary>
        /// For a complex port, an added edge marks the template as having mapped edges, unless the
        /// port is an unexploded nested interface, where the flag is cleared instead.
        /// </summary>
        public override void EdgeAdded()
        {
            if (IsComplex && ComplexViewModel.CollectionAdapter.Collection.Count > 0)
            {
                if (IsComplexInterfacePort())
                {
                    PortTemplate.HasMappedEdges = false;
                }
                else
                {
                    PortTemplate.HasMappedEdges = true;
                }
            }
        }

        /// <summary>
        /// The flag is cleared when the port is expanded, or when every remaining edge on that side
        /// is an EDGE binding with no edge object; TrueForAll returns true for an empty list, so
        /// deleting the last edge clears it.
        /// </summary>
        public override void EdgeDeleted()
        {
            if (IsComplex && (Direction == PortDirection.Input))
            {
                if (IsExpanded ||
                    IncomingEdges.TrueForAll(e => (e.BindingType == BindingType.EDGE) && (e.Edge == null)))
                {
                    PortTemplate.HasMappedEdges = false;
                }
            }

            if (IsComplex && (Direction == PortDirection.Output))
            {
                if (IsExpanded ||
                    OutgoingEdges.TrueForAll(e => (e.BindingType == BindingType.EDGE) && (e.Edge == null)))
                {
                    PortTemplate.HasMappedEdges = false;
                }
            }
        }

        /// <summary>
        /// A port found by GetBindedPort is re-parented and given the new template, while its
        /// direction, alignment and view model stay as found. In either case the child then builds
        /// its own children on the side named by direction, which makes creation recursive; for
        /// example, a mirrored Output port on the left builds output children.
        /// </summary>
        public override YPortBase CreatePort(PortDirection direction, PortAlignment alignment,
            DefaultPort portTemplate, object portViewModel)
        {
            var portBase = Owner.Owner.GetBindedPort((Owner as YGraphItemBase).ViewModel, portViewModel, direction,
                alignment) as YTemplatePort;

            if (portBase == null)
            {
                portBase = new YTemplatePort(Canvas)
                {
                    Parent = this,
                    Owner = Owner,
                    Direction = direction,
                    Alignment = alignment,
                    PortTemplate = portTemplate,
                    ViewModel = portViewModel
                };
            }
            else
            {
                portBase.Canvas = Canvas;
                portBase.Parent = this;
                portBase.Owner = Owner;
                portBase.PortTemplate = portTemplate;
            }

            if (direction == PortDirection.Input)
            {
                portBase.CreateInputPorts();
            }
            else
            {
                portBase.CreateOutputPorts();
            }

            return portBase;
        }

        /// <summary>
        /// Renders this port unless it is an expanded complex port that is not exposed elementary;
        /// unlike CreateInputPorts, it builds no children.
        /// </summary>
        public override void CreatePortBasedOnState()
        {
            if (IsComplex)
            {
                if (ComplexViewModel.IsVmExpanded)
                {
                    if (ComplexViewModel is GraphExposedElementaryViewModel)
                    {
                        CreateRenderedPort();
                    }
                }
                else
                {
                    CreateRenderedPort();
                }
            }
            else
            {
                CreateRenderedPort();
            }
        }

        /// <summary>
        /// The location is cached for every port, but only GetSavedVisualPortLocation decides when
        /// it is used.
        /// </summary>
        protected override void SaveVisualPortLocation(Point calculatedPortLocation)
        {
            VisualPortLocation = calculatedPortLocation;
        }

        /// <summary>
        /// The cached location is returned only for a property view model whose owner is an
        /// extended port view model; otherwise null is returned.
        /// </summary>
        protected override Point? GetSavedVisualPortLocation()
        {
            Point? savedLocation = null;
            if (ViewModel is GraphPropertyViewModel)
            {
                if ((Owner as YGraphItemBase).ViewModel is GraphExtendedPortViewModel)
                {
                    savedLocation = VisualPortLocation;
                }
            }

            return savedLocation;
        }

        /// <summary>
        /// A pin is shown on complex ports that are exposed elementary or unexploded nested
        /// interfaces.
        /// </summary>
        protected override bool HasPinAtComplexPort()
        {
            return IsComplex && ((ComplexViewModel is GraphExposedElementaryViewModel)
                                 || IsComplexInterfacePort());
        }

        /// <summary>
        /// True only when the view model is exposed nested and the template is a PortInterface that
        /// is not exploded.
        /// </summary>
        bool IsComplexInterfacePort()
        {
            return (ViewModel is GraphExposedNestedViewModel && (PortTemplate is PortInterface)
                    && !((PortTemplate as PortInterface).IsExploded));
        }

        /// <summary>
        /// Restrict to not to create edges, if source port is connected on deferred parameter/deferred selection
        /// also solves trying to create edge for deferred on deferred port
        /// </summary>
        public override bool CanCreateEdge()
        {
            // Port is read null-conditionally, so a missing port falls through to the base check.
            if ((Port?.Tag is GraphDeferredSelectionViewModel)
                || (Port?.Tag is GraphDeferredParameterViewModel))
            {
                return false;
            }

            return base.CanCreateEdge();
        }

        /// <summary>
        /// The complex check comes first, so a complex port with an input argument template gets 3,
        /// not 6; templates matching none of the listed types get 0.
        /// </summary>
        protected override double GetOffsetX()
        {
            double offsetX = 0;
            if (IsComplex)
            {
                offsetX = 3;
            }
            else if ((PortTemplate is PortInputArgument) || (PortTemplate is PortInputSelection))
            {
                offsetX = 6;
            }
            else if ((PortTemplate is PortOutputArgument) || (PortTemplate is PortOutputSelection) ||
                     (PortTemplate is PortOutputMagnetic))
            {
                offsetX = 3;
            }
            else
            {
                offsetX = 0;
            }

            return offsetX;
        }

        protected override double GetOffsetY()
        {
            // Exposed nested and extended port view models get a fixed vertical offset of 7.5, and
            // all others use the base value.
            if ((ViewModel is GraphExposedNestedViewModel) || (ViewModel is GraphExtendedPortViewModel))
            {
                return 7.5;
            }

            return base.GetOffsetY();
        }

        protected override object GetPortControlViewModel()
        {
            // A deferred view model found for this port replaces the base control view model;
            // complex ports never find one.
            var portVm = IdentifyDeferredPortViewModel();
            if (portVm != null)
            {
                return portVm;
            }

            return base.GetPortControlViewModel();
        }

        protected override double GetLeftJustificationOffset(object dataContext, yWorks.Geometry.SizeD preferredSize)
        {
            // Deferred controls shift left by half their width, and by 6 more unless they are
            // deferred port view models: a 40-wide control gives -20 or -26, and non-deferred
            // contexts get 0.
            if (dataContext is IDeferredViewModel)
            {
                if (dataContext is GraphDeferredPortViewModel)
                {
                    return -(preferredSize.Width / 2);
                }

                return -(preferredSize.Width / 2) - 6;
            }

            return 0;
        }

        protected override double GetRightJustificationOffset(object dataContext, yWorks.Geometry.SizeD preferredSize)
        {
            // Deferred controls shift right by half their width, so a 40-wide control gives 20.
            if (dataContext is IDeferredViewModel)
            {
                return preferredSize.Width / 2;
            }
            return 0;
        }

        protected override void OnPortRendered(object sender, PortRenderedArgs e)
        {
            // Reordering happens only when the owning graph item's view model is a port view
            // model; a null owner or any other type skips it.
            if ((Owner as YGraphItemBase)?.ViewModel is GraphPortViewModel)
            {
                ReorderPorts(sender as DefaultPort);
            }
        }

        internal GraphElementViewModel IdentifyDeferredPortViewModel()
        {
            GraphElementViewModel deferredPortViewModel = null;
            // The lookup needs a non-complex port, a template content manager on the canvas and a
            // model on the view model; if any is missing, the result is null.
            if (!IsComplex)//For Function/Operand/Selection
            {
                var graphCanvas = Canvas.ContentManager as YTemplateContentManager;
                var model = (ViewModel as ViewModelBase)?.Model;

                if ((model != null) && (graphCanvas != null))
                {
                    deferredPortViewModel = graphCanvas.DeferredPortManager.GetDeferredViewModel(model, Direction);
                }
            }

            return deferredPortViewModel;
        }

        #region IYPort Implementation

        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion
    }
}
