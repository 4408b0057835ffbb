namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using ClientEssentials.UIFramework;

    using JaldeMex.ProcessExpert.BaseLib.Contract;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.BaseLib.Contract.BusinessRepository;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using Context;
    using JaldeMex.ProcessExpert.Templatization;

    /// <summary>
    /// Defines the <see cref="InspectorPropertyViewModel" />.
    /// </summary>
    public class InspectorPropertyViewModel : InspectorPinViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorPropertyViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="Property"/>.</param>
        /// <param name="context">The <see cref="BaseTemplateEditorContext"/>.</param>
        public InspectorPropertyViewModel(Property model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }

        /// <summary>
        /// The GetHelpContext.
        /// </summary>
        /// <param name="item">The <see cref="ContextualHelpData"/>.</param>
        /// <param name="invokeContext">The <see cref="ContextualHelpInvokeContext"/>.</param>
        /// <returns>The <see cref="HelpContext"/>.</returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help for the properties pane is keyed by editor kind: a facet editor gets its own
            // topic and every other editor falls back to the general one.
            return this.Context.Editor is FacetEditorViewModel ? new HelpContext("GT.FE.PropertiesPane", false, "") : new HelpContext("GT.CE.PropertiesPane", false, "");
        }

        /// <summary>
        /// The CanHandle.
        /// </summary>
        /// <param name="item">The <see cref="ContextualHelpData"/>.</param>
        /// <param name="invokeContext">The <see cref="ContextualHelpInvokeContext"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public override bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims the request only when no specific help item is attached, so a more specific
            // provider can answer requests that carry one.
            return item.HelpItem == null;
        }
    }
}
