/*
 * A yFiles graph overview that, when loaded, draws nodes as orange rectangles outlined in dark
 * goldenrod and edges as green polylines 4 units wide with no arrowheads, and hooks the drag
 * events of the overview's move input mode. While the user drags in the overview, the canvas it
 * controls is flagged as scrolling when that canvas is a YBaseGraph, and the flag is cleared when
 * the drag finishes.
 */
using System.Windows;
using System.Windows.Media;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph.Styles;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class YWorkGraphOverviewControl : GraphOverviewControl
    {
        public YWorkGraphOverviewControl()
        {
            Loaded += OnOverviewControlLoaded;
        }

        private void OnOverviewControlLoaded(object sender, RoutedEventArgs e)
        {
            GraphVisualCreator.NodeStyle = new ShapeNodeStyle
                                                    {
                                                        Brush = Brushes.Orange,
                                                        Pen = Pens.DarkGoldenrod,
                                                        Shape = ShapeNodeShape.Rectangle
                                                    };

            GraphVisualCreator.EdgeStyle = new PolylineEdgeStyle
                                                    {
                                                        Pen = new Pen(Brushes.Green, 4),
                                                        TargetArrow = Arrows.None,
                                                    };

            OverviewInputMode.MoveInputMode.DragStarted += OnOverviewDragStarted;
            OverviewInputMode.MoveInputMode.DragFinished += OnOverviewDragFinished;
        }

        private void OnOverviewDragStarted(object sender, InputModeEventArgs e)
        {
            // The client canvas is read at each drag event; canvases of any other type are left
            // untouched.
            var target = OverviewInputMode.ClientCanvas as YBaseGraph;
            if (target != null) target.IsScrolling = true;
        }

        private void OnOverviewDragFinished(object sender, InputModeEventArgs e)
        {
            var target = OverviewInputMode.ClientCanvas as YBaseGraph;
            if (target != null) target.IsScrolling = false;
        }
    }
}
