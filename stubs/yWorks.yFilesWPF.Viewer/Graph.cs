// Stands in for the outside graph library (yWorks.Graph), written from the project's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using yWorks.Geometry;
using yWorks.Graph.Styles;

namespace yWorks.Graph
{
    public interface ITagOwner
    {
        object Tag { get; set; }
    }

    public interface IModelItem : ITagOwner
    {
    }

    public interface ILabelOwner : IModelItem
    {
        IReadOnlyList<ILabel> Labels { get; }
    }

    public interface IPortOwner : IModelItem
    {
        IReadOnlyList<IPort> Ports { get; }
    }

    public interface INode : IPortOwner, ILabelOwner
    {
        IRectangle Layout { get; }
        INodeStyle Style { get; }
    }

    public interface IEdge : ILabelOwner
    {
        IPort SourcePort { get; }
        IPort TargetPort { get; }
        IReadOnlyList<IBend> Bends { get; }
        IEdgeStyle Style { get; }
    }

    public interface IPort : IModelItem
    {
        IPortOwner Owner { get; }
        PointD Location { get; }
        IPortStyle Style { get; }
    }

    public interface IBend : IModelItem
    {
        IEdge Owner { get; }
        PointD Location { get; }
    }

    public interface ILabel : IModelItem
    {
        ILabelOwner Owner { get; }
        string Text { get; }
        ILabelStyle Style { get; }
    }

    [Flags]
    public enum AdjacencyTypes
    {
        None = 0,
        Incoming = 1,
        Outgoing = 2,
        All = 3
    }

    [Flags]
    public enum GraphItemTypes
    {
        None = 0,
        Node = 1,
        Edge = 2,
        Port = 4,
        Bend = 8,
        Label = 16,
        All = 31
    }

    /// <summary>Which point of a node stays fixed when its size changes.</summary>
    public enum NodeAlignmentPolicy
    {
        Center,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public class ItemEventArgs<T> : EventArgs
    {
        public ItemEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }

    public interface IGraph
    {
        IReadOnlyList<INode> Nodes { get; }
        IReadOnlyList<IEdge> Edges { get; }
        IEnumerable<IPort> Ports { get; }
        event EventHandler<ItemEventArgs<INode>> NodeCreated;
        event EventHandler<ItemEventArgs<INode>> NodeRemoved;
        event EventHandler<ItemEventArgs<IEdge>> EdgeCreated;
        event EventHandler<ItemEventArgs<IEdge>> EdgeRemoved;
        event EventHandler<ItemEventArgs<IPort>> PortAdded;
        event EventHandler<ItemEventArgs<IPort>> PortRemoved;
        event EventHandler<ItemEventArgs<IBend>> BendAdded;
        event EventHandler<ItemEventArgs<IBend>> BendRemoved;
        event EventHandler<ItemEventArgs<ILabel>> LabelAdded;
        event EventHandler<ItemEventArgs<ILabel>> LabelRemoved;
        /// <summary>Raised when the layout, location, style, tag, text, ports or parent of an item change.</summary>
        event EventHandler<ItemEventArgs<IModelItem>> ItemChanged;
        INode CreateNode(RectD layout, INodeStyle style = null, object tag = null);
        IEdge CreateEdge(INode source, INode target, IEdgeStyle style = null, object tag = null);
        IEdge CreateEdge(IPort sourcePort, IPort targetPort, IEdgeStyle style = null, object tag = null);
        IPort AddPort(IPortOwner owner, PointD location, IPortStyle style = null, object tag = null);
        IBend AddBend(IEdge edge, PointD location, int index = -1);
        ILabel AddLabel(ILabelOwner owner, string text, ILabelStyle style = null, object tag = null);
        void Remove(IModelItem item);
        bool Contains(IModelItem item);
        void SetNodeLayout(INode node, RectD layout);
        void SetPortLocation(IPort port, PointD location);
        void SetBendLocation(IBend bend, PointD location);
        void ClearBends(IEdge edge);
        void SetEdgePorts(IEdge edge, IPort sourcePort, IPort targetPort);
        void SetLabelText(ILabel label, string text);
        void SetStyle(INode node, INodeStyle style);
        void SetStyle(IEdge edge, IEdgeStyle style);
        void SetStyle(IPort port, IPortStyle style);
        void SetStyle(ILabel label, ILabelStyle style);
        IEnumerable<IEdge> EdgesAt(IPortOwner owner, AdjacencyTypes types = AdjacencyTypes.All);
        IEnumerable<IEdge> EdgesAt(IPort port, AdjacencyTypes types = AdjacencyTypes.All);
        INode GetParent(INode node);
        void SetParent(INode node, INode parent);
        IEnumerable<INode> GetChildren(INode node);
    }

    public static class GraphExtensions
    {
        public static void SetNodeCenter(this IGraph graph, INode node, PointD center)
        {
            graph.SetNodeLayout(node, RectD.FromCenter(center, new SizeD(node.Layout.Width, node.Layout.Height)));
        }
    }

    /// <summary>A graph that holds its nodes, edges, ports, bends and labels and raises its events.</summary>
    public class DefaultGraph : IGraph
    {
        private readonly List<INode> nodes = new List<INode>();
        private readonly List<IEdge> edges = new List<IEdge>();

        public IReadOnlyList<INode> Nodes => nodes;
        public IReadOnlyList<IEdge> Edges => edges;
        public IEnumerable<IPort> Ports => nodes.SelectMany(n => n.Ports);

        public event EventHandler<ItemEventArgs<INode>> NodeCreated;
        public event EventHandler<ItemEventArgs<INode>> NodeRemoved;
        public event EventHandler<ItemEventArgs<IEdge>> EdgeCreated;
        public event EventHandler<ItemEventArgs<IEdge>> EdgeRemoved;
        public event EventHandler<ItemEventArgs<IPort>> PortAdded;
        public event EventHandler<ItemEventArgs<IPort>> PortRemoved;
        public event EventHandler<ItemEventArgs<IBend>> BendAdded;
        public event EventHandler<ItemEventArgs<IBend>> BendRemoved;
        public event EventHandler<ItemEventArgs<ILabel>> LabelAdded;
        public event EventHandler<ItemEventArgs<ILabel>> LabelRemoved;
        public event EventHandler<ItemEventArgs<IModelItem>> ItemChanged;

        public INode CreateNode(RectD layout, INodeStyle style = null, object tag = null)
        {
            var node = new Node { Tag = tag, Graph = this, Bounds = layout, Style = style ?? DefaultNodeStyle() };
            nodes.Add(node);
            Raise(NodeCreated, node);
            return node;
        }

        public IEdge CreateEdge(INode source, INode target, IEdgeStyle style = null, object tag = null)
        {
            return CreateEdge(AddPort(source, source.Layout.GetCenter()), AddPort(target, target.Layout.GetCenter()), style, tag);
        }

        public IEdge CreateEdge(IPort sourcePort, IPort targetPort, IEdgeStyle style = null, object tag = null)
        {
            Check(sourcePort);
            Check(targetPort);
            var edge = new Edge { Tag = tag, Graph = this, SourcePort = sourcePort, TargetPort = targetPort, Style = style ?? DefaultEdgeStyle() };
            edges.Add(edge);
            Raise(EdgeCreated, edge);
            return edge;
        }

        public IPort AddPort(IPortOwner owner, PointD location, IPortStyle style = null, object tag = null)
        {
            var node = (Node)Check(owner);
            // When no style is passed, the port keeps a null Style, and AddLabel does the same for
            // labels. In yFiles the graph's defaults supply a style in that case.
            var port = new Port { Tag = tag, Graph = this, Owner = node, Offset = location - node.Bounds.Center, Style = style };
            node.PortList.Add(port);
            Raise(PortAdded, port);
            return port;
        }

        public IBend AddBend(IEdge edge, PointD location, int index = -1)
        {
            var e = (Edge)Check(edge);
            var bend = new Bend { Graph = this, Owner = e, Location = location };
            e.BendList.Insert(index < 0 || index > e.BendList.Count ? e.BendList.Count : index, bend);
            Raise(BendAdded, bend);
            return bend;
        }

        public ILabel AddLabel(ILabelOwner owner, string text, ILabelStyle style = null, object tag = null)
        {
            var label = new Label { Tag = tag, Graph = this, Owner = owner, Text = text, Style = style };
            ((Item)Check(owner)).LabelList.Add(label);
            Raise(LabelAdded, label);
            return label;
        }

        public void Remove(IModelItem item)
        {
            Check(item);
            switch (item)
            {
                case Node node:
                    foreach (var child in GetChildren(node).ToList())
                    {
                        SetParent(child, node.Parent);
                    }

                    foreach (var port in node.PortList.ToList())
                    {
                        Remove(port);
                    }

                    RemoveLabels(node);
                    nodes.Remove(node);
                    node.Graph = null;
                    Raise(NodeRemoved, node);
                    break;
                case Edge edge:
                    ClearBends(edge);
                    RemoveLabels(edge);
                    edges.Remove(edge);
                    edge.Graph = null;
                    Raise(EdgeRemoved, edge);
                    break;
                case Port port:
                    foreach (var edge in EdgesAt(port).ToList())
                    {
                        Remove(edge);
                    }

                    port.Owner.PortList.Remove(port);
                    port.Graph = null;
                    Raise(PortRemoved, port);
                    break;
                case Bend bend:
                    bend.Owner.BendList.Remove(bend);
                    bend.Graph = null;
                    Raise(BendRemoved, bend);
                    break;
                case Label label:
                    ((Item)label.Owner).LabelList.Remove(label);
                    label.Graph = null;
                    Raise(LabelRemoved, label);
                    break;
            }
        }

        public bool Contains(IModelItem item) => item is Item i && i.Graph == this;

        public void SetNodeLayout(INode node, RectD layout)
        {
            ((Node)Check(node)).Bounds = layout;
            Changed(node);
        }

        public void SetPortLocation(IPort port, PointD location)
        {
            var p = (Port)Check(port);
            p.Offset = location - p.Owner.Bounds.Center;
            Changed(port);
        }

        public void SetBendLocation(IBend bend, PointD location)
        {
            ((Bend)Check(bend)).Location = location;
            Changed(bend);
        }

        public void ClearBends(IEdge edge)
        {
            foreach (var bend in ((Edge)Check(edge)).BendList.ToList())
            {
                Remove(bend);
            }
        }

        public void SetEdgePorts(IEdge edge, IPort sourcePort, IPort targetPort)
        {
            var e = (Edge)Check(edge);
            e.SourcePort = Check(sourcePort) as IPort;
            e.TargetPort = Check(targetPort) as IPort;
            Changed(edge);
        }

        public void SetLabelText(ILabel label, string text)
        {
            ((Label)Check(label)).Text = text;
            Changed(label);
        }

        public void SetStyle(INode node, INodeStyle style) => SetStyle(node, () => ((Node)node).Style = style);
        public void SetStyle(IEdge edge, IEdgeStyle style) => SetStyle(edge, () => ((Edge)edge).Style = style);
        public void SetStyle(IPort port, IPortStyle style) => SetStyle(port, () => ((Port)port).Style = style);
        public void SetStyle(ILabel label, ILabelStyle style) => SetStyle(label, () => ((Label)label).Style = style);

        public IEnumerable<IEdge> EdgesAt(IPortOwner owner, AdjacencyTypes types = AdjacencyTypes.All)
        {
            return edges.Where(e => (types.HasFlag(AdjacencyTypes.Outgoing) && e.SourcePort.Owner == owner) || (types.HasFlag(AdjacencyTypes.Incoming) && e.TargetPort.Owner == owner)).ToList();
        }

        public IEnumerable<IEdge> EdgesAt(IPort port, AdjacencyTypes types = AdjacencyTypes.All)
        {
            return edges.Where(e => (types.HasFlag(AdjacencyTypes.Outgoing) && e.SourcePort == port) || (types.HasFlag(AdjacencyTypes.Incoming) && e.TargetPort == port)).ToList();
        }

        public INode GetParent(INode node) => ((Node)Check(node)).Parent;

        public void SetParent(INode node, INode parent)
        {
            for (var p = parent; p != null; p = ((Node)p).Parent)
            {
                if (p == node)
                {
                    throw new ArgumentException("A node cannot become its own ancestor.");
                }
            }

            ((Node)Check(node)).Parent = parent == null ? null : (INode)Check(parent);
            Changed(node);
        }

        public IEnumerable<INode> GetChildren(INode node) => nodes.Where(n => ((Node)n).Parent == node);

        // Kept apart so that the WPF style types load only when a default style is needed.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static INodeStyle DefaultNodeStyle() => new ShapeNodeStyle();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEdgeStyle DefaultEdgeStyle() => new PolylineEdgeStyle();

        internal void Changed(IModelItem item) => ItemChanged?.Invoke(this, new ItemEventArgs<IModelItem>(item));

        private void SetStyle(IModelItem item, Action set)
        {
            Check(item);
            set();
            Changed(item);
        }

        private void RemoveLabels(Item owner)
        {
            foreach (var label in owner.LabelList.ToList())
            {
                Remove(label);
            }
        }

        private IModelItem Check(IModelItem item)
        {
            if (!Contains(item))
            {
                throw new ArgumentException("The item does not belong to this graph.");
            }

            return item;
        }

        private void Raise<T>(EventHandler<ItemEventArgs<T>> handler, T item) => handler?.Invoke(this, new ItemEventArgs<T>(item));

        private abstract class Item : IModelItem
        {
            private object tag;
            public DefaultGraph Graph;
            public readonly List<ILabel> LabelList = new List<ILabel>();

            public object Tag
            {
                get => tag;
                set
                {
                    tag = value;
                    Graph?.Changed(this);
                }
            }

            public IReadOnlyList<ILabel> Labels => LabelList;
        }

        private sealed class Node : Item, INode
        {
            public RectD Bounds;
            public INode Parent;
            public readonly List<IPort> PortList = new List<IPort>();
            public IRectangle Layout => Bounds;
            public INodeStyle Style { get; set; }
            public IReadOnlyList<IPort> Ports => PortList;
        }

        private sealed class Edge : Item, IEdge
        {
            public readonly List<IBend> BendList = new List<IBend>();
            public IPort SourcePort { get; set; }
            public IPort TargetPort { get; set; }
            public IReadOnlyList<IBend> Bends => BendList;
            public IEdgeStyle Style { get; set; }
        }

        private sealed class Port : Item, IPort
        {
            public Node Owner;
            public PointD Offset;
            IPortOwner IPort.Owner => Owner;
            public PointD Location => Owner.Bounds.Center + Offset;
            public IPortStyle Style { get; set; }
        }

        private sealed class Bend : Item, IBend
        {
            public Edge Owner;
            IEdge IBend.Owner => Owner;
            public PointD Location { get; set; }
        }

        private sealed class Label : Item, ILabel
        {
            public ILabelOwner Owner { get; set; }
            public string Text { get; set; }
            public ILabelStyle Style { get; set; }
        }
    }
}

namespace yWorks.Graph.ViewModelSupport
{
    using System.Linq;

    /// <summary>Finds the graph item that shows a given view model (its tag).</summary>
    public static class TagLookup
    {
        public static IModelItem FindItemByTag(this IGraph graph, object tag)
        {
            return graph.Nodes.Cast<IModelItem>().Concat(graph.Edges).Concat(graph.Ports).FirstOrDefault(i => Equals(i.Tag, tag));
        }
    }
}
