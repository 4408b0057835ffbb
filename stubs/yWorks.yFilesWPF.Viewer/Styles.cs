// Stands in for the outside graph library (yWorks.Graph.Styles), written from the project's callers.
// Styles only keep their settings; nothing is drawn.
using System.Windows.Media;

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
