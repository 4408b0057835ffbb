// Logical ports of the model objects, their events, and the binders that map model objects to graph items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Edge;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Port
{
    /// <summary>
    /// Several names share each value: LEFT and InputPort equal Left (0), RIGHT and OutputPort
    /// equal Right (1), so comparisons treat them alike, and ToString of such a value may give any
    /// of its names.
    /// </summary>
    public enum PortAlignment
    {
        Left,
        Right,
        LEFT = Left,
        RIGHT = Right,
        InputPort = Left,
        OutputPort = Right
    }

    /// <summary>A model object that offers logical ports to bind.</summary>
    public interface IPortContainer
    {
        DefaultPort GetPort(object sender);
        List<DefaultPort> GetSourcePorts();
        DefaultPort GetAlternativePort(DefaultPort port);
    }

    /// <summary>A logical port of a model object: whether it may be bound, and the control that shows it.</summary>
    public class DefaultPort : INotifyPropertyChanged
    {
        /// <summary>
        /// A new port starts available and without mapped edges.
        /// </summary>
        private bool available = true;
        private bool hasMappedEdges;

        /// <summary>
        /// Leaves LogicalOwner null until it is set.
        /// </summary>
        public DefaultPort()
        {
        }

        public DefaultPort(object logicalOwner)
        {
            LogicalOwner = logicalOwner;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object LogicalOwner { get; set; }
        public FrameworkElement RenderedPort { get; set; }

        public bool Available
        {
            get => available;
            set
            {
                // Only a real change acts: the subclass hook runs before PropertyChanged, so
                // listeners already see its effects; setting the same value does nothing.
                if (available != value)
                {
                    available = value;
                    OnPortAvailableChange();
                    OnPropertyChanged(nameof(Available));
                }
            }
        }

        public bool HasMappedEdges
        {
            get => hasMappedEdges;
            set
            {
                // Unlike Available, a change here raises only PropertyChanged, with no hook for
                // subclasses.
                if (hasMappedEdges != value)
                {
                    hasMappedEdges = value;
                    OnPropertyChanged(nameof(HasMappedEdges));
                }
            }
        }

        /// <summary>
        /// Does nothing in the base class; an override receives the opposite port and the move's
        /// new point, margin and magnetic alignment.
        /// </summary>
        public virtual void OppositePortLocationChanges(DefaultPort opposite, PortMoveEventArgs e)
        {
        }

        protected virtual void OnPortAvailableChange()
        {
        }

        /// <summary>
        /// With no subscriber the event is null and the call is skipped.
        /// </summary>
        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>Finds the logical port of a model object through its container.</summary>
    public class PortProvider
    {
        public PortProvider(IPortContainer container)
        {
            Container = container;
        }

        public IPortContainer Container { get; }

        /// <summary>
        /// A provider built with a null container returns null here instead of throwing.
        /// </summary>
        public DefaultPort GetPort(object sender) => Container?.GetPort(sender);
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events
{
    public enum MagneticAlignment
    {
        /// <summary>
        /// None is the first member and so the default value; a PortMoveEventArgs keeps it until
        /// MagneticAlignment is set.
        /// </summary>
        None,
        Auto,
        Manually,
        Horizontal,
        Vertical,
        OnlyHorizontal,
        OnlyVertical,
        Left,
        Right,
        West
    }

    public class PortMoveEventArgs : EventArgs
    {
        public PortMoveEventArgs(DefaultPort port, Point newPoint)
        {
            Port = port;
            NewPoint = newPoint;
        }

        public DefaultPort Port { get; }
        public Point NewPoint { get; }
        /// <summary>
        /// The constructor sets only Port and NewPoint; Margin stays 0 until a caller assigns it.
        /// </summary>
        public double Margin { get; set; }
        public MagneticAlignment MagneticAlignment { get; set; }
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Edge
{
    /// <summary>How an edge is drawn: stroke, fill, dashes and arrows.</summary>
    public class EdgeStyle
    {
        public double EdgeStroke { get; set; } = 1;
        public Brush EdgeFill { get; set; } = Brushes.Black;
        /// <summary>
        /// Null by default, as are both arrows, until a caller or GetEdgeStyle sets them.
        /// </summary>
        public DoubleCollection EdgeStrokeDashArray { get; set; }
        public DefaultEdgeArrow SourceArrow { get; set; }
        public DefaultEdgeArrow TargetArrow { get; set; }
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder
{
    public interface IGraphBinder
    {
        void BringIntoView(object sender);
        void Focus();
        BidirectionalMap<YNodeControlBase, object> NodeMapper { get; }
    }

    public interface IYGraphBinder : IGraphBinder
    {
        YBaseGraph BaseGraph { get; }
        void BringIntoView(object sender, Action postAction, bool select);
        void SelectBlock(object sender);
        void UnselectAllGraphItems();
        void ExpandCollapse(object block, object member);
    }

    public class EditorGraphChangeEvent : EventArgs
    {
        public EditorGraphChangeEvent(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }

    /// <summary>A two-way map between model objects and the controls or items that show them.</summary>
    public class BidirectionalMap<TFirst, TSecond> : IEnumerable<KeyValuePair<TFirst, TSecond>>
    {
        /// <summary>
        /// Every pair is held in both dictionaries, one keyed each way, so lookups in either
        /// direction take one hash lookup; keys use their type's default equality comparer.
        /// </summary>
        private readonly Dictionary<TFirst, TSecond> forward = new Dictionary<TFirst, TSecond>();
        private readonly Dictionary<TSecond, TFirst> backward = new Dictionary<TSecond, TFirst>();

        public void Add(TFirst first, TSecond second, bool replace = false)
        {
            // With replace, any old pairing of first or of second is dropped first, which keeps
            // the map one-to-one: after Add(a, x) and Add(a, y, true), GetBySecond(x) returns
            // default and GetByFirst(a) returns y.
            if (replace)
            {
                RemoveByFirst(first);
                RemoveBySecond(second);
            }

            // Without replace, the indexers overwrite only these two keys, so an earlier partner
            // of first or second stays in the opposite dictionary; a null key throws
            // ArgumentNullException from the dictionary.
            forward[first] = second;
            backward[second] = first;
        }

        /// <summary>
        /// A live view of the forward keys; changing the map while enumerating it makes the
        /// enumerator throw.
        /// </summary>
        public IEnumerable<TFirst> AllFirst => forward.Keys;

        /// <summary>
        /// Unlike a dictionary indexer, a missing or null key yields default, null for reference
        /// types, instead of throwing.
        /// </summary>
        public TFirst this[TSecond second] => GetBySecond(second);

        /// <summary>
        /// Enumerates the forward dictionary only, in no defined order.
        /// </summary>
        public IEnumerator<KeyValuePair<TFirst, TSecond>> GetEnumerator() => forward.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// These null guards make lookups of null return false or default rather than throw.
        /// </summary>
        public bool ContainsBySecond(TSecond second) => second != null && backward.ContainsKey(second);
        public bool ContainsByFirst(TFirst first) => first != null && forward.ContainsKey(first);
        public TSecond GetByFirst(TFirst first) => first != null && forward.TryGetValue(first, out var s) ? s : default(TSecond);
        public TFirst GetBySecond(TSecond second) => second != null && backward.TryGetValue(second, out var f) ? f : default(TFirst);

        public void RemoveByFirst(TFirst first)
        {
            // Removes the pair from both dictionaries; a null or unknown key is ignored.
            if (first != null && forward.TryGetValue(first, out var s))
            {
                forward.Remove(first);
                backward.Remove(s);
            }
        }

        public void RemoveBySecond(TSecond second)
        {
            if (second != null && backward.TryGetValue(second, out var f))
            {
                backward.Remove(second);
                forward.Remove(f);
            }
        }

        public void Clear()
        {
            forward.Clear();
            backward.Clear();
        }
    }

    /// <summary>Binds model objects to the graph of a canvas: their nodes, ports and edges through the graph library.</summary>
    public class YDefaultGraphBinder : IYGraphBinder, IDisposable
    {
        /// <summary>
        /// While it is null, every member that reaches the graph does nothing, except that
        /// BringIntoView still runs its post action.
        /// </summary>
        public YBaseGraph BaseGraph { get; set; }
        public BidirectionalMap<YNodeControlBase, object> NodeMapper { get; } = new BidirectionalMap<YNodeControlBase, object>();
        public BidirectionalMap<YPortControlBase, object> PortMapper { get; } = new BidirectionalMap<YPortControlBase, object>();
        public BidirectionalMap<BaseEdge, object> EdgeMapper { get; } = new BidirectionalMap<BaseEdge, object>();

        public void BringIntoView(object sender) => BringIntoView(sender, null, false);

        public void BringIntoView(object sender, Action postAction, bool select)
        {
            // Only an editor can scroll to a node, and select takes effect only there.
            if (BaseGraph is YBaseGraphEditor editor)
            {
                editor.BringNodeIntoView(sender, postAction, select);
            }
            else
            {
                // Other graphs still run the post action at once, so follow-up work such as
                // DoLayout in NodeFitToSize is not lost.
                postAction?.Invoke();
            }
        }

        /// <summary>
        /// On a graph that is not an editor this selects nothing.
        /// </summary>
        public void SelectBlock(object sender) => BringIntoView(sender, null, true);

        /// <summary>Brings a block into view for one of its members.</summary>
        public void BringIntoView(object sender, object member, bool select) => BringIntoView(sender, null, select);

        /// <summary>A block expanded or collapsed: its node shows the member's ports again.</summary>
        public void ExpandCollapse(object block, object member)
        {
            // Scans the nodes for the first whose ViewModel is the block; no match, or a null
            // graph or content manager, does nothing. NodeMapper is not consulted.
            BaseGraph?.ContentManager?.NodeCollection.Nodes.FirstOrDefault(n => n.ViewModel == block)?.ResetAffectedPorts(member);
        }

        /// <summary>A block moved outside the graph: its node follows, the change not saved again.</summary>
        public void UpdateBlockPosition(object sender, System.Windows.Point position)
        {
            // Same scan as ExpandCollapse; an unknown sender changes nothing.
            BaseGraph?.ContentManager?.NodeCollection.Nodes.FirstOrDefault(n => n.ViewModel == sender)?.SetLocation(position, false);
        }

        public void SelectGraphItem(object sender)
        {
            // If no node matches, node is null and is still handed to the selection manager.
            var node = BaseGraph?.ContentManager?.NodeCollection.Nodes.FirstOrDefault(n => n.ViewModel == sender)?.Node;
            BaseGraph?.SelectionManager?.SelectGraphItem(node, true);
        }

        public void UnselectAllGraphItems() => BaseGraph?.SelectionManager?.UnselectAllGraphItems();

        public void Focus() => BaseGraph?.Focus();

        /// <summary>
        /// Clears the three maps only; the graph's own nodes and edges are left as they are.
        /// Dispose calls this, so an override of Clean also runs on disposal.
        /// </summary>
        public virtual void Clean()
        {
            NodeMapper.Clear();
            PortMapper.Clear();
            EdgeMapper.Clear();
        }

        public virtual void Dispose() => Clean();
    }

    /// <summary>A binder that also makes the controls of nodes and ports and the edges dragged between ports.</summary>
    public class DefaultGraphEditorBinder : YDefaultGraphBinder
    {
        /// <summary>
        /// A new style on each call: a triangle arrow at the target, no source arrow, stroke 1 in
        /// black.
        /// </summary>
        public virtual EdgeStyle GetEdgeStyle(object edge, object source, object target) => new EdgeStyle { TargetArrow = new SimpleArrow(ArrowType.Triangle) };

        public virtual YNodeControlBase NewNode(object sender) => null;

        public virtual YPortControlBase NewPort(object sender) => null;

        /// <summary>Makes a port control of the given type for a model port and maps it.</summary>
        public T NewPort<T>(object sender) where T : YPortControlBase
        {
            // T needs a public constructor taking the graph; otherwise Activator throws
            // MissingMethodException at run time.
            var port = (T)Activator.CreateInstance(typeof(T), BaseGraph);
            port.Content = sender;
            // replace drops an earlier control of the same model port, and an earlier model of
            // this control, before the new pair is mapped.
            PortMapper.Add(port, sender, true);
            return port;
        }

        public virtual BaseEdge NewEdge(object sender)
        {
            // The edge's DataContext is its model object, the same object EdgeMapper maps it to.
            var edge = new BaseEdge { DataContext = sender };
            EdgeMapper.Add(edge, sender, true);
            return edge;
        }

        public virtual BaseEdge NewDummyEdge(BasePort sourcePort)
        {
            // A fresh object as placeholder model gives each dummy edge its own key in EdgeMapper,
            // so replace never drops another dummy edge.
            var edge = NewEdge(new object());
            edge.SourcePort = sourcePort;
            return edge;
        }

        public virtual void FinishDummyEdge(object edge, BasePort sourcePort, BasePort targetPort)
        {
        }

        public virtual bool RemoveNode(object sender)
        {
            // Checked before removal so the result tells whether a mapping existed; a null or
            // unknown sender gives false.
            var found = NodeMapper.ContainsBySecond(sender);
            NodeMapper.RemoveBySecond(sender);
            return found;
        }

        public virtual bool RemovePort(object sender)
        {
            var found = PortMapper.ContainsBySecond(sender);
            PortMapper.RemoveBySecond(sender);
            return found;
        }

        public virtual void UpdateControlMode(bool isReadOnly)
        {
            if (BaseGraph != null)
            {
                // The flag is set before the input mode is refreshed, so the refresh sees the new
                // value; with no graph nothing happens.
                BaseGraph.IsReadOnly = isReadOnly;
                BaseGraph.UpdateGraphEditorInputMode();
            }
        }

        /// <summary>
        /// Only ReadOnly makes the graph read-only; every other mode makes it editable.
        /// </summary>
        public virtual void UpdateControlMode(Graph.Enums.ControlMode mode) => UpdateControlMode(mode == Graph.Enums.ControlMode.ReadOnly);
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Events
{
    public class CreateEdgeEventArgs : EventArgs
    {
        public CreateEdgeEventArgs(object source, object target)
        {
            Source = source;
            Target = target;
        }

        public object Source { get; }
        public object Target { get; }

        /// <summary>The data of the edge's ends: what their port controls show, else the ends themselves.</summary>
        public object DataSource => (Source as System.Windows.FrameworkElement)?.DataContext ?? Source;
        /// <summary>
        /// Same rule as DataSource: a port control with DataContext p gives p, a plain model object
        /// gives itself, and an element whose DataContext is null gives the element.
        /// </summary>
        public object DataTarget => (Target as System.Windows.FrameworkElement)?.DataContext ?? Target;

        /// <summary>The view model of the edge dragged before its target was known.</summary>
        public object DummyContext { get; set; }
    }
}

namespace JaldeMex.ProcessExpert.GraphExplorerControl.Core.DefaultVVMBinder
{
    using System;
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;

    /// <summary>The binder of an explorer's graph tree: brings its nodes into view and lays the tree out.</summary>
    public class DefaultGraphTreeBinder : YDefaultGraphBinder
    {
        /// <summary>
        /// Brings the node into view without selecting it.
        /// </summary>
        public void BringIntoView(object sender, Action postAction) => this.BringIntoView(sender, postAction, false);

        /// <summary>
        /// The layout runs as the post action: after scrolling on an editor graph, at once on any
        /// other.
        /// </summary>
        public void NodeFitToSize(object sender) => this.BringIntoView(sender, this.DoLayout, false);

        /// <summary>
        /// If BaseGraph is null the whole call is skipped, argument included; otherwise every node
        /// of the graph is passed to the layout.
        /// </summary>
        public void DoLayout() => this.BaseGraph?.LayoutManager?.ApplyLayout(this.BaseGraph.Graph.Nodes, true);
    }
}
