/*
 * Inspector view model for an extended port that adds nothing of its own; all display and editing
 * come from InspectorIncludedPortViewModel, which receives the ExtendedPort unchanged.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorExtendedPortViewModel : InspectorIncludedPortViewModel
    {

        #region Constructors
        public InspectorExtendedPortViewModel(ExtendedPort model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
        #endregion
    }
}
