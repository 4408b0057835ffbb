// The graph canvas: what the client shell needs of it so far (the nodes dragged off a canvas).
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.CanvasFoundation.Model
{
    /// <summary>
    /// A node drawn on a canvas, showing its DataContext (the view model or model it stands for).
    /// </summary>
    public class Node
    {
        public object DataContext { get; set; }
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Helpers.Drag
{
    using Model;

    /// <summary>
    /// The data of a drag that started on canvas nodes.
    /// </summary>
    public class NodeDragContext
    {
        public NodeDragContext(IEnumerable<Node> sourceNodes)
        {
            this.SourceNodes = new List<Node>(sourceNodes);
        }

        public IList<Node> SourceNodes { get; private set; }
    }
}
