/*
 * Adapts yWorks graph editing to the template canvas by redoing marquee selection through the
 * canvas's SelectionManager. After a marquee drag, everything is unselected, then each node whose
 * layout rectangle touches or overlaps the marquee is selected, and its Tag is marked selected if
 * it is an IGraphicalSelection. In interface editor mode, starting a multi-selection clears the
 * graph selection, and select-all and invert do nothing. DuplicateSelection only unselects all
 * items.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using System;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.InputModes
{
	/// <summary>
	/// The input mode that handles the mouse interactions for template canvas control.
	/// </summary>
	public class TemplateEditorInputMode : GraphEditorInputMode
	{
		/// <summary>
		/// The "as" cast yields null when GraphControl is not a YGraphTemplatizationControl.
		/// </summary>
		public YGraphTemplatizationControl Canvas
		{
			get
			{
				return GraphControl as YGraphTemplatizationControl;
			}
		}

		public TemplateEditorInputMode()
		{
			// These handlers run when yWorks finishes a marquee drag or starts a multi-selection,
			// so they can override its default result.
			MarqueeSelectionInputMode.DragFinished += OnMarqueeDragFinished;

			MultiSelectionStarted += new EventHandler<SelectionEventArgs<IModelItem>>(OnMultiSelectionStarted);
		}

		/// <summary>
		/// Customize the default behavior.
		/// Do not try to imitate selection as this will conflict with yWorks' approach.
		/// </summary>
		void OnMultiSelectionStarted(object sender, SelectionEventArgs<IModelItem> e)
		{
			if (Canvas.IsInterfaceEditor())
			{
				GraphSelection?.Clear();
			}
		}

		/// <summary>
		/// Customize the default behavior so that the parent items are not selected if that is not the case.
		/// </summary>
		private void OnMarqueeDragFinished(object sender, MarqueeSelectionEventArgs e)
		{
			// Clearing first means the selection afterwards holds only nodes hit by this marquee.
			Canvas.SelectionManager.UnselectAllGraphItems(false, false, true);

			foreach (var node in Canvas.Graph.Nodes)
			{
				if (IsNodeMarqueeSelected(node.Layout.ToRectD(), e.Rectangle))
				{
					Canvas.SelectionManager.SelectGraphItem(node, true);
					// The tag's flag is set only when it is still false, so tags that are already
					// selected are left untouched.
					if (node.Tag is IGraphicalSelection && !((IGraphicalSelection)node.Tag).IsSelected)
					{
						((IGraphicalSelection)node.Tag).IsSelected = true;
					}
				}
			}
		}

		/// <summary>
		/// Customize the default behavior so that only parent items are selected.
		/// </summary>
		private bool IsNodeMarqueeSelected(RectD nodeRect, RectD marqueeRect)
		{
			var isLeftEdgeInside = IsLeftEdgeInsideNodeLayout(nodeRect, marqueeRect);
			var isRightEdgeInside = IsRightEdgeInsideNodeLayout(nodeRect, marqueeRect);
			var isTopEdgeInside = IsTopEdgeInsideNodeLayout(nodeRect, marqueeRect);
			var isBottomEdgeInside = IsBottomEdgeInsideNodeLayout(nodeRect, marqueeRect);
			var isNodeInside = IsNodeInsideMarqueeLayout(nodeRect, marqueeRect);

			// Any of the five tests is enough, so touching or overlapping counts. Example: node
			// (0,0,10,10) and marquee (5,5,20,20) match, because the marquee's left X of 5 and top
			// Y of 5 both lie within 0..10; marquee (20,0,5,5) matches no test.
			return (isLeftEdgeInside || isRightEdgeInside || isTopEdgeInside || isBottomEdgeInside || isNodeInside);
		}

		private bool IsNodeInsideMarqueeLayout(RectD nodeRect, RectD marqueeRect)
		{
			// True only when the marquee fully contains the node; equal edges count because the
			// comparisons are inclusive.
			return marqueeRect.X <= nodeRect.X && marqueeRect.X + marqueeRect.Width >= nodeRect.X + nodeRect.Width &&
				  marqueeRect.Y <= nodeRect.Y && marqueeRect.Y + marqueeRect.Height >= nodeRect.Y + nodeRect.Height;
		}

		private bool IsBottomEdgeInsideNodeLayout(RectD nodeRect, RectD marqueeRect)
		{
			// The marquee's bottom edge must lie within the node's height. Horizontally, its left
			// end is inside the node, it spans the node's whole width, or its right end is inside.
			if (marqueeRect.Y + marqueeRect.Height >= nodeRect.Y && marqueeRect.Y + marqueeRect.Height <= nodeRect.Y + nodeRect.Height &&
				((marqueeRect.X >= nodeRect.X && marqueeRect.X <= nodeRect.X + nodeRect.Width) ||
				(
					marqueeRect.X <= nodeRect.X && marqueeRect.X + marqueeRect.Width >= nodeRect.X + nodeRect.Width)
				||
				(
					marqueeRect.X + marqueeRect.Width >= nodeRect.X && marqueeRect.X + marqueeRect.Width <= nodeRect.X + nodeRect.Width)))
			{
				return true;
			}
			return false;
		}

		private bool IsTopEdgeInsideNodeLayout(RectD nodeRect, RectD marqueeRect)
		{
			if (marqueeRect.Y >= nodeRect.Y && marqueeRect.Y <= nodeRect.Y + nodeRect.Height &&
				((marqueeRect.X >= nodeRect.X && marqueeRect.X <= nodeRect.X + nodeRect.Width) ||
				(
					marqueeRect.X <= nodeRect.X && marqueeRect.X + marqueeRect.Width >= nodeRect.X + nodeRect.Width)
				||
				(
					marqueeRect.X + marqueeRect.Width >= nodeRect.X && marqueeRect.X + marqueeRect.Width <= nodeRect.X + nodeRect.Width)))
			{
				return true;
			}
			return false;
		}

		private bool IsRightEdgeInsideNodeLayout(RectD nodeRect, RectD marqueeRect)
		{
			// This is the vertical counterpart of the edge tests: the marquee's right X lies
			// within the node's width, and its vertical extent reaches the node.
			if (marqueeRect.X + marqueeRect.Width >= nodeRect.X && marqueeRect.X + marqueeRect.Width <= nodeRect.X + nodeRect.Width &&
			   ((marqueeRect.Y >= nodeRect.Y && marqueeRect.Y <= nodeRect.Y + nodeRect.Height) ||
			   (
				   marqueeRect.Y <= nodeRect.Y && marqueeRect.Y + marqueeRect.Height >= nodeRect.Y + nodeRect.Height)
			   ||
			   (
				   marqueeRect.Y + marqueeRect.Height >= nodeRect.Y && marqueeRect.Y + marqueeRect.Height <= nodeRect.Y + nodeRect.Height)))
			{
				return true;
			}
			return false;
		}

		private bool IsLeftEdgeInsideNodeLayout(RectD nodeRect, RectD marqueeRect)
		{
			if (marqueeRect.X >= nodeRect.X && marqueeRect.X <= nodeRect.X + nodeRect.Width &&
				((marqueeRect.Y >= nodeRect.Y && marqueeRect.Y <= nodeRect.Y + nodeRect.Height) ||
				(
					marqueeRect.Y <= nodeRect.Y && marqueeRect.Y + marqueeRect.Height >= nodeRect.Y + nodeRect.Height)
				||
				(
					marqueeRect.Y + marqueeRect.Height >= nodeRect.Y && marqueeRect.Y + marqueeRect.Height <= nodeRect.Y + nodeRect.Height)))
			{
				return true;
			}
			return false;
		}

		public override void SelectAll()
		{
			// In interface editor mode, select-all is ignored rather than passed to the selection
			// manager.
			if (Canvas.IsInterfaceEditor())
			{
				return;
			}
			Canvas.SelectionManager.SelectAllGraphItems();
		}

		public void InvertSelect()
		{
			if (Canvas.IsInterfaceEditor())
			{
				return;
			}
			Canvas.SelectionManager.InvertGraphItemsSelection();
		}

		public override void DuplicateSelection()
		{
			// No items are copied here; the override only unselects all graph items.
			Canvas.SelectionManager.UnselectAllGraphItems();
		}
	}
}
