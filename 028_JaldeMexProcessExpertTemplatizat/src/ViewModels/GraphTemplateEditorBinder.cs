/*
 * Provides the base binder for graph template editors. It picks a node control for each view model
 * type and styles binding edges. Node creation tests the sender's type in a fixed order and falls
 * back to the base factory. Edges whose source is an exposed port get a one-unit,
 * interface-colored stroke and a simple arrow, and they are dashed when they end at an extended
 * port or a nested exposed port.
 */
using System.Windows.Media;
using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.ToolPresentation;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class GraphTemplateEditorBinder : BaseTemplateEditorBinder
    {
        #region [Constructors]

        protected GraphTemplateEditorBinder(GraphBaseTemplateEditor graphBaseTemplateEditor)
            : base(graphBaseTemplateEditor)
        {
        }

        #endregion

        #region [Methods]

      
        #region [Factory]

        public override CanvasFoundation.Model.YNodeControlBase NewObjectNode(object sender)
        {
            if (sender is GraphParameterViewModel)
            {
                return NewNode<ParameterNodeControl>(sender);
            }

            if (sender is GraphFunctionViewModel)
            {
                return NewNode<FunctionNodeControl>(sender);
            }

            if (sender is GraphInputValueViewModel)
            {
                return NewNode<InputValueNodeControl>(sender);
            }

            // Also matches subclasses such as GraphExtendedPortViewModel, so those get an include
            // port control too.
            if (sender is GraphIncludedPortViewModel)
            {
                return NewNode<IncludePortNodeControl>(sender);
            }
            
            return base.NewObjectNode(sender);
        }

        public override CanvasFoundation.Core.Edge.EdgeStyle GetEdgeStyle(object edge, object source, object target)
        {
            // Starts from the base style and changes only interface bindings; every other edge
            // keeps the base style unchanged.
            var style = base.GetEdgeStyle(edge, source, target);

            var binding = edge as GraphBindingViewModel;

            if ((binding != null) && (binding.SourceViewModel is GraphExposedPortViewModel))
            {
                style.EdgeStroke = 1;
                style.EdgeFill = GraphHelper.InterfaceEdgeColor;

                if (((binding.DestinationViewModel is GraphExtendedPortViewModel) || (binding.DestinationViewModel is GraphExposedNestedViewModel)))
                {
                    // The dash pattern is 5 on, 2 off, measured in stroke-width units as WPF dash
                    // arrays are.
                    style.EdgeStrokeDashArray = new DoubleCollection { 5, 2 };
                }

                style.TargetArrow = new SimpleArrow();
            }

            return style;
        }

        #endregion

        #endregion
    }
}
