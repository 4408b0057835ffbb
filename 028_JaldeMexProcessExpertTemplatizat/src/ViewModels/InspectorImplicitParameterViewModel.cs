/*
 * Inspector view model for an implicit Parameter; it forwards the model and editor context to
 * InspectorParameterViewModel unchanged and adds nothing of its own.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorImplicitParameterViewModel : InspectorParameterViewModel
    {
        #region Constructors

        public InspectorImplicitParameterViewModel(Parameter model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
        #endregion
    }
}
