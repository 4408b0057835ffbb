namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Globalization;

    using JaldeMex.ProcessExpert.Common.CommandInformation;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

    /// <summary>
    /// Represent an Parameter in the inspector
    /// </summary>
    public class InspectorParameterViewModel : InspectorBaseParameterViewModel
    {
        /// <summary>
        /// The header joins the identifier and type through the DetailInformation resource, using
        /// the invariant culture.
        /// </summary>
        public override string HeaderDetail
        {
            get { return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Identifier, Type); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorParameterViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        public InspectorParameterViewModel(Parameter model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
    }
}
