/*
 * Draws a rounded selection rectangle around a node, grown outward by a margin. ToVisual records
 * the node and creates the rectangle; UpdateVisual then resizes it, moves it and copies the node's
 * visibility so it follows the node. X, Y, Width and Height are computed live from the stored
 * node, so they are only valid after ToVisual has stored one.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Selector;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using yWorks.Geometry;
using Shapes = System.Windows.Shapes;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class GraphNodeSelector : IRectangle, ISelector
    {

        #region Fields

        private readonly Brush selectorBorderColor;

        /// <summary>
        /// Must be set before X, Y, Width or Height are read, because each of them reads it
        /// directly.
        /// </summary>
        private Node node;

        private readonly Thickness selectorMargin;

        private Shapes.Rectangle selectorRectangle;

        #endregion

        #region Properties

        public double X
        {
            get
            {
                // Example: a node at (100, 50) with a margin of 4 on each side gives X 96 and Y
                // 46.
                return node.Position.X - selectorMargin.Left;
            }
        }

        public double Y
        {
            get
            {
                return node.Position.Y - selectorMargin.Top;
            }
        }

        public double Width
        {
            get
            {
                // With ActualWidth 120 and margins of 4 left and 4 right the width is 128, so the
                // frame extends evenly past both edges.
                return node.ActualWidth + selectorMargin.Left + selectorMargin.Right;
            }
        }

        public double Height
        {
            get
            {
                return node.ActualHeight + selectorMargin.Top + selectorMargin.Bottom;
            }
        }

        public Rect ToRect()
        {
            return new Rect(X, Y, Width, Height);
        }

        #endregion

        #region Constructors

        public GraphNodeSelector(Brush borderColor, Thickness margin)
        {
            selectorBorderColor = borderColor;
            selectorMargin = margin;
        }

        #endregion

        #region Methods

        public UIElement ToVisual(ISelectable sender)
        {
            var sourceNode = sender as Node;
            // Senders that are not a Node get no selection visual.
            if (sourceNode == null)
            {
                return null;
            }

            node = sourceNode;

            selectorRectangle = new Shapes.Rectangle
            {
                RadiusX = 2,
                RadiusY = 2,
                Stroke = selectorBorderColor,
                StrokeThickness = 2,
                Width = Width,
                Height = Height,
                Visibility = sourceNode.Visibility
            };

            // The rectangle is placed through Canvas attached properties, so it is positioned only
            // when hosted in a Canvas.
            Canvas.SetLeft(selectorRectangle, X);
            Canvas.SetTop(selectorRectangle, Y);

            return selectorRectangle;
        }

        public void UpdateVisual(ISelectable sender)
        {
            var sourceNode = sender as Node;
            if (sourceNode == null)
            {
                return;
            }

            // UpdateVisual does nothing until ToVisual has built the rectangle and stored a node.
            if (selectorRectangle == null || node == null)
            {
                return;
            }

            node = sourceNode;

            selectorRectangle.Width = Width;
            selectorRectangle.Height = Height;
            selectorRectangle.Visibility = sourceNode.Visibility;

            Canvas.SetLeft(selectorRectangle, X);
            Canvas.SetTop(selectorRectangle, Y);
        }

        #endregion

    }
}
