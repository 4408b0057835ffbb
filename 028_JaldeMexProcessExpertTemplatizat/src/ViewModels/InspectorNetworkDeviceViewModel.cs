/*
 * Inspector view model for a NetworkDevice hardware facet; it forwards the model and editor
 * context to InspectorHardwareFacetViewModel and adds nothing else.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization.Facets;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorNetworkDeviceViewModel : InspectorHardwareFacetViewModel
    {
        #region Constructors

        public InspectorNetworkDeviceViewModel(NetworkDevice model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
        #endregion
    }
}
