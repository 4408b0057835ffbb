/*
 * Inspector view model for a deferred selection. It exposes Alias, written through the context,
 * and takes the deferred path and header text from a DeferredExtension. The extension's callback
 * re-raises DeferredPath and HeaderDetail, and cleanup disposes the extension before base cleanup.
 */
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorDeferredSelectionViewModel : InspectorElementViewModel
    {
        #region Parameter

        public DeferredSelection Model { get { return (DeferredSelection)base.Model; } }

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
        public InspectorDeferredSelectionViewModel(DeferredSelection model, BaseTemplateEditorContext context) : base(model, context)
        {
            // Any callback from the extension, whatever its argument, refreshes the path and
            // header bindings.
            DeferredExtension = new DeferredExtension(model, context, o => UpdateDeferredPath());
        }

        private void UpdateDeferredPath()
        {
            RaiseViewModelPropertyChanged("DeferredPath");
            RaiseViewModelPropertyChanged("HeaderDetail");
        }

        #endregion
        /// <summary>
        /// The null check lets cleanup run even when the constructor did not get as far as creating
        /// the extension.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            if (DeferredExtension != null) DeferredExtension.Dispose();
            base.CleanUpmanagedResources();
        }
    }
}
