/*
 * Shows a base template's change list as log items in a closable tool pane. The constructor only
 * stores the template and sets the tool name. The Changes adapter is built in OnEditorStartup, and
 * CreateChange turns each Change into a LogItemViewModel. Cleanup disposes the adapter, so
 * OnEditorStartup must have run first.
 */
using System.Collections.Specialized;
#pragma warning disable 1591

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.Presentation.FacetedEditor;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

    /// <summary>
    /// Define ViewModel for the Log Explorer.
    /// </summary>
    public class TemplateLogViewModel : ToolExplorerViewModel
    {
        private CollectionAdapter<Change, LogItemViewModel> changes;

        /// <summary>
        /// Gets or sets changes collection.
        /// </summary>
        [RaisePropertyChanged]
        public CollectionAdapter<Change, LogItemViewModel> Changes
        {
            get
            {
                return this.changes;
            }

            set
            {
                // Compares references and raises the notification only for a different adapter
                // instance.
                if (this.changes != value)
                {
                    this.changes = value;
                    this.RaiseViewModelPropertyChanged("Changes");
                }
            }
        }

        /// <summary>
        /// Gets the base template whose changes are shown.
        /// </summary>
        public BaseTemplate BaseTemplate { get; private set; }

        public TemplateLogViewModel(IViewFrame viewFrame, BaseTemplate baseTemplate)
            : base(viewFrame)
        {
            this.ToolName = Strings.LxLogTool;
            this.AllowClose = true;
            this.BaseTemplate = baseTemplate;
        }

        public override void OnEditorStartup()
        {
            // The template's Changes must implement INotifyCollectionChanged, or this cast throws.
            // The adapter is set before base startup runs.
            this.Changes = new CollectionAdapterWithArgsCollectionAdapter<Change, LogItemViewModel>(this.Context.ViewFrame, (INotifyCollectionChanged)this.BaseTemplate.Changes, TemplateLogViewModel.CreateChange);
            base.OnEditorStartup();
        }

        /// <summary>
        /// Factory passed to the adapter. The model must be a Change, only the frame is used
        /// besides it, and the arguments and tag are ignored.
        /// </summary>
        public static object CreateChange(object model, IViewFrame frame, object arguments, object tag)
        {
            return new LogItemViewModel(((Change)model), frame);
        }

        protected override void CleanUpmanagedResources()
        {
            this.Changes.Dispose();
            base.CleanUpmanagedResources();
        }
    }
}
