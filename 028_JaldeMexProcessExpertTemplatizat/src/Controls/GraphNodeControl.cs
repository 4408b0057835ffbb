/*
 * Provides the node visual for the templatization graph, built on YNodeControlBase. Its dependency
 * properties feed the node template, and a constructor binding routes key-down commands to the
 * view model's InputCommand until Clean removes it. Port and transform view models are deselected
 * when the node loses focus. The node is drawn at half opacity while it overlaps another node and
 * is not selected. When BindingOptimized becomes true after graph content has loaded, a node with
 * exactly one output port and exactly one outgoing edge is moved next to that edge's target, and
 * the layout manager re-lays that edge. Double clicks are swallowed.
 */
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Utilities.MVVM.ViewModels;
using JaldeMex.ProcessExpert.Utilities.MVVM.EventBehaviors;
using System.Collections.Generic;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    /// <summary>
    /// GraphNodeControl
    /// </summary>
    public class GraphNodeControl : YNodeControlBase
    {
        #region Properties

        /// <summary>
        /// Property Stroke
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            get
            {
                return (DoubleCollection)GetValue(StrokeDashArrayProperty);
            }
            set
            {
                SetValue(StrokeDashArrayProperty, value);
            }
        }

        /// <summary>
        /// Property Port Thickness
        /// </summary>
        public Thickness PortThickness
        {
            get
            {
                return (Thickness)GetValue(PortThicknessProperty);
            }

            set
            {
                SetValue(PortThicknessProperty, value);
            }
        }

        /// <summary>
        /// Property of rename the node
        /// </summary>
        public bool IsRenameAllowed
        {
            get
            {
                return (bool)GetValue(IsRenameAllowedProperty);
            }

            set
            {
                SetValue(IsRenameAllowedProperty, value);
            }
        }

        /// <summary>
        /// Property node content
        /// </summary>
        public override object NodeContext
        {
            // The view model behind the node is taken directly from DataContext; there is no
            // separate node context object.
            get
            {
                return DataContext;
            }
        }

        /// <summary>
        /// Property visibilty
        /// </summary>
        public Visibility VisibilityChanged
        {
            // VisibilityChangedProperty is private, so this CLR property is the only way to reach
            // it. Any change of its value runs VisibilityValueChanged, which refreshes the
            // selector mask; the Visibility value itself is never read. Because the default is
            // Visible, first setting it to Visible raises no callback.
            get
            {
                return (Visibility)GetValue(VisibilityChangedProperty);
            }

            set
            {
                SetValue(VisibilityChangedProperty, value);
            }
        }

        /// <summary>
        /// Property binding optimized
        /// </summary>
        public bool BindingOptimized
        {
            // Setting this runs OnBindingOptimized on every change. Setting false also runs it,
            // but IsBindingOptimized rejects false, so only a change to true can reposition the
            // node.
            get
            {
                return (bool)GetValue(BindingOptimizedProperty);
            }

            set
            {
                SetValue(BindingOptimizedProperty, value);
            }
        }

        /// <summary>
        /// Gets the Base graph.
        /// </summary>
        public YGraphTemplatizationControl BaseGraph
        {
            get
            {
                // The graph passed to the constructor must be a YGraphTemplatizationControl;
                // otherwise this cast throws InvalidCastException.
                return (YGraphTemplatizationControl)base.BaseGraph;
            }
        }
        /// <summary>
        /// When true, UpdateOpacity keeps the node fully opaque even while it overlaps another
        /// node.
        /// </summary>
        protected bool IsOverlappingEffectDisable { get; set; }
        #endregion Properties

        #region DependencyProperties

        /// <summary>
        /// Rename allowed dependancy property
        /// </summary>
        public static readonly DependencyProperty IsRenameAllowedProperty =
           DependencyProperty.Register("IsRenameAllowed",
                                        typeof(bool), 
                                        typeof(GraphNodeControl),
                                        new UIPropertyMetadata(true));

        /// <summary>
        /// Port thickness dependancy property
        /// </summary>
        public static readonly DependencyProperty PortThicknessProperty =
           DependencyProperty.Register("PortThickness",
                                                            typeof(Thickness),
                                                            typeof(GraphNodeControl),
                                                            new UIPropertyMetadata(new Thickness()));

        /// <summary>
        /// StrokeDashArray property.
        /// </summary>
        public static readonly DependencyProperty StrokeDashArrayProperty =
           DependencyProperty.Register("StrokeDashArray",
                                       typeof(DoubleCollection),
                                       typeof(GraphNodeControl),
                                       new UIPropertyMetadata(null));

        /// <summary>
        /// Dependency property on visibility change
        /// </summary>
        private static readonly DependencyProperty VisibilityChangedProperty =
            DependencyProperty.Register("VisibilityChanged",
                                        typeof(Visibility),
                                        typeof(GraphNodeControl),
                                        new FrameworkPropertyMetadata(Visibility.Visible, VisibilityValueChanged));

        /// <summary>
        /// binding optimized property
        /// </summary>
        private static readonly DependencyProperty BindingOptimizedProperty =
            DependencyProperty.Register("BindingOptimized",
                                        typeof(bool),
                                        typeof(GraphNodeControl),
                                        new FrameworkPropertyMetadata(false, OnBindingOptimized));

        #endregion DependencyProperties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphNodeControl"/> class.
        /// </summary>
        /// <param name="graph">The Graph.</param>
        public GraphNodeControl(YBaseGraph graph)
            : base(graph)
        {
            // The attached key-down command is bound OneWay to the InputCommand path on the
            // current DataContext, so it follows any change of view model; Clean clears this
            // binding.
            SetBinding(UiElementKeyDownCommandBehavior.UiElementKeyDownCommand, new Binding("InputCommand") { Mode = BindingMode.OneWay });
            Loaded += OnNodeControlLoaded;
        }

        #endregion Constructor

        #region Methods

        private void OnNodeControlLoaded(object sender, RoutedEventArgs e)
        {
            // The lost-focus handler is attached only for port and transform view models; nodes
            // for other view models keep their selection when focus leaves.
            if(DataContext is GraphPortViewModel || DataContext is GraphTransformViewModel)
            {
                LostFocus += OnNodeControLostFocus;
            }
        }

        /// <summary>
        /// Losing focus deselects the underlying GraphObject, which in turn triggers
        /// OnSelectionChange and an opacity update.
        /// </summary>
        private void OnNodeControLostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as GraphObject).IsSelected = false;
        }

        /// <summary>
        /// Binding optimized
        /// </summary>
        private static void OnBindingOptimized(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // e.NewValue holds the value just set; the control is the instance whose property
            // changed.
            bool bindingOptimized = (bool)e.NewValue;
            var graphNodeControl = (GraphNodeControl)o;

            // All four conditions must hold, so nothing moves before the content manager reports
            // the content as loaded, or while the node has no graph item.
            if (IsBindingOptimized(bindingOptimized, graphNodeControl))
            {
                var bnb = graphNodeControl.BaseGraph.GraphItemsMapper.GetNodeBase(graphNodeControl.Item);
                if (bnb != null)
                {
                    // Exactly one output port is required; for example, a node with two output
                    // ports gets null here and the method stops.
                    YPortBase outPort = (bnb.OutputPorts.Count == 1) ? bnb.OutputPorts[0] : null;
                    if (outPort != null)
                    {
                        List<YEdgeBase> outgoingGraphicalEdges = outPort.OutgoingGraphicalEdges;

                        // Likewise exactly one outgoing graphical edge is required, and it must
                        // carry an underlying graph edge.
                        YEdgeBase ygeb = (outgoingGraphicalEdges.Count == 1) ? outgoingGraphicalEdges[0] : null;
                        if (ygeb != null && ygeb.Edge != null)
                        {
                            // Moves this node beside the node that owns the edge's target port,
                            // before the layout runs.
                            RepositionChild(ygeb, bnb);

                            // The list was checked to hold one edge, so this sequence yields that
                            // single IEdge for the layout call.
                            IEnumerable<IEdge> selectedEdges = outgoingGraphicalEdges.Select(oe => oe.Edge);
                            graphNodeControl.BaseGraph.LayoutManager.ApplyLayout(selectedEdges, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reposit the child.
        /// </summary>
        private static void RepositionChild(YEdgeBase graphicalEdge, YNodeBase nodeBase)
        {
            // Despite the variable name, this is the edge's target port; its owner is the node
            // this node is moved next to.
            YPortBase outPort = graphicalEdge.TargetPort;
            // The null-conditional operators give a null location and owner when the edge has no
            // target port, and the guard below then skips the move.
            Point? location = outPort?.Location;
            YNodeBase owner = outPort?.Owner;
            
            if (location.HasValue && owner != null)
            {
                // The node is first reset to the origin, then RepositionNearTo places it relative
                // to the owner at the target port's location.
                nodeBase.SetLocation(new Point(0, 0), false);
                nodeBase.RepositionNearTo(owner, location.Value, false);
            }
        }
        /// <summary>
        /// Indicates if binding optimized or not
        /// </summary>
        private static bool IsBindingOptimized(bool bindingOptimized, GraphNodeControl graphNodeControl)
        {
            // Short-circuit order matters: the null check runs before BaseGraph is read, and
            // ContentLoaded is checked before the flag and the Item.
            return graphNodeControl != null && graphNodeControl.BaseGraph.ContentManager.ContentLoaded && bindingOptimized && graphNodeControl.Item != null;
        }

        /// <summary>
        /// Small way arround to flip flop all graph binding.
        /// </summary>
        private static void VisibilityValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((GraphNodeControl)o).VisibilityValueChanged();
        }

        /// <summary>
        /// Small way arround to flip flop all graph binding.
        /// </summary>
        protected virtual void VisibilityValueChanged()
        {
            UpdateSelectorMask();
        }

        private void UpdateOpacity(bool isOverlapping)
        {
            // Worked cases: overlapping, not selected and the effect enabled gives 0.5; the same
            // node once selected gives 1; any node with IsOverlappingEffectDisable set stays at 1.
            Opacity = !IsOverlappingEffectDisable && isOverlapping && !IsSelected ? 0.5 : 1;
        }

        /// <summary>
        /// Set while an overlap refresh is pending, so repeated calls before the background
        /// callback runs collapse into one.
        /// </summary>
        private bool invalidatedOverlapping;

        internal void RefreshOverlapping()
        {
            // A second call while the flag is still set returns at once and queues nothing.
            if(invalidatedOverlapping)
            {
                return;
            }
            invalidatedOverlapping = true;
            // The callback handed to DispatchHelper clears the flag, which lets the next call
            // queue again.
            DispatchHelper.DispatcherQueueBackground( () => { invalidatedOverlapping = false; } );
        }

        /// <summary>
        /// Called when the overlapping state of the node changes.
        /// </summary>
        protected override void OnIsOverlappingChange(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsOverlappingChange(e);
            // e.NewValue is the new overlap state; selection is read from IsSelected inside
            // UpdateOpacity.
            UpdateOpacity((bool)e.NewValue);
        }

        /// <summary>
        /// Called when the selection state of the node changes.
        /// </summary>
        protected override void OnSelectionChange(DependencyPropertyChangedEventArgs e)
        {
            base.OnSelectionChange(e);
            // A change of selection re-evaluates opacity with the current overlap state, so a node
            // becomes fully opaque when selected and dims again when deselected while it still
            // overlaps.
            UpdateOpacity(IsOverlapping);
        }


        /// <summary>
        /// On Mouse left button up
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // On the second click of a double click the event is marked handled and the base
            // handler is skipped, so double clicks never reach the base selection or drag logic.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                return;
            }
            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// On Mouse left button down.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Matches OnMouseLeftButtonUp: the press half of a double click is also consumed
            // without calling the base.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                return;
            }

            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Clear Bindings.
        /// </summary>
        public override void Clean()
        {
            // Only the key-down command binding set in the constructor is removed; the Loaded and
            // LostFocus handlers stay attached.
            BindingOperations.ClearBinding(this, UiElementKeyDownCommandBehavior.UiElementKeyDownCommand);
        }

        #endregion Methods
    }
}
