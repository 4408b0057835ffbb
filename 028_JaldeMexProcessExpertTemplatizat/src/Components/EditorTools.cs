/*
 * Tool registry for template editors: it exposes the context as BaseTemplateEditorContext and
 * gives subclasses an empty OnEditorModeChange hook for re-sorting their tools when the editor
 * mode changes.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public class EditorTools : Tools, IEditorComponent
    {
        public new BaseTemplateEditorContext Context
        {
            get { return (BaseTemplateEditorContext)base.Context; }
        }

        public EditorTools(BaseTemplateEditorContext context) : base(context)
        { }

        public virtual void OnEditorModeChange()
        { }
    }
}
