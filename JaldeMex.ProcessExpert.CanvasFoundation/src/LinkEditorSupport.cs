// What the link editor of the application work area builds on: the event a node's deletion raises,
// the container its ports are drawn in, and the edge layout over the graph library's routers.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using yWorks.Layout;

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Events
{
    /// <summary>Raised before a node control is deleted from its graph; a handler may cancel it.</summary>
    public class DeleteNodeEventArgs : RoutedEventArgs
    {
        public DeleteNodeEventArgs(RoutedEvent routedEvent, YNodeControlBase sender)
            : base(routedEvent, sender)
        {
        }

        public bool Cancel { get; set; }
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Controls
{
    /// <summary>The panel of a node control that holds the controls of its ports on one side.</summary>
    public class PortContainer : ItemsControl
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.Layout
{
    /// <summary>An end of a laid out edge: the point its connector is at, relative to its node.</summary>
    public class CoreEdgeEnd
    {
        public Point Connector { get; set; }
    }

    /// <summary>An edge laid out by a <see cref="DefaultLayoutAlgorithm"/>: its ends, the points it starts and ends at and its bends.</summary>
    public class CoreEdge
    {
        public CoreEdgeEnd Source { get; set; } = new CoreEdgeEnd();
        public CoreEdgeEnd Target { get; set; } = new CoreEdgeEnd();
        public bool IsStartPointRelativeToSource { get; set; }
        public bool IsTargetPointRelativeToSource { get; set; }
        public Point RelativeOffsetSourcePoint { get; set; }
        public Point RelativeOffsetTargetPoint { get; set; }
        public IList<Point> Bends { get; private set; } = new List<Point>();

        public void SetBends(IEnumerable<Point> points)
        {
            Bends = points.ToList();
        }
    }

    /// <summary>The edges of the graph library's layout graph, each mapped to the edge it lays out.</summary>
    public class EdgeMap : Dictionary<object, CoreEdge>
    {
        public object this[CoreEdge coreEdge] => this.First(pair => pair.Value == coreEdge).Key;
    }

    /// <summary>Lays out the edges registered with it on a layout graph of the graph library, through the router it is given.</summary>
    public class DefaultLayoutAlgorithm
    {
        private readonly ILayoutAlgorithm router;

        public DefaultLayoutAlgorithm(ILayoutAlgorithm router)
        {
            this.router = router;
        }

        public LayoutGraph Graph { get; private set; }
        public EdgeMap EdgeMappers { get; } = new EdgeMap();

        public virtual void Initialize()
        {
            Graph = new LayoutGraph();
            EdgeMappers.Clear();
        }

        /// <summary>Adds the edge to the layout graph, between two nodes of its own.</summary>
        public virtual void RegisterEdge(CoreEdge coreEdge)
        {
            EdgeMappers[Graph.CreateEdge(Graph.CreateNode(), Graph.CreateNode())] = coreEdge;
        }

        /// <summary>Routes the registered edges.</summary>
        public virtual void ApplyLayout()
        {
            router.ApplyLayout(Graph);
        }
    }
}
