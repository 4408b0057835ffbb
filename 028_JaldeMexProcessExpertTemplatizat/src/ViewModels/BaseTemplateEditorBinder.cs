using JaldeMex.ProcessExpert.CanvasFoundation.Core.Edge;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Enums;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using JaldeMex.ProcessExpert.CanvasFoundation.Helpers.Extensions.Edge;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using yWorks.Controls;
using yWorks.Geometry;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Binds template editor view models to visual nodes, ports and edges. NewNode and NewPort are
    /// sealed, so subclasses customize creation through NewObjectNode and NewObjectPort.
    /// </summary>
    public class BaseTemplateEditorBinder : DefaultGraphEditorBinder
    {
        #region Constants

        /// <summary>
        /// Stroke thickness used by GraphInterfaceEditorBinder for bindings whose source is a
        /// nested view model.
        /// </summary>
        public const double InterfaceEdgeStroke = 1;

        #endregion Constants

        #region Properties

        public GraphBaseTemplateEditor Editor { get; private set; }
        /// <summary>
        /// Actions queued here run once, with the registered elements, in
        /// ExecutePostActions(sender, true), and the list is then emptied.
        /// </summary>
        public List<Action<IEnumerable<GraphObject>>> PostElementsRegistered => postElementsRegistered;
        private readonly List<Action<IEnumerable<GraphObject>>> postElementsRegistered = new List<Action<IEnumerable<GraphObject>>>();
        /// <summary>
        /// Actions queued here run once, with the registered bindings, in
        /// ExecutePostActions(sender, false), and the list is then emptied.
        /// </summary>
        public List<Action<IEnumerable<GraphObject>>> PostBindingsRegistered => postBindingsRegistered;
        private readonly List<Action<IEnumerable<GraphObject>>> postBindingsRegistered = new List<Action<IEnumerable<GraphObject>>>();

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTemplateEditorBinder" /> class.
        /// </summary>
        /// <param name="graphBaseTemplateEditor">The graph base template editor.</param>
        public BaseTemplateEditorBinder(GraphBaseTemplateEditor graphBaseTemplateEditor)
        {
            Editor = graphBaseTemplateEditor;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Changes control mode of the graph to the new mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public override void UpdateControlMode(ControlMode mode)
        {
            // The base mode change runs first so that UpdateGraph sees the new mode. BaseGraph
            // must be a YGraphTemplatizationControl, otherwise the cast throws.
            base.UpdateControlMode(mode);
            ((YGraphTemplatizationControl)BaseGraph).UpdateGraph();
        }

        internal void UpdateOverlapping(GraphObject sender)
        {
        }

        /// <summary>
        /// Creates the view for a viewmodel. It will be called by the framework when creating the visual nodes.
        /// Based on the type of view models creates the visual nodes for the graph.
        /// </summary>
        /// <param name="sender">ViewModel.</param>
        /// <returns></returns>
        public sealed override YNodeControlBase NewNode(object sender)
        {
            return NewObjectNode(sender);
        }

        /// <summary>
        /// Element view models get an ElementNode placed at (100, 100). Every other type falls
        /// through to the base binder.
        /// </summary>
        public virtual YNodeControlBase NewObjectNode(object sender)
        {
            if (sender is Templatization.Element)
            {
                ElementNode node = NewNode<ElementNode>(sender);
                node.Position = new Point(100, 100);
                return node;
            }
            return base.NewNode(sender);
        }

        protected T NewNode<T>(object sender) where T : YNodeControlBase
        {
            // The node type must have a constructor that takes the graph control. CreateInstance
            // throws if it is missing.
            T node = Activator.CreateInstance(typeof(T), BaseGraph) as T;
            if (node != null)
            {
                // The view model serves as both Content and DataContext, so templates and bindings
                // resolve against the same object.
                node.Content = node.DataContext = sender;
                NodeMapper.Add(node, sender, true);
                return node;
            }
            return (T)base.NewNode(sender);
        }

        /// <summary>
        /// Creates the view for a port. It will be called by the framework when creating visual ports.
        /// Based on the type of view models creates the visual ports for the graph.
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        public sealed override YPortControlBase NewPort(object sender)
        {
            return NewObjectPort(sender);
        }

        /// <summary>
        /// Bindings get a BindingPort and every other view model gets a NormalPortControl,
        /// including null.
        /// </summary>
        public virtual YPortControlBase NewObjectPort(object sender)
        {
            if (sender is IGraphBinding)
            {
                return NewPort<BindingPort>(sender);
            }

            return NewPort<NormalPortControl>(sender);
        }

        protected T NewPort<T>(object sender) where T : YPortControlBase
        {
            T port = Activator.CreateInstance(typeof(T), BaseGraph) as T;
            if (port != null)
            {
                port.Content = port.DataContext = sender;
                // A null view model still yields a port, but it is not registered in PortMapper,
                // so it cannot be looked up or removed through the mapper.
                if (sender != null)
                {
                    PortMapper.Add(port, sender, true);
                }
                return port;
            }
            return (T)base.NewPort(sender);
        }

        /// <summary>
        /// Static method that moves a node to a different position, updating also its relative position
        /// in its layout manager parent container.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="position"></param>
        public static void OnNodeMoved(object sender, Point position)
        {
            IGraphicalPosition positionControl = sender as IGraphicalPosition;
            if(positionControl != null)
            {
                GraphBaseTemplateEditor.Move(positionControl, position);
            }
        }

        /// <summary>
        /// This method should be calling when creating or updating a graph block which internal is unchecked or unbound and
        /// the graph is updated from the <see cref="YTemplateContentManager"/>
        /// </summary>
        /// <param name="graphBlockViewModel"></param>
        internal void ShowHideUncheckedUnbound(GraphBlockViewModel graphBlockViewModel)
        {
            if (BaseGraph != null && BaseGraph.ContentManager != null)
            {
                (BaseGraph.ContentManager as YTemplateContentManager).ShowHideUncheckedUnbound(graphBlockViewModel);
            }
        }

        /// <summary>
        /// Executes the specified actions.
        /// Added to prevent rule-engine deadlock that takes place when yfiles attempt use mutexes while
        /// the rule-engine is locking its tables and therefore, yfiles' mutexes.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="elements">Specifies whether it will be elements or bindings</param>
        internal void ExecutePostActions(IEnumerable<GraphObject> sender, bool elements = false)
        {
            // The input is copied at once so that later changes to the caller's sequence do not
            // affect the deferred actions.
            List<GraphObject> sended = sender.ToList();
            // Deferred to a background dispatcher priority so that queued actions run after the
            // rule engine releases its locks. Running them inline could deadlock against the
            // yFiles mutexes.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                // The snapshot lets actions register new actions while the loop runs. Clear()
                // below also discards any added during this run, so those never execute.
                foreach (Action<IEnumerable<GraphObject>> action in (elements ? this.PostElementsRegistered : PostBindingsRegistered).ToList())
                {
                    action(sended);
                }
                if (elements)
                {
                    this.PostElementsRegistered.Clear();
                }
                else
                {
                    this.PostBindingsRegistered.Clear();
                }
            });
        }

        internal void Multiselection(bool value)
        {
        }

        public bool RemoveNode(object sender)
        {
            // The view is cleaned before the base binder removes the mapping. After removal the
            // control could no longer be found by its view model.
            GraphNodeControl c = NodeMapper[sender] as GraphNodeControl;
            if (c != null)
            {
                c.Clean();
            }
            return base.RemoveNode(sender);
        }

        public bool RemovePort(object sender)
        {
            GraphPortControl c = PortMapper[sender] as GraphPortControl;
            if (c != null)
            {
                c.Clean();
            }
            return base.RemovePort(sender);
        }

        public void UpdateConnections(IEnumerable<IGraphBinding> bindings)
        {
            foreach (IGraphBinding iedge in bindings)
            {
                if (EdgeMapper.ContainsBySecond(iedge))
                {
                    // These results are never used, so the loop has no effect beyond the mapper
                    // lookups.
                    Node node = EdgeMapper[iedge].SourceNode();
                    Node node2 = EdgeMapper[iedge].TargetNode();
                }
            }
        }

        public void RegisterDirtyNode(GraphObject graphObject)
        {
            // The result is discarded, so this method has no visible effect.
            NodeMapper.ContainsBySecond(graphObject);
        }

        public void ReversePortAlignment(GraphObject graphObject)
        {
            if (BaseGraph != null && BaseGraph.ContentManager != null)
            {
                (BaseGraph.ContentManager as YTemplateContentManager).ReversePortAlignment(graphObject);
            }
        }

        /// <summary>
        /// portViewModel is ignored, so this behaves exactly like the single-argument overload.
        /// </summary>
        public void ReversePortAlignment(GraphObject graphObject, object portViewModel)
        {
            if (BaseGraph != null && BaseGraph.ContentManager != null)
            {
                (BaseGraph.ContentManager as YTemplateContentManager).ReversePortAlignment(graphObject);
            }
        }

        internal void ReversePortDirection(object graphBlock)
        {
            if (BaseGraph != null && BaseGraph.ContentManager != null)
            {
                (BaseGraph.ContentManager as YTemplateContentManager).ReversePortDirection(graphBlock);
            }
        }

        internal void ReversePortDirection(object graphBlock, object portViewModel)
        {
            if (BaseGraph != null && BaseGraph.ContentManager != null)
            {
                (BaseGraph.ContentManager as YTemplateContentManager).ReversePortDirection(graphBlock, portViewModel);
            }
        }

        /// <summary>
        /// Helper method for ghost edges creation.
        /// </summary>
        /// <param name="sourcePort">Source port.</param>
        /// <returns>New associated ghost edge. Returns null if can't find associated 
        /// "parent" DataContext (view model) from the source port.</returns>
        public override BaseEdge NewDummyEdge(BasePort sourcePort)
        {
            // Precondition: the source port's DataContext must be a DefaultPort, otherwise the
            // cast throws. The ghost binding starts with no destination. FinishDummyEdge sets one
            // when the drag ends on a port.
            IViewModel ownerViewModel = ((DefaultPort)sourcePort.DataContext).LogicalOwner as IViewModel;
            if (ownerViewModel != null)
            {
                GraphDummyBindingViewModel binding = new GraphDummyBindingViewModel(ownerViewModel.Model, null, Editor.Frame);
                // This goes through NewEdge, which this class overrides to always return null.
                // Unless a subclass overrides NewEdge, the result here is null.
                return NewEdge(binding);
            }

            return base.NewDummyEdge(sourcePort);
        }

        public override BaseEdge NewEdge(object sender)
        {
            return null;
        }

        public override void FinishDummyEdge(object edge, BasePort sourcePort, BasePort targetPort)
        {
            // Only ghost bindings get a destination. If the target port's owner is not an
            // IViewModel, the destination stays unset.
            GraphDummyBindingViewModel ghostEdge = edge as GraphDummyBindingViewModel;
            if (ghostEdge != null)
            {
                IViewModel ownerViewModel = ((DefaultPort)targetPort.DataContext).LogicalOwner as IViewModel;
                if (ownerViewModel != null)
                {
                    ghostEdge.Destination = ownerViewModel.Model;
                }
            }
        }

        /// <summary>
        /// Custom edge style that gets applied when its a dummy binding (when user is
        /// drawing a new binding)
        /// </summary>
        /// <param name="edge">Edge</param>
        /// <param name="source">Source Port</param>
        /// <param name="target">Target Port</param>
        /// <returns>Returns a <see cref="EdgeStyle"/> for the graph editor</returns>
        public override EdgeStyle GetEdgeStyle(object edge, object source, object target)
        {
            EdgeStyle style = base.GetEdgeStyle(edge, source, target);
            if(edge is GraphDummyBindingViewModel)
            {
                //It clears TargetStroke since its a dummyBinding 
                //DANGER: Since it returns the next line, base.GetEdgeStyle cannot return null!!
                style.TargetArrow.Stroke = style.EdgeFill = GraphHelper.DummyEdgeColor;
            }
            return style;
        }

        public void CleanBindingSelection()
        {
            // ToList snapshots the selected edges, because clearing IsSelected could otherwise
            // change the sequence while it is being enumerated.
            foreach (Edge edge in EdgeMapper.AllFirst.OfType<Edge>().Where(e => e.IsSelected).ToList())
            {
                edge.IsSelected = false;
            }
        }

        public void SelectBinding(GraphBindingViewModel sender)
        {
            if (!EdgeMapper.ContainsBySecond(sender))
            {
                return;
            }

            ((Edge)EdgeMapper[sender]).IsSelected = true;
        }
        /// <summary>
        /// Unlike the other content-manager calls, this has no null check. It throws if BaseGraph
        /// or its ContentManager is missing, or if the manager is not a YTemplateContentManager.
        /// </summary>
        internal void Explode(object graphBlock, object portViewModel)
        {
            (BaseGraph.ContentManager as YTemplateContentManager).ExplodePort(graphBlock, portViewModel);
        }

        internal void Implode(object graphBlock, object portViewModel)
        {
            (BaseGraph.ContentManager as YTemplateContentManager).ImplodePort(graphBlock, portViewModel);
        }

        public virtual void UpdateGraph()
        {
            if (BaseGraph != null)
            {
                ((YGraphTemplatizationControl)BaseGraph).UpdateGraph();
            }
        }

        public virtual void OnEditorModeChange()
        {
            UpdateGraph();
        }

        /// <summary>
        /// This method can be called to get the relative point between editor and its container
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public Point GetRelativePoint(Point point)
        {
            // The point is returned unchanged, so editor and container coordinates are treated as
            // identical.
            return point;
        }

        public void PauseLayout()
        {
            BaseGraph.GraphProcessManager.PauseLayout();
        }

        public void ResumeLayout()
        {
            BaseGraph.GraphProcessManager.ResumeLayout();
        }

        /// <summary>
        /// Takes a snapshot from the editor
        /// </summary>
        /// <param name="description">Save as title description</param>
        /// <param name="filter">Option to Save as, amongst bitmap, png, gif</param>
        public void Export<T>(string description, string filter) where T : BitmapEncoder
        {
            // An empty or blank path means the user cancelled the save dialog, and nothing is
            // written.
            string filePath = Helper.SaveToFileSystem(description, filter);
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }
            // The content rectangle gets a 5-unit margin so that elements on the border are not
            // clipped in the image.
            BaseGraph.UpdateContentRect(new InsetsD(5));
            // This exporter is built but never used. The image is written by pixelExporter below.
            PixelImageExporter pixelImageExporter = new PixelImageExporter(new ContextConfigurator(BaseGraph.ContentRect.ToRect(), 1))
            {
                Background = System.Windows.Media.Brushes.White
            };
            // Assumes a filter shaped like "*.png", whose characters 2 to 4 form a three-letter
            // extension. "*.png" gives "png", so the MIME type becomes "image/png". Shorter
            // filters throw, and longer extensions are truncated.
            string encoderString = filter.Substring(2, 3);
            EnhancedPixelImageExporter pixelExporter = new EnhancedPixelImageExporter(new ContextConfigurator(BaseGraph.ContentRect, 1))
            {
                Background = System.Windows.Media.Brushes.White,
                ExportMode = ExportMode.WYSIWYG
            };

            // FileMode.Create overwrites an existing file at this path.
            using (System.IO.FileStream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
            {
                pixelExporter.Export(BaseGraph, stream, "image/" + encoderString);
            }
        }

        /// <summary>
        /// Method used for "Export" method
        /// </summary>
        /// <param name="encoder"></param>
        /// <param name="fileName"></param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        private static void Save(BitmapEncoder encoder, string fileName)
        {
            using (System.IO.Stream stream = System.IO.File.Create(fileName))
            {
                encoder.Save(stream);
            }
        }

        internal void ManageExternalDrag(string context)
        {
        }
        #endregion Methods

        #region Clean

        public override void Clean()
        {
            // Every control is cleaned before the mappers are cleared. After Clear() the controls
            // can no longer be reached for cleanup.
            foreach (GraphNodeControl node in NodeMapper.AllFirst.OfType<GraphNodeControl>())
            {
                node.Clean();
            }
            NodeMapper.Clear();
            foreach (GraphPortControl port in PortMapper.AllFirst.OfType<GraphPortControl>())
            {
                port.Clean();
            }
            PortMapper.Clear();
            YGraphTemplatizationControl graph = this.BaseGraph as YGraphTemplatizationControl;
            if(graph != null)
            {
                // Clean comes before Dispose because the graph may still be needed while its
                // contents are detached. BaseGraph is then set to null, so later calls that check
                // BaseGraph skip their work.
                graph.Clean();
                graph.Dispose();
            }
            BaseGraph = null;
        }
        #endregion Clean
    }
}
