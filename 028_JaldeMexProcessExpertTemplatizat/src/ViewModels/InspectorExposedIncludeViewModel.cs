/*
 * Inspector view model for an exposed include, showing the included template's description,
 * version text and a header built from both. OnUpdateDesign swaps in the graphic design of the
 * template behind the include, so the inspector draws that template rather than the include
 * itself. The same template is returned through IBaseTemplateProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System;
using System.Globalization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorExposedIncludeViewModel : InspectorComplexViewModel, IIncluded, IBaseTemplateProvider
    {
        #region Parameter

        public ExposedInclude Model { get { return (ExposedInclude) base.Model; } }

        public string Description
        {
            // Uses the include's own description when it is not null; only a null falls back to
            // the target template's description, and an empty string does not.
            get { return Model.Target.Description ?? Model.Target.Target.Description; }
        }

        public string DisplayType
        {
            // Takes the identifier from the template two levels down but the version from the
            // include target, formatted with the invariant culture.
            get { return string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Model.Target.Target.Identifier, Model.Target.Version); }
        }

        public override string HeaderDetail
        {
            // Combines Identifier and DisplayType through the DetailInformation resource format.
            get { return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Identifier, DisplayType); }
        }
        #endregion

        #region Constructors
        public InspectorExposedIncludeViewModel(ExposedInclude model, BaseTemplateEditorContext context) : base(model, context)
        {
        }
        #endregion

        #region Event Service
        protected override void OnUpdateDesign()
        {
            // Replaces Design on each update with a new DesignObject built from the target
            // template's graphic design.
            Design = new DesignObject(Frame, Context.GetGraphicDesign(Model.Target.Target));
        }
        #endregion

        #region Interface IBaseTemplateProvider

        /// <summary>
        /// Interface implementation
        /// </summary>
        public BaseTemplate GetTargetBaseTemplate()
        {
            // Returns the same template that OnUpdateDesign draws.
            return Model.Target.Target;
        }
        #endregion
    }
}
