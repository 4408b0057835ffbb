/*
 * Draws an orange, 2-pixel line over a selected edge, following the edge's bend line. ToVisual
 * builds the Path and keeps it in a field. UpdateVisual then swaps only that Path's geometry, so a
 * single shape is reused while the edge moves. Selectables that are not edges get no highlight.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Selector;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Editor.Selectors
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using JaldeMex.ProcessExpert.CanvasFoundation.Model;

    /// <summary>
    /// Edge selector class 
    /// </summary>
    public class GraphEditorEdgeSelector : ISelector
    {
        /// <summary>
        /// Selector visual
        /// </summary>
        private Path visual;

        /// <summary>
        /// Returns the selectable visual
        /// </summary>
        /// <param name="sender">The selectable</param>
        /// <returns>The selectable visual</returns>
        public UIElement ToVisual(ISelectable sender)
        {
            // Only Edge selectables are handled; for any other selectable ToVisual returns null
            // and UpdateVisual does nothing.
            var edge = sender as Edge;
            if (edge == null)
            {
                return null;
            }

            var line = edge.BendLine.Clone();
            // IsHitTestVisible is false, so mouse clicks pass through the highlight to the
            // elements beneath it.
            this.visual = new Path
            {
                StrokeThickness = 2,
                Stroke = Brushes.Orange,
                Data = line.GetVisual(),
                IsHitTestVisible = false
            };

            return this.visual;
        }

        /// <summary>
        /// Update selector visual
        /// </summary>
        /// <param name="sender">The selectable</param>
        public void UpdateVisual(ISelectable sender)
        {
            var edge = sender as Edge;
            if (edge == null)
            {
                return;
            }

            var line = edge.BendLine.Clone();
            // ToVisual must have run on this instance first, because this line only replaces the
            // geometry of the Path it stored.
            this.visual.Data = line.GetVisual();
        }
    }
}
