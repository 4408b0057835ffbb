// The graph control of the editors: holds the canvas model through its managers and maps graph items back to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.CanvasFoundation.UI
{
    /// <summary>
    /// Declares no members: implementing it only tags a type, for code that tests with is or as.
    /// </summary>
    public interface IPortControlInOut
    {
    }

    public interface IPortControlOut
    {
    }

    /// <summary>Maps graph items to the canvas model items they draw.</summary>
    public class GraphItemsMapper
    {
        /// <summary>
        /// Keyed by the graph's own items, so an item from a click, hit test or selection leads
        /// back to its wrapper; each graph item maps to one wrapper.
        /// </summary>
        private readonly Dictionary<INode, YNodeBase> nodes = new Dictionary<INode, YNodeBase>();
        private readonly Dictionary<IPort, YPortBase> ports = new Dictionary<IPort, YPortBase>();
        private readonly Dictionary<IEdge, YEdgeBase> edges = new Dictionary<IEdge, YEdgeBase>();

        /// <summary>
        /// Returns null both for a null item and for one never added or already removed, so callers
        /// must check the result.
        /// </summary>
        public YNodeBase GetNodeBase(INode node) => node != null && nodes.TryGetValue(node, out var n) ? n : null;
        public YPortBase GetPortBase(IPort port) => port != null && ports.TryGetValue(port, out var p) ? p : null;
        public YEdgeBase GetEdgeBase(IEdge edge) => edge != null && edges.TryGetValue(edge, out var e) ? e : null;

        /// <summary>
        /// The indexer overwrites, so a second wrapper for the same graph node replaces the first;
        /// a wrapper whose Node is still null throws, since a dictionary key can't be null.
        /// </summary>
        internal void Add(YNodeBase node) => nodes[node.Node] = node;
        internal void Add(YPortBase port) => ports[port.Port] = port;
        internal void Add(YEdgeBase edge) => edges[edge.Edge] = edge;

        internal void Remove(YNodeBase node)
        {
            // The check avoids the exception Dictionary.Remove throws on a null key; removal goes
            // by key, so it drops whatever wrapper is mapped to that node, even one added after
            // this one.
            if (node.Node != null)
            {
                nodes.Remove(node.Node);
            }
        }

        internal void Remove(YPortBase port)
        {
            if (port.Port != null)
            {
                ports.Remove(port.Port);
            }
        }

        internal void Remove(YEdgeBase edge)
        {
            if (edge.Edge != null)
            {
                edges.Remove(edge.Edge);
            }
        }
    }

    /// <summary>
    /// A yFiles GraphControl whose editor input mode forwards item and canvas clicks as plain
    /// events, and whose managers stay null until a subclass creates them in InitializeManagers.
    /// </summary>
    public class YBaseGraph : GraphControl, IDisposable
    {
        public static readonly RoutedEvent SelectedItemsOperationEvent = EventManager.RegisterRoutedEvent("SelectedItemsOperation", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(YBaseGraph));
        public static readonly RoutedEvent DeleteNodeEvent = EventManager.RegisterRoutedEvent("DeleteNode", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(YBaseGraph));

        /// <summary>
        /// Both virtual calls here run in the base constructor, before a subclass's constructor
        /// body, so their overrides can't rely on state that body sets.
        /// </summary>
        public YBaseGraph()
        {
            BaseGraphEditorInputMode = GetEditorInputMode();
            InputMode = BaseGraphEditorInputMode;
            // The forwarded events pass the clicked item, not this control, as sender, so handlers
            // cast sender to the graph item.
            BaseGraphEditorInputMode.ItemLeftClicked += (s, e) => LeftClickEvent?.Invoke(e.Item, e);
            BaseGraphEditorInputMode.ItemRightClicked += (s, e) => RightClickEvent?.Invoke(e.Item, e);
            BaseGraphEditorInputMode.ItemDoubleClicked += (s, e) => DoubleClickEvent?.Invoke(e.Item, e);
            BaseGraphEditorInputMode.CanvasClicked += (s, e) =>
            {
                // Stored before the event is raised, so a handler can already read the spot
                // through GetCanvasClickPosition.
                lastClick = e.Location;
                CanvasLeftClickEvent?.Invoke(this, e);
            };
            InitializeManagers();
        }

        private PointD lastClick;

        public event EventHandler LeftClickEvent;
        public event EventHandler RightClickEvent;
        public event EventHandler DoubleClickEvent;
        public event EventHandler CanvasLeftClickEvent;
        public event EventHandler CanvasRightClickEvent;

        /// <summary>
        /// Replacing the mapper starts with empty lookups: items added to the old one are not found
        /// through the new one.
        /// </summary>
        public GraphItemsMapper GraphItemsMapper { get; set; } = new GraphItemsMapper();
        /// <summary>
        /// All five managers stay null unless a subclass sets them, which is why every use in these
        /// classes goes through ?.
        /// </summary>
        public ContentManagerBase ContentManager { get; protected set; }
        public LayoutManagerBase LayoutManager { get; protected set; }
        public PositionManagerBase PositionManager { get; protected set; }
        public SelectionManagerBase SelectionManager { get; protected set; }
        public GraphProcessManager GraphProcessManager { get; protected set; }
        public GraphEditorInputMode BaseGraphEditorInputMode { get; private set; }
        public FrameworkElement GraphCanvas => this;
        public bool IsReadOnly { get; set; }
        public bool IsScrolling { get; set; }
        public bool SnapToRule { get; set; }
        public bool AllowVisualUpdate { get; set; } = true;
        public bool MultiselectionHandle { get; set; }
        public object BendsDataProvider { get; set; }
        public bool UserActionCompleted { get; set; } = true;
        public object GraphBinder { get; set; }
        public virtual string Identifier => Name;
        public virtual DispatcherPriority RenderPriority => DispatcherPriority.Render;

        /// <summary>The zoom in percent.</summary>
        public double ZoomValue
        {
            // Zoom is a factor and this a percent: Zoom 1.5 reads as 150, and setting 50 gives
            // Zoom 0.5.
            get => Zoom * 100;
            set => Zoom = value / 100;
        }

        /// <summary>Where the canvas was last clicked, in world coordinates.</summary>
        public Point GetCanvasClickPosition() => new Point(lastClick.X, lastClick.Y);

        public IEnumerable<IEdge> EdgesAt(IPortOwner owner, AdjacencyTypes types = AdjacencyTypes.All) => Graph.EdgesAt(owner, types);

        public bool Contains(IModelItem item) => Graph.Contains(item);

        /// <summary>Removes the selected edges from the graph, unless the graph is read-only.</summary>
        public void TryToDeleteSelectedEdges()
        {
            if (IsReadOnly)
            {
                return;
            }

            // Copied to a list first, since removing an edge from the graph can change the
            // selection being enumerated.
            foreach (var edge in Selection.SelectedEdges.ToList())
            {
                if (Graph.Contains(edge))
                {
                    Graph.Remove(edge);
                }
            }
        }

        /// <summary>Where edges cross, bridges would be drawn; nothing is drawn here.</summary>
        protected virtual void ConfigureBridges()
        {
        }

        public bool AreMultipleNodesSelected() => Selection.SelectedNodes.Count > 1;
        public bool AreMultipleEdgesSelected() => Selection.SelectedEdges.Count > 1;

        /// <summary>
        /// IsReadOnly is a plain property, so this must be called after it changes for the input
        /// mode to follow; moving also needs IsMoveViewportInputModeEnabled to agree.
        /// </summary>
        public void UpdateGraphEditorInputMode()
        {
            BaseGraphEditorInputMode.Enabled = !IsReadOnly;
            BaseGraphEditorInputMode.MoveInputMode.Enabled = !IsReadOnly && IsMoveViewportInputModeEnabled();
        }

        public virtual bool IsMoveViewportInputModeEnabled() => true;

        /// <summary>The control of a node's view model, made by the graph's binder.</summary>
        internal YNodeControlBase CreateNodeControl(object viewModel) => (GraphBinder as Core.Binder.DefaultGraphEditorBinder)?.NewNode(viewModel);

        /// <summary>The control of a port's view model, made by the graph's binder.</summary>
        internal YPortControlBase CreatePortControl(object viewModel) => (GraphBinder as Core.Binder.DefaultGraphEditorBinder)?.NewPort(viewModel);

        /// <summary>
        /// Called once from the constructor, after the input mode is set; the place for a subclass
        /// to create its managers.
        /// </summary>
        protected virtual void InitializeManagers()
        {
        }

        /// <summary>
        /// Also called from the constructor, before InitializeManagers; a subclass returns its own
        /// mode here to change editing behaviour.
        /// </summary>
        protected virtual GraphEditorInputMode GetEditorInputMode() => new GraphEditorInputMode();

        /// <summary>
        /// Disposes only the content and selection managers; the other managers are left as they
        /// are.
        /// </summary>
        public virtual void Dispose()
        {
            ContentManager?.Dispose();
            SelectionManager?.Dispose();
        }
    }

    /// <summary>
    /// Adds data binding: from its DataContext it takes the binder, the node source and the edge
    /// source, draws the nodes, then adds the edges.
    /// </summary>
    public class YBaseGraphEditor : YBaseGraph
    {
        /// <summary>
        /// The change callbacks route to instance methods; WPF calls them only when the value
        /// really changes, so setting the same list again reloads nothing.
        /// </summary>
        public static readonly DependencyProperty EditorBinderProperty = DependencyProperty.Register(nameof(EditorBinder), typeof(object), typeof(YBaseGraphEditor), new PropertyMetadata(null, (d, e) => ((YBaseGraphEditor)d).SetEditorBinder(e.NewValue)));
        public static readonly DependencyProperty NodesSourceProperty = DependencyProperty.Register(nameof(NodesSource), typeof(IList), typeof(YBaseGraphEditor), new PropertyMetadata(null, (d, e) => ((YBaseGraphEditor)d).OnNodesSourceChanged((IList)e.OldValue, (IList)e.NewValue)));
        public static readonly DependencyProperty EdgesSourceProperty = DependencyProperty.Register(nameof(EdgesSource), typeof(IList), typeof(YBaseGraphEditor), new PropertyMetadata(null, (d, e) => ((YBaseGraphEditor)d).OnEdgesSourceChanged((IList)e.OldValue, (IList)e.NewValue)));

        public YBaseGraphEditor()
        {
            // The editor's view model (the DataContext) gives the binder, the model objects of the nodes and the
            // bindings of the edges: the template editor's as Binder, Elements and Bindings, the link editor's as
            // GraphBinder, Instances and Edges.
            SetBinding(EditorBinderProperty, FirstOf("Binder", "GraphBinder"));
            SetBinding(NodesSourceProperty, FirstOf("Elements", "Instances"));
            SetBinding(EdgesSourceProperty, FirstOf("Bindings", "Edges"));
            // Runs from the constructor after the bindings are set, so a subclass's override runs
            // before its own constructor body.
            InitializeEditorEvents();
        }

        /// <summary>The binder that makes the controls of the nodes and ports; it gets this graph as its BaseGraph.</summary>
        public object EditorBinder
        {
            get => GetValue(EditorBinderProperty);
            set => SetValue(EditorBinderProperty, value);
        }

        /// <summary>The model objects whose nodes the content manager draws; nodes added to it are drawn too.</summary>
        public IList NodesSource
        {
            get => (IList)GetValue(NodesSourceProperty);
            set => SetValue(NodesSourceProperty, value);
        }

        /// <summary>The bindings whose edges join the nodes' ports; bindings added to it get their edges too.</summary>
        public IList EdgesSource
        {
            get => (IList)GetValue(EdgesSourceProperty);
            set => SetValue(EdgesSourceProperty, value);
        }

        public virtual void SwitchView(bool simplifiedView)
        {
            if (ContentManager != null)
            {
                ContentManager.IsViewSimplified = simplifiedView;
            }
        }

        /// <summary>
        /// How deep the copy goes is up to the tag's Clone; a tag that isn't ICloneable comes back
        /// as the same instance.
        /// </summary>
        public virtual object CreateDeepClone(object tag) => tag is ICloneable cloneable ? cloneable.Clone() : tag;

        /// <summary>
        /// Paired with CreateDeepClone: for a tag that isn't ICloneable the copy is the tag itself,
        /// so disposing the copy disposes the original.
        /// </summary>
        public virtual void DisposeCopy(object tag)
        {
            (tag as IDisposable)?.Dispose();
        }

        /// <summary>Shows the whole graph, zooming in no further than the given percent.</summary>
        public virtual void FitGraphToViewPort(double minZoomIn)
        {
            FitContent();
            // Caps the zoom after fitting: if FitContent reaches 250 and minZoomIn is 100, the
            // zoom drops to 100; a minZoomIn of 0 or less keeps what FitContent chose.
            if (ZoomValue > minZoomIn && minZoomIn > 0)
            {
                ZoomValue = minZoomIn;
            }
        }

        public virtual double GetNodeInstersectionOffset() => 8;

        /// <summary>Centres the node of a view model in the viewport, optionally selecting it.</summary>
        public void BringNodeIntoView(object viewModel, Action postAction, bool select)
        {
            // The first node whose ViewModel equals the given one; null when there is no content
            // manager or no such node, and postAction still runs.
            var node = ContentManager?.NodeCollection.Nodes.FirstOrDefault(n => n.ViewModel == viewModel)?.Node;
            if (node != null)
            {
                // ViewPoint is the view's top left in world coordinates: a node at X 100, width
                // 40, in a viewport 200 wide gives X 120 - 100 = 20.
                ViewPoint = new PointD(node.Layout.X + node.Layout.Width / 2 - Viewport.Width / 2, node.Layout.Y + node.Layout.Height / 2 - Viewport.Height / 2);
                if (select)
                {
                    SelectionManager?.SelectGraphItem(node, false);
                }
            }

            postAction?.Invoke();
        }

        public void HandleZoomOperations(Key key)
        {
            // Exactly Ctrl: with Shift or Alt also held the keys do nothing.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                return;
            }

            if (key == Key.Add || key == Key.OemPlus)
            {
                // Steps by the mouse wheel's factor, so with 1.2 one plus then one minus return to
                // the same zoom; 0 resets to 100 percent, and the key is never marked handled
                // here.
                Zoom *= MouseWheelZoomFactor;
            }
            else if (key == Key.Subtract || key == Key.OemMinus)
            {
                Zoom /= MouseWheelZoomFactor;
            }
            else if (key == Key.D0 || key == Key.NumPad0)
            {
                Zoom = 1;
            }
        }

        public void DefaultKeyboardHandle(KeyEventArgs e)
        {
            // Only Ctrl+A on an editable graph is handled; every other key passes on unhandled.
            if (!IsReadOnly && e.Key == Key.A && Keyboard.Modifiers == ModifierKeys.Control)
            {
                SelectionManager?.SelectAllGraphItems();
                e.Handled = true;
            }
        }

        public void DeleteFromGraph(INode node)
        {
            // Wrapped nodes go through the content manager, and the wrapper is disposed even
            // without one; unwrapped nodes still in the graph are removed directly, anything else
            // is ignored.
            var nodeBase = GraphItemsMapper.GetNodeBase(node);
            if (nodeBase != null)
            {
                ContentManager?.NodeCollection.Nodes.Remove(nodeBase);
                nodeBase.Dispose();
            }
            else if (Graph.Contains(node))
            {
                Graph.Remove(node);
            }
        }

        /// <summary>
        /// A PriorityBinding uses the first binding that yields a value, so with a DataContext that
        /// has Elements the Instances path is ignored; OneWay never writes back.
        /// </summary>
        private static PriorityBinding FirstOf(params string[] paths)
        {
            var binding = new PriorityBinding();
            foreach (var path in paths)
            {
                binding.Bindings.Add(new Binding(path) { Mode = BindingMode.OneWay });
            }

            return binding;
        }

        private void SetEditorBinder(object binder)
        {
            // GraphBinder takes any value, null included, but only a YDefaultGraphBinder is told
            // its graph and triggers OnEditorBinderChanged.
            GraphBinder = binder;
            if (binder is Core.Binder.YDefaultGraphBinder graphBinder)
            {
                graphBinder.BaseGraph = this;
                OnEditorBinderChanged();
            }
        }

        /// <summary>
        /// Loads the nodes of a new source: the content manager draws them; once they are in the graph (at the
        /// render priority) OnNodesLoaded runs and the edges of the edge source follow.
        /// </summary>
        private void OnNodesSourceChanged(IList oldNodes, IList newNodes)
        {
            if (oldNodes is INotifyCollectionChanged oldSource)
            {
                oldSource.CollectionChanged -= OnNodesCollectionChanged;
            }

            if (newNodes is INotifyCollectionChanged newSource)
            {
                newSource.CollectionChanged += OnNodesCollectionChanged;
            }

            // With no content manager the source is only subscribed; its present items are not
            // drawn here.
            if (newNodes != null && ContentManager != null)
            {
                ContentManager.DrawNodes(newNodes);
                // Deferred to RenderPriority so the drawn nodes and their ports are in the graph
                // before edges need them; OnNodesLoaded runs before the edges are added.
                Dispatcher.BeginInvoke(RenderPriority, new Action(() =>
                {
                    OnNodesLoaded(ContentManager);
                    LoadEdges();
                }));
            }
        }

        /// <summary>
        /// Only rewires the change handler; a new edge source's present bindings get edges only
        /// through LoadEdges, which runs after the node source changes.
        /// </summary>
        private void OnEdgesSourceChanged(IList oldEdges, IList newEdges)
        {
            if (oldEdges is INotifyCollectionChanged oldSource)
            {
                oldSource.CollectionChanged -= OnEdgesCollectionChanged;
            }

            if (newEdges is INotifyCollectionChanged newSource)
            {
                newSource.CollectionChanged += OnEdgesCollectionChanged;
            }
        }

        /// <summary>The edges of the bindings whose ports are in the graph; then OnEdgesLoaded runs.</summary>
        private void LoadEdges()
        {
            // Reads EdgesSource when the deferred action runs, not when the nodes were set.
            AddEdges(EdgesSource);
            OnEdgesLoaded(ContentManager);
        }

        /// <summary>Adds the edge of each binding that has none yet.</summary>
        private void AddEdges(IList bindings)
        {
            foreach (var binding in (bindings ?? new object[0]).Cast<object>().ToList())
            {
                // Skips a binding that already has an edge, so loading the same bindings twice
                // adds no duplicates; the check scans every edge for each binding.
                if (!ContentManager.Edges.Any(edge => edge.Binding == binding))
                {
                    ContentManager.AddBinding(binding);
                }
            }
        }

        /// <summary>The nodes added to the source are drawn by the content manager; the nodes removed from it are removed by it.</summary>
        private void OnNodesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled: a Reset, as raised by ObservableCollection.Clear,
            // or a Replace or Move leaves the drawn nodes as they are.
            if (e.Action == NotifyCollectionChangedAction.Add && ContentManager != null)
            {
                ContentManager.DrawNodes(e.NewItems);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && ContentManager != null)
            {
                foreach (var nodeObject in e.OldItems)
                {
                    ContentManager.RemoveNode(nodeObject);
                }
            }
        }

        /// <summary>The bindings added to the source get their edges once their nodes are in the graph (at the render priority); the edges of the bindings removed from it are removed and disposed.</summary>
        private void OnEdgesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && ContentManager != null)
            {
                // Deferred like the first load, so nodes added in the same pass are drawn before
                // their edges are looked up.
                Dispatcher.BeginInvoke(RenderPriority, new Action(() => AddEdges(e.NewItems)));
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && ContentManager != null)
            {
                // Matched by each edge's Binding with IList.Contains, which uses Equals; the list
                // is copied so edges can be removed from ContentManager.Edges while looping.
                foreach (var edge in ContentManager.Edges.Where(edge => e.OldItems.Contains(edge.Binding)).ToList())
                {
                    ContentManager.Edges.Remove(edge);
                    edge.Dispose();
                }
            }
        }

        protected virtual InsetsD GetNodeSelectionMargin(INode node) => new InsetsD(0);
        protected virtual bool IsPortExpanded(object portViewModel) => true;
        protected virtual bool CanSelectNodeCreated() => true;
        protected virtual PortCandidateProvider GetPortCandidateProvider(INode node) => new PortCandidateProvider(node);
        protected virtual EdgeReconnectionPortCandidateProvider GetEdgeReconnectionPortCandidateProvider(IEdge edge) => new EdgeReconnectionPortCandidateProvider();
        protected virtual UnselectedNodesHitTestable GetEdgeHitTestable() => new UnselectedNodesHitTestable();
        protected virtual NodeAlignmentPolicy GetNodeAlignmentPolicy() => NodeAlignmentPolicy.Center;
        protected virtual Point GetMemberLocation(object memberViewModel, YNodeControlBase nodeControl) => nodeControl?.Position ?? new Point();
        protected virtual bool CanUpdateBlockPosition() => !IsReadOnly;

        protected virtual void SaveFile()
        {
        }

        protected virtual void InitializeEditorEvents()
        {
        }

        protected virtual void OnEditorBinderChanged()
        {
        }

        protected virtual void OnNodesLoaded(IContentManager sender)
        {
        }

        protected virtual void OnNodesResized(IContentManager sender, INode node, bool expanded)
        {
        }

        protected virtual void OnEdgesLoaded(IContentManager contentManager)
        {
        }

        protected virtual void OnEdgesCreated(IContentManager sender, List<IModelItem> items)
        {
            // The new items are laid out by the layout manager, when there is one.
            LayoutManager?.ApplyLayout(items, false);
        }

        protected virtual void OnLayoutLoaded()
        {
            GraphProcessManager?.LayoutLoaded();
        }
    }
}
