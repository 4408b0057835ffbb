/*
 * Template editor variant that differs only in the binder it generates: a GraphFacetEditorBinder
 * bound to this editor.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphFacetEditor : GraphTemplateEditor
    {
        public GraphFacetEditor(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        protected override BaseTemplateEditorBinder OnGenerateBinder()
        {
            return new GraphFacetEditorBinder(this);
        }
    }
}
