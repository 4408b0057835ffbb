/*
 * Inspector view model for a DeviceIO hardware facet; it passes the model and editor context to
 * InspectorHardwareFacetViewModel and adds nothing else.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization.Facets;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorDeviceIoViewModel : InspectorHardwareFacetViewModel
    {
        #region Constructors

        public InspectorDeviceIoViewModel(DeviceIO model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
        #endregion
    }
}
