/*
 * Inspector view model for an exposed parameter that passes the parameter's type, direction,
 * implicit and locked flags and description straight through from the model. None of these can be
 * edited here. The header combines the identifier and the type.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System;
using System.Globalization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorExposedParameterViewModel : InspectorMemberViewModel
    {
        #region Parameter

        public ExposedParameter Model { get { return (ExposedParameter) base.Model; } }
        public CanonicalType Type { get { return Model.Type; } }
        public DirectionType Direction { get { return Model.Direction; } }
        public bool IsImplicit { get { return Model.IsImplicit; } }
        public bool IsLocked { get { return Model.IsLocked; } }
        public string Description { get { return Model.Description; } }

        public override string HeaderDetail
        {
            // Type is a CanonicalType passed as a format argument, so its ToString text appears
            // after the identifier in the DetailInformation format, formatted with the invariant
            // culture.
            get { return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Identifier, Type); }
        }
        #endregion

        #region Constructors

        public InspectorExposedParameterViewModel(ExposedParameter model, BaseTemplateEditorContext context) : base(model, context)
        {
        }
        #endregion
    }
}
