// Stands in for the outside graph library (yWorks.Controls.Input), written from the project's callers.
// Input modes keep their settings; their public methods stand for the user's gestures and raise the events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Utils;

namespace yWorks.Controls.Input
{
    public interface IInputModeContext
    {
        CanvasControl CanvasControl { get; }
        IInputMode ParentInputMode { get; }
    }

    public class InputModeContext : IInputModeContext
    {
        public InputModeContext(CanvasControl canvasControl, IInputMode parentInputMode)
        {
            CanvasControl = canvasControl;
            ParentInputMode = parentInputMode;
        }

        public CanvasControl CanvasControl { get; }
        public IInputMode ParentInputMode { get; }
    }

    public static class InputModeContextExtensions
    {
        public static IGraph GetGraph(this IInputModeContext context) => (context?.CanvasControl as GraphControl)?.Graph;
    }

    public interface IInputMode
    {
        bool Enabled { get; set; }
        IInputModeContext InputModeContext { get; }
        void Install(IInputModeContext context);
        void Uninstall(IInputModeContext context);
    }

    public abstract class InputModeBase : IInputMode
    {
        public bool Enabled { get; set; } = true;
        public IInputModeContext InputModeContext { get; private set; }

        public virtual void Install(IInputModeContext context)
        {
            InputModeContext = context;
            foreach (var child in Children)
            {
                child.Install(new InputModeContext(context.CanvasControl, this));
            }
        }

        public virtual void Uninstall(IInputModeContext context)
        {
            foreach (var child in Children)
            {
                child.Uninstall(child.InputModeContext);
            }

            InputModeContext = null;
        }

        protected virtual IEnumerable<IInputMode> Children => Enumerable.Empty<IInputMode>();
        protected GraphControl GraphControlOf => InputModeContext?.CanvasControl as GraphControl;
    }

    public class InputModeEventArgs : EventArgs
    {
        public InputModeEventArgs(IInputModeContext context)
        {
            Context = context;
        }

        public IInputModeContext Context { get; }
    }

    public class ClickEventArgs : InputModeEventArgs
    {
        public ClickEventArgs(IInputModeContext context, PointD location, ModifierKeys modifiers) : base(context)
        {
            Location = location;
            Modifiers = modifiers;
        }

        public PointD Location { get; }
        public ModifierKeys Modifiers { get; }
        public bool Handled { get; set; }
    }

    public class ItemClickedEventArgs<T> : ClickEventArgs
    {
        public ItemClickedEventArgs(IInputModeContext context, T item, PointD location, ModifierKeys modifiers) : base(context, location, modifiers)
        {
            Item = item;
        }

        public T Item { get; }
    }

    public class SelectionEventArgs<T> : InputModeEventArgs
    {
        public SelectionEventArgs(IInputModeContext context, ISelectionModel<T> selection) : base(context)
        {
            Selection = selection;
        }

        public ISelectionModel<T> Selection { get; }
    }

    public class MarqueeSelectionEventArgs : InputModeEventArgs
    {
        public MarqueeSelectionEventArgs(IInputModeContext context, RectD rectangle) : base(context)
        {
            Rectangle = rectangle;
        }

        public RectD Rectangle { get; }
    }

    public interface IHitTestable
    {
        bool IsHit(IInputModeContext context, PointD location);
    }

    public enum PortCandidateValidity
    {
        Valid,
        Invalid,
        InvalidAndHidden,
        VALID = Valid,
        INVALID = Invalid,
        INVALID_AND_HIDDEN = InvalidAndHidden
    }

    public interface IPortCandidate
    {
        IPort Port { get; }
        PortCandidateValidity Validity { get; }
    }

    public class DefaultPortCandidate : IPortCandidate
    {
        public DefaultPortCandidate(IPort port)
        {
            Port = port;
        }

        public IPort Port { get; }
        public PortCandidateValidity Validity { get; set; } = PortCandidateValidity.Valid;
    }

    public interface IPortCandidateProvider
    {
        IEnumerable<IPortCandidate> GetSourcePortCandidates(IInputModeContext context);
        IEnumerable<IPortCandidate> GetTargetPortCandidates(IInputModeContext context, IPortCandidate source);
    }

    /// <summary>Offers the ports of its node as candidates.</summary>
    public abstract class PortCandidateProviderBase : IPortCandidateProvider
    {
        protected PortCandidateProviderBase(INode owner = null)
        {
            Owner = owner;
        }

        public INode Owner { get; }

        public virtual IEnumerable<IPortCandidate> GetSourcePortCandidates(IInputModeContext context) => Candidates();
        public virtual IEnumerable<IPortCandidate> GetTargetPortCandidates(IInputModeContext context, IPortCandidate source) => Candidates();

        private IEnumerable<IPortCandidate> Candidates() => Owner == null ? Enumerable.Empty<IPortCandidate>() : Owner.Ports.Select(p => new DefaultPortCandidate(p)).ToList();
    }

    public interface IEdgeReconnectionPortCandidateProvider
    {
        IEnumerable<IPortCandidate> GetSourcePortCandidates(IInputModeContext context);
        IEnumerable<IPortCandidate> GetTargetPortCandidates(IInputModeContext context);
    }

    /// <summary>Offers every port of the graph, each made by CreatePortCandidate, as the new end of an edge.</summary>
    public class EdgeReconnectionPortCandidateProvider : IEdgeReconnectionPortCandidateProvider
    {
        public IEnumerable<IPortCandidate> GetSourcePortCandidates(IInputModeContext context) => GetPortCandidates(context);
        public IEnumerable<IPortCandidate> GetTargetPortCandidates(IInputModeContext context) => GetPortCandidates(context);

        protected virtual IEnumerable<IPortCandidate> GetPortCandidates(IInputModeContext context)
        {
            var graph = context.GetGraph();
            return graph == null ? Enumerable.Empty<IPortCandidate>() : graph.Nodes.SelectMany(n => n.Ports, (n, p) => CreatePortCandidate(n, p, context)).ToList();
        }

        protected virtual IPortCandidate CreatePortCandidate(INode node, IPort port, IInputModeContext context) => new DefaultPortCandidate(port);
    }

    /// <summary>Moves by a delta: the client's viewport in an overview, otherwise the selected nodes and bends.</summary>
    public class MoveInputMode : InputModeBase
    {
        public event EventHandler<InputModeEventArgs> DragStarted;
        public event EventHandler<InputModeEventArgs> DragFinished;

        public void Move(PointD delta)
        {
            if (!Enabled || InputModeContext == null)
            {
                return;
            }

            DragStarted?.Invoke(this, new InputModeEventArgs(InputModeContext));
            if (InputModeContext.CanvasControl is GraphOverviewControl overview)
            {
                if (overview.GraphControl != null)
                {
                    overview.GraphControl.ViewPoint += delta;
                }
            }
            else if (GraphControlOf is GraphControl control)
            {
                foreach (var node in control.Selection.SelectedNodes.ToList())
                {
                    control.Graph.SetNodeLayout(node, node.Layout.ToRectD().GetTranslated(delta));
                }

                foreach (var bend in control.Selection.SelectedBends.ToList())
                {
                    control.Graph.SetBendLocation(bend, bend.Location + delta);
                }
            }

            DragFinished?.Invoke(this, new InputModeEventArgs(InputModeContext));
        }
    }

    public class OverviewInputMode : InputModeBase
    {
        public MoveInputMode MoveInputMode { get; } = new MoveInputMode();
        public CanvasControl ClientCanvas => (InputModeContext?.CanvasControl as GraphOverviewControl)?.GraphControl;
        protected override IEnumerable<IInputMode> Children => new IInputMode[] { MoveInputMode };
    }

    /// <summary>Selects what lies inside a rectangle, through the graph input mode it belongs to.</summary>
    public class MarqueeSelectionInputMode : InputModeBase
    {
        public event EventHandler<MarqueeSelectionEventArgs> DragFinished;

        public void Select(RectD rectangle)
        {
            var parent = InputModeContext?.ParentInputMode as GraphInputMode;
            if (!Enabled || parent?.GraphControl == null)
            {
                return;
            }

            parent.SelectInRectangle(rectangle);
            DragFinished?.Invoke(this, new MarqueeSelectionEventArgs(InputModeContext, rectangle));
        }
    }

    public class CreateEdgeInputMode : InputModeBase
    {
        public event EventHandler<InputModeEventArgs> GestureCanceling;
        public event EventHandler<ItemEventArgs<IEdge>> EdgeCreated;

        public IEdge CreateEdge(IPort sourcePort, IPort targetPort)
        {
            var graph = InputModeContext.GetGraph();
            if (!Enabled || graph == null)
            {
                return null;
            }

            var edge = graph.CreateEdge(sourcePort, targetPort);
            EdgeCreated?.Invoke(this, new ItemEventArgs<IEdge>(edge));
            return edge;
        }

        public void Cancel() => GestureCanceling?.Invoke(this, new InputModeEventArgs(InputModeContext));
    }

    public class GraphInputMode : InputModeBase
    {
        public event EventHandler<SelectionEventArgs<IModelItem>> MultiSelectionStarted;
        public event EventHandler<ItemClickedEventArgs<IModelItem>> ItemClicked;
        public event EventHandler<ItemClickedEventArgs<IModelItem>> ItemLeftClicked;
        public event EventHandler<ItemClickedEventArgs<IModelItem>> ItemRightClicked;
        public event EventHandler<ItemClickedEventArgs<IModelItem>> ItemDoubleClicked;
        public event EventHandler<ClickEventArgs> CanvasClicked;

        public GraphControl GraphControl => GraphControlOf;
        public IGraphSelection GraphSelection => GraphControl?.Selection;
        public MarqueeSelectionInputMode MarqueeSelectionInputMode { get; } = new MarqueeSelectionInputMode();
        protected override IEnumerable<IInputMode> Children => new IInputMode[] { MarqueeSelectionInputMode };

        /// <summary>The items at a location, topmost node first, for each group of item types in turn.</summary>
        public IEnumerable<IModelItem> FindItems(PointD location, GraphItemTypes[] tests, Predicate<IModelItem> filter)
        {
            var control = GraphControl;
            var result = new List<IModelItem>();
            if (control == null)
            {
                return result;
            }

            var graph = control.Graph;
            var radius = control.HitTestRadius / control.Zoom;
            foreach (var types in tests)
            {
                if (types.HasFlag(GraphItemTypes.Node))
                {
                    result.AddRange(graph.Nodes.Reverse().Where(n => n.Layout.ToRectD().GetEnlarged(new InsetsD(radius)).Contains(location)));
                }

                if (types.HasFlag(GraphItemTypes.Edge))
                {
                    result.AddRange(graph.Edges.Reverse().Where(e => IsOnPath(e.GetPathPoints().ToList(), location, radius)));
                }

                if (types.HasFlag(GraphItemTypes.Port))
                {
                    result.AddRange(graph.Ports.Reverse().Where(p => p.Location.DistanceTo(location) <= 2 * radius));
                }

                if (types.HasFlag(GraphItemTypes.Bend))
                {
                    result.AddRange(graph.Edges.SelectMany(e => e.Bends).Where(b => b.Location.DistanceTo(location) <= radius));
                }
            }

            return result.Distinct().Where(i => filter == null || filter(i)).ToList();
        }

        /// <summary>A click at a world location: raises the click events and, unless handled, updates the selection.</summary>
        public void Click(PointD location, MouseButton button = MouseButton.Left, int clickCount = 1, ModifierKeys modifiers = ModifierKeys.None)
        {
            if (!Enabled || GraphControl == null)
            {
                return;
            }

            var item = FindItems(location, new[] { GraphItemTypes.All }, null).FirstOrDefault();
            if (item == null)
            {
                var canvasArgs = new ClickEventArgs(InputModeContext, location, modifiers);
                CanvasClicked?.Invoke(this, canvasArgs);
                if (!canvasArgs.Handled && button == MouseButton.Left && modifiers != ModifierKeys.Control)
                {
                    ClearSelection();
                }

                return;
            }

            var args = new ItemClickedEventArgs<IModelItem>(InputModeContext, item, location, modifiers);
            (button == MouseButton.Right ? ItemRightClicked : clickCount > 1 ? ItemDoubleClicked : ItemLeftClicked)?.Invoke(this, args);
            if (!args.Handled)
            {
                ItemClicked?.Invoke(this, args);
            }

            if (!args.Handled && button == MouseButton.Left && clickCount == 1)
            {
                var selected = GraphSelection.IsSelected(item);
                if (modifiers != ModifierKeys.Control)
                {
                    ClearSelection();
                }

                GraphSelection.SetSelected(item, modifiers != ModifierKeys.Control || !selected);
            }
        }

        public virtual void SelectAll()
        {
            // This stub selects only nodes and edges. yFiles selects every item type that
            // SelectableItems allows, so labels, bends and ports can be included there.
            MultiSelection(() =>
            {
                foreach (var item in GraphControl.Graph.Nodes.Cast<IModelItem>().Concat(GraphControl.Graph.Edges))
                {
                    GraphSelection.SetSelected(item, true);
                }
            });
        }

        public virtual void ClearSelection() => GraphSelection?.Clear();

        internal void SelectInRectangle(RectD rectangle)
        {
            MultiSelection(() =>
            {
                ClearSelection();
                var graph = GraphControl.Graph;
                foreach (var node in graph.Nodes.Where(n => rectangle.Contains(n.Layout.ToRectD())))
                {
                    GraphSelection.SetSelected(node, true);
                }

                foreach (var edge in graph.Edges.Where(e => e.GetPathPoints().All(rectangle.Contains)))
                {
                    GraphSelection.SetSelected(edge, true);
                }
            });
        }

        protected void MultiSelection(Action select)
        {
            if (GraphControl == null)
            {
                return;
            }

            // This stub raises only MultiSelectionStarted before running the selection change;
            // yFiles also raises MultiSelectionFinished once the change is done, and no such event
            // exists here.
            MultiSelectionStarted?.Invoke(this, new SelectionEventArgs<IModelItem>(InputModeContext, GraphSelection));
            select();
        }

        private static bool IsOnPath(IList<PointD> path, PointD location, double radius)
        {
            for (var i = 0; i + 1 < path.Count; i++)
            {
                if (location.DistanceToSegment(path[i], path[i + 1]) <= radius)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public class GraphEditorInputMode : GraphInputMode
    {
        public CreateEdgeInputMode CreateEdgeInputMode { get; } = new CreateEdgeInputMode();
        public MoveInputMode MoveInputMode { get; } = new MoveInputMode();
        protected override IEnumerable<IInputMode> Children => base.Children.Concat(new IInputMode[] { CreateEdgeInputMode, MoveInputMode });

        /// <summary>Copies the selected nodes with their ports, 10 units down and right, and selects the copies.</summary>
        public virtual void DuplicateSelection()
        {
            var graph = GraphControl?.Graph;
            if (graph == null)
            {
                return;
            }

            var offset = new PointD(10, 10);
            // Only the selected nodes and their ports are copied here, each port keeping its style
            // and tag. Edges, labels and other selected items are not duplicated, unlike yFiles,
            // which duplicates the other selected items as well.
            var copies = GraphSelection.SelectedNodes.ToList().Select(node =>
            {
                var copy = graph.CreateNode(node.Layout.ToRectD().GetTranslated(offset), node.Style, node.Tag);
                foreach (var port in node.Ports)
                {
                    graph.AddPort(copy, port.Location + offset, port.Style, port.Tag);
                }

                return copy;
            }).ToList();
            ClearSelection();
            copies.ForEach(c => GraphSelection.SetSelected(c, true));
        }
    }
}
