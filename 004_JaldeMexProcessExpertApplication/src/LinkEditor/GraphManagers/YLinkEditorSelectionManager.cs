/*
 * Keeps the link editor's canvas selection in step with the view models in item tags and recolours
 * edges to show what is selected. The constructor subscribes to the canvas selection's
 * ItemSelectionChanged and the canvas's RightClickEvent, and Dispose removes both handlers. A
 * right click picks the node, edge or port under the pointer and adjusts the selection; for edges
 * and ports it then opens a context menu bound to the tag's Commands. Each selection change copies
 * the selected flag to the item's view model and drops nodes or edges so the two kinds are not
 * mixed. It then either highlights edges, saving their style in OriginalEdgeStyleMap first, or
 * restores the saved styles.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;
using yWorks.Graph.Styles;
using yWorks.Utils;
using YBaseGraph = JaldeMex.ProcessExpert.CanvasFoundation.UI.YBaseGraph;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.GraphManagers
{
    /// <summary>
    /// Implements IDisposable
    /// </summary>
    public class YLinkEditorSelectionManager : SelectionManagerBase
    {
        private IGraphSelection CanvasSelection => Canvas.Selection;
        /// <summary>
        /// Holds the style each edge had before its first highlight. RestoreEdgeStyle reads it
        /// back. The shown code only adds entries, so an edge's entry is kept after its style is
        /// restored.
        /// </summary>
        private Dictionary<IEdge, IEdgeStyle> OriginalEdgeStyleMap;
        /// <summary>
        /// Null when the canvas is not a BaseLinkEditorGraph; the constructor and Dispose
        /// dereference it, so this manager requires a link-editor canvas.
        /// </summary>
        private BaseLinkEditorGraph LinkEditorCanvas => Canvas as BaseLinkEditorGraph;

        public YLinkEditorSelectionManager(YBaseGraph graph) : base(graph)
        {
            // Both subscriptions must be undone in Dispose, or the canvas keeps this manager
            // alive.
            CanvasSelection.ItemSelectionChanged += OnGraphItemSelectionChanged;
            LinkEditorCanvas.RightClickEvent += OnGraphItemRightClick;
            OriginalEdgeStyleMap = new Dictionary<IEdge, IEdgeStyle>();
        }

        private void OnGraphItemRightClick(object sender, EventArgs e)
        {
            // A hard cast: RightClickEvent must be raised with ItemClickedEventArgs<IModelItem>,
            // or this throws InvalidCastException.
            var args = (ItemClickedEventArgs<IModelItem>)e;
            var graphInput = sender as GraphInputMode;

            if (graphInput != null)
            {
                // One hit test gathers every node, edge and port at the click point.
                var itemsAtLocation = graphInput.FindItems(args.Location, new GraphItemTypes[] { GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Port }, null).ToArray();
                IModelItem selectedItem = itemsAtLocation.OfType<INode>().FirstOrDefault();

                // Priority is node, then edge, then a port whose tag is not an IGraphicalMember.
                // Clicking a port drawn on a node therefore picks the node.
                selectedItem = selectedItem ??
                    (IModelItem)itemsAtLocation.OfType<IEdge>().FirstOrDefault() ??
                    itemsAtLocation.OfType<IPort>().FirstOrDefault(item => !(item.Tag is IGraphicalMember));

                if (selectedItem != null)
                {
                    // Without Ctrl, right-clicking an unselected instance or edge clears the
                    // current selection first. Right-clicking an item that is already selected
                    // keeps a multi-selection intact.
                    if (Keyboard.Modifiers != ModifierKeys.Control)
                    {
                        InstanceViewModel insVm = selectedItem.Tag as InstanceViewModel;

                        if (insVm != null && !insVm.IsSelected)
                        {
                            UnselectAllGraphItems();
                        }
                        else
                        {
                            EdgeViewModel edgVm = selectedItem.Tag as EdgeViewModel;

                            if (edgVm != null && !edgVm.IsSelected)
                            {
                                UnselectAllGraphItems();
                            }
                        }
                    }

                    // Connector-group items keep their current selected state unless Ctrl is held;
                    // every other item is selected.
                    var selected = true;
                    if (selectedItem.Tag is LinksEditorGraphConnectorGroupViewModel)
                    {
                        selected = ((LinksEditorGraphConnectorGroupViewModel)selectedItem.Tag).IsSelected;
                    }
                    SelectGraphItem(selectedItem, (Keyboard.Modifiers == ModifierKeys.Control) || selected);

                    // Edges and ports open a menu and mark the click handled. A node click stays
                    // unhandled for other listeners.
                    if (selectedItem is IEdge)
                    {
                        OnEdgeRightClick((IEdge)selectedItem);
                        args.Handled = true;
                        return;
                    }
                    if (selectedItem is IPort)
                    {
                        OnPortRightClick((IPort)selectedItem);
                        args.Handled = true;
                    }
                }
            }
        }

        private void OnEdgeRightClick(IEdge selectedEdge)
        {
            // Only edges whose ContentManager entry is not ForSimplifiedView get a menu.
            if (LinkEditorCanvas.ContentManager.Edges.Find(edgeBase => edgeBase.Edge == selectedEdge).ForSimplifiedView == false)
            {
                var contextMenu = new ContextMenu();
                contextMenu.IsOpen = true;

                // The menu items come one-way from the Commands property of the edge's tag, so the
                // menu follows that view model's command list.
                var bind = new Binding("Commands");
                bind.Source = selectedEdge.Tag;
                bind.Mode = BindingMode.OneWay;

                contextMenu.SetBinding(ItemsControl.ItemsSourceProperty, bind);
                // The canvas ContextMenu is set and then cleared at once, so the canvas keeps no
                // menu of its own afterwards.
                LinkEditorCanvas.ContextMenu = contextMenu;
                LinkEditorCanvas.ContextMenu = null;
            }
        }

        private void OnPortRightClick(IPort selectedPort)
        {
            var contextMenu = new ContextMenu();
            contextMenu.IsOpen = true;

            // Same menu set-up as for edges, but ports have no ForSimplifiedView check.
            var bind = new Binding("Commands");
            bind.Source = selectedPort.Tag;
            bind.Mode = BindingMode.OneWay;

            contextMenu.SetBinding(ItemsControl.ItemsSourceProperty, bind);
            LinkEditorCanvas.ContextMenu = contextMenu;
            LinkEditorCanvas.ContextMenu = null;
        }

        private void OnGraphItemSelectionChanged(object sender, ItemSelectionChangedEventArgs<IModelItem> e)
        {
            var graphicalSelection = e.Item?.Tag as CanvasFoundation.Interfaces.IGraphicalSelection;
            var graphSelection = sender as GraphSelection;

            // Runs only when an item becomes selected. An instance drops all selected edges and,
            // without Ctrl, every other selected node. An edge drops all selected nodes, so a
            // selection holds nodes or edges, not both.
            if ((graphSelection != null) && (graphicalSelection != null) && e.ItemSelected)
            {
                if ((graphicalSelection is InstanceViewModel))
                {
                    if (graphSelection.SelectedEdges.Any())
                    {
                        // The selection is copied first because UnselectGraphItem changes the
                        // collection being iterated.
                        var edges = graphSelection.SelectedEdges.ToList();
                        foreach (var edge in edges)
                        {
                            UnselectGraphItem(edge);
                        }
                    }

                    if (Keyboard.Modifiers != ModifierKeys.Control)
                    {
                        var nodes = graphSelection.SelectedNodes.ToList();
                        foreach (var node in nodes)
                        {
                            // Keeps only the node whose view model equals the one just selected.
                            if (!((InstanceViewModel)node.Tag).Equals(graphicalSelection))
                            {
                                UnselectGraphItem(node);
                            }
                        }
                    }
                }
                else if ((graphicalSelection is EdgeViewModel))
                {
                    if (graphSelection.SelectedNodes.Any())
                    {
                        var nodes = graphSelection.SelectedNodes.ToList();
                        foreach (var node in nodes)
                        {
                            UnselectGraphItem(node);
                        }
                    }
                }
            }

            if (graphicalSelection != null)
            {
                // Runs for both selection and deselection, so the view model's IsSelected mirrors
                // the canvas.
                graphicalSelection.IsSelected = e.ItemSelected;
            }

            if (e.ItemSelected)
            {
                HighlightSelection(e.Item);
                // Brings the selected item's visual in front of overlapping items.
                Canvas.GraphModelManager.GetMainCanvasObject(e.Item)?.ToFront();
            }
            else
            {
                RemoveEdgeHighlight(e.Item);
            }
        }

        /// <summary>
        /// A selected edge turns orange. A selected node colours every edge at it blue.
        /// </summary>
        public override void HighlightSelection(IModelItem modelItem)
        {
            // Highlight the edge if it is selected.
            if (modelItem is IEdge)
            {
                SetHighlightedEdgeStyle((IEdge)modelItem, Brushes.Orange);
            }
            else if (modelItem is INode)
            {
                SetHighlightedEdgeStyle((INode)modelItem, Brushes.Blue);
            }
        }

        private void SetHighlightedEdgeStyle(INode node, Brush brush)
        {
            // Nodes no longer in the graph are skipped.
            if (Canvas.Graph.Contains(node))
            {
                foreach (var edge in Graph.EdgesAt(node, AdjacencyTypes.All))
                {
                    SetHighlightedEdgeStyle(edge, Brushes.Blue);
                }
            }
        }

        private void SetHighlightedEdgeStyle(IEdge edge, Brush brush)
        {
            // Save the original edge style before highlighting the edge.
            if (!OriginalEdgeStyleMap.ContainsKey(edge))
            {
                // The style is saved only on the first highlight, so a highlight style never
                // replaces the saved original. For example, an orange edge whose node is then
                // selected still restores its original style.
                OriginalEdgeStyleMap.Add(edge, edge.Style);
            }

            HighlightEdge(edge, brush);
        }

        private void HighlightEdge(IEdge edge, Brush brush)
        {
            // Highlight the edge if it is part of the graph.
            if (Canvas.Graph.Contains(edge))
            {
                var ployLineStyle = edge.Style as PolylineEdgeStyle;
                IArrow targetArrow = null;

                // Arrowless edges stay arrowless; other edges get a triangle arrow in the
                // highlight colour.
                if (ployLineStyle.TargetArrow == Arrows.None)
                {
                    targetArrow = Arrows.None;
                }
                else
                {
                    targetArrow = new Arrow { Brush = brush, Pen = new Pen(brush, 1), Type = ArrowType.Triangle };
                }
                // The new style has a 2-pixel pen in the highlight colour; it assumes the current
                // style is a PolylineEdgeStyle.
                PolylineEdgeStyle edgeStyle = new PolylineEdgeStyle { Pen = new Pen(brush, 2), TargetArrow = targetArrow };
                Canvas.Graph.SetStyle(edge, edgeStyle);

                //Set EdgeHighlight above the nodeGroup so that edge is visible
                this.SetModelItemAboveNodeGroup(edge);
            }
        }

        /// <summary>
        /// Called on deselection to undo HighlightSelection for the same item kind.
        /// </summary>
        private void RemoveEdgeHighlight(IModelItem modelItem)
        {
            // Restore the original style of the edge or of the edges at the node.
            if (modelItem is IEdge)
            {
                RestoreEdgeStyle((IEdge)modelItem);
            }
            else if (modelItem is INode)
            {
                RestoreEdgeStyle((INode)modelItem);
            }
        }

        private void RestoreEdgeStyle(INode node)
        {
            if (Graph.Contains(node))
            {
                foreach (var edge in Graph.EdgesAt(node, AdjacencyTypes.All))
                {
                    RestoreEdgeStyle(edge);
                }
            }
        }

        private void RestoreEdgeStyle(IEdge edge)
        {
            // Edges with no saved style, which were never highlighted, are left as they are.
            if ((Canvas.Graph.Contains(edge)) && (OriginalEdgeStyleMap.ContainsKey(edge)))
            {
                var edgeStyle = OriginalEdgeStyleMap[edge];
                Canvas.Graph.SetStyle(edge, edgeStyle);

                //Set the nodeGroup above the edge again
                this.SetNodeGroupAboveModelItem(edge);
            }
        }

        #region IDisposable

        /// <summary>
        /// Implementation for IDisposable
        /// </summary>
        public override void Dispose()
        {
            // Only the two event handlers are detached; OriginalEdgeStyleMap and any restyled
            // edges stay as they are.
            CanvasSelection.ItemSelectionChanged -= OnGraphItemSelectionChanged;
            LinkEditorCanvas.RightClickEvent -= OnGraphItemRightClick;
        }

        #endregion IDisposable
    }
}
