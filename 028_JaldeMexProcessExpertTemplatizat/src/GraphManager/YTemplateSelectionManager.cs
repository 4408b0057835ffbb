/*
 * Turns clicks and selection changes on a templatization graph canvas into selection state,
 * context menus, double-click commands and edge highlighting. The constructor attaches handlers to
 * the canvas's click events and to the graph selection. Click handlers hit-test the click point,
 * pick one item by a fixed priority and then open a menu or run a command. Selection changes copy
 * the selected state into each item's view model and then recolor the connected edges. Before an
 * edge is first recolored, its style is stored in a dictionary so that deselecting or clearing the
 * edge can restore it.
 */
using System; 
using System.Collections.Generic;
using System.Linq; 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Resources; 
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Model;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;
using yWorks.Graph.Styles; 
using Model = JaldeMex.ProcessExpert.CanvasFoundation.Model;
using CanvasFoundationResources = JaldeMex.ProcessExpert.CanvasFoundation.Resources.TextResources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using CanvasFoundation = JaldeMex.ProcessExpert.CanvasFoundation;
using Shapes = yWorks.Graph.Styles.Shapes;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    /// <summary>
    /// Manages selections in a graph.
    /// </summary>
    public class YTemplateSelectionManager : CanvasFoundation.GraphManagers.SelectionManagerBase
    {
        /// <summary>
        /// Canvas to manage selections for.
        /// </summary>
        private YGraphTemplatizationControl TemplateCanvas
        {
            // An "as" cast, so this yields null when the base canvas is a different control type.
            get { return Canvas as YGraphTemplatizationControl; }
        }

        /// <summary>
        /// Graph selection.
        /// </summary>
        private IGraphSelection CanvasSelection
        {
            get { return Canvas.Selection; }
        }

        /// <summary>
        /// Keeps track of edge style with its key as the edge itself and leaves the original style unchanged.
        /// </summary>
        private Dictionary<IEdge, IEdgeStyle> OriginalEdgeStyleMap;

        /// <summary>
        /// <see cref="SelectionManagerBase"/>
        /// </summary>
        public YTemplateSelectionManager(YGraphTemplatizationControl graph)
            : base(graph)
        {
            // All handlers are attached to the canvas passed in. The style dictionary is created
            // here, before any selection change can call the highlighting code that reads it.
            CanvasSelection.ItemSelectionChanged += OnGraphItemSelectionChanged;
            TemplateCanvas.RightClickEvent += OnGraphItemRightClick;
            TemplateCanvas.CanvasRightClickEvent += OnCanvasRightClick;
            TemplateCanvas.DoubleClickEvent += OnGraphItemDoubleClick;
            this.OriginalEdgeStyleMap = new Dictionary<IEdge, IEdgeStyle>();
            TemplateCanvas.CanvasLeftClickEvent += OnCanvasLeftClick;
            TemplateCanvas.LeftClickEvent += OnGraphItemLeftClick;
        }

        /// <summary>
        /// Defines if the specified port can be selected.
        /// </summary>
        /// <param name="port">The port that should be checked.</param>
        /// <returns>True if the port can be selected; otherwise, false.</returns>
        public override bool CanSelectPort(IPort port)
        {
            // Ports that are part of a yGraphNode can not be selected since selection is worked on the graphnode as a whole
            bool canSelect;
            // Only ports whose tag is a deferred view model can be selected; a null port or a null
            // or other tag gives false.
            if (port == null)
            {
                canSelect = false;
            }
            else
            {
                var tag = port.Tag;

                if (tag == null)
                {
                    canSelect = false;
                }
                else if (tag is IDeferredViewModel)
                {
                    canSelect = true;
                }
                else
                {
                    canSelect = false;
                }
            }
            return canSelect;
        }

        private void OnCanvasRightClick(object sender, EventArgs eventArgs)
        {
            OnCanvasRightClickContextMenu();
        }

        void OnGraphItemDoubleClick(object sender, EventArgs e)
        {
            // Hit-tests the click point for nodes, ports and edges and picks one item. A node wins
            // first, then a port whose tag is not a graphical member, then an edge. For example, a
            // click on a node's port finds both and picks the node.
            ItemClickedEventArgs<IModelItem> args = (ItemClickedEventArgs<IModelItem>)e;
            var inputMode = sender as GraphInputMode;
            if (inputMode != null)
            {
                var items = inputMode.FindItems(args.Location, new[] { GraphItemTypes.Node | GraphItemTypes.Port | GraphItemTypes.Edge }, null);
                var clickedItem = items.OfType<INode>().FirstOrDefault() ??
                    items.OfType<IPort>().FirstOrDefault(item => !(item.Tag is IGraphicalMember)) ??
                    items.OfType<IEdge>().FirstOrDefault() as IModelItem;

                if (clickedItem != null)
                {
                    if (clickedItem.Tag is IGraphicalSelection)
                    {
                        // The item is selected before any command runs, so the command works on
                        // the current selection. A double-click never keeps other selected items
                        // in the interface editor.
                        SelectGraphItem(clickedItem, CanRetainPreviousSelection(false));
                    }

                    if (clickedItem is yWorks.Graph.IPort)
                    {
                        // A port runs its move-binding command and returns, so a port is never
                        // also handled as an edge.
                        OnPortDoubleClick((yWorks.Graph.IPort)clickedItem, TextResources.MoveBinding);
                        args.Handled = true;
                        return;
                    }

                    if (clickedItem is IEdge)
                    {
                        OnEdgeDoubleClick((IEdge)clickedItem, TextResources.MoveBinding);
                        args.Handled = true;
                    }
                }
            }
        }

        private void OnGraphItemLeftClick(object sender, EventArgs e)
        {
            ItemClickedEventArgs<IModelItem> args = (ItemClickedEventArgs<IModelItem>)e;
            // Only a plain click with no modifier keys acts. Items at the point that are already
            // selected come first; if none is selected, all hit items are used. If any of them
            // carries a graph member view model, every graph binding selection in the editor is
            // cleared.
            if (args.Modifiers == ModifierKeys.None)
            {
                var inputMode = sender as GraphInputMode;
                if (inputMode != null)
                {
                    var clickedItems = inputMode.FindItems(args.Location, new[] { GraphItemTypes.Node | GraphItemTypes.Port | GraphItemTypes.Edge }, null);
                    var selectedItems = clickedItems.ToList().FindAll(new Predicate<IModelItem>(item => item.Tag is IGraphicalSelection && (item.Tag as IGraphicalSelection).IsSelected));
                    if (selectedItems == null || selectedItems.Count == 0)
                    {
                        selectedItems = clickedItems.ToList();
                    }

                    var selectedBindingItem = selectedItems.FirstOrDefault(x => x.Tag is GraphMemberViewModel);
                    if (selectedBindingItem != null)
                    {
                        TemplateCanvas.TemplateEditor.Context.Editor.ClearGraphBindingSelections();
                    }
                }
            }
        }

        private void OnGraphItemRightClick(object sender, EventArgs e)
        {
            ItemClickedEventArgs<IModelItem> args = (ItemClickedEventArgs<IModelItem>)e;
            var inputMode = sender as GraphInputMode;
            if (inputMode != null)
            {
                // Selected items at the point come first; if none is selected, all hit items are
                // used. The fallback edge is the first unselected edge that has a selection model.
                var clickedItems = inputMode.FindItems(args.Location, new[] { GraphItemTypes.Node | GraphItemTypes.Port | GraphItemTypes.Edge }, null);
                var selectedItems = clickedItems.ToList().FindAll(item => item.Tag is IGraphicalSelection && (item.Tag as IGraphicalSelection).IsSelected);
                var selectedEdge = clickedItems.OfType<IEdge>().FirstOrDefault(item => item.Tag is IGraphicalSelection && !(item.Tag as IGraphicalSelection).IsSelected);
                if (selectedItems == null || selectedItems.Count == 0)
                {
                    selectedItems = clickedItems.ToList();
                }

                // Applies the same node, port, edge priority as the double-click handler to the
                // preferred list.
                var clickedItem = selectedItems.OfType<INode>().FirstOrDefault() ??
                    selectedItems.OfType<IPort>().FirstOrDefault(item => !(item.Tag is IGraphicalMember)) ??
                    selectedItems.OfType<IEdge>().FirstOrDefault() as IModelItem;

                if (clickedItem != null)
                {
                    HandleGraphItemRightClick(clickedItem, args);
                }
                else if(selectedEdge != null)
                {
                    // Reached only when the preferred list holds no node, qualifying port or edge.
                    // The fallback edge is selected and gets its menu; if no such edge exists
                    // either, the canvas menu opens.
                    IGraphicalSelection selectionModel = selectedEdge.Tag as IGraphicalSelection;
                    if (selectionModel != null)
                    {
                        SelectGraphItem(selectedEdge, CanRetainPreviousSelection(selectionModel.IsSelected));
                    }
                    
                    OnEdgeRightClick(selectedEdge);
                    args.Handled = true;
                }
                else
                {
                    OnCanvasRightClickContextMenu();
                }
            }
        }

        private void HandleGraphItemRightClick(IModelItem clickedItem, ItemClickedEventArgs<IModelItem> args)
        {
            // Updates the selection before opening a menu, so the menu's commands act on the
            // clicked item. A click on an item that is already selected keeps any multi-selection.
            IGraphicalSelection selectionModel = clickedItem.Tag as IGraphicalSelection;
            if (selectionModel != null)
            {
                SelectGraphItem(clickedItem, CanRetainPreviousSelection(selectionModel.IsSelected));
            }

            if (clickedItem is INode)
            {
                OnNodeRightClick(clickedItem as INode);
                args.Handled = true;
            }
            else if (clickedItem is yWorks.Graph.IPort)
            {
                // Parameter and input-value ports get no menu, and the event stays unhandled.
                if (!(selectionModel is GraphParameterViewModel) && !(selectionModel is GraphInputValueViewModel))
                {
                    OnPortRightClick((yWorks.Graph.IPort)clickedItem);
                    args.Handled = true;
                }
            }
            else if (clickedItem is IEdge)
            {
                OnEdgeRightClick(clickedItem as IEdge);
                args.Handled = true;
            }
        }

        private bool CanRetainPreviousSelection(bool isItemAlreadySelected)
        {
            // Returns false in the interface editor, so every click there replaces the selection.
            // Elsewhere it returns true when the item is already selected or only Control is held.
            // For example, Control+Shift gives false for an unselected item, because the
            // comparison requires exactly Control.
            return (!TemplateCanvas.IsInterfaceEditor() && (isItemAlreadySelected || Keyboard.Modifiers == ModifierKeys.Control));
        }

        private void OnCanvasRightClickContextMenu()
        {
            // A new menu is created and opened each time. Its items are the commands that the
            // domain object service returns for the context-menu trigger, based on the editor
            // context's aggregate and editor.
            Canvas.ContextMenu = new ContextMenu();
            Canvas.ContextMenu.IsOpen = true;

            BaseTemplateEditorContext context = TemplateCanvas.TemplateEditor.Context;
            ClientEssentials.UIFramework.IDomainObjectService domainService = context.ViewFrame.DomainObjectService;
            Canvas.ContextMenu.ItemsSource = domainService.GetCommandTriggersCommands(context.Aggregate, context.Editor, null, FoundationEssentials.Commands.CommandTriggers.ContextMenu, true, string.Empty);
        }

        private void OnEdgeRightClick(IEdge selectedEdge)
        {
            // Only edges that the content manager knows, and that are not for the simplified view,
            // get a menu.
            var edgeBase = TemplateCanvas.ContentManager.Edges.Find(x => x.Edge == selectedEdge);
            if (edgeBase != null && !edgeBase.ForSimplifiedView)
            {
                ContextMenu contextMenu = new ContextMenu();
                contextMenu.IsOpen = true;
                // The one-way binding to the tag's Commands property lets the menu follow changes
                // to that command list while it is open.
                contextMenu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding()
                {
                    Source = ((GraphObject)selectedEdge.Tag),
                    Path = new PropertyPath("Commands"),
                    Mode = BindingMode.OneWay
                });

                // The menu is already open from IsOpen. After it is assigned, the canvas property
                // is reset to null, so the canvas keeps no menu of its own.
                TemplateCanvas.ContextMenu = contextMenu;
                TemplateCanvas.ContextMenu = null;
            }
        }

        private void OnEdgeDoubleClick(IEdge selectedEdge, string commandToExecute)
        {
            var edgeBase = TemplateCanvas.ContentManager.Edges.Find(x => x.Edge == selectedEdge);
            if (edgeBase != null && !edgeBase.ForSimplifiedView)
            {
                // Asks the domain object service for the double-click commands of the edge's
                // binding view model and its model. It then runs the command whose name matches,
                // if that command can execute.
                var commands = TemplateCanvas.TemplateEditor.Context.ViewFrame.DomainObjectService.GetCommandTriggersCommands(((GraphBindingViewModel)(selectedEdge.Tag)).Model, (GraphBindingViewModel)selectedEdge.Tag, null, FoundationEssentials.Commands.CommandTriggers.DoubleClick, true, string.Empty);
                var command = commands.FirstOrDefault(c => c.Name == commandToExecute);

                if (command != null && command.CanExecute(null))
                {
                    command.Execute(null);
                }
            }
        }

        private void OnPortDoubleClick(yWorks.Graph.IPort selectedPort, string commandToExecute)
        {
            IEnumerable<ICommand> commands = null;
            // The commands come from a connector group or a connector view model. If a tag matched
            // both checks, the connector's list would be used, because its assignment comes
            // second.
            if (selectedPort.Tag is GraphConnectorGroupViewModel)
            {
                commands = (selectedPort.Tag as GraphConnectorGroupViewModel).Commands;
            }
            if (selectedPort.Tag is GraphConnectorViewModel)
            {
                commands = (selectedPort.Tag as GraphConnectorViewModel).Commands;
            }

            if (commands != null && commands.Any())
            {
                // Only client commands are matched, by name. A port with no commands, or no
                // enabled match, does nothing.
                var command = commands.FirstOrDefault(c => c is ClientEssentials.Commands.ClientCommand && (c as ClientEssentials.Commands.ClientCommand).Name == commandToExecute);
                if (command != null && command.CanExecute(null))
                {
                    command.Execute(null);
                }
            }
        }

        private void OnNodeRightClick(INode selectedNode)
        {
            // Builds and opens a menu in the same way as the edge menu, bound to the node tag's
            // Commands. There is no content-manager check for nodes.
            ContextMenu contextMenu = new ContextMenu();
            contextMenu.IsOpen = true;
            contextMenu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding()
            {
                Source = ((GraphObject)selectedNode.Tag),
                Path = new PropertyPath("Commands"),
                Mode = BindingMode.OneWay
            });

            TemplateCanvas.ContextMenu = contextMenu;
            TemplateCanvas.ContextMenu = null;
        }

        private void OnPortRightClick(yWorks.Graph.IPort selectedPort)
        {
            // Same menu pattern for ports; the caller has already excluded parameter and
            // input-value ports.
            ContextMenu contextMenu = new ContextMenu();
            contextMenu.IsOpen = true;
            contextMenu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding()
            {
                Source = ((GraphObject)selectedPort.Tag),
                Path = new PropertyPath("Commands"),
                Mode = BindingMode.OneWay
            });
           
            TemplateCanvas.ContextMenu = contextMenu;
            TemplateCanvas.ContextMenu = null;
        }

        private void OnGraphItemSelectionChanged(object sender, ItemSelectionChangedEventArgs<yWorks.Graph.IModelItem> e)
        {
            // Graph member ports and bends are ignored here, so selecting them neither changes a
            // view model nor recolors edges.
            if (e.Item is yWorks.Graph.IPort && (e.Item.Tag is GraphMemberViewModel))
            {                
                return;
            }
            else if (e.Item is yWorks.Graph.IBend)
            {
                return;
            }
                       
            var isSelected = false;

            // Items without a selection model follow the event's flag directly.
            var selectionModel = e.Item?.Tag as IGraphicalSelection;
            if (selectionModel == null)
            {
                isSelected = e.ItemSelected;
            }
            else
            {
                if (IsControlKeyDown())
                {
                    // With Control held, the view model's flag is toggled whatever the event
                    // reports. For example, a model already marked selected that gets a select
                    // event with Control pressed ends up unselected, and its edge highlight is
                    // removed.
                    selectionModel.IsSelected = selectionModel.IsSelected ? false : true;
                }
                else
                {
                    selectionModel.IsSelected = e.ItemSelected;
                }
                isSelected = selectionModel.IsSelected;
            }

            if (isSelected)
            {
                HighlightSelection(e.Item);
                // Brings the selected item's canvas object to the front, so the highlight is not
                // hidden behind other items.
                Canvas.GraphModelManager.GetMainCanvasObject(e.Item).ToFront();
            }
            else
            {
                RemoveEdgeHighlight(e.Item);
            }
        }

        private bool IsControlKeyDown()
        {
            return (Keyboard.Modifiers == ModifierKeys.Control);
        }

        public override void HighlightSelection(IModelItem modelItem)
        {
            // A node colors all its incoming and outgoing edges blue, while a selected edge turns
            // orange. Any other item, such as a port, is not recolored.
            if (modelItem is INode)
            {
                SetHighlightedEdgeStyle((yWorks.Graph.INode)modelItem, Brushes.Blue);
            }
            else if (modelItem is IEdge)
            {
                SetHighlightedEdgeStyle((IEdge)modelItem, Brushes.Orange);
            }
        }

        public override void HighlightSelection(IModelItem modelItem, SolidColorBrush brush)
        {
            // Same dispatch as the overload above, but with the brush the caller supplies.
            if (modelItem is INode)
            {
                SetHighlightedEdgeStyle((yWorks.Graph.INode)modelItem, brush);
            }
            else if (modelItem is IEdge)
            {
                SetHighlightedEdgeStyle((IEdge)modelItem, brush);
            }
        }

        private void SetHighlightedEdgeStyle(yWorks.Graph.INode node, System.Windows.Media.Brush brush)
        {
            if (Canvas.Graph.Contains(node))
            {
                // Uses Graph here, while the containment check uses Canvas.Graph.
                foreach (var edge in Graph.EdgesAt(node, AdjacencyTypes.Outgoing | AdjacencyTypes.Incoming))
                {
                    SetHighlightedEdgeStyle(edge, brush);
                }
            }
        }

        private void SetHighlightedEdgeStyle(IEdge edge, Brush brush)
        {
            // Only the first style is stored. Highlighting an edge again, or highlighting it
            // through a second node, therefore never replaces the original with a highlight style.
            // Entries are removed only by Dispose.
            if (!OriginalEdgeStyleMap.ContainsKey(edge))
            {
                OriginalEdgeStyleMap.Add(edge, edge.Style);
            }

            HighlightEdge(edge, brush);
        }

        private void HighlightEdge(IEdge edge, Brush brush)
        {
            if (Canvas.Graph.Contains(edge))
            {
                // Builds a new style instead of changing the current one, so the stored original
                // stays intact. An edge with no target arrow keeps having none; otherwise it gets
                // a thin triangle arrow in the highlight brush.
                var style = edge.Style as PolylineEdgeStyle;

                IArrow targetArrow = null;
                if (style.TargetArrow == Arrows.None)
                {
                    targetArrow = Arrows.None;
                }
                else
                {
                    targetArrow = new Arrow()
                    {
                        Brush = brush,
                        Pen = new System.Windows.Media.Pen(brush, 1),
                        Type = ArrowType.TriangleThin4,
                    };
                }

                // A 2-pixel pen in the highlight brush marks the edge.
                var highlightedEdge = new PolylineEdgeStyle
                {
                    Pen = new System.Windows.Media.Pen(brush, 2),
                    TargetArrow = targetArrow,
                };

                Canvas.Graph.SetStyle(edge, highlightedEdge);
            }
        }

        private void RemoveEdgeHighlight(IModelItem modelItem)
        {
            if (modelItem is INode)
            {
                RestoreEdgeStyle((yWorks.Graph.INode)modelItem);
            }
            else if (modelItem is IEdge)
            {
                RestoreEdgeStyle((IEdge)modelItem);
            }
        }

        private void RestoreEdgeStyle(yWorks.Graph.INode node)
        {
            if (Graph.Contains(node))
            {
                foreach (IEdge edge in Graph.EdgesAt(node, AdjacencyTypes.Outgoing | AdjacencyTypes.Incoming))
                {
                    // An adjacent edge that is still selected is set back to orange instead of its
                    // original style. For example, deselecting a node whose edge is also selected
                    // leaves that edge orange.
                    var selectionModel = edge.Tag as IGraphicalSelection;
                    if (selectionModel != null && selectionModel.IsSelected)
                    {
                        SetHighlightedEdgeStyle(edge, System.Windows.Media.Brushes.Orange);
                    }
                    else
                    {
                        RestoreEdgeStyle(edge);
                    }
                }
            }
        }

        private void RestoreEdgeStyle(IEdge edge)
        {
            // Edges never highlighted have no stored style and keep their current style.
            if (Canvas.Graph.Contains(edge) && this.OriginalEdgeStyleMap.ContainsKey(edge))
            {
                IEdgeStyle style = this.OriginalEdgeStyleMap[edge];
                Canvas.Graph.SetStyle(edge, style);
            }
        }

        public void ClearGraphSelectedEdges()
        {
            var edgeColl = TemplateCanvas.Selection.SelectedEdges;
            if (edgeColl.Any())
            {
                // Passes only the first edge; ClearSelectedEdge then works through the rest of the
                // selection.
                ClearSelectedEdge(edgeColl.FirstOrDefault());
            }
        }

        private void ClearSelectedEdge(IEdge edge)
        {
            if (edge != null)
            {
                // A selected edge that was never highlighted has no stored style and keeps its
                // current style.
                IEdgeStyle style;
                if (this.OriginalEdgeStyleMap.TryGetValue(edge, out style))
                {
                    Canvas.Graph.SetStyle(edge, style);
                }
                // The dictionary entry stays in place, so a later highlight reuses the true
                // original style.
                TemplateCanvas.Selection.SelectedEdges.SetSelected(edge, false);

                var edgeColl = TemplateCanvas.Selection.SelectedEdges;
                if (edgeColl.Any())
                {
                    // This recursion ends when the selection is empty; each call deselects its
                    // edge, so the selection shrinks on every call.
                    ClearSelectedEdge(edgeColl.FirstOrDefault());
                }
            }
        }

        private void OnCanvasLeftClick(object sender, EventArgs eventArgs)
        {
            ClickEventArgs clickEventArgs = eventArgs as ClickEventArgs;
            // Only a plain click clears the editor's graph binding selections. Focus is taken on
            // every canvas click, with or without modifiers.
            if (clickEventArgs != null && clickEventArgs.Modifiers == ModifierKeys.None)
            {
                TemplateCanvas.TemplateEditor.Context.Editor.ClearGraphBindingSelections();
            }
            TemplateCanvas.Focus();
        }

        public override void SelectAllPorts()
        {
            // A port counts as hidden when it is not complex, has no graph port on the canvas and
            // has a parent.
            Predicate<YPortBase> validPorts = port => !port.IsComplex && port.Port == null && port.Parent != null;

            // Find all the ports that are hidden in canvas
            TemplateCanvas.ContentManager.Ports.FindAll(validPorts).ForEach(hiddenPort =>
                {
                    // If the hidden port is backed by a view model, get its instance
                    var portVM = ((YTemplatePort)hiddenPort).IdentifyDeferredPortViewModel();
                    if (portVM != null && portVM is IDeferredViewModel)
                    {
                        // Ports whose view model is found and is deferred are marked selected; a
                        // hidden port with no such model is skipped.
                        portVM.IsSelected = true;
                    }
                });

            //Once you get the view model, follow the procedure for the ports that are visible in canvas
            base.SelectAllPorts();
        }

        public override void Dispose()
        {
            // Clearing the dictionary drops the stored styles, so edges that are still highlighted
            // can no longer be restored afterwards.
            OriginalEdgeStyleMap.Clear();
            TemplateCanvas.RightClickEvent -= OnGraphItemRightClick;
            TemplateCanvas.CanvasRightClickEvent -= OnCanvasRightClick;
            TemplateCanvas.CanvasLeftClickEvent -= OnCanvasLeftClick;
            TemplateCanvas.LeftClickEvent -= OnGraphItemLeftClick;
            base.Dispose();
        }
    }
}
