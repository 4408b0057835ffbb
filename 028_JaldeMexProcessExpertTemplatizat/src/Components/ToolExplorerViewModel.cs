using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    /// <summary>
    /// Base ViewModel for tools working in the template explorer context
    /// </summary>
    public abstract class ToolExplorerViewModel : ToolViewModel
    {
        public new TemplateExplorerContext Context
        {
            // The frame must provide a context whose ContextInfo is a TemplateExplorerContext,
            // otherwise the cast throws.
            get { return (TemplateExplorerContext)((IContextProvider)Frame).ContextInfo; }
        }

        protected ToolExplorerViewModel(IViewFrame viewFrame)
            : base(viewFrame)
        {
        }
    }
}
