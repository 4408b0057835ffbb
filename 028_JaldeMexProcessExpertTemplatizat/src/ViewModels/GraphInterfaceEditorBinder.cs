using JaldeMex.ProcessExpert.CanvasFoundation.Core.Edge;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph;
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Interface editor's default object to visual objects mapper.
    /// </summary>
    public class GraphInterfaceEditorBinder : BaseTemplateEditorBinder
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="GraphInterfaceEditorBinder"/>.
        /// </summary>
        /// <param name="graphBaseTemplateEditor"></param>
        public GraphInterfaceEditorBinder(GraphBaseTemplateEditor graphBaseTemplateEditor)
            : base(graphBaseTemplateEditor)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates the view for a viewmodel. It will be called by the framework when creating the visual nodes.
        /// Based on the type of view models creates the visual nodes for the graph.
        /// </summary>
        /// <param name="sender">ViewModel.</param>
        /// <returns>Visual node.</returns>
        public override YNodeControlBase NewObjectNode(object sender)
        {
            // Port view models and transforms are shown as nodes in the interface editor. These
            // checks run before the base binder's Element check.
            GraphPortViewModel portGraph = sender as GraphPortViewModel;
            if (portGraph != null)
            {
                return NewNode<PortNodeControl>(portGraph);
            }
            if (sender is GraphTransformViewModel)
            {
                return NewNode<TransformNodeControl>(sender);
            }
            return base.NewObjectNode(sender);
        }

        public override EdgeStyle GetEdgeStyle(object edge, object source, object target)
        {
            EdgeStyle style = base.GetEdgeStyle(edge, source, target);
            GraphBindingViewModel binding = edge as GraphBindingViewModel;
            if (binding != null)
            {
                // Only bindings leaving a nested view model get the thin interface stroke, the
                // interface colour and a plain arrow. Other bindings keep the base style.
                if (binding.SourceViewModel is GraphNestedViewModel)
                {
                    // style is dereferenced here without a null check, so base.GetEdgeStyle must
                    // not return null for these bindings.
                    style.EdgeStroke = InterfaceEdgeStroke;
                    style.EdgeFill = GraphHelper.InterfaceEdgeColor;
                    style.TargetArrow = new CanvasFoundation.Controls.SimpleArrow();
                }
            }
            return style;
        }
        #endregion
    }
}
