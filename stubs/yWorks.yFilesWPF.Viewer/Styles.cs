// Stands in for the outside graph library (yWorks.Graph.Styles), written from the project's callers.
// Styles only keep their settings; nothing is drawn.
using System.Windows;
using System.Windows.Media;
using yWorks.Geometry;

namespace yWorks.Graph.Styles
{
    public interface INodeStyle
    {
    }

    public interface IEdgeStyle
    {
    }

    public interface IPortStyle
    {
    }

    public interface ILabelStyle
    {
    }

    public enum ShapeNodeShape
    {
        Rectangle,
        RoundRectangle,
        Ellipse,
        Triangle,
        Diamond
    }

    /// <summary>The outline of each node shape.</summary>
    public static class Shapes
    {
        public static System.Windows.Media.Geometry GetGeometry(ShapeNodeShape shape, RectD bounds)
        {
            var r = bounds.ToRect();
            var c = bounds.Center;
            switch (shape)
            {
                case ShapeNodeShape.RoundRectangle: return new RectangleGeometry(r, 5, 5);
                case ShapeNodeShape.Ellipse: return new EllipseGeometry(r);
                case ShapeNodeShape.Triangle: return Polygon(new Point(c.X, r.Top), r.BottomRight, r.BottomLeft);
                case ShapeNodeShape.Diamond: return Polygon(new Point(c.X, r.Top), new Point(r.Right, c.Y), new Point(c.X, r.Bottom), new Point(r.Left, c.Y));
                default: return new RectangleGeometry(r);
            }
        }

        private static System.Windows.Media.Geometry Polygon(params Point[] points) => new PathGeometry(new[] { new PathFigure(points[0], new[] { new PolyLineSegment(points, true) }, true) });
    }

    public class ShapeNodeStyle : INodeStyle
    {
        public Brush Brush { get; set; } = Brushes.White;
        public Pen Pen { get; set; } = new Pen(Brushes.Black, 1);
        public ShapeNodeShape Shape { get; set; }
    }

    public enum ArrowType
    {
        None,
        Default,
        Simple,
        Short,
        Diamond,
        Circle,
        Cross,
        Triangle,
        TriangleThin4
    }

    public interface IArrow
    {
        ArrowType Type { get; }
    }

    public class Arrow : IArrow
    {
        public Brush Brush { get; set; } = Brushes.Black;
        public Pen Pen { get; set; }
        public ArrowType Type { get; set; } = ArrowType.Default;
    }

    public static class Arrows
    {
        public static readonly IArrow None = new Arrow { Type = ArrowType.None };
        public static readonly IArrow Default = new Arrow();
    }

    public class PolylineEdgeStyle : IEdgeStyle
    {
        public Pen Pen { get; set; } = new Pen(Brushes.Black, 1);
        public IArrow SourceArrow { get; set; } = Arrows.None;
        public IArrow TargetArrow { get; set; } = Arrows.None;
    }
}
