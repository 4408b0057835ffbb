/*
 * Shows a deferred port in the taxonomy explorer under a name taken from a DeferredExtension
 * rather than the model's Identifier. The extension is created in the constructor and disposed in
 * cleanup. Its callback raises NameToShow, so the displayed name refreshes when the extension
 * reports a change.
 */
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Communication;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class TaxonomyExplorerDeferredViewModel : TaxonomyExplorerItemViewModel
    {
        public DeferredExtension DeferredExtension { get; private set; }

        public override string NameToShow
        {
            get
            {
                return this.DeferredExtension.DisplayName;
            }
        }

        public TaxonomyExplorerDeferredViewModel(DeferredPort model, IViewFrame viewFrame, bool isConstant, TaxonomyExplorerOwnerViewModel owner)
            : base(model, viewFrame, isConstant, owner)
        {
            // The cast requires the item's context to be a BaseTemplateEditorContext.
            this.DeferredExtension = new DeferredExtension(model, (BaseTemplateEditorContext)this.Context, (a) => base.RaiseViewModelPropertyChanged("NameToShow"));
            this.InputCommand = new InputBindingCommand(this.Context.ViewFrame, this.Model, this);
        }

        protected override void OnInitialize()
        {
            // Replaces the base initialisation, so there is no Include unwrapping and no
            // PropertyChanged subscription. Base cleanup unsubscribes only for non-constant items,
            // and deferred items are always built constant.
            this.GraphicDesign = Context.GetGraphicDesign(this.Model);
        }

        protected override void CleanUpmanagedResources()
        {
            this.DeferredExtension.Dispose();
            base.CleanUpmanagedResources();
        }
    }
}
