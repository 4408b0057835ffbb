using System.Windows.Media;

using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Edge;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Graph binder for the composite template editor.
    /// </summary>
    public class GraphCompositeEditorBinder : GraphTemplateEditorBinder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphCompositeEditorBinder"/> class 
        /// </summary>
        /// <param name="graphBaseTemplateEditor">
        /// The graph base editor.
        /// </param>
        public GraphCompositeEditorBinder(GraphBaseTemplateEditor graphBaseTemplateEditor)
            : base(graphBaseTemplateEditor)
        {
        }

        /// <inheritdoc/>
        public override YNodeControlBase NewObjectNode(object sender)
        {
            // Included templates and extended ports get their own node controls; every other node
            // uses the base choice.
            if (sender is GraphIncludeViewModel)
            {
                return this.NewNode<IncludeNodeControl>(sender);
            }

            if (sender is GraphExtendedPortViewModel)
            {
                return this.NewNode<ExtendedPortNodeControl>(sender);
            }

            return base.NewObjectNode(sender);
        }

        /// <inheritdoc />
        public override YPortControlBase NewObjectPort(object sender)
        {
            // Deferred ports pick a control by side: not on the left gets DeferredPortControlLeft,
            // on the left gets DeferredPortControl.
            if (sender is IDeferredViewModel viewModel)
            {
                if (!viewModel.IsLeftSide)
                {
                    return this.NewPort<DeferredPortControlLeft>(sender);
                }

                return this.NewPort<DeferredPortControl>(sender);
            }

            return base.NewObjectPort(sender);
        }

        /// <summary>
        /// Return the EdgueStyle.
        /// </summary>
        /// <param name="edge">
        /// The edge.
        /// </param>
        /// <param name="source">
        /// The source.
        /// </param>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <returns>
        /// EdgeStyle
        /// </returns>
        public override EdgeStyle GetEdgeStyle(object edge, object source, object target)
        {
            EdgeStyle edgeStyle = base.GetEdgeStyle(edge, source, target);

            // Edges leaving a deferred magnetic port are drawn with a transparent fill but keep a
            // simple arrow at the target, so only the arrowhead is visible.
            if (source is PortDeferredMagnetic)
            {
                edgeStyle.EdgeFill = Brushes.Transparent;
                edgeStyle.TargetArrow = new SimpleArrow();
            }

            return edgeStyle;
        }

        /// <summary>
        /// Return the point extended of the node.
        /// </summary>
        /// <param name="sender">
        /// Block graph model
        /// </param>
        /// <returns>
        /// Position of the block extended
        /// </returns>
        public Position GetExtendedPoint(GraphExposedPortViewModel sender)
        {
            // The 10,10 offset is returned when the selected side has no port or the block is not
            // yet mapped to a node; otherwise the offset is 0,0.
            var point = new Position { X = 10, Y = 10 };

            // SELECT picks the left port; any other rule type picks the right one.
            PortTemplatization port = sender.LeftRight == RuleType.SELECT ? sender.LeftPort : sender.RightPort;

            if (sender.PortProvider.GetPort(port) == null || !this.NodeMapper.ContainsBySecond(sender.GraphBlock))
            {
                return point;
            }

            return new Position { X = 0, Y = 0 };
        }
    }
}
