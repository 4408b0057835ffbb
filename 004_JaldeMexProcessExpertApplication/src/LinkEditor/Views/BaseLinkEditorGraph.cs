using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.EventArguments;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.GraphManagers;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.YGraph;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using EventBehaviors = JaldeMex.ProcessExpert.Utilities.MVVM.EventBehaviors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;
using yWorks.Utils;
using ModifierKeys = System.Windows.Input.ModifierKeys;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views
{
    public class BaseLinkEditorGraph : YBaseGraphEditor, IDropTarget, IFeedbackProvider
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed. Suppression is OK here.")]
        internal YNodeControlBase OrphanNode;

        /// <summary>
        /// With multi-selection handling on, the base class owns the right-click and no custom menu
        /// is built.
        /// </summary>
        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            if (this.MultiselectionHandle)
            {
                base.OnPreviewMouseRightButtonUp(e);
                return;
            }

            // A right-click on the empty canvas is swallowed, so no context menu opens over blank
            // space.
            if (e.OriginalSource.Equals(this.GraphCanvas))
            {
                e.Handled = true;
                return;
            }

            // The menu opens only when two or more nodes, or two or more edges, are selected. A
            // single selection falls through to the default handling.
            if (this.AreMultipleNodesSelected() || this.AreMultipleEdgesSelected())
            {
                // Set ContextMenu object from multiselection.
                var multiSelectionContextMenu = new ContextMenu();
                multiSelectionContextMenu.IsOpen = true;
                // The menu items come from the Commands property of the current DataContext. The
                // binding is one-way, so the menu only reads that list.
                multiSelectionContextMenu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Commands") { Source = this.DataContext, Mode = BindingMode.OneWay });

                // The menu is assigned and then cleared right away, so the control keeps no menu
                // of its own afterwards.
                this.ContextMenu = multiSelectionContextMenu;
                this.ContextMenu = null;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the YBaseLinkEditorGraph control.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only one kind of selection is reported. Nodes take precedence over edges, and edges
            // over ports, so a mixed selection sends only its nodes' tags.
            RoutedEventArgs routedEventArgs = null; // Creating router and event args. 
            IGraphSelection graphSelection = this.BaseGraphEditorInputMode.GraphSelection;
            if (graphSelection != null)
            {
                if (graphSelection.SelectedNodes.Count > 0)
                {
                    routedEventArgs = new SelectedItemsEventArgs(YBaseGraph.SelectedItemsOperationEvent, graphSelection?.SelectedNodes.Select(item => item.Tag).ToList()) { Args = e };
                }
                else if (graphSelection.SelectedEdges.Count > 0)
                {
                    routedEventArgs = new SelectedItemsEventArgs(YBaseGraph.SelectedItemsOperationEvent, graphSelection?.SelectedEdges.Select(item => item.Tag).ToList()) { Args = e };
                }
                else if (graphSelection.SelectedPorts.Count > 0)
                {
                    routedEventArgs = new SelectedItemsEventArgs(YBaseGraph.SelectedItemsOperationEvent, graphSelection?.SelectedPorts.Select(item => item.Tag).ToList()) { Args = e };
                }
            }
            
            if (routedEventArgs != null)
            {
                // Delete, Ctrl+T and Ctrl+Q go to domain commands. The modifier test needs Control
                // alone, so Ctrl+Shift+T does not match.
                if (e.Key == Key.Delete
                    || (e.Key == Key.T && Keyboard.Modifiers == ModifierKeys.Control)
                    || (e.Key == Key.Q && Keyboard.Modifiers == ModifierKeys.Control))
                {
                    // Get Selected Items in Arg
                    var selectedItems = routedEventArgs as SelectedItemsEventArgs;
                    
                    FrameViewModel frame = this.DataContext as FrameViewModel;

                    // When the DataContext is not a FrameViewModel, these keys fall through to the
                    // default handling and the base class.
                    if (selectedItems != null && frame != null)
                    {
                        KeyInputGesture gesture = null;
                        if (e.Key == Key.Delete)
                        {
                            // Press "Delete"
                            gesture = new KeyInputGesture(new[] { KeyData.Delete });
                        }
                        else if (e.Key == Key.T && Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            // Press "CTRL + T"
                            gesture = new KeyInputGesture(new[] { KeyData.T }) { Modifiers = FoundationEssentials.Commands.ModifierKeys.Control };
                        }
                        else if (e.Key == Key.Q && Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            // Press "CTRL + Q"
                            gesture = new KeyInputGesture(new[] { KeyData.Q }) { Modifiers = FoundationEssentials.Commands.ModifierKeys.Control };
                        }
                        
                        // With more than one item, the multiselection command is asked for, with
                        // the first item as the anchor and the full list. With one item, only that
                        // item is passed. The list is never empty here, because a selection count
                        // above zero was required to create the event args.
                        ClientCommand command = selectedItems.SelectedItems.Count > 1 ? frame.Owner.DomainObjectService.GetClientMultiselectionCommandForKeyInput(selectedItems.SelectedItems[0], selectedItems.SelectedItems.ToList(), null, gesture) : frame.Owner.DomainObjectService.GetClientCommandForKeyInput(selectedItems.SelectedItems[0], null, gesture);

                        // The service may offer no command for this gesture. The key is then
                        // consumed anyway, with no effect.
                        if (command != null)
                        {
                            command.Execute(null);
                        }

                        // Handled keys return early, skipping both the zoom keys and
                        // base.OnKeyDown.
                        return;
                    }
                }
                else
                {
                    // All other keys on a non-empty selection are raised as
                    // SelectedItemsOperationEvent, then still reach the zoom handling and the base
                    // class.
                    this.RaiseEvent(routedEventArgs);
                }
            }

            this.DefaultKeyboardHandle(e);
            base.OnKeyDown(e);
        }
        
        /// <summary>
        /// Defaults the keyboard handle.
        /// </summary>
        /// <param name="e">The e.</param>
        private void DefaultKeyboardHandle(KeyEventArgs e)
        {
            // Event hadled for ZoomIn and ZoomOut Scale.
            switch (e.Key)
            {
                // The digit keys 0 and 1 on the main keyboard are sent to HandleZoomOperations.
                // Numpad digits do not match.
                case Key.D0:
                case Key.D1:
                    this.HandleZoomOperations(e.Key);
                    break;
            }
        }
    
        /// <summary>
        /// Gets the drag over information.
        /// </summary>
        /// <param name="feedback">The feedback.</param>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>Drag Status</returns>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // Every drag is accepted; the feedback is only passed back in the status.
            return new DragStatus() { Data = feedback, DragDropValid = true };
        }
    
        /// <summary>
        /// Gets or sets a value indicating whether [links loaded].
        /// </summary>
        internal bool LinksLoaded { get; set; }

        /// <summary>
        /// Gets the prioroty of rendering.
        /// </summary>
        public override DispatcherPriority RenderPriority => DispatcherPriority.Background;

        /// <summary>
        /// Need this layout delegate for customization
        /// </summary>
        internal event LayoutLoadedDelegate LayoutLoaded;

        /// <summary>
        /// Delegate method for LayoutLoaded event.
        /// </summary>
        public delegate void LayoutLoadedDelegate();

        /// <summary>
        /// Nodes added to graph from Expnder child.
        /// </summary>
        internal readonly List<YNodeControlBase> NodeListOnEditor = new List<YNodeControlBase>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseLinkEditorGraph" /> class.
        /// </summary>
        public BaseLinkEditorGraph() : base()
        {
            // Key presses are also sent to the InputCommand of the DataContext through a one-way
            // binding.
            this.SetBinding(EventBehaviors.UiElementKeyDownCommandBehavior.UiElementKeyDownCommand, new Binding("InputCommand") { Mode = BindingMode.OneWay });
            this.OrphanNode = null;
            this.Loaded += this.BaseLinkEditorGraphLoaded;
            // This subscribes to the input mode of the instance, and no matching unsubscribe is
            // shown in this class.
            BaseGraphEditorInputMode.CreateEdgeInputMode.GestureCanceling += this.OnGestureCanceling;
        }

        /// <summary>
        /// Handles the Loaded event of the BaseLinkEditorGraph.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void BaseLinkEditorGraphLoaded(object sender, RoutedEventArgs e)
        {
            this.UpdateGraphEditorInputMode();
        }

        /// <summary>
        /// Gives the focus back to the canvas when the edge creation gesture is canceled.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="yWorks.Controls.Input.InputModeEventArgs"/> instance containing the event data.</param>
        private void OnGestureCanceling(object sender, InputModeEventArgs e)
        {
            // Focus is restored at Loaded priority, after the cancel has finished, and not during
            // the event itself.
            this.Dispatcher.BeginInvoke(
                DispatcherPriority.Loaded,
                new Action(
                    () =>
                    {
                        e.Context.CanvasControl.Focus();
                    }));
        }

        /// <summary>
        /// Gets the edge reconnection port candidate provider.
        /// </summary>
        /// <returns>The reconnection provider.</returns>
        protected override EdgeReconnectionPortCandidateProvider GetEdgeReconnectionPortCandidateProvider(IEdge edge)
        {
            return new LinkEditorEdgeReconnectionProvider(edge);
        }

        /// <summary>
        /// Gets the edge hit testable.
        /// </summary>
        /// <returns>Unselected nodes hit testable object.</returns>
        protected override UnselectedNodesHitTestable GetEdgeHitTestable()
        {
            return new LinkEditorEdgeHitTestable();
        }

        /// <summary>
        /// Adds the node.
        /// </summary>
        /// <param name="node">The node.</param>
        public void AddNode(YNodeControlBase node)
        {
            this.NodeListOnEditor.Add(node);
            // Only the first node added gets centred. The move is queued at Background priority so
            // the canvas and the node have been measured and their ActualWidth and ActualHeight
            // are set.
            if (this.NodeListOnEditor.Count == 1)
            {
                // On Orphan Loaded first time, We have to take the position of Orphan
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            this.SetIntialNodeLocation(node);
                        }),
                    DispatcherPriority.Background);
            }

            // Every added node, not just the first, is brought into view.
            this.BringNodeIntoView(node.Item.Tag, null, false);
        }

        /// <summary>
        /// Deletes from graph.
        /// </summary>
        /// <param name="sender">The sender.</param>
        protected void DeleteFromGraph(YNodeControlBase sender)
        {
            this.NodeListOnEditor.Remove(sender);
        }

        /// <summary>
        /// Initializes the managers.
        /// </summary>
        protected override void InitializeManagers()
        {
            this.ContentManager = new LinksEditorContentManager(this);
            this.LayoutManager = new LiksEditorLayoutManager(this);
            this.PositionManager = new PositionManagerBase(this);
            this.SelectionManager = new YLinkEditorSelectionManager(this);
            this.GraphProcessManager = new GraphProcessManager(this.ContentManager);
        }

        protected override PortCandidateProvider GetPortCandidateProvider(INode node)
        {
            return new LinkPortCandidateProvider(node);
        }

        protected override bool IsPortExpanded(object portViewModel)
        {
            var result = false;
            var elementViewModel = portViewModel as ElementViewModel;
            if (elementViewModel != null)
            {
                result = elementViewModel.IsNodeExpanded;
            }

            // This getter also disposes LinkPortCandidateProvider each time it is called.
            LinkPortCandidateProvider.Dispose();

            return result;
        }
        /// <summary>
        /// Deletes the Orphan.
        /// </summary>
        /// <param name="orphanGraphNode">The Orphan Node.</param>
        internal void DeleteOrphanNode(YNodeControlBase orphanGraphNode)
        {
            var deleteEventArg = new OrphanNodeDeleteEventArgs(DeleteNodeEvent, orphanGraphNode);
            this.RaiseEvent(deleteEventArg);
            // A handler that cancels or handles the event keeps the node in NodeListOnEditor.
            if (deleteEventArg.Cancel || deleteEventArg.Handled)
            {
                // Don't delete control if cancel flag is rais;
                return;
            }
            
            this.DeleteFromGraph(orphanGraphNode);
        }

        /// <summary>
        /// Sets the intial node location.
        /// </summary>
        /// <param name="node">The node.</param>
        private void SetIntialNodeLocation(YNodeControlBase node)
        {
            FrameworkElement frameworkElement = (FrameworkElement)node.Canvas;
            double height = frameworkElement.ActualHeight;
            double width = frameworkElement.ActualWidth;

            YNodeBase nodeBase = this.GraphItemsMapper.GetNodeBase(node.Item);
            if (nodeBase != null)
            {
                // The top-left corner is placed so the node sits in the middle of the canvas. For
                // example, an 800×600 canvas and a 100×40 node give a location of (350, 280).
                nodeBase.SetLocation(new Point(width / 2 - node.ActualWidth / 2, height / 2 - node.ActualHeight / 2), true);
                Point centerPoint = new Point();
                // The centre is computed back from the stored location. For the example above this
                // gives (400, 300), which is then applied to the graph node.
                centerPoint.X = nodeBase.Location.X + node.ActualWidth / 2;
                centerPoint.Y = nodeBase.Location.Y + node.ActualHeight / 2;

                this.Graph.SetNodeCenter(node.Item, centerPoint);
            }
        }

        /// <summary>
        /// Gets the node selection margin.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>Selider node margin points.</returns>
        protected override InsetsD GetNodeSelectionMargin(INode node)
        {
            // The selection margin is negative horizontally, so it is 16 narrower on each side and
            // 4 taller at the top and bottom than the node.
            return new InsetsD(-16, 4, -16, 4);
        }

        /// <summary>
        /// Gets the node instersection offset.
        /// </summary>
        /// <returns>Node Offset value.</returns>
        public override double GetNodeInstersectionOffset()
        {
            return 18;
        }
        
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            LinkPortCandidateProvider.Dispose();
        }

        protected override void OnLayoutLoaded()
        {
           base.OnLayoutLoaded();
           // The event fires after the base handling has finished. It is null-safe when there are
           // no subscribers.
           this.LayoutLoaded?.Invoke();
        }
    }
}
