using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Controls.DataGrid;
using Telerik.Windows.Controls;

namespace JaldeMex.ProcessExpert.Controls.Docking.Behaviors
{
    /// <summary>
    /// Docking helpers.
    /// </summary>
    public static class DockingBehavior
    {
        /// <summary>
        /// Takes every pane out of the given pane groups.
        /// </summary>
        public static void RemovePanes(IEnumerable<RadPaneGroup> paneGroups)
        {
            foreach (var group in new List<RadPaneGroup>(paneGroups))
            {
                foreach (var pane in group.EnumeratePanes())
                {
                    group.RemovePane(pane);
                }
            }
        }
    }
}

namespace JaldeMex.ProcessExpert.Controls.Resizing
{
    /// <summary>
    /// A drag of a resize thumb: the size it proposes, how far it moved and which side it drags.
    /// </summary>
    public class ResizeThumbDragData
    {
        public double ProposedSize { get; set; }

        public double DragDeltaChange { get; set; }

        public ResizeDirection ResizeDirection { get; set; }
    }

    /// <summary>
    /// A view that its host may resize within its own minimum and maximum size.
    /// </summary>
    public class SizeConstraintsProvider : UserControl
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.Explorer
{
    using JaldeMex.ProcessExpert.Controls.Resizing;

    /// <summary>
    /// A node of a column explorer; a resize drag changes its width.
    /// </summary>
    public class ExplorerNodeControl : ContentControl
    {
        /// <summary>
        /// Applies a resize drag: the proposed size when there is one, else the width moved by the
        /// drag (to the left a drag widens in the other sense), kept within MinWidth and MaxWidth.
        /// </summary>
        public void ChangeWidth(ResizeThumbDragData data)
        {
            double width = data.ProposedSize > 0 && !double.IsNaN(data.ProposedSize)
                ? data.ProposedSize
                : this.ActualWidth + (data.ResizeDirection == ResizeDirection.Left ? -data.DragDeltaChange : data.DragDeltaChange);
            this.Width = System.Math.Max(this.MinWidth, System.Math.Min(this.MaxWidth, width));
        }
    }

    /// <summary>
    /// The tree of an explorer: its folders as nodes.
    /// </summary>
    public class BaseExplorerTree : ContentControl
    {
    }

    /// <summary>
    /// The canvas an explorer tree draws its nodes and lines on.
    /// </summary>
    public class CoreGraph : Canvas
    {
    }

    /// <summary>
    /// The search box of an explorer.
    /// </summary>
    public class SearchControl : UserControl
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.Wrap.Controls
{
    /// <summary>
    /// Shows the wrap containers of its data context.
    /// </summary>
    public class WrapContainerView : ItemsControl
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.MessageBox
{
    /// <summary>
    /// A message dialog: a text and the buttons to answer it.
    /// </summary>
    public class MessageBox : BaseModalDialog
    {
    }
}
