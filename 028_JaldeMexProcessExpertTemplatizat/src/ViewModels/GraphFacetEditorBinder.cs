/*
 * Provides a facet binder for graph template editors. It builds a constituent node control for
 * constituent view models and falls back to the general template binder's node factory for every
 * other sender.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphFacetEditorBinder : GraphTemplateEditorBinder
    {
        #region [Constructors]

        public GraphFacetEditorBinder(GraphBaseTemplateEditor graphBaseTemplateEditor)
            : base(graphBaseTemplateEditor)
        {
        }

        #endregion

        #region [Methods]

        public override CanvasFoundation.Model.YNodeControlBase NewObjectNode(object sender)
        {
            // This check runs before the base chain, so constituents never reach the general
            // factory.
            if (sender is GraphConstituentViewModel)
            {
                return NewNode<ConstituentNodeControl>(sender);
            }

            return base.NewObjectNode(sender);
        }

        #endregion
    }
}
