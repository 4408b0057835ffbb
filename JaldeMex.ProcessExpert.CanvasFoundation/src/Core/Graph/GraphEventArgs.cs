using System;
using System.ComponentModel;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Events
{
    /// <summary>
    /// A drop on the graph: the drag's own arguments, the dragged items and the item dropped on, the
    /// drop position on the graph and, when the drop landed on a known spot (a node dragged on the
    /// canvas), that spot and where the dragged target was before.
    /// </summary>
    public class DropGraphEventArgs : EventArgs
    {
        public DropGraphEventArgs(DragEventArgs dragEventArgs, Point dropGraphPosition)
        {
            DragEventArgs = dragEventArgs;
            DropGraphPosition = dropGraphPosition;
        }

        public DragEventArgs DragEventArgs { get; }

        public Point DropGraphPosition { get; }

        public Point? DropGraphKnowPosition { get; set; }

        public Point? OldGraphTargetPosition { get; set; }

        public object Data { get; set; }

        public object TargetData { get; set; }
    }

    /// <summary>
    /// A request to delete an edge of the graph; EdgeContext is the edge's data. A handler that
    /// deletes it sets Handled.
    /// </summary>
    public class DeleteEdgeEventArgs : EventArgs
    {
        public DeleteEdgeEventArgs(object edgeContext)
        {
            EdgeContext = edgeContext;
        }

        public object EdgeContext { get; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// The graph's selection is being cleared (a click on the empty canvas).
    /// </summary>
    public class ClearSelectionEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Asks whether an edge may start at a port: SourcePort is the port's control, DataSource the
    /// logical port it shows. A handler that refuses sets Cancel.
    /// </summary>
    public class CanCreateEdgeEventArgs : CancelEventArgs
    {
        public CanCreateEdgeEventArgs(PortEditor sourcePort, object dataSource)
        {
            SourcePort = sourcePort;
            DataSource = dataSource;
        }

        public PortEditor SourcePort { get; }

        public object DataSource { get; }
    }
}
