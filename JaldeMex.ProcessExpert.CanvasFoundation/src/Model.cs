// The canvas model: nodes, ports and edges of an editor, each kept beside the graph item it draws.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;

namespace JaldeMex.ProcessExpert.CanvasFoundation.Model
{
    /// <summary>
    /// Several names share one value: Input, INPUT, InPort, In, Left and Target are all 1, and the
    /// Output names are all 2. Comparisons treat them as the same direction, and ToString of such a
    /// value returns only one of its names.
    /// </summary>
    public enum PortDirection
    {
        None,
        Input,
        Output,
        INPUT = Input,
        OUTPUT = Output,
        InPort = Input,
        OutPort = Output,
        In = Input,
        Out = Output,
        InOut = 3,
        // The link editor's names: its input ports (and connectors' targets) on the left, its output ports (and connectors' sources) on the right.
        Left = Input,
        Target = Input,
        Right = Output,
        Source = Output
    }

    public enum BindingType
    {
        /// <summary>
        /// First member, so it is the value of a BindingType that was never set (0).
        /// </summary>
        NONE,
        Default,
        EDGE,
        UserProfile,
        // The link editor's: a source link is drawn as a line, a destination link as connectors on its ports.
        BindingSource,
        BindingDesintation
    }

    /// <summary>An item of the graph (node or port) kept beside the view model it shows.</summary>
    public abstract class YGraphItemBase
    {
        /// <summary>
        /// The content manager's lookups compare this by reference.
        /// </summary>
        public object ViewModel { get; set; }
        public YBaseGraph Canvas { get; set; }
    }

    public abstract class YNodeBase : YGraphItemBase, IDisposable
    {
        protected YNodeBase(YBaseGraph canvas)
        {
            Canvas = canvas;
        }

        public INode Node { get; set; }
        public GraphManagers.ContentManagerBase Owner { get; set; }
        public List<YPortBase> InputPorts { get; } = new List<YPortBase>();
        public List<YPortBase> OutputPorts { get; } = new List<YPortBase>();
        /// <summary>
        /// Null when there is no view model.
        /// </summary>
        public virtual string Identifier => ViewModel?.ToString();
        public virtual bool IsBlockNode => false;
        /// <summary>The node this one moves with, if it was placed beside it.</summary>
        public YNodeBase MoveWithParent { get; set; }
        /// <summary>The nodes placed beside this one, that move with it.</summary>
        public List<YNodeBase> MovableChildren { get; } = new List<YNodeBase>();

        /// <summary>Where the node stands; setting it moves the graph node (the nodes' SetLocation overrides set it).</summary>
        public Point Location
        {
            // Returns (0, 0) until the graph node exists.
            get => GetLocation();
            set
            {
                // Ignored while the node is not in the graph, so a value set before then is
                // dropped. The node's size is kept.
                if (Node != null && Canvas.Graph.Contains(Node))
                {
                    Canvas.Graph.SetNodeLayout(Node, new RectD(value.X, value.Y, Node.Layout.Width, Node.Layout.Height));
                }
            }
        }

        public virtual Point GetLocation() => Node == null ? new Point() : new Point(Node.Layout.X, Node.Layout.Y);

        public virtual void SetLocation(Point location, bool saveChange = true)
        {
            Location = location;
            // The new location is saved only when asked and only while the node is in the graph.
            // The base SaveGraphicalLocation does nothing.
            if (saveChange && Node != null && Canvas.Graph.Contains(Node))
            {
                SaveGraphicalLocation();
            }
        }

        public virtual bool CanMove() => true;

        public virtual bool CanReposition(YNodeBase targetNode, YPortBase sourcePort) => CanMove();

        /// <summary>Places the node to the right of another node, beside the port it is bound to.</summary>
        public void RepositionNearTo(YNodeBase targetNode, YPortBase sourcePort)
        {
            // Nothing happens when the target has no graph node or when CanReposition refuses. By
            // default CanReposition returns CanMove.
            if (targetNode?.Node == null || !CanReposition(targetNode, sourcePort))
            {
                return;
            }

            // Example: a target at X = 100 with width 100, bound through a port at y = 130, puts
            // this node at (250, 130). Without a graph port, y is the target's top.
            var y = sourcePort?.Port != null ? sourcePort.Port.Location.Y : targetNode.Node.Layout.Y;
            SetLocation(new Point(targetNode.Node.Layout.X + targetNode.Node.Layout.Width + 50, y));
            // The Contains check stops a repeated call from registering the child twice. Later
            // moves of the target then carry this node along through RepositionChildNodes.
            if (CanMoveWithParent(targetNode) && !targetNode.MovableChildren.Contains(this))
            {
                MoveWithParent = targetNode;
                targetNode.MovableChildren.Add(this);
            }
        }

        /// <summary>Places the node at a location relative to another node.</summary>
        public void RepositionNearTo(YNodeBase targetNode, Point location, bool saveChange)
        {
            // With no target, the location is taken as absolute.
            var origin = targetNode?.GetLocation() ?? new Point();
            SetLocation(new Point(origin.X + location.X, origin.Y + location.Y), saveChange);
        }

        public List<YPortBase> GetPorts(bool includeChildPorts = false)
        {
            var ports = InputPorts.Concat(OutputPorts).ToList();
            // Each port is followed by all its nested child ports, depth first. Example: ports A
            // (with child A1) and B give [A, A1, B].
            return includeChildPorts ? ports.SelectMany(p => new[] { p }.Concat(p.GetChildPorts())).ToList() : ports;
        }

        /// <summary>
        /// Puts the node in the graph: the binder's control for its view model (at the position the control keeps),
        /// the graph node tagged with the view model, its ports; then its content manager is told.
        /// </summary>
        public virtual void CreateNode()
        {
            // The control's Position is read before its Item is set, so it returns the position
            // stored on the control earlier.
            var control = Canvas.CreateNodeControl(ViewModel);
            var position = control?.Position ?? new Point();
            // Every node starts at 100 by 40 and is tagged with its view model.
            Node = Canvas.Graph.CreateNode(new RectD(position.X, position.Y, 100, 40), new NodeControlStyleBase(ViewModel) { Control = control }, ViewModel);
            if (control != null)
            {
                // From here on, the control's Position reads and writes this graph node.
                control.Item = Node;
            }

            // The node is registered before its ports are made. The ports need Node to exist,
            // because CreateGraphPort does nothing without it.
            Canvas.GraphItemsMapper.Add(this);
            CreatePorts();
            // Called last, so the manager sees the node with its ports.
            Owner?.OnNodeCreated(this);
        }

        /// <summary>Removes the ports whose view models have left the node and re-creates the ports of the given one.</summary>
        public void ResetAffectedPorts(object portViewModel)
        {
            // The base FindDeletedPorts returns the ports bound to this exact view model, so those
            // are disposed and rebuilt. Removing from both lists covers either side.
            foreach (var port in FindDeletedPorts(portViewModel))
            {
                port.Dispose();
                InputPorts.Remove(port);
                OutputPorts.Remove(port);
            }

            // The base AddPort does nothing, so without an override the ports are only removed.
            AddPort(portViewModel);
        }

        protected virtual void CreatePorts()
        {
        }

        protected virtual void AddPort(object portViewModel)
        {
        }

        protected virtual YPortBase CreatePort(PortDirection direction, PortAlignment alignment, DefaultPort portTemplate, object portViewModel) => null;

        protected virtual List<YPortBase> FindDeletedPorts(object portViewModel) => GetPorts().Where(p => p.ViewModel == portViewModel).ToList();

        protected virtual void SaveGraphicalLocation()
        {
        }

        protected virtual bool CanMoveWithParent(YNodeBase parent) => true;

        protected void OnPortCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Old items are handled before new ones. A missing list counts as empty, so an event
            // with neither list does nothing.
            foreach (var item in (e.OldItems ?? new object[0]).Cast<object>().Concat((e.NewItems ?? new object[0]).Cast<object>()))
            {
                ResetAffectedPorts(item);
            }
        }

        protected void UnregisterAsDependentOf(YNodeBase parent)
        {
            // The child link is dropped from the parent. MoveWithParent is cleared only if it
            // points at that parent.
            parent?.MovableChildren.Remove(this);
            if (MoveWithParent == parent)
            {
                MoveWithParent = null;
            }
        }

        public virtual void Dispose()
        {
            // Ports and their child ports are removed before the node, and each also leaves the
            // items mapper.
            foreach (var port in GetPorts())
            {
                port.Dispose();
            }

            Canvas.GraphItemsMapper.Remove(this);
            // The check covers a node already removed from the graph.
            if (Node != null && Canvas.Graph.Contains(Node))
            {
                Canvas.Graph.Remove(Node);
            }
        }
    }

    public abstract class YPortBase : YGraphItemBase, IDisposable
    {
        protected YPortBase(YBaseGraph graph)
        {
            Canvas = graph;
        }

        public IPort Port { get; protected set; }
        public YNodeBase Owner { get; set; }
        public YPortBase Parent { get; set; }
        public DefaultPort PortTemplate { get; set; }
        public PortDirection Direction { get; set; }
        public PortAlignment Alignment { get; set; }
        public List<YPortBase> InputChildPorts { get; } = new List<YPortBase>();
        public List<YPortBase> OutputChildPorts { get; } = new List<YPortBase>();
        public List<YEdgeBase> IncomingEdges { get; } = new List<YEdgeBase>();
        public List<YEdgeBase> OutgoingEdges { get; } = new List<YEdgeBase>();
        /// <summary>
        /// Edges join these lists when they are constructed, before any graph edge exists. This
        /// keeps only the edges already drawn.
        /// </summary>
        public List<YEdgeBase> OutgoingGraphicalEdges => OutgoingEdges.Where(e => e.Edge != null).ToList();
        public virtual string Identifier => ViewModel?.ToString();
        /// <summary>
        /// True as soon as any child port exists. GetChildPorts below walks them recursively and
        /// lazily.
        /// </summary>
        public virtual bool IsComplex => InputChildPorts.Count + OutputChildPorts.Count > 0;
        public virtual bool IsExpanded => true;
        /// <summary>
        /// (0, 0) until the graph port exists.
        /// </summary>
        public PointD Location => Port?.Location ?? new PointD(0, 0);

        public IEnumerable<YPortBase> GetChildPorts() => InputChildPorts.Concat(OutputChildPorts).SelectMany(p => new[] { p }.Concat(p.GetChildPorts()));

        public virtual YPortBase CreatePort(PortDirection direction, PortAlignment alignment, DefaultPort portTemplate, object portViewModel) => null;

        public virtual void CreatePortBasedOnState() => CreateRenderedPort();

        /// <summary>
        /// A port without a template always accepts edges.
        /// </summary>
        public virtual bool CanCreateEdge() => PortTemplate == null || PortTemplate.Available;

        public virtual void EdgeAdded()
        {
            if (PortTemplate != null)
            {
                PortTemplate.HasMappedEdges = true;
            }
        }

        public virtual void EdgeDeleted()
        {
            if (PortTemplate != null)
            {
                // Recomputed from the edge lists. YEdgeBase.Dispose removes the edge from them
                // first, so removing a port's only edge sets this to false.
                PortTemplate.HasMappedEdges = IncomingEdges.Count + OutgoingEdges.Count > 0;
            }
        }

        public virtual void ResetPortDirection()
        {
            // Only Left becomes Right; every other alignment becomes Left. The port is then moved
            // and its new location saved.
            Alignment = Alignment == PortAlignment.Left ? PortAlignment.Right : PortAlignment.Left;
            RepositionPort();
        }

        /// <summary>Adds the graph port on the owner's side given by the alignment, or at the saved location.</summary>
        protected virtual void CreateGraphPort(PointD? location, PortControlStyleBase style)
        {
            // Without the owner's graph node there is nothing to attach to, so no graph port is
            // made.
            if (Owner?.Node == null)
            {
                return;
            }

            style = style ?? GetPortStyle();
            // A saved location wins over the computed one. The graph port is tagged with the
            // style's view model.
            Port = Canvas.Graph.AddPort(Owner.Node, location ?? CalculateLocation(), style, style.ViewModel);
            if (style.Control is YPortControlBase control)
            {
                control.Item = Port;
            }

            // Registered only when a graph port was made.
            Canvas.GraphItemsMapper.Add(this);
        }

        public void CreateRenderedPort()
        {
            // Does nothing once a graph port exists, so it can be called repeatedly.
            if (Port == null)
            {
                // The base returns null, which makes CreateGraphPort compute the location.
                var saved = GetSavedVisualPortLocation();
                CreateGraphPort(saved, null);
            }
        }

        public void RepositionPort()
        {
            // Ports outside the graph are left as they are.
            if (Port != null && Canvas.Graph.Contains(Port))
            {
                var location = CalculateLocation();
                Canvas.Graph.SetPortLocation(Port, location);
                SaveVisualPortLocation(location);
            }
        }

        /// <summary>The style that shows this port's control: the binder's control for the port's view model.</summary>
        public virtual PortControlStyleBase GetPortStyle()
        {
            var viewModel = GetPortControlViewModel();
            // A new style and control are made on every call.
            return new PortControlStyleBase(viewModel) { Control = Canvas.CreatePortControl(viewModel) };
        }

        public void ApplyPortStyle(PortControlStyleBase style, SizeD size)
        {
            if (style != null)
            {
                // A null style is passed on unchanged, without a size.
                style.Size = size;
            }

            ApplyPortStyle(style);
        }

        public void ApplyPortStyle(PortControlStyleBase style)
        {
            if (Port != null && Canvas.Graph.Contains(Port))
            {
                // The control is pointed back at this port, so it knows which graph item it shows.
                Canvas.Graph.SetStyle(Port, style);
                if (style?.Control is YPortControlBase control)
                {
                    control.Item = Port;
                }
            }
        }

        public void SetEmptyPortStyle()
        {
            if (Port != null && Canvas.Graph.Contains(Port))
            {
                Canvas.Graph.SetStyle(Port, (IPortStyle)null);
            }
        }

        public void RemoveGraphPort()
        {
            if (Port != null && Canvas.Graph.Contains(Port))
            {
                Canvas.Graph.Remove(Port);
            }

            // Unregistered and cleared even when the graph port was already gone, so
            // CreateRenderedPort can make a new one.
            Canvas.GraphItemsMapper.Remove(this);
            Port = null;
        }

        /// <summary>
        /// Takes a DefaultPort sender so it can serve as a handler where one is passed. The sender
        /// is not used.
        /// </summary>
        protected void ReorderPorts(DefaultPort sender)
        {
            ReorderPorts();
        }

        protected void ReorderPorts()
        {
            // Every port of the owner, child ports included, is recomputed and saved. With no
            // owner there is nothing to do.
            foreach (var port in Owner?.GetPorts(true) ?? new List<YPortBase>())
            {
                port.RepositionPort();
            }
        }

        protected virtual bool IsPortIdentifierInvalid(YPortBase port) => string.IsNullOrEmpty(port?.Identifier);
        protected virtual void SaveVisualPortLocation(PointD calculatedPortLocation)
        {
        }

        protected virtual PointD? GetSavedVisualPortLocation() => null;
        protected virtual bool HasPinAtComplexPort() => false;
        protected virtual double GetOffsetX() => 0;
        protected virtual double GetOffsetY() => 0;
        protected virtual object GetPortControlViewModel() => ViewModel;
        protected virtual double GetLeftJustificationOffset(object dataContext, SizeD preferredSize) => 0;
        /// <summary>
        /// By default a right-justified item is offset by its full width and a left-justified one
        /// by 0.
        /// </summary>
        protected virtual double GetRightJustificationOffset(object dataContext, SizeD preferredSize) => preferredSize.Width;

        protected virtual void OnPortRendered(object sender, PortRenderedArgs e)
        {
        }

        private PointD CalculateLocation()
        {
            var layout = Owner.Node.Layout;
            // Left ports sit on the node's left edge, moved in by GetOffsetX. All other alignments
            // sit on the right edge, moved in by the same offset.
            var x = Alignment == PortAlignment.Left ? layout.X + GetOffsetX() : layout.X + layout.Width - GetOffsetX();
            // The index comes from the owner's input ports for Left and from its output ports
            // otherwise. A port not in that list, such as a child port, gets -1, which Max turns
            // into 0.
            var index = Math.Max(0, (Alignment == PortAlignment.Left ? Owner.InputPorts : Owner.OutputPorts).IndexOf(this));
            // Ports are spaced 20 apart, starting one step below the top. Example: for a node at
            // (100, 50) with width 100 and no offsets, the first left port is at (100, 70) and the
            // second right port is at (200, 90).
            return new PointD(x, layout.Y + GetOffsetY() + (index + 1) * 20);
        }

        public virtual void Dispose()
        {
            // The children are copied first, then removed depth first, before this port's own
            // graph port.
            foreach (var child in GetChildPorts().ToList())
            {
                child.Dispose();
            }

            RemoveGraphPort();
        }
    }

    public class PortRenderedArgs : EventArgs
    {
        public PortRenderedArgs(FrameworkElement renderedPort)
        {
            RenderedPort = renderedPort;
        }

        public FrameworkElement RenderedPort { get; }
    }

    public abstract class YEdgeBase : IDisposable
    {
        protected YEdgeBase(YBaseGraph canvas, YPortBase sourcePort, YPortBase targetPort, object binding)
        {
            Canvas = canvas;
            SourcePort = sourcePort;
            TargetPort = targetPort;
            Binding = binding;
            // Called from the constructor, so an override runs before the derived class's
            // constructor body and cannot rely on fields that body sets.
            BindingType = GetBindingType();
            // The edge joins its ports' lists at once, before any graph edge is drawn.
            sourcePort?.OutgoingEdges.Add(this);
            targetPort?.IncomingEdges.Add(this);
        }

        public YBaseGraph Canvas { get; }
        public IEdge Edge { get; protected set; }
        public YPortBase SourcePort { get; }
        public YPortBase TargetPort { get; }
        public YNodeBase SourceNode => SourcePort?.Owner;
        public YNodeBase TargetNode => TargetPort?.Owner;
        public object Binding { get; }
        public BindingType BindingType { get; set; }
        public bool ForSimplifiedView { get; set; }

        /// <summary>Draws the edge between the two ports' graph ports.</summary>
        public void CreateEdge()
        {
            // Draws at most once, and only when both ports have graph ports. Otherwise it can be
            // called again later.
            if (Edge == null && SourcePort?.Port != null && TargetPort?.Port != null)
            {
                // The graph edge is tagged with the binding object.
                Edge = Canvas.Graph.CreateEdge(SourcePort.Port, TargetPort.Port, GetEdgeStyle(), Binding);
                Canvas.GraphItemsMapper.Add(this);
                // Both ports' templates are marked as having mapped edges.
                SourcePort.EdgeAdded();
                TargetPort.EdgeAdded();
            }
        }

        protected virtual BindingType GetBindingType() => BindingType.Default;

        public virtual IEdgeStyle GetEdgeStyle() => new PolylineEdgeStyle();

        protected virtual void RemoveGraphEdge()
        {
            if (Edge != null && Canvas.Graph.Contains(Edge))
            {
                Canvas.Graph.Remove(Edge);
            }

            Canvas.GraphItemsMapper.Remove(this);
            // Clearing Edge lets CreateEdge draw the edge again.
            Edge = null;
        }

        public virtual void Dispose()
        {
            // The graph edge goes first, then the port lists. EdgeDeleted runs last, so it counts
            // the lists without this edge.
            RemoveGraphEdge();
            SourcePort?.OutgoingEdges.Remove(this);
            TargetPort?.IncomingEdges.Remove(this);
            SourcePort?.EdgeDeleted();
            TargetPort?.EdgeDeleted();
        }
    }

    /// <summary>The WPF control a node shows; its Item is the graph node it stands for.</summary>
    public abstract class YNodeControlBase : ContentControl
    {
        /// <summary>
        /// WPF calls the change callbacks only when the value actually changes, and they forward to
        /// the virtual handlers below.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(YNodeControlBase), new PropertyMetadata(false, (d, e) => ((YNodeControlBase)d).OnSelectionChange(e)));
        public static readonly DependencyProperty IsOverlappingProperty = DependencyProperty.Register(nameof(IsOverlapping), typeof(bool), typeof(YNodeControlBase), new PropertyMetadata(false, (d, e) => ((YNodeControlBase)d).OnIsOverlappingChange(e)));

        protected YNodeControlBase(YBaseGraph graph)
        {
            BaseGraph = graph;
        }

        public YBaseGraph BaseGraph { get; }
        public YBaseGraph Canvas => BaseGraph;
        public INode Item { get; set; }
        public virtual object NodeContext => Content;
        public string StyleKey { get; set; }
        public double HeaderHeight { get; set; }

        /// <summary>
        /// Value used until the control has a graph node.
        /// </summary>
        private Point position;

        /// <summary>Where the node stands; set before the node is in the graph, it is kept until it is.</summary>
        public Point Position
        {
            // Once Item is set, the graph node's layout is read and the stored value no longer is.
            get => Item == null ? position : new Point(Item.Layout.X, Item.Layout.Y);
            set
            {
                // Stored even when the node exists. The graph node is moved only while it is in
                // the graph, and it keeps its size.
                position = value;
                if (Item != null && BaseGraph.Graph.Contains(Item))
                {
                    BaseGraph.Graph.SetNodeLayout(Item, new RectD(value.X, value.Y, Item.Layout.Width, Item.Layout.Height));
                }
            }
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public bool IsOverlapping
        {
            get => (bool)GetValue(IsOverlappingProperty);
            set => SetValue(IsOverlappingProperty, value);
        }

        protected virtual bool CanArrangeNodeLayout() => true;

        /// <summary>The selection frame follows the node's visibility; nothing is drawn here.</summary>
        protected virtual void UpdateSelectorMask()
        {
        }

        protected virtual void OnSelectionChange(DependencyPropertyChangedEventArgs e)
        {
        }

        protected virtual void OnIsOverlappingChange(DependencyPropertyChangedEventArgs e)
        {
        }

        public virtual void Clean()
        {
            // Drops the content so the control no longer holds it.
            Content = null;
        }
    }

    public abstract class YPortControlBase : ContentControl
    {
        protected YPortControlBase(YBaseGraph graph)
        {
            BaseGraph = graph;
        }

        public YBaseGraph BaseGraph { get; }
        public IPort Item { get; set; }
        public string StyleKey { get; set; }
        public bool ItemSelected { get; set; }
        public bool IsOverlappingEffectDisable { get; set; }

        public virtual void Clean()
        {
            Content = null;
        }
    }

    public abstract class GraphPortControlBase : YPortControlBase
    {
        protected GraphPortControlBase(YBaseGraph graph) : base(graph)
        {
        }
    }

}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Model
{
    /// <summary>An edge of a canvas drawn along its bend line; the editor can select it.</summary>
    public partial class Edge : BaseEdge, Core.Selector.ISelectable
    {
        /// <summary>
        /// Starts with no points.
        /// </summary>
        public BendLine BendLine { get; set; } = new BendLine();

        public bool IsSelected { get; set; }
    }

    /// <summary>The points an edge passes through, from its source to its target.</summary>
    public class BendLine
    {
        public List<Point> Points { get; set; } = new List<Point>();

        public BendLine Clone()
        {
            // Points are structs, so the copy does not change when this list changes.
            return new BendLine { Points = new List<Point>(this.Points) };
        }

        public System.Windows.Media.Geometry GetVisual()
        {
            var geometry = new System.Windows.Media.StreamGeometry();
            // Disposing the context closes it, which must happen before the geometry is used.
            using (var context = geometry.Open())
            {
                // With no points, the geometry is empty.
                if (this.Points.Count > 0)
                {
                    // The figure starts at the first point, unfilled and open.
                    context.BeginFigure(this.Points[0], false, false);
                    // The remaining points are joined by straight stroked segments, not smoothed.
                    // A single point gives a figure with no segments.
                    context.PolyLineTo(this.Points.Skip(1).ToList(), true, false);
                }
            }

            return geometry;
        }
    }
}
