using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A base class for all inspectors that have a Entity as a model.
    /// </summary>
    public abstract class InspectorModelViewModel : InspectorItemViewModel
    {
        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public new BaseTemplateEditorContext Context => (BaseTemplateEditorContext)((IContextProvider)Frame)?.ContextInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorModelViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        protected InspectorModelViewModel(Entity model, BaseTemplateEditorContext context)
            : base(model, context)
        {
            // Subscribe to the editor mode changes; CleanUpmanagedResources unsubscribes.
            this.editor = this.Context.Editor;
            this.editor.EditorModeChangedHandler += this.OnEditorModeChanged;
        }

        /// <summary>
        /// The editor subscribed to, kept so cleanup unsubscribes from the same one.
        /// </summary>
        private readonly BaseTemplateEditorViewModel editor;

        private void OnEditorModeChanged(object sender, System.EventArgs args)
        {
            this.EditorModeChangeCompleted();
        }

        /// <summary>
        /// Unsubscribing keeps the long-lived editor from holding this inspector alive or calling
        /// it after cleanup.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.editor.EditorModeChangedHandler -= this.OnEditorModeChanged;
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Posts the service invocation.
        /// </summary>
        /// <param name="invocation">The service invocation.</param>
        /// <param name="parameters">The parameters.</param>
        protected void PostInvocation(ServiceInvocation invocation, params object[] parameters)
        {
            // A missing result is treated as a failure.
            var result = invocation.Result;
            if (result != null && result.IsSuccess)
            {
                // On success, earlier errors from this handler are cleared.
                this.RemoveValidationErrors("PostInvocation");
                return;
            }

            // Failures are always reported against RoleOneIdentifier, whatever property started
            // the command.
            this.ValidateObject(invocation.Result, "RoleOneIdentifier");
        }

        /// <summary>
        /// Called when the editor mode has changed
        /// </summary>
        public virtual void EditorModeChangeCompleted()
        {
        }
    }
}
