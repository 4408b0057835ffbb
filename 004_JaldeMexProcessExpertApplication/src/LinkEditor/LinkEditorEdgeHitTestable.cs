using System.Linq;
using yWorks.Graph;
using yWorks.Geometry;
using yWorks.Controls;
using yWorks.Algorithms;
using Point = System.Windows.Point;
using yWorks.Controls.Input;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// Edge hit testing in the link editor is limited to the left and right border strips of nodes.
    /// </summary>
    public class LinkEditorEdgeHitTestable : UnselectedNodesHitTestable
    {
        public override bool IsHit(IInputModeContext context, PointD location)
        {
            // This cast assumes the canvas control is a YBaseGraphEditor; any other control
            // throws.
            var graphControl = (YBaseGraphEditor)context.CanvasControl;
            var offset = graphControl.GetNodeInstersectionOffset();
            // True if the point lies in the border strip of any node, selected or not.
            return graphControl.Graph.Nodes.Any(node => IsLocationInside(node.Layout, location, offset));
        }

        /// <summary>
        /// A point lies into the node's rectangle shape.
        /// If the point lies into the node outside its inner boundary then it considered to be hit.
        /// </summary>
        /// <param name="rectangle">The node layout.</param>
        /// <param name="location">The location to test.</param>
        /// <param name="offset">The width of the hit border.</param>
        /// <returns><c>true</c> if the location lies in the left or right border of the rectangle.</returns>
        private bool IsLocationInside(IRectangle rectangle, PointD location, double offset)
        {
            // Left strip from X to X plus offset, with both edges included. Example: X 100 with
            // offset 8 hits from 100 to 108.
            var x1 = location.X >= rectangle.X && location.X <= (rectangle.X + offset);
            // Right strip with the same width, ending at the node's right edge.
            var x2 = location.X >= rectangle.X + rectangle.Width - offset && location.X <= rectangle.X + rectangle.Width;
            var x = x1 || x2;
            // The strips cover the node's full height, header included.
            var y = location.Y >= rectangle.Y && location.Y <= (rectangle.Y + rectangle.Height);
            return x && y;
        }
    }
}
