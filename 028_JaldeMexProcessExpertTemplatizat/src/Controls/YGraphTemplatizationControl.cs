/*
 * Provides the template editor's graph canvas, extending a base graph editor with
 * template-specific managers, port candidate providers, input mode and node alignment policy. Its
 * state is reached through the DataContext, read as a GraphBaseTemplateEditor, and through that
 * editor's Binder and Context. When the edited template is an Interface, it turns off view
 * switching, viewport moves, fit-to-viewport, block position updates, selection of created nodes
 * and marquee selection. It also deep-copies graph view models, aligns selected nodes to a
 * reference node, sends Delete to domain commands for selected bindings, shows drag feedback and
 * prints. Content-manager and editor events it subscribes to during initialization and edge
 * loading are removed again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Binding = System.Windows.Data.Binding;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Helpers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.InputModes;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Styles;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM.EventBehaviors;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class YGraphTemplatizationControl : YBaseGraphEditor, IViewModel
    {
        /// <summary>
        /// Bubbling routed event, raised from OnLayoutLoaded once the base layout load has
        /// finished.
        /// </summary>
        public static readonly RoutedEvent LayoutExecutedEvent = EventManager.RegisterRoutedEvent("LayoutExecuted", RoutingStrategy.Bubble, typeof(LayoutExecutedEventHandler), typeof(YGraphTemplatizationControl));
        public event LayoutExecutedEventHandler LayoutExecuted
        {
            add
            {
                AddHandler(LayoutExecutedEvent, value);
            }
            remove
            {
                RemoveHandler(LayoutExecutedEvent, value);
            }
        }
        /// <summary>
        /// Attached-property accessor pair for the command that LayoutExecutedCommand associates
        /// with LayoutExecutedEvent.
        /// </summary>
        public static void SetLayoutExecutedCommand(DependencyObject o, ICommand value)
        {
            o.SetValue(LayoutExecutedCommand, value);
        }
        public static ICommand GetLayoutExecutedCommand(DependencyObject o)
        {
            return o.GetValue(LayoutExecutedCommand) as ICommand;
        }
        /// <summary>
        /// Dependency property that EventBehaviorFactory builds from LayoutExecutedEvent, so XAML
        /// can attach an ICommand to the layout-executed notification.
        /// </summary>
        public static readonly DependencyProperty LayoutExecutedCommand = EventBehaviorFactory.CreateCommandExecutionEventBehavior(LayoutExecutedEvent, "LayoutExecutedCommand", typeof(YGraphTemplatizationControl));
        public static readonly DependencyProperty MenuCommandsProperty = DependencyProperty.Register("MenuCommands", typeof(List<IContextMenuCommand>), typeof(YGraphTemplatizationControl), new FrameworkPropertyMetadata(null));
        public List<IContextMenuCommand> MenuCommands
        {
            // While the property is unset, every read builds a fresh list through GetCommands,
            // which is null when there is no binder.
            get { return (List<IContextMenuCommand>)GetValue(MenuCommandsProperty) ?? GetCommands(); }
            set
            {
                SetValue(MenuCommandsProperty, value);
            }
        }

        public YGraphTemplatizationControl()
        {
            // One-way binding of the key-down command behavior to the DataContext's InputCommand;
            // Clean removes it again.
            SetBinding(UiElementKeyDownCommandBehavior.UiElementKeyDownCommand, new Binding("InputCommand") { Mode = BindingMode.OneWay });
        }

        /// <summary>
        /// Interface editors keep their current view; other editors switch as the base does.
        /// </summary>
        public override void SwitchView(bool simplifiedView)
        {
            if (!IsInterfaceEditor())
            {
                base.SwitchView(simplifiedView);
            }
        }

        protected override void InitializeManagers()
        {
            ContentManager = new YTemplateContentManager(this);
            LayoutManager = new YTemplateLayoutManager(this);
            PositionManager = new YTemplatePositionManager(this);
            SelectionManager = new YTemplateSelectionManager(this);
            // ContentManager must be assigned before this line because GraphProcessManager is
            // built from it.
            GraphProcessManager = new GraphProcessManager(ContentManager);
        }

        /// <summary>
        /// Selection margin: the default is (-9, 4, -9, 4), and parameter and input-value nodes get
        /// 4 as the first component instead. Every node's style must be a NodeControlStyleBase, as
        /// the direct cast requires.
        /// </summary>
        protected override InsetsD GetNodeSelectionMargin(INode node)
        {
            InsetsD selectionMarging = new InsetsD(-9, 4, -9, 4);
            if (node != null)
            {
                NodeControlStyleBase nodeStyle = (NodeControlStyleBase)node.Style;
                if ((nodeStyle.ViewModel is GraphParameterViewModel || nodeStyle.ViewModel is GraphInputValueViewModel))
                {
                    selectionMarging = new InsetsD(4, 4, -9, 4);
                }
            }
            return selectionMarging;
        }


        public override bool IsMoveViewportInputModeEnabled()
        {
            return !IsInterfaceEditor();
        }

        public bool IsInterfaceEditor()
        {
            // False when the DataContext is not a GraphBaseTemplateEditor, because the
            // null-conditional yields null and "is" fails.
            return TemplateEditor?.BaseTemplate is Interface;
        }

        protected override bool IsPortExpanded(object portViewModel)
        {
            // Only complex view models can report an expanded port; any other object counts as
            // collapsed.
            GraphComplexViewModel complexVm = portViewModel as GraphComplexViewModel;
            return complexVm != null && complexVm.IsVmExpanded;
        }

        protected override bool CanSelectNodeCreated()
        {
            return !IsInterfaceEditor();
        }

        /// <summary>
        /// A null tag or one that is not a GraphObject goes to the base clone. A GraphObject is
        /// rebuilt as a new view model over the same Model object, and its children are copied
        /// recursively.
        /// </summary>
        public override object CreateDeepClone(object tag)
        {
            object objcopy = null;
            if (tag == null)
            {
                objcopy = base.CreateDeepClone(tag);
            }
            else
            {
                GraphObject graphObject = tag as GraphObject;
                if (graphObject == null)
                {
                    objcopy = base.CreateDeepClone(tag);
                }
                else
                {
                    objcopy = CreateViewModelCopy(graphObject, graphObject.Model);
                }
            }
            return objcopy;
        }

        /// <summary>
        /// Builds the copy by reflection. Top-level copies use a (model, frame) constructor and
        /// children use (model, frame, parentDetails), so every copied view model type needs the
        /// matching constructor or Activator throws.
        /// </summary>
        private GraphObject CreateViewModelCopy(GraphObject graphObject, object model, List<object> parentDetails = null)
        {
            Type graphObjectType = graphObject.GetType();
            IViewFrame frame = TemplateEditor.Context.ViewFrame;
            GraphObject vmCopy = null;

            if (parentDetails == null)
            {
                vmCopy = Activator.CreateInstance(graphObjectType, model, frame) as GraphObject;
            }
            else
            {
                vmCopy = Activator.CreateInstance(graphObjectType, model, frame, parentDetails) as GraphObject;
            }
            if (vmCopy is IDesignedObject)
            {
                ((IDesignedObject)vmCopy).GraphicDesign = TemplateEditor.Context.GetGraphicDesign((vmCopy is IIncludedTemplate graphTemplate) ? graphTemplate.GetTargetBaseTemplate() : model);
            }

            // The top-level copy is its own block, and children pass parentDetails[0] on, so every
            // level points at the topmost copy. Example: copying block B holding member M holding
            // S gives B', then M' built with {B', null}, then S' also built with {B', null}.
            object block = parentDetails == null ? vmCopy : parentDetails[0];

            CopyChilds(graphObject, vmCopy, block);
            return vmCopy;
        }

        /// <summary>
        /// Only block and complex view models have children to copy; blocks also carry over
        /// ShowHeaderOnly. If the copy has no CollectionAdapter, nothing below it is copied. The
        /// original's adapter is assumed present whenever the copy has one.
        /// </summary>
        private void CopyChilds(GraphObject graphObject, GraphObject vmCopy, object block)
        {
            if (vmCopy is GraphBlockViewModel)
            {
                GraphBlockViewModel originalBlock = graphObject as GraphBlockViewModel;
                GraphBlockViewModel copyBlock = vmCopy as GraphBlockViewModel;
                //copy show header only
                copyBlock.ShowHeaderOnly = originalBlock.ShowHeaderOnly;
                //EmptyBlocks
                if (copyBlock.CollectionAdapter != null)
                {
                    // Clearing first means the copy holds only copies of the original's children,
                    // in the original order, whatever its constructor added. Null entries are
                    // skipped.
                    copyBlock.CollectionAdapter.Collection.Clear();
                    foreach (GraphObject item in originalBlock.CollectionAdapter.Collection)
                    {
                        if (item != null)
                        {
                            copyBlock.CollectionAdapter.Collection.Add(CreateViewModelCopy(item, item.Model, new List<object> { block, null }));
                        }
                    }
                }
            }
            else if (vmCopy is GraphComplexViewModel)
            {
                GraphComplexViewModel originalBlock = graphObject as GraphComplexViewModel;
                GraphComplexViewModel copyBlock = vmCopy as GraphComplexViewModel;
                if (copyBlock.CollectionAdapter != null)
                {
                    copyBlock.CollectionAdapter.Collection.Clear();
                    foreach (GraphObject item in originalBlock.CollectionAdapter.Collection)
                    {
                        if (item != null)
                        {
                            copyBlock.CollectionAdapter.Collection.Add(CreateViewModelCopy(item, item.Model, new List<object> { block, null }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only GraphObject copies are disposed; any other tag is ignored.
        /// </summary>
        public override void DisposeCopy(object tag)
        {
            GraphObject graphObject = tag as GraphObject;
            if (graphObject != null)
            {
                graphObject.Dispose();
            }
        }


        /// <summary>
        /// The next three overrides supply the template-specific port candidate, edge reconnection
        /// and input mode objects to the base editor.
        /// </summary>
        protected override PortCandidateProvider GetPortCandidateProvider(INode node)
        {
            return new TemplatePortCandidateProvider(node);
        }

        protected override EdgeReconnectionPortCandidateProvider GetEdgeReconnectionPortCandidateProvider(IEdge edge)
        {
            return new TemplateEdgeReconnectionProvider(edge);
        }

        protected override GraphEditorInputMode GetEditorInputMode()
        {
            return new TemplateEditorInputMode();
        }

        protected override NodeAlignmentPolicy GetNodeAlignmentPolicy()
        {
            return NodeAlignmentPolicy.TopRight;
        }

        public override void FitGraphToViewPort(double minZoomIn)
        {
            if (!IsInterfaceEditor())
            {
                base.FitGraphToViewPort(minZoomIn);
            }
        }

        /// <summary>
        /// Non-member view models map to the node's layout origin. A member with only a left port
        /// maps to the node origin plus that port's visual offset inside its NodeControl. A member
        /// with a right port uses that port's offset and subtracts the node width. Example: layout
        /// (100, 50) with width 200 and right-port offset (180, 30) gives (80, 80).
        /// </summary>
        protected override Point GetMemberLocation(object memberViewModel, YNodeControlBase nodeControl)
        {
            Point position = new Point(0, 0);
            GraphMemberViewModel memberVM = memberViewModel as GraphMemberViewModel;
            if (memberVM == null)
            {
                position = nodeControl.Item.Layout.ToPointD().ToPoint();
            }
            else if (memberVM.RightPort == null)
            {
                Vector offset = memberVM.LeftPort.RenderedPort.FindVisualOffsetAncestorOfType<NodeControl>();
                position = new Point(nodeControl.Item.Layout.X + offset.X, nodeControl.Item.Layout.Y + offset.Y);
            }
            else
            {
                Vector offset = memberVM.RightPort.RenderedPort.FindVisualOffsetAncestorOfType<NodeControl>();
                position = new Point(nodeControl.Item.Layout.X + offset.X - nodeControl.Item.Layout.Width, nodeControl.Item.Layout.Y + offset.Y);
            }
            return position;
        }

        protected override void SaveFile()
        {
            TemplateEditor.Context.Editor.Save(false);
        }

        protected override bool CanUpdateBlockPosition()
        {
            // Interface editors never update block positions; other editors defer to the base
            // rule.
            bool canUpdateBlockposition = false;
            if (IsInterfaceEditor())
            {
                canUpdateBlockposition = false;
            }
            else
            {
                canUpdateBlockposition = base.CanUpdateBlockPosition();
            }
            return canUpdateBlockposition;
        }

        #region Alignment

        /// <summary>
        /// Horizontal shift used when left-aligning an out-port control against an in/out-port
        /// control, or the reverse.
        /// </summary>
        private static readonly double PortMargin = 13;

        /// <summary>
        /// Builds a new control that takes the mapper, bends provider, visual-update flag and
        /// user-action callback from graph. The print methods pass this copy to
        /// CanvasPrintDocument.
        /// </summary>
        public YGraphTemplatizationControl CloneObject(YGraphTemplatizationControl graph)
        {
            YGraphTemplatizationControl copy = new YGraphTemplatizationControl();
            copy.GraphItemsMapper = graph.GraphItemsMapper;
            copy.BendsDataProvider = graph.BendsDataProvider;
            copy.AllowVisualUpdate = graph.AllowVisualUpdate;
            copy.UserActionCompleted = graph.UserActionCompleted;
            return copy;
        }

        /// <summary>
        /// Creates and returns a list of the menu commands
        /// </summary>
        /// <returns>List of IContextMenuCommand</returns>
        private List<IContextMenuCommand> GetCommands()
        {
            if (BaseTemplateEditorBinder != null)
            {
                // Asks the frame's domain object service for the visibility-triggered commands
                // under a fixed menu key, passing this control both as view and as context.
                return Frame.DomainObjectService.GetCommandTriggersCommands(this, this, null, CommandTriggers.VisibilityActivity, true, "Tws.$MainMenu").ToList();
            }
            return null;
        }

        /// <summary>
        /// The four public wrappers take an optional target; a null target makes Alignment fall
        /// back to the editor's alignment pointer.
        /// </summary>
        public void AlignLeftEdges(YNodeControlBase target)
        {
            Alignment(target, NodeAlignment.Left);
        }

        public void AlignTopEdges(YNodeControlBase target)
        {
            Alignment(target, NodeAlignment.Top);
        }

        public void AlignRightEdges(YNodeControlBase target)
        {
            Alignment(target, NodeAlignment.Right);
        }

        public void AlignBottomEdges(YNodeControlBase target)
        {
            Alignment(target, NodeAlignment.Bottom);
        }

        public bool CanApplyAlignment()
        {
            // True when at least one node on the first side of the node mapper is selected.
            return BaseTemplateEditorBinder.NodeMapper.AllFirst.Any(n => n.IsSelected);
        }

        /// <summary>
        /// The editor returns the elements allowed to align and, through the out parameter, a
        /// reference element. An explicit target overrides that reference. Each other selected node
        /// is moved, together with its children, to a position computed from the reference's edge,
        /// and layout is then applied to the moved nodes only.
        /// </summary>
        private void Alignment(YNodeControlBase target, NodeAlignment alignment)
        {
            if (CanApplyAlignment())
            {
                object alignmentPointer;
                List<object> selectedObjects = BaseTemplateEditorBinder.Editor.GetAllowedAlignmentElements(out alignmentPointer).ToList();

                YNodeControlBase nodePointer = target ?? BaseTemplateEditorBinder.NodeMapper[alignmentPointer];
                if (nodePointer != null)
                {
                    Point staticOffset = GetStaticOffset(alignment, nodePointer);
                    IEnumerable<YNodeControlBase> nodesToBeAligned = GetNodesToBeAligned(selectedObjects, nodePointer);
                    foreach (YNodeControlBase node in nodesToBeAligned)
                    {
                        YNodeBase nodeBase = GraphItemsMapper.GetNodeBase(node.Item);
                        Point pos = GetNewNodePosition(node, nodePointer, staticOffset, alignment);
                        // The true argument asks RepositionChildNodes to move the node's children
                        // along with it.
                        PositionManager.RepositionChildNodes(nodeBase, pos, true);
                    }

                    IEnumerable<INode> nodesAligned = nodesToBeAligned.Select(node => node.Item);
                    LayoutManager.ApplyLayout(nodesAligned, true);
                }
            }
        }

        /// <summary>
        /// Only the aligned axis changes. Example for Right: reference at X=100 and width 80 gives
        /// static X=180, and a node of width 50 moves to X=130 while keeping its Y. Left also adds
        /// the port offset from CustomAlignLeftEdgesOffset.
        /// </summary>
        private Point GetNewNodePosition(YNodeControlBase node, YNodeControlBase nodePointer, Point staticOffset, NodeAlignment alignment)
        {
            Point newPosition = new Point(0, 0);
            switch (alignment)
            {
                case NodeAlignment.Left:
                    newPosition = new Point(staticOffset.X + CustomAlignLeftEdgesOffset(node, nodePointer), node.Position.Y);
                    break;
                case NodeAlignment.Top:
                    newPosition = new Point(node.Position.X, staticOffset.Y);
                    break;
                case NodeAlignment.Right:
                    newPosition = new Point(staticOffset.X - node.ActualWidth, node.Position.Y);
                    break;
                case NodeAlignment.Bottom:
                    newPosition = new Point(node.Position.X, staticOffset.Y - node.ActualHeight);
                    break;
            }
            return newPosition;
        }

        private IEnumerable<YNodeControlBase> GetNodesToBeAligned(List<object> objects, YNodeControlBase nodePointer)
        {
            // Enumerates the mapper as key/value pairs, keeps controls whose mapped object is
            // among the allowed elements, and excludes the reference. The query is deferred, so
            // each enumeration runs it again.
            return BaseTemplateEditorBinder.NodeMapper
                .Where(n => objects.Contains(n.Value))
                .Select(n => n.Key)
                .Where(node => !node.Equals(nodePointer));
        }

        /// <summary>
        /// Sets only the coordinate for the chosen edge and leaves the other at 0, which
        /// GetNewNodePosition never reads. Right and Bottom add the reference's actual width or
        /// height.
        /// </summary>
        private Point GetStaticOffset(NodeAlignment alignment, YNodeControlBase nodePointer)
        {
            Point result = new Point();
            switch (alignment)
            {
                case NodeAlignment.Left:
                    result.X = nodePointer.Position.X;
                    break;
                case NodeAlignment.Top:
                    result.Y = nodePointer.Position.Y;
                    break;
                case NodeAlignment.Right:
                    result.X = nodePointer.Position.X + nodePointer.ActualWidth;
                    break;
                case NodeAlignment.Bottom:
                    result.Y = nodePointer.Position.Y + nodePointer.ActualHeight;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Example: with an out-port reference at X=100, an in/out-port sender aligns to X=87. In
        /// the reverse case it aligns to X=113, and every other pairing uses 0.
        /// </summary>
        private static double CustomAlignLeftEdgesOffset(YNodeControlBase sender, YNodeControlBase reference)
        {
            double offset = 0;

            if (reference is IPortControlOut && sender is IPortControlInOut)
            {
                offset = -PortMargin;
            }
            else if (reference is IPortControlInOut && sender is IPortControlOut)
            {
                offset = PortMargin;
            }
            else
            {
                offset = 0;
            }
            return offset;
        }

        #endregion

        #region Special Delete

        /// <summary>
        /// Delete is routed here only when the focused element's view model is not deletable by
        /// itself. The first selected binding then drives a domain command: a multiselection
        /// command over the whole selection stack when it holds more than one item, otherwise a
        /// single-item command. The base handler runs afterwards in every case.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                ViewModelBase source = (e.OriginalSource as FrameworkElement)?.DataContext as ViewModelBase;
                if (!(source is IDeletableViewModel) && !(source is IDeletableBindingViewModel))
                {
                    List<GraphBindingViewModel> selection = TemplateEditor.Context.Editor.SelectionStack.OfType<GraphBindingViewModel>().Where(x => x.IsSelected).ToList();
                    if (selection.Any())
                    {
                        ClientCommand command = TemplateEditor.Context.Editor.SelectionStack.Count > 1 ?
                            Frame.DomainObjectService.GetClientMultiselectionCommandForKeyInput(selection[0], TemplateEditor.Context.Editor.SelectionStack.Cast<object>().ToList(), null, new KeyInputGesture(new[] { KeyData.Delete })) :
                            Frame.DomainObjectService.GetClientCommandForKeyInput(selection[0], null, new KeyInputGesture(new[] { KeyData.Delete }));

                        command?.Execute(null);
                    }
                }
            }
            base.OnKeyDown(e);
        }
        #endregion

        /// <summary>
        /// Shows valid-drop feedback for toolbox and browser sources and hooks OnDragLeave so the
        /// feedback turns invalid when the pointer leaves. Toolbox text is formatted with the
        /// invariant culture; browser text uses the current culture and appends the formatted
        /// version.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            // Handle drop feedback
            IDragSource source = DragDropService.DragDropInformation?.DragSource;
            ToolboxChildViewModel tbxChild = source as ToolboxChildViewModel;
            if (tbxChild != null)
            {
                DragDropService.UpdateDragStatusInformation(Helper.ValidDrag(string.Format(
                    CultureInfo.InvariantCulture,
                    Strings.DragOverFeedbackToolbox, tbxChild.NameToShow)));
            }

            BrowserItemViewModel browserChild = source as BrowserItemViewModel;
            if (browserChild != null)
            {
                string text = string.Format(CultureInfo.CurrentCulture, Strings.DragOverFeedbackBrowser, browserChild.Identifier);
                string version = string.Format(CultureInfo.CurrentCulture, Strings.VersionFormat, browserChild.Version);
                DragDropService.UpdateDragStatusInformation(Helper.ValidDrag(text + version));
            }
            this.DragLeave += OnDragLeave;
        }

        /// <summary>
        /// Mirrors OnDragOver with invalid-drop feedback, then unhooks itself.
        /// </summary>
        private void OnDragLeave(object sender, DragEventArgs e)
        {
            // Handle drop feedback
            IDragSource source = DragDropService.DragDropInformation?.DragSource;
            ToolboxChildViewModel tbxChild = source as ToolboxChildViewModel;
            if (tbxChild != null)
            {
                DragDropService.UpdateDragStatusInformation(Helper.InvalidDrag(string.Format(
                    CultureInfo.InvariantCulture,
                    Strings.DragOverFeedbackToolbox, tbxChild.NameToShow)));
            }

            BrowserItemViewModel browserChild = source as BrowserItemViewModel;
            if (browserChild != null)
            {
                string text = string.Format(CultureInfo.CurrentCulture, Strings.DragOverFeedbackBrowser, browserChild.Identifier);
                string version = string.Format(CultureInfo.CurrentCulture, Strings.VersionFormat, browserChild.Version);
                DragDropService.UpdateDragStatusInformation(Helper.InvalidDrag(text + version));
            }
            this.DragLeave -= OnDragLeave;
        }

        #region IViewModel Certified Access / Context Access Redifinitions
        /// <summary>
        /// Returns null in every case; this view has no model of its own.
        /// </summary>
        public object Model
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Goes through BaseTemplateEditorBinder, so it requires both a GraphBaseTemplateEditor
        /// DataContext and a binder.
        /// </summary>
        public IViewFrame Frame
        {
            get
            {
                return BaseTemplateEditorBinder.Editor.Context.ViewFrame;
            }
        }

        public GraphBaseTemplateEditor TemplateEditor
        {
            get
            {
                // Null whenever the DataContext is not a GraphBaseTemplateEditor.
                return DataContext as GraphBaseTemplateEditor;
            }
        }

        public BaseTemplateEditorBinder BaseTemplateEditorBinder
        {
            get
            {
                // Dereferences TemplateEditor without a check.
                return TemplateEditor.Binder;
            }
        }

        /// <summary>
        /// Removes every "$" from the template identifier and appends "_" and the version. Example:
        /// identifier "A$B" with version 1.2 gives "AB_1.2".
        /// </summary>
        public override string Identifier
        {
            get
            {
                BaseTemplate baseTemplate = TemplateEditor.BaseTemplate;
                baseTemplate.Signature.ToString();
                string shotIdentifier = baseTemplate.Identifier.Replace("$", "");
                Version version = baseTemplate.Version;
                return shotIdentifier + "_" + version;
            }
        }
        #endregion

        #region Update

        /// <summary>
        /// Cleans the current commands before replacing them, then sets read-only from the editor
        /// mode and refreshes the input mode. Marquee selection is turned off for interface editors
        /// before that refresh.
        /// </summary>
        internal void UpdateGraph()
        {
            Helper.CleanCommands(MenuCommands);
            MenuCommands = GetCommands();
            IsReadOnly = TemplateEditor.Context.Editor.Mode == EditorMode.ReadOnly;
            if (IsInterfaceEditor())
            {
                BaseGraphEditorInputMode.MarqueeSelectionInputMode.Enabled = false;
            }
            UpdateGraphEditorInputMode();
        }

        internal void Clean()
        {
            // Undoes the constructor's binding, then cleans the menu commands.
            BindingOperations.ClearBinding(this, UiElementKeyDownCommandBehavior.UiElementKeyDownCommand);
            Helper.CleanCommands(MenuCommands);
        }

        protected override void OnNodesResized(IContentManager sender, INode node, bool expanded)
        {
            // Null nodes are ignored and never reach the base handler.
            if (node != null)
            {
                base.OnNodesResized(sender, node, expanded);
            }
        }

        /// <summary>
        /// Each binder change rebuilds the commands, read-only state and input mode.
        /// </summary>
        protected override void OnEditorBinderChanged()
        {
            UpdateGraph();
        }

        protected override void OnNodesLoaded(IContentManager sender)
        {
            // Only configures bridges; the base handler is not called here.
            ConfigureBridges();
        }

        protected override void OnLayoutLoaded()
        {
            base.OnLayoutLoaded();
            // Raised after the base load, so LayoutExecuted handlers see the finished layout.
            RaiseEvent(new LayoutExecutedEventArgs(LayoutExecutedEvent));
        }

        /// <summary>
        /// Subscribes to the template content manager's port events after base setup; Dispose
        /// removes these handlers.
        /// </summary>
        protected override void InitializeEditorEvents()
        {
            base.InitializeEditorEvents();
            YTemplateContentManager content = ContentManager as YTemplateContentManager;
            if (content != null)
            {
                content.DeferredPortsCreated += OnDeferredPortsCreated;
                content.PortExploded += OnPortExploded;
                content.PortImploded += OnPortImploded;
                content.PortAlignmentChanged += OnPortAlignmentChanged;
            }
        }

        private void OnPortAlignmentChanged(YTemplateContentManager sender, List<IModelItem> items)
        {
            // The port event handlers re-run layout on only the affected items, passing false.
            LayoutManager.ApplyLayout(items, false);
        }

        private void OnPortImploded(YTemplateContentManager sender, List<IModelItem> edges)
        {
            LayoutManager.ApplyLayout(edges, false);
        }

        private void OnPortExploded(YTemplateContentManager sender, List<IModelItem> edges)
        {
            LayoutManager.ApplyLayout(edges, false);
        }

        private void OnDeferredPortsCreated(IContentManager sender, List<IModelItem> items)
        {
            // Newly created deferred ports become selected, with true passed to SelectGraphItems.
            SelectionManager.SelectGraphItems(items, true);
        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated edge loads leave exactly one
        /// subscription apiece. The base handler runs only when a template editor is present, but
        /// the content rect is always updated.
        /// </summary>
        protected override void OnEdgesLoaded(IContentManager contentManager)
        {
            if (TemplateEditor != null)
            {
                TemplateEditor.Context.Editor.EditorModePrintHandler -= EditorModePrintInvoked;
                TemplateEditor.Context.Editor.EditorModePrintHandler += EditorModePrintInvoked;

                TemplateEditor.Context.Editor.EditorModeSelectAllHandler -= EditorModeSelectAllInvoked;
                TemplateEditor.Context.Editor.EditorModeSelectAllHandler += EditorModeSelectAllInvoked;

                TemplateEditor.Context.Editor.EditorModeInvertSelectHandler -= EditorModeInvertSelectInvoked;
                TemplateEditor.Context.Editor.EditorModeInvertSelectHandler += EditorModeInvertSelectInvoked;

                TemplateEditor.Context.Editor.EditorModeDeselectAllSelectHandler -= EditorModeDeselectAllSelectInvoked;
                TemplateEditor.Context.Editor.EditorModeDeselectAllSelectHandler += EditorModeDeselectAllSelectInvoked;

                base.OnEdgesLoaded(contentManager);
            }
            UpdateContentRect();    //Update Content rect after initial layout
        }

        protected override void OnEdgesCreated(IContentManager sender, List<IModelItem> items)
        {
            base.OnEdgesCreated(sender, items);
        }

        private void EditorModePrintInvoked(object sender, EventArgs args)
        {
            // Zoom is a percentage, so 150 becomes a scale of 1.5. "Visible" prints the viewport
            // and "Single" prints one page; any other action, or arguments that are not
            // PrintEventArgs, print nothing.
            double scaleValue = ZoomValue / 100;
            PrintEventArgs eventArgs = args as PrintEventArgs;
            if (eventArgs != null)
            {
                switch (eventArgs.Action)
                {
                    case "Visible":
                        PrintVisible(scaleValue);
                        break;
                    case "Single":
                        PrintSinglePage(scaleValue);
                        break;
                    default:
                        return;
                }
            }
        }

        private void EditorModeSelectAllInvoked(object sender, EventArgs args)
        {
            // These selection handlers act only when the input mode is a TemplateEditorInputMode.
            TemplateEditorInputMode editor = BaseGraphEditorInputMode as TemplateEditorInputMode;
            editor?.SelectAll();
        }

        private void EditorModeInvertSelectInvoked(object sender, EventArgs args)
        {
            TemplateEditorInputMode editor = BaseGraphEditorInputMode as TemplateEditorInputMode;
            editor?.InvertSelect();
        }

        private void EditorModeDeselectAllSelectInvoked(object sender, EventArgs args)
        {
            TemplateEditorInputMode editor = BaseGraphEditorInputMode as TemplateEditorInputMode;
            editor?.GraphSelection.Clear();
        }

        /// <summary>
        /// Prints a clone of this control, scaled to fit one page. The rectangle is the content
        /// rect, or the viewport for interface editor binders.
        /// </summary>
        private void PrintSinglePage(double scaleValue)
        {
            CanvasPrintDocument document = new CanvasPrintDocument(CloneObject(this));
            document.ScaleDownToFitPage = true;
            document.Scale = scaleValue;
            document.PrintRectangle = ContentRect;
            if (BaseTemplateEditorBinder is GraphInterfaceEditorBinder)
            {
                document.PrintRectangle = Viewport;
            }
            document.Print(true);
        }

        /// <summary>
        /// Same as a single page over the content rect, but without scaling down to fit the page.
        /// </summary>
        private void PrintMultiplePage(double scaleValue)
        {
            CanvasPrintDocument document = new CanvasPrintDocument(CloneObject(this));
            document.ScaleDownToFitPage = false;
            document.Scale = scaleValue;
            document.PrintRectangle = ContentRect;
            document.Print(true);
        }

        /// <summary>
        /// Prints only the visible viewport, scaled down to fit the page.
        /// </summary>
        private void PrintVisible(double scaleValue)
        {
            CanvasPrintDocument document = new CanvasPrintDocument(CloneObject(this));
            document.ScaleDownToFitPage = true;
            document.Scale = scaleValue;
            document.PrintRectangle = Viewport;
            document.Print(true);
        }

        #endregion

        /// <summary>
        /// Removes every handler added in InitializeEditorEvents and OnEdgesLoaded before the base
        /// disposes.
        /// </summary>
        public override void Dispose()
        {
            YTemplateContentManager content = ContentManager as YTemplateContentManager;
            if (content != null)
            {
                content.DeferredPortsCreated -= OnDeferredPortsCreated;
                content.PortExploded -= OnPortExploded;
                content.PortImploded -= OnPortImploded;
                content.PortAlignmentChanged -= OnPortAlignmentChanged;
            }
            if (TemplateEditor != null)
            {
                TemplateEditor.Context.Editor.EditorModePrintHandler -= EditorModePrintInvoked;
                TemplateEditor.Context.Editor.EditorModeSelectAllHandler -= EditorModeSelectAllInvoked;
                TemplateEditor.Context.Editor.EditorModeInvertSelectHandler -= EditorModeInvertSelectInvoked;
                TemplateEditor.Context.Editor.EditorModeDeselectAllSelectHandler -= EditorModeDeselectAllSelectInvoked;
            }
            base.Dispose();
        }
    }
}
