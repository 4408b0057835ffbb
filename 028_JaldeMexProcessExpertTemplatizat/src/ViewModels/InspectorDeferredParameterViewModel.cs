/*
 * Inspector view model for a deferred parameter. Description comes from the parameter's XOrigin,
 * and Alias edits go through the context. A DeferredExtension created in the constructor supplies
 * the deferred path and the header text. The extension's callback re-raises DeferredPath and
 * HeaderDetail so the inspector rereads both. Cleanup disposes the extension before base cleanup.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorDeferredParameterViewModel : InspectorBaseParameterViewModel
    {
        #region Parameter

        public DeferredParameter Model { get { return (DeferredParameter)base.Model; } }
        /// <summary>
        /// Reads the description of the parameter's XOrigin, not one stored on the deferred
        /// parameter.
        /// </summary>
        public override string Description { get { return Model.XOrigin.Description; } }

        public string Alias
        {
            get { return Model.Alias; }
            set { Context.SetProperty(Model, "Alias", value); }
        }

        public DeferredExtension DeferredExtension { get; private set; }

        public string DeferredPath { get { return DeferredExtension.DeferrablePath; } }
        public override string HeaderDetail
        {
            get { return DeferredExtension.DisplayName; }
        }

        #endregion

        #region Constructors
        public InspectorDeferredParameterViewModel(DeferredParameter model, BaseTemplateEditorContext context) : base(model, context)
        {
            // The callback ignores its argument; any notification from the extension only
            // refreshes the two derived properties.
            DeferredExtension = new DeferredExtension(model, context, o => UpdateDeferredPath());
        }

        /// <summary>
        /// Both properties are computed from DeferredExtension on each read, so raising their names
        /// is enough to show new values.
        /// </summary>
        private void UpdateDeferredPath()
        {
            RaiseViewModelPropertyChanged("DeferredPath");
            RaiseViewModelPropertyChanged("HeaderDetail");
        }

        #endregion
        protected override void CleanUpmanagedResources()
        {
            // The null check covers cleanup that runs when the extension was never assigned.
            if (DeferredExtension != null) DeferredExtension.Dispose();
            base.CleanUpmanagedResources();
        }
    }
}
