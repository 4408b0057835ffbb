/*
 * Inspector view model for a variable with no behaviour of its own; the variable goes unchanged to
 * InspectorPinViewModel, which does all the work.
 */
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorVariableViewModel : InspectorPinViewModel
    {
        #region Constructors

        public InspectorVariableViewModel(Variable model, BaseTemplateEditorContext context) : base(model, context)
        {
        }
        #endregion
    }
}
