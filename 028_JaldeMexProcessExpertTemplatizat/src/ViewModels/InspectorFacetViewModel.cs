/*
 * Inspector view model for a facet with no behaviour of its own; the facet goes unchanged to
 * InspectorTemplateViewModel, which does all the work.
 */
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorFacetViewModel:InspectorTemplateViewModel
    {
        #region Constructors

        public InspectorFacetViewModel(Facet model, BaseTemplateEditorContext context) : base(model, context)
        {
        }
        #endregion
    }
}
