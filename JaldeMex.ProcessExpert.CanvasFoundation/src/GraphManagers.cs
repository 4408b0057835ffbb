// The managers of a canvas: its content (nodes, ports and edges of the model objects), selection, layout and positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using yWorks.Geometry;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers
{
    public interface IContentManager
    {
        bool ContentLoaded { get; }
        bool IsViewSimplified { get; set; }
    }

    public class NodeCollection
    {
        /// <summary>
        /// Nodes that GetNewNodes has already returned. Entries are never removed here, so each
        /// node instance is handed out at most once.
        /// </summary>
        private readonly HashSet<YNodeBase> drawn = new HashSet<YNodeBase>();

        public List<YNodeBase> Nodes { get; } = new List<YNodeBase>();

        /// <summary>The nodes added since the last call.</summary>
        public List<YNodeBase> GetNewNodes()
        {
            // The filter is turned into a list before any node is marked, so the marking below
            // cannot change the result. Example: with A already drawn and B and C added, the
            // result is [B, C]. A second call with nothing added returns an empty list.
            var result = Nodes.Where(n => !drawn.Contains(n)).ToList();
            result.ForEach(n => drawn.Add(n));
            return result;
        }
    }

    /// <summary>Creates the nodes of model objects, their ports, and the edges of the bindings between ports.</summary>
    public abstract class ContentManagerBase : IContentManager, IDisposable
    {
        protected ContentManagerBase(YBaseGraph graph)
        {
            Canvas = graph;
        }

        public YBaseGraph Canvas { get; }
        public IGraph Graph => Canvas.Graph;
        public NodeCollection NodeCollection { get; } = new NodeCollection();
        public List<YEdgeBase> Edges { get; } = new List<YEdgeBase>();
        /// <summary>
        /// Rebuilt on every read from the nodes' ports, nested child ports included, so it reflects
        /// ports added or removed since the last read. Each lookup through it pays for the rebuild.
        /// </summary>
        public List<YPortBase> Ports => NodeCollection.Nodes.SelectMany(n => n.GetPorts(true)).ToList();
        public bool ContentLoaded { get; protected set; }
        public bool IsViewSimplified { get; set; }

        public virtual YNodeBase CreateNode(object nodeObject) => null;

        /// <summary>Draws the nodes of the model objects a canvas loads: their node objects, then each new node in the graph.</summary>
        public virtual void DrawNodes(IList nodes)
        {
            // This step only turns model objects into node objects, with bindings off. The loop
            // below then puts into the graph just the nodes that no earlier call drew, so repeated
            // loads never create a graph node twice.
            CreateNodeObjectsWithBindedAndNonBindedPorts(nodes);
            foreach (var node in NodeCollection.GetNewNodes())
            {
                node.CreateNode();
            }

            // Set even when the list is empty or no node was created.
            ContentLoaded = true;
        }

        /// <summary>The port already made for a node's and a port's view models on the given side, to be used again.</summary>
        public YPortBase GetBindedPort(object nodeViewModel, object portViewModel, PortDirection direction, Core.Port.PortAlignment alignment)
        {
            // View models are compared with object ==, which is reference equality, so an equal
            // but distinct view model does not match. The first port matching all four keys wins.
            return Ports.FirstOrDefault(p => p.Owner?.ViewModel == nodeViewModel && p.ViewModel == portViewModel && p.Direction == direction && p.Alignment == alignment);
        }

        public virtual bool IsSourcePortExist(object portViewModel, object binding) => Ports.Any(p => p.ViewModel == portViewModel);
        public virtual bool IsTargetPortExist(object portViewModel, object binding) => Ports.Any(p => p.ViewModel == portViewModel);

        /// <summary>Adds a node for a model object; the binding edges of its ports follow.</summary>
        public void AddNode(object nodeObject, bool createBindings)
        {
            // The base CreateNode returns null, so without an override nothing is added.
            var node = CreateNode(nodeObject);
            if (node == null)
            {
                return;
            }

            NodeCollection.Nodes.Add(node);
            if (createBindings)
            {
                // The model object itself is passed on as the binding.
                AddBinding(nodeObject);
            }
        }

        public void AddBinding(object binding)
        {
            // This check runs first, so the port scans below are skipped for bindings the derived
            // class rejects.
            if (!IsBindingForTwoNodes(binding))
            {
                return;
            }

            // Each lookup rebuilds Ports and compares view models by reference. The first match is
            // used.
            var source = Ports.FirstOrDefault(p => p.ViewModel == GetSourcePortViewModel(binding));
            var target = Ports.FirstOrDefault(p => p.ViewModel == GetTargetPortViewModel(binding));
            // The base IsBindingValid only rejects a binding from a port to itself.
            if (source != null && target != null && IsBindingValid(source, target))
            {
                // The base GetEdge returns null, so only a derived manager draws edges. The edge's
                // constructor has already added it to its ports' edge lists.
                var edge = GetEdge(source, target, binding, IsViewSimplified);
                if (edge != null)
                {
                    edge.CreateEdge();
                    // The edge is recorded whether or not CreateEdge drew a graph edge; it draws
                    // one only when both ports have graph ports.
                    Edges.Add(edge);
                    OnPortBindingIdentified(binding);
                }
            }
        }

        protected void CreateNodeObjectsWithBindedAndNonBindedPorts(IList nodes)
        {
            // The list is copied first, so the caller's collection may change while nodes are
            // added.
            foreach (var nodeObject in nodes.Cast<object>().ToList())
            {
                AddNodeInstance(nodeObject);
            }
        }

        /// <summary>
        /// Sets how each loaded object is added. The base adds it without bindings.
        /// </summary>
        protected virtual void AddNodeInstance(object nodeObject) => AddNode(nodeObject, false);

        protected internal virtual void RemoveNode(object nodeObject)
        {
            // Copies (ToList) let the loops remove from Nodes and Edges while iterating. Every
            // node with this view model is removed.
            foreach (var node in NodeCollection.Nodes.Where(n => n.ViewModel == nodeObject).ToList())
            {
                // Edges touching the node go first, so each edge leaves the graph and its ports'
                // edge lists while those ports still exist.
                foreach (var edge in Edges.Where(e => e.SourceNode == node || e.TargetNode == node).ToList())
                {
                    Edges.Remove(edge);
                    edge.Dispose();
                }

                NodeCollection.Nodes.Remove(node);
                node.Dispose();
            }
        }

        /// <summary>A node of this manager is in the graph (its graph node, control and ports made).</summary>
        protected internal virtual void OnNodeCreated(YNodeBase sender)
        {
        }

        protected virtual List<YPortBase> CreatePorts(object portViewModel, bool isReverseAlignment) => new List<YPortBase>();
        protected virtual PortDirection GetPortDirection(object portViewModel) => PortDirection.None;
        protected virtual bool IsReverseAlignment(object portOwnerViewModel, object portViewModel) => false;
        protected virtual bool IsSourcePortOnInputPin(object sourcePortViewModel, object targetPortViewModel) => false;
        protected virtual object GetSourcePortViewModel(object binding) => null;
        protected virtual object GetTargetPortViewModel(object binding) => null;
        protected virtual object GetPortOwnerViewModel(object portViewModel) => null;
        /// <summary>
        /// Ports are compared by reference. Example: a binding from a port to that same port is
        /// rejected.
        /// </summary>
        protected virtual bool IsBindingValid(YPortBase sourcePort, YPortBase targetPort) => sourcePort != targetPort;
        protected virtual bool IsBindingForTwoNodes(object binding) => true;

        protected virtual void OnPortBindingIdentified(object binding)
        {
        }

        protected virtual YEdgeBase GetEdge(YPortBase sourcePort, YPortBase targetPort, object binding, bool forSimplifiedView) => null;

        public virtual void Dispose()
        {
            // Edges are disposed before nodes, in the same order as RemoveNode.
            Edges.ForEach(e => e.Dispose());
            Edges.Clear();
            NodeCollection.Nodes.ForEach(n => n.Dispose());
            NodeCollection.Nodes.Clear();
        }
    }

    /// <summary>Selects graph items through the graph control's selection.</summary>
    public abstract class SelectionManagerBase : IDisposable
    {
        protected SelectionManagerBase(YBaseGraph graph)
        {
            Graph = graph;
        }

        public YBaseGraph Graph { get; }

        public void SelectGraphItem(IModelItem item, bool retainPreviousSelection)
        {
            // The selection is cleared even when the item is null or is a port that cannot be
            // selected.
            if (!retainPreviousSelection)
            {
                UnselectAllGraphItems();
            }

            // Items that are not ports are always selectable. Ports must pass CanSelectPort.
            if (item != null && (!(item is IPort port) || CanSelectPort(port)))
            {
                Graph.Selection.SetSelected(item, true);
                HighlightSelection(item);
            }
        }

        public void SelectGraphItems(IEnumerable<IModelItem> items, bool retainPreviousSelection)
        {
            if (!retainPreviousSelection)
            {
                UnselectAllGraphItems();
            }

            // Copied first because selecting changes the selection, which the caller may be
            // enumerating.
            foreach (var item in items.ToList())
            {
                // Passing true keeps the items selected earlier in this loop. The clearing above
                // ran only once.
                SelectGraphItem(item, true);
            }
        }

        public void UnselectGraphItem(IModelItem item) => Graph.Selection.SetSelected(item, false);

        public void UnselectGraphItems(IEnumerable<IModelItem> items)
        {
            foreach (var item in items.ToList())
            {
                UnselectGraphItem(item);
            }
        }

        public void UnselectAllGraphItems() => Graph.Selection.Clear();

        /// <summary>Clears the selection; the flags tell which items' view models keep their selected state.</summary>
        public virtual void UnselectAllGraphItems(bool keepNodes, bool keepEdges, bool keepPorts) => UnselectAllGraphItems();

        /// <summary>The graph control whose selection this manages.</summary>
        protected YBaseGraph Canvas => Graph;

        /// <summary>
        /// Ports are not included, and the previous selection is cleared.
        /// </summary>
        public void SelectAllGraphItems() => SelectGraphItems(Graph.Graph.Nodes.Cast<IModelItem>().Concat(Graph.Graph.Edges), false);

        public void InvertGraphItemsSelection()
        {
            // Only nodes and edges are considered. The unselected set is taken before the
            // selection is cleared, so every item flips. Example: with nodes A and B and only A
            // selected, only B ends up selected.
            var unselected = Graph.Graph.Nodes.Cast<IModelItem>().Concat(Graph.Graph.Edges).Where(i => !Graph.Selection.IsSelected(i)).ToList();
            SelectGraphItems(unselected, false);
        }

        /// <summary>
        /// Keeps the current selection and adds only the ports that pass CanSelectPort.
        /// </summary>
        public virtual void SelectAllPorts() => SelectGraphItems(Graph.Graph.Ports.Where(CanSelectPort), true);

        public virtual bool CanSelectPort(IPort port) => true;

        public virtual void HighlightSelection(IModelItem modelItem)
        {
        }

        public virtual void HighlightSelection(IModelItem modelItem, SolidColorBrush brush)
        {
        }

        /// <summary>Draws an edge's item over the node group it crosses.</summary>
        public void SetModelItemAboveNodeGroup(IModelItem item, IEnumerable<INode> nodes)
        {
            Graph.GraphModelManager.GetMainCanvasObject(item)?.ToFront();
        }

        /// <summary>Draws an item over all the nodes of the graph.</summary>
        public void SetModelItemAboveNodeGroup(IModelItem item) => SetModelItemAboveNodeGroup(item, Graph.Graph.Nodes);

        /// <summary>Draws all the nodes of the graph over an item again.</summary>
        public void SetNodeGroupAboveModelItem(IModelItem item) => SetNodeGroupAboveModelItem(Graph.Graph.Nodes, item);

        public void SetNodeGroupAboveModelItem(IEnumerable<INode> nodes, IModelItem item)
        {
            // Each node is brought to the front in turn, so the last node in the sequence ends on
            // top. Nodes without a canvas object are skipped.
            foreach (var node in nodes)
            {
                Graph.GraphModelManager.GetMainCanvasObject(node)?.ToFront();
            }
        }

        /// <summary>
        /// Leaves nothing selected.
        /// </summary>
        public virtual void Dispose() => UnselectAllGraphItems();
    }

    /// <summary>Lays out items: nodes in a column by their order, edges by clearing their bends.</summary>
    public abstract class LayoutManagerBase
    {
        protected LayoutManagerBase(YBaseGraph graph)
        {
            Graph = graph;
        }

        public YBaseGraph Graph { get; }

        public void ApplyLayout(IEnumerable<IModelItem> items, bool alignNodes)
        {
            // Top edge for the next node. Nodes keep their width and height and are placed at x =
            // 0.
            double y = 0;
            foreach (var item in items.ToList())
            {
                // Items not in the graph are skipped and do not advance y.
                if (item is IEdge edge && Graph.Graph.Contains(edge))
                {
                    Graph.Graph.ClearBends(edge);
                }
                else if (alignNodes && item is INode node && Graph.Graph.Contains(node))
                {
                    Graph.Graph.SetNodeLayout(node, new RectD(0, y, node.Layout.Width, node.Layout.Height));
                    // Example: heights 40 then 60 place the nodes at y = 0 and y = 60, and the
                    // next node would go to y = 140.
                    y += node.Layout.Height + 20;
                }
            }
        }
    }

    public class PositionManagerBase
    {
        public PositionManagerBase(YBaseGraph graph)
        {
            Graph = graph;
        }

        public YBaseGraph Graph { get; }

        /// <summary>Moves the child nodes of a node by the distance the node moved to the given position.</summary>
        public void RepositionChildNodes(YNodeBase parent, Point position, bool saveChange)
        {
            // Must run before the parent moves. The distance is measured from the parent's current
            // location, so after the move it would be zero.
            var old = parent.GetLocation();
            // Point minus Point gives a Vector. Example: a parent at (100, 100) moving to (150,
            // 120) gives (50, 20), so a child at (300, 100) goes to (350, 120).
            var delta = position - old;
            // Only direct children move. The base SetLocation does not move a child's own
            // children.
            foreach (var child in parent.MovableChildren)
            {
                child.SetLocation(child.GetLocation() + delta, saveChange);
            }
        }
    }

    /// <summary>Counts layout pauses; the layout runs again when the last pause ends.</summary>
    public class GraphProcessManager
    {
        /// <summary>
        /// Number of PauseLayout calls not yet matched by ResumeLayout.
        /// </summary>
        private int pauses;

        public GraphProcessManager(ContentManagerBase contentManager)
        {
            ContentManager = contentManager;
        }

        public ContentManagerBase ContentManager { get; }
        public bool IsLayoutPaused => pauses > 0;

        public void PauseLayout() => pauses++;

        public void ResumeLayout()
        {
            // The pauses > 0 check keeps an unmatched resume from making the count negative. Only
            // the resume that brings it to zero refreshes. Example: two pauses need two resumes,
            // and only the second one refreshes.
            if (pauses > 0 && --pauses == 0)
            {
                LayoutLoaded();
            }
        }

        public void LayoutLoaded()
        {
            // Does nothing while the layout is paused. The last ResumeLayout calls it again.
            if (!IsLayoutPaused)
            {
                ContentManager.Canvas.UpdateContentRect();
            }
        }
    }
}
