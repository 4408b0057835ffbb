/*
 * Inspector view model for a selection member that exposes its direction and canonical type
 * read-only; everything else comes from InspectorMemberViewModel.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorSelectionViewModel : InspectorMemberViewModel
    {

        #region Parameter

        public Selection Model { get { return (Selection)base.Model; } }

        /// <summary>
        /// Both values are read from the model on each access, with no editing path here.
        /// </summary>
        public DirectionType Direction { get { return Model.Direction; } }
        public CanonicalType Type { get { return Model.Type; } }
        #endregion
        #region Constructors

        public InspectorSelectionViewModel(Selection model, BaseTemplateEditorContext context) : base(model, context)
        {
        }
        #endregion
    }
}
