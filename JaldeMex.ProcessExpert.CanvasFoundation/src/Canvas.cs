// The plain WPF canvas of the editors: a graph of node controls joined by edges between port
// controls, laid on a Canvas (the graph library's control draws the editors' graphs; this canvas is
// the base of the edges and ports the editors derive).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;

namespace JaldeMex.ProcessExpert.CanvasFoundation.Model
{
    /// <summary>The canvas holding the nodes of a graph and the edges between their ports.</summary>
    public class BaseGraph : Canvas
    {
        public List<Node> Nodes { get; } = new List<Node>();

        public List<BaseEdge> Edges { get; } = new List<BaseEdge>();

        public void AddNode(Node node)
        {
            Nodes.Add(node);
            Children.Add(node);
            node.Graph = this;
        }

        public void AddEdge(BaseEdge edge)
        {
            Edges.Add(edge);
            Children.Add(edge.Visual);
        }
    }

    /// <summary>A canvas whose edges are drawn by the user from port to port.</summary>
    public class BaseGraphEditor : BaseGraph
    {
        /// <summary>The edges leaving the port follow its magnetic state: their end moves realign its node.</summary>
        public void UpdateSourcePortMagneticBehavior(BasePort port)
        {
            foreach (var edge in Edges.Where(e => e.SourcePort == port))
            {
                edge.RefreshGeometry();
            }
        }
    }

    /// <summary>A node control of the canvas, placed at its position.</summary>
    public class Node : ContentControl, Core.Selector.ISelectable
    {
        public BaseGraph Graph { get; internal set; }

        public Point Position
        {
            get { return new Point(Canvas.GetLeft(this) is double x && !double.IsNaN(x) ? x : 0, Canvas.GetTop(this) is double y && !double.IsNaN(y) ? y : 0); }
            set
            {
                Canvas.SetLeft(this, value.X);
                Canvas.SetTop(this, value.Y);
            }
        }
    }

    /// <summary>A port control on a node of the canvas; its DataContext is the logical port it shows.</summary>
    public class BasePort : ContentControl
    {
        public static readonly DependencyProperty HorizontalConnectorAlignmentProperty =
            DependencyProperty.Register("HorizontalConnectorAlignment", typeof(HorizontalAlignment), typeof(BasePort),
                new FrameworkPropertyMetadata(HorizontalAlignment.Right));

        public HorizontalAlignment HorizontalConnectorAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalConnectorAlignmentProperty); }
            set { SetValue(HorizontalConnectorAlignmentProperty, value); }
        }

        public YPortControlBase Control { get; set; }

        /// <summary>The graph of the node the port stands on.</summary>
        public BaseGraph BaseGraph => GetNode()?.Graph;

        public Node GetNode()
        {
            DependencyObject current = this;
            while (current != null && !(current is Node))
            {
                current = VisualTreeHelper.GetParent(current) ?? (current as FrameworkElement)?.Parent;
            }

            return (Node)current;
        }

        /// <summary>Moves the port's node so that its connector meets the opposite end; a plain port stays.</summary>
        public virtual void MagneticAlignment(PortMoveEventArgs opposite)
        {
        }
    }

    /// <summary>Where a port's connector lies on the canvas.</summary>
    public static class SimplePort
    {
        /// <summary>The connector point of the port: on its left or right side (as its alignment says), halfway down.</summary>
        public static Point GetAbsoluteConnector(Node node, BasePort port, bool vertical)
        {
            var offset = node != null && node.IsAncestorOf(port) ? port.TransformToAncestor(node).Transform(new Point()) : new Point();
            var x = port.HorizontalConnectorAlignment == HorizontalAlignment.Left ? 0 : port.ActualWidth;
            var y = vertical ? port.ActualHeight / 2 : 0;
            var position = node?.Position ?? new Point();
            return new Point(position.X + offset.X + x, position.Y + offset.Y + y);
        }
    }

    /// <summary>An edge of the canvas between two port controls, drawn as a polyline through its bends.</summary>
    public class BaseEdge
    {
        private readonly Polyline line = new Polyline { Stroke = Brushes.Black, StrokeThickness = 1 };
        private Point endPoint;

        public BaseEdge()
        {
        }

        public BaseEdge(BaseGraph graph, bool isDummy = false)
        {
            Graph = graph;
            IsDummy = isDummy;
        }

        public BaseGraph Graph { get; }

        /// <summary>Whether the edge is the one dragged from a port before its target is known.</summary>
        public bool IsDummy { get; }

        public object DataContext { get; set; }

        public BasePort SourcePort { get; set; }

        public BasePort TargetPort { get; set; }

        public DefaultPort LogicalSourcePort => SourcePort?.DataContext as DefaultPort;

        public DefaultPort LogicalTargetPort => TargetPort?.DataContext as DefaultPort;

        public UIElement Visual => line;

        public DefaultEdgeArrow SourceArrow { get; set; } = new DefaultEdgeArrow();

        public DefaultEdgeArrow TargetArrow { get; set; } = new DefaultEdgeArrow();

        public List<Point> Bends { get; } = new List<Point>();

        public Node SourceNode() => SourcePort?.GetNode();

        public Node TargetNode() => TargetPort?.GetNode();

        /// <summary>Moves the free end of the edge (its target end while it is dragged).</summary>
        public virtual void SetEndPoint(Point point, bool initialize = false, bool updateYedge = false)
        {
            endPoint = point;
            RefreshGeometry();
        }

        public virtual void SetBends(List<Point> bends)
        {
            Bends.Clear();
            Bends.AddRange(bends);
            RefreshGeometry();
        }

        /// <summary>The points the edge passes through, from its source's connector to its end.</summary>
        public List<Point> GetPoints()
        {
            var points = new List<Point>();
            if (SourcePort != null)
            {
                points.Add(SimplePort.GetAbsoluteConnector(SourceNode(), SourcePort, true));
            }

            points.AddRange(Bends);
            points.Add(TargetPort != null ? SimplePort.GetAbsoluteConnector(TargetNode(), TargetPort, true) : endPoint);
            return points;
        }

        public void RefreshGeometry()
        {
            line.Points = new PointCollection(GetPoints());
            RefreshArrows();
        }

        /// <summary>Turns both arrows along the edge's end segment.</summary>
        protected virtual void RefreshArrows()
        {
            var angle = Edge.GetAngle(this);
            SourceArrow.SetAngle(angle);
            TargetArrow.SetAngle(angle);
        }

        /// <summary>Called when the edge's style is replaced.</summary>
        protected virtual void OnStyleChanged()
        {
        }

        public void SetStyle(Brush stroke, double thickness)
        {
            line.Stroke = stroke;
            line.StrokeThickness = thickness;
            OnStyleChanged();
        }
    }

    /// <summary>An edge whose visual runs the command of its data (its stroke keeps its size at any zoom).</summary>
    public class CommandBoundEdge : BaseEdge
    {
        public CommandBoundEdge(BaseGraph graph)
            : base(graph)
        {
        }

        /// <summary>Keeps the edge's stroke one pixel wide whatever the graph's scale.</summary>
        public void KeepSize()
        {
            var scale = Graph?.LayoutTransform?.Value.M11 ?? 1;
            ((Shape)Visual).StrokeThickness = scale > 0 ? 1 / scale : 1;
        }
    }

    public partial class Edge
    {
        /// <summary>The angle, in degrees, of the last segment of the edge.</summary>
        public static double GetAngle(BaseEdge edge)
        {
            var points = edge.GetPoints();
            if (points.Count < 2)
            {
                return 0;
            }

            var vector = points[points.Count - 1] - points[points.Count - 2];
            return Math.Atan2(vector.Y, vector.X) * 180 / Math.PI;
        }
    }
}

namespace JaldeMex.ProcessExpert.GraphExplorerControl.Controls
{
    /// <summary>A node of the explorers' graph tree; its DataContext is the view model it shows.</summary>
    public class GraphTreeNode : ContentControl
    {
    }
}
