/*
 * Inspector view model for an include block, showing the include's Always rule, the target
 * template's identifier with the include's version, and a header combining both. OnUpdateDesign
 * replaces Design with the target template's graphic design, so the block is drawn as the template
 * it includes. GetTargetBaseTemplate returns that same target.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.Tools.Validation.Rules;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorIncludeViewModel : InspectorBlockViewModel, IIncluded, IBaseTemplateProvider, IRulableViewModel
    {
        #region Parameter

        public Include Model { get { return (Include) base.Model; } }
        public RuleType Always { get { return Model.Always; } }
        public string DisplayType
        {
            // The identifier comes from the target template but the version from the include, so
            // the text shows the version the include refers to.
            get { return string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Model.Target.Identifier, Model.Version); }
        }

        public override string HeaderDetail
        {
            // Identifier and DisplayType fill the DetailInformation resource format with the
            // invariant culture.
            get { return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Identifier, DisplayType); }
        }
        #endregion

        #region Constructors
        public InspectorIncludeViewModel(Include model, BaseTemplateEditorContext context) : base(model, context)
        {
        }
        #endregion

        #region Event Service
        protected override void OnUpdateDesign()
        {
            // A new DesignObject is built on each update from the current target's graphic design.
            Design = new DesignObject(Frame, Context.GetGraphicDesign(Model.Target));
        }
        #endregion

        #region Interface IBaseTemplateProvider

        /// <summary>
        /// Interface implementation
        /// </summary>
        public BaseTemplate GetTargetBaseTemplate()
        {
            // Matches the template whose design OnUpdateDesign shows.
            return Model.Target;
        }
        #endregion
    }
}
