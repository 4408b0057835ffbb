// Stands in for the outside graph library (yWorks.Controls), written from the project's callers.
// The controls keep their graph, selection, zoom and viewport; they draw nothing themselves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using yWorks.Canvas.Utils;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;
using yWorks.Utils;

namespace yWorks.Controls
{
    public class CanvasControl : Control
    {
        private double zoom = 1;
        private PointD viewPoint;
        private IInputMode inputMode;

        public event EventHandler ZoomChanged;
        public event EventHandler ViewportChanged;

        public double Zoom
        {
            get => zoom;
            set
            {
                // Any positive finite value is taken as it is. This stub applies no minimum or
                // maximum zoom, unlike yFiles, whose CanvasControl clamps the zoom to its
                // MinimumZoom and MaximumZoom.
                if (value <= 0 || double.IsNaN(value) || double.IsInfinity(value))
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                zoom = value;
                ZoomChanged?.Invoke(this, EventArgs.Empty);
                ViewportChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The world point shown at the top left corner of the control.</summary>
        public PointD ViewPoint
        {
            get => viewPoint;
            set
            {
                viewPoint = value;
                ViewportChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double MouseWheelZoomFactor { get; set; } = 1.2;
        public double HitTestRadius { get; set; } = 3;
        public RectD Viewport => new RectD(ViewPoint.X, ViewPoint.Y, ActualWidth / Zoom, ActualHeight / Zoom);
        public RectD ContentRect { get; set; } = RectD.Empty;

        public IInputMode InputMode
        {
            get => inputMode;
            set
            {
                inputMode?.Uninstall(inputMode.InputModeContext);
                inputMode = value;
                inputMode?.Install(new InputModeContext(this, null));
            }
        }

        public void UpdateContentRect(InsetsD margins = default(InsetsD)) => ContentRect = GetContentBounds().GetEnlarged(margins);

        /// <summary>Zooms and scrolls so that the rectangle fills the control, centred.</summary>
        public void ZoomTo(RectD rectangle)
        {
            if (rectangle.IsEmpty || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return;
            }

            Zoom = Math.Min(ActualWidth / Math.Max(rectangle.Width, 1), ActualHeight / Math.Max(rectangle.Height, 1));
            ViewPoint = new PointD(rectangle.Center.X - ActualWidth / Zoom / 2, rectangle.Center.Y - ActualHeight / Zoom / 2);
        }

        public void FitContent()
        {
            UpdateContentRect();
            ZoomTo(ContentRect);
        }

        public PointD ToWorldCoordinates(Point viewCoordinates) => new PointD(viewCoordinates.X / Zoom + ViewPoint.X, viewCoordinates.Y / Zoom + ViewPoint.Y);
        public Point ToViewCoordinates(PointD worldCoordinates) => new Point((worldCoordinates.X - ViewPoint.X) * Zoom, (worldCoordinates.Y - ViewPoint.Y) * Zoom);

        protected internal virtual RectD GetContentBounds() => RectD.Empty;
    }

    /// <summary>The control that hosts a node's own control inside the graph.</summary>
    public class NodeControl : ContentControl
    {
    }

    public class GraphControl : CanvasControl
    {
        private IGraph graph;

        public GraphControl()
        {
            Graph = new DefaultGraph();
        }

        public IGraph Graph
        {
            get => graph;
            set
            {
                graph = value ?? new DefaultGraph();
                Selection = new GraphSelection(graph);
                GraphModelManager = new GraphModelManager(graph);
            }
        }

        public IGraphSelection Selection { get; private set; }
        public GraphModelManager GraphModelManager { get; private set; }

        protected internal override RectD GetContentBounds()
        {
            var bounds = Graph.Nodes.Aggregate(RectD.Empty, (r, n) => RectD.Add(r, n.Layout.ToRectD()));
            return Graph.Edges.SelectMany(e => e.GetPathPoints()).Aggregate(bounds, RectD.Add);
        }
    }

    public class GraphVisualCreator
    {
        public INodeStyle NodeStyle { get; set; }
        public IEdgeStyle EdgeStyle { get; set; }
    }

    /// <summary>Shows the graph of another control; its input mode moves that control's viewport.</summary>
    public class GraphOverviewControl : CanvasControl
    {
        public GraphOverviewControl()
        {
            InputMode = OverviewInputMode = new OverviewInputMode();
        }

        public GraphControl GraphControl { get; set; }
        public GraphVisualCreator GraphVisualCreator { get; } = new GraphVisualCreator();
        public OverviewInputMode OverviewInputMode { get; }

        protected internal override RectD GetContentBounds() => GraphControl?.GetContentBounds() ?? RectD.Empty;
    }

    public static class Pens
    {
        public static Pen DarkGoldenrod { get; } = Freeze(new Pen(Brushes.DarkGoldenrod, 1));

        private static Pen Freeze(Pen pen)
        {
            pen.Freeze();
            return pen;
        }
    }

    public interface ICanvasObject
    {
        object UserObject { get; }
        bool Visible { get; set; }
        void ToFront();
        void ToBack();
    }

    /// <summary>Keeps the drawing order of the graph items.</summary>
    public class GraphModelManager
    {
        private readonly IGraph graph;
        private readonly List<ICanvasObject> order = new List<ICanvasObject>();

        public GraphModelManager(IGraph graph)
        {
            this.graph = graph;
        }

        /// <summary>The canvas objects from back to front.</summary>
        public IEnumerable<ICanvasObject> CanvasObjects => order;

        public ICanvasObject GetMainCanvasObject(IModelItem item)
        {
            order.RemoveAll(o => !graph.Contains((IModelItem)o.UserObject));
            if (!graph.Contains(item))
            {
                return null;
            }

            var result = order.FirstOrDefault(o => o.UserObject == item);
            if (result == null)
            {
                order.Add(result = new CanvasObject(order, item));
            }

            return result;
        }

        private sealed class CanvasObject : ICanvasObject
        {
            private readonly List<ICanvasObject> order;

            public CanvasObject(List<ICanvasObject> order, object userObject)
            {
                this.order = order;
                UserObject = userObject;
            }

            public object UserObject { get; }
            public bool Visible { get; set; } = true;

            public void ToFront()
            {
                order.Remove(this);
                order.Add(this);
            }

            public void ToBack()
            {
                order.Remove(this);
                order.Insert(0, this);
            }
        }
    }

    public class ItemSelectionChangedEventArgs<T> : EventArgs
    {
        public ItemSelectionChangedEventArgs(T item, bool itemSelected)
        {
            Item = item;
            ItemSelected = itemSelected;
        }

        public T Item { get; }
        public bool ItemSelected { get; }
    }

    public interface ISelectionModel<T> : IEnumerable<T>
    {
        event EventHandler<ItemSelectionChangedEventArgs<T>> ItemSelectionChanged;
        int Count { get; }
        bool IsSelected(T item);
        void SetSelected(T item, bool selected);
        void Clear();
    }

    public interface IGraphSelection : ISelectionModel<IModelItem>
    {
        ISelectionModel<INode> SelectedNodes { get; }
        ISelectionModel<IEdge> SelectedEdges { get; }
        ISelectionModel<IPort> SelectedPorts { get; }
        ISelectionModel<IBend> SelectedBends { get; }
        ISelectionModel<ILabel> SelectedLabels { get; }
    }

    public class SelectionModel<T> : ISelectionModel<T>
    {
        private readonly List<T> items = new List<T>();

        public event EventHandler<ItemSelectionChangedEventArgs<T>> ItemSelectionChanged;

        public int Count => items.Count;

        public bool IsSelected(T item) => items.Contains(item);

        public void SetSelected(T item, bool selected)
        {
            if (item == null || selected == IsSelected(item))
            {
                return;
            }

            if (selected)
            {
                items.Add(item);
            }
            else
            {
                items.Remove(item);
            }

            ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs<T>(item, selected));
        }

        public void Clear() => items.ToList().ForEach(i => SetSelected(i, false));
        public IEnumerator<T> GetEnumerator() => items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The selected items of a graph; removed items leave the selection.</summary>
    public class GraphSelection : IGraphSelection
    {
        private readonly SelectionModel<INode> nodes = new SelectionModel<INode>();
        private readonly SelectionModel<IEdge> edges = new SelectionModel<IEdge>();
        private readonly SelectionModel<IPort> ports = new SelectionModel<IPort>();
        private readonly SelectionModel<IBend> bends = new SelectionModel<IBend>();
        private readonly SelectionModel<ILabel> labels = new SelectionModel<ILabel>();

        public GraphSelection(IGraph graph)
        {
            Forward(nodes);
            Forward(edges);
            Forward(ports);
            Forward(bends);
            Forward(labels);
            graph.NodeRemoved += (s, e) => nodes.SetSelected(e.Item, false);
            graph.EdgeRemoved += (s, e) => edges.SetSelected(e.Item, false);
            graph.PortRemoved += (s, e) => ports.SetSelected(e.Item, false);
            graph.BendRemoved += (s, e) => bends.SetSelected(e.Item, false);
            graph.LabelRemoved += (s, e) => labels.SetSelected(e.Item, false);
        }

        public event EventHandler<ItemSelectionChangedEventArgs<IModelItem>> ItemSelectionChanged;

        public ISelectionModel<INode> SelectedNodes => nodes;
        public ISelectionModel<IEdge> SelectedEdges => edges;
        public ISelectionModel<IPort> SelectedPorts => ports;
        public ISelectionModel<IBend> SelectedBends => bends;
        public ISelectionModel<ILabel> SelectedLabels => labels;
        public int Count => nodes.Count + edges.Count + ports.Count + bends.Count + labels.Count;

        public bool IsSelected(IModelItem item)
        {
            switch (item)
            {
                case INode n: return nodes.IsSelected(n);
                case IEdge e: return edges.IsSelected(e);
                case IPort p: return ports.IsSelected(p);
                case IBend b: return bends.IsSelected(b);
                case ILabel l: return labels.IsSelected(l);
                default: return false;
            }
        }

        public void SetSelected(IModelItem item, bool selected)
        {
            switch (item)
            {
                case INode n: nodes.SetSelected(n, selected); break;
                case IEdge e: edges.SetSelected(e, selected); break;
                case IPort p: ports.SetSelected(p, selected); break;
                case IBend b: bends.SetSelected(b, selected); break;
                case ILabel l: labels.SetSelected(l, selected); break;
            }
        }

        public void Clear()
        {
            nodes.Clear();
            edges.Clear();
            ports.Clear();
            bends.Clear();
            labels.Clear();
        }

        public IEnumerator<IModelItem> GetEnumerator() => nodes.Cast<IModelItem>().Concat(edges).Concat(ports).Concat(bends).Concat(labels).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void Forward<T>(SelectionModel<T> model) where T : IModelItem
        {
            model.ItemSelectionChanged += (s, e) => ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs<IModelItem>(e.Item, e.ItemSelected));
        }
    }

    /// <summary>Splits the printed area into pages; sending them to a printer is left to the host.</summary>
    public class CanvasPrintDocument
    {
        public CanvasPrintDocument(CanvasControl canvas)
        {
            Canvas = canvas;
        }

        public CanvasControl Canvas { get; }
        public RectD PrintRectangle { get; set; } = RectD.Empty;
        public double Scale { get; set; } = 1;
        public bool ScaleDownToFitPage { get; set; }
        /// <summary>Printable page size in device independent pixels (US Letter by default).</summary>
        public SizeD PageSize { get; set; } = new SizeD(816, 1056);
        /// <summary>The world area of each page of the last Print call.</summary>
        public IReadOnlyList<RectD> Pages { get; private set; } = new List<RectD>();
        public bool ShowPrintDialog { get; private set; }

        public void Print(bool showPrintDialog, bool showPreview = false)
        {
            ShowPrintDialog = showPrintDialog;
            if (PrintRectangle.IsEmpty)
            {
                Canvas.UpdateContentRect();
            }

            var area = PrintRectangle.IsEmpty ? Canvas.ContentRect : PrintRectangle;
            var pages = new List<RectD>();
            if (!area.IsEmpty)
            {
                var scale = ScaleDownToFitPage ? Math.Min(Scale, Math.Min(PageSize.Width / Math.Max(area.Width, 1), PageSize.Height / Math.Max(area.Height, 1))) : Scale;
                double w = PageSize.Width / scale, h = PageSize.Height / scale;
                int columns = Math.Max(1, (int)Math.Ceiling(area.Width / w)), rows = Math.Max(1, (int)Math.Ceiling(area.Height / h));
                for (var r = 0; r < rows; r++)
                {
                    for (var c = 0; c < columns; c++)
                    {
                        pages.Add(new RectD(area.X + c * w, area.Y + r * h, Math.Min(w, area.Width - c * w), Math.Min(h, area.Height - r * h)));
                    }
                }
            }

            Pages = pages;
        }
    }

    public class ContextConfigurator
    {
        public ContextConfigurator(RectD worldBounds, double scale)
        {
            WorldBounds = worldBounds;
            Scale = scale;
        }

        public RectD WorldBounds { get; }
        public double Scale { get; }
    }

    public enum ExportMode
    {
        Default,
        WYSIWYG
    }

    /// <summary>Renders the part of a canvas given by the configurator into a bitmap.</summary>
    public class PixelImageExporter
    {
        public PixelImageExporter(ContextConfigurator configurator)
        {
            Configurator = configurator;
        }

        public ContextConfigurator Configurator { get; }
        public Brush Background { get; set; }

        public virtual void Export(CanvasControl canvas, Stream stream, string mimeType)
        {
            var world = Configurator.WorldBounds;
            int w = Math.Max(1, (int)Math.Ceiling(world.Width * Configurator.Scale)), h = Math.Max(1, (int)Math.Ceiling(world.Height * Configurator.Scale));
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                if (Background != null)
                {
                    dc.DrawRectangle(Background, null, new Rect(0, 0, w, h));
                }

                // The VisualBrush paints the control only as WPF renders it. Because these
                // controls draw no graph items, the bitmap holds just the background and the
                // control's own WPF visuals. yFiles, by contrast, has its exporter render the
                // graph items themselves.
                var viewBox = new Rect(canvas.ToViewCoordinates(world.TopLeft), new Size(world.Width * canvas.Zoom, world.Height * canvas.Zoom));
                dc.DrawRectangle(new VisualBrush(canvas) { Viewbox = viewBox, ViewboxUnits = BrushMappingMode.Absolute }, null, new Rect(0, 0, w, h));
            }

            var bitmap = new RenderTargetBitmap(w, h, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = BitmapEncoders.ForMimeType(mimeType);
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }

    public class EnhancedPixelImageExporter : PixelImageExporter
    {
        public EnhancedPixelImageExporter(ContextConfigurator configurator) : base(configurator)
        {
        }

        public ExportMode ExportMode { get; set; }
    }
}
