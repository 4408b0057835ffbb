// Stands in for the outside graph library (yWorks.Algorithms, yWorks.Layout, yWorks.Layout.Router),
// written from the project's callers.
using System.Collections.Generic;
using System.Linq;
using yWorks.Geometry;

namespace yWorks.Algorithms
{
    public class Node
    {
        internal Node(Graph graph)
        {
            Graph = graph;
        }

        public Graph Graph { get; }
        public IEnumerable<Edge> Edges => Graph.Edges.Where(e => e.Source == this || e.Target == this);
    }

    public class Edge
    {
        internal Edge(Node source, Node target)
        {
            Source = source;
            Target = target;
        }

        public Node Source { get; }
        public Node Target { get; }
    }

    public interface IDataProvider
    {
        object Get(object dataHolder);
    }

    public interface IEdgeMap : IDataProvider
    {
        void Set(object edge, object value);
    }

    public interface INodeMap : IDataProvider
    {
        void Set(object node, object value);
    }

    /// <summary>A plain directed graph with data providers registered under keys.</summary>
    public class Graph
    {
        private readonly List<Node> nodes = new List<Node>();
        private readonly List<Edge> edges = new List<Edge>();
        private readonly Dictionary<object, IDataProvider> providers = new Dictionary<object, IDataProvider>();

        public IReadOnlyList<Node> Nodes => nodes;
        public IReadOnlyList<Edge> Edges => edges;

        public Node CreateNode()
        {
            var node = new Node(this);
            nodes.Add(node);
            return node;
        }

        public Edge CreateEdge(Node source, Node target)
        {
            var edge = new Edge(source, target);
            edges.Add(edge);
            return edge;
        }

        public IEdgeMap CreateEdgeMap() => new DataMap();
        public INodeMap CreateNodeMap() => new DataMap();
        public void AddDataProvider(object key, IDataProvider provider) => providers[key] = provider;
        public IDataProvider GetDataProvider(object key) => providers.TryGetValue(key, out var provider) ? provider : null;
        public void RemoveDataProvider(object key) => providers.Remove(key);

        private sealed class DataMap : IEdgeMap, INodeMap
        {
            private readonly Dictionary<object, object> values = new Dictionary<object, object>();

            public object Get(object dataHolder) => values.TryGetValue(dataHolder, out var value) ? value : null;
            public void Set(object key, object value) => values[key] = value;
        }
    }
}

namespace yWorks.Layout
{
    using yWorks.Algorithms;

    /// <summary>A graph whose nodes have rectangles and whose edges have paths (absolute points, ends included).</summary>
    public class LayoutGraph : Graph
    {
        private readonly Dictionary<Node, RectD> layouts = new Dictionary<Node, RectD>();
        private readonly Dictionary<Edge, List<PointD>> paths = new Dictionary<Edge, List<PointD>>();

        /// <summary>
        /// Gives a RectD value, and a zero-sized one at the origin for a node whose location and
        /// size were never set; yFiles' LayoutGraph.GetLayout gives the node's INodeLayout object
        /// instead.
        /// </summary>
        public RectD GetLayout(Node node) => layouts.TryGetValue(node, out var r) ? r : new RectD(0, 0, 0, 0);
        public PointD GetCenter(Node node) => GetLayout(node).Center;
        public void SetLocation(Node node, double x, double y) => layouts[node] = new RectD(x, y, GetLayout(node).Width, GetLayout(node).Height);
        public void SetSize(Node node, double width, double height) => layouts[node] = new RectD(GetLayout(node).X, GetLayout(node).Y, width, height);
        public void SetCenter(Node node, double x, double y) => layouts[node] = RectD.FromCenter(new PointD(x, y), GetLayout(node).Size);

        /// <summary>The edge's points; a straight line between the node centres until a path is set.</summary>
        public List<PointD> GetPath(Edge edge) => paths.TryGetValue(edge, out var p) ? p.ToList() : new List<PointD> { GetCenter(edge.Source), GetCenter(edge.Target) };
        public void SetPath(Edge edge, IEnumerable<PointD> points) => paths[edge] = points.ToList();
    }

    public interface ILayoutAlgorithm
    {
        void ApplyLayout(LayoutGraph graph);
    }

    public enum PortSide
    {
        Any,
        North,
        East,
        South,
        West
    }

    public class PortConstraint
    {
        private PortConstraint(PortSide side, bool strong)
        {
            Side = side;
            Strong = strong;
        }

        public PortSide Side { get; }
        /// <summary>True when the side is a rule and not a preference.</summary>
        public bool Strong { get; }

        public static PortConstraint Create(PortSide side, bool strong = false) => new PortConstraint(side, strong);
    }

    /// <summary>Keys of the edge maps that hold a <see cref="PortConstraint"/> for each edge end.</summary>
    public static class PortConstraintKeys
    {
        public static readonly object SourcePortConstraintDpKey = "SourcePortConstraint";
        public static readonly object TargetPortConstraintDpKey = "TargetPortConstraint";
    }
}

namespace yWorks.Layout.Router
{
    using yWorks.Algorithms;

    /// <summary>Routes each edge orthogonally, leaving and entering its nodes on the constrained sides.</summary>
    public class OrthogonalPatternEdgeRouter : ILayoutAlgorithm
    {
        /// <summary>Length of the first and last segment when the edge must turn around.</summary>
        public double MinimumDistance { get; set; } = 10;

        /// <summary>
        /// Each edge gets one path, built from a fixed pattern out of its own two node rectangles
        /// and port sides only; other nodes and edges are never looked at. The yFiles router
        /// instead weighs costs such as node crossings, edge crossings and bends among several
        /// patterns and takes the cheapest.
        /// </summary>
        public void ApplyLayout(LayoutGraph graph)
        {
            foreach (var edge in graph.Edges)
            {
                graph.SetPath(edge, Route(graph.GetLayout(edge.Source), graph.GetLayout(edge.Target), Side(graph, PortConstraintKeys.SourcePortConstraintDpKey, edge), Side(graph, PortConstraintKeys.TargetPortConstraintDpKey, edge)));
            }
        }

        private static PortSide Side(LayoutGraph graph, object key, Edge edge) => (graph.GetDataProvider(key)?.Get(edge) as PortConstraint)?.Side ?? PortSide.Any;

        private List<PointD> Route(RectD source, RectD target, PortSide sourceSide, PortSide targetSide)
        {
            if (sourceSide == PortSide.Any)
            {
                sourceSide = target.Center.X >= source.Center.X ? PortSide.East : PortSide.West;
            }

            if (targetSide == PortSide.Any)
            {
                targetSide = source.Center.X <= target.Center.X ? PortSide.West : PortSide.East;
            }

            bool horizontal1 = sourceSide == PortSide.East || sourceSide == PortSide.West, horizontal2 = targetSide == PortSide.East || targetSide == PortSide.West;
            PointD start = SidePoint(source, sourceSide), end = SidePoint(target, targetSide);
            var path = new List<PointD> { start };
            if (horizontal1 != horizontal2)
            {
                path.Add(horizontal1 ? new PointD(end.X, start.Y) : new PointD(start.X, end.Y));
            }
            else
            {
                // Both ends horizontal; vertical ends are handled the same way with x and y swapped.
                bool swap = !horizontal1;
                PointD S(PointD p) => swap ? new PointD(p.Y, p.X) : p;
                PointD s = S(start), t = S(end), d1 = S(Direction(sourceSide)), d2 = S(Direction(targetSide));
                var middle = (s.X + t.X) / 2;
                if ((middle - s.X) * d1.X >= MinimumDistance && (middle - t.X) * d2.X >= MinimumDistance)
                {
                    path.Add(S(new PointD(middle, s.Y)));
                    path.Add(S(new PointD(middle, t.Y)));
                }
                else
                {
                    PointD p1 = s + d1 * MinimumDistance, p2 = t + d2 * MinimumDistance;
                    var y = (p1.Y + p2.Y) / 2;
                    path.AddRange(new[] { p1, new PointD(p1.X, y), new PointD(p2.X, y), p2 }.Select(S));
                }
            }

            path.Add(end);
            path = path.Where((p, i) => i == 0 || p != path[i - 1]).ToList();
            return path.Where((p, i) => i == 0 || i == path.Count - 1 || !((path[i - 1].X == p.X && p.X == path[i + 1].X) || (path[i - 1].Y == p.Y && p.Y == path[i + 1].Y))).ToList();
        }

        private static PointD SidePoint(RectD r, PortSide side)
        {
            switch (side)
            {
                case PortSide.North: return new PointD(r.Center.X, r.Y);
                case PortSide.South: return new PointD(r.Center.X, r.MaxY);
                case PortSide.West: return new PointD(r.X, r.Center.Y);
                default: return new PointD(r.MaxX, r.Center.Y);
            }
        }

        private static PointD Direction(PortSide side) => side == PortSide.North ? new PointD(0, -1) : side == PortSide.South ? new PointD(0, 1) : side == PortSide.West ? new PointD(-1, 0) : new PointD(1, 0);
    }

    /// <summary>Routes the edges with its path finder, then spreads inner vertical segments that share a channel.</summary>
    public class ChannelEdgeRouter : ILayoutAlgorithm
    {
        public ILayoutAlgorithm PathFinderStrategy { get; set; } = new OrthogonalPatternEdgeRouter();
        public double EdgeDistance { get; set; } = 5;

        public void ApplyLayout(LayoutGraph graph)
        {
            PathFinderStrategy.ApplyLayout(graph);
            var paths = graph.Edges.ToDictionary(e => e, graph.GetPath);
            var segments = paths.SelectMany(p => Enumerable.Range(1, System.Math.Max(0, p.Value.Count - 3)).Where(i => p.Value[i].X == p.Value[i + 1].X).Select(i => new { Edge = p.Key, Index = i }));
            foreach (var channel in segments.GroupBy(s => System.Math.Round(paths[s.Edge][s.Index].X)).Where(g => g.Count() > 1))
            {
                var list = channel.ToList();
                for (var k = 0; k < list.Count; k++)
                {
                    var path = paths[list[k].Edge];
                    var shift = new PointD((k - (list.Count - 1) / 2.0) * EdgeDistance, 0);
                    path[list[k].Index] += shift;
                    path[list[k].Index + 1] += shift;
                }
            }

            foreach (var pair in paths)
            {
                graph.SetPath(pair.Key, pair.Value);
            }
        }
    }
}
