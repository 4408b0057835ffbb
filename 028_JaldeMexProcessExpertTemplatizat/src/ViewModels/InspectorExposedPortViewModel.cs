/*
 * Inspector view model for an exposed port, showing its interface by identifier and version, the
 * interface type and the name of the interface element that matches the port's role. The header
 * combines the identifier with that version text. GetTargetBaseTemplate returns the interface.
 */
using JaldeMex.ProcessExpert.ClientEssentials.Tools.Validation.Rules;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System;
using System.Globalization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorExposedPortViewModel : InspectorComplexViewModel, IIncluded, IBaseTemplateProvider
    {
        #region Parameter
        public ExposedPort Model { get { return (ExposedPort) base.Model; } }

        public string DisplayType
        {
            // Identifier and version are formatted with the invariant culture using the
            // VersionInformation resource format.
            get { return string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Model.Interface.Identifier, Model.Interface.Version); }
        }

        public string InterfaceType
        {
            get { return Model.Interface.Type.ToString(); }
        }

        public string Role
        {
            // PortA reads element 0 and any other role reads element 1, so the interface must have
            // at least two elements for non-PortA roles.
            get { return Model.Interface.Elements[(Model.Role == RoleType.PortA) ? 0 : 1].Identifier; }
        }

        public override string HeaderDetail
        {
            get { return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Identifier, DisplayType); }
        }

        public string Description
        {
            // Reads the description of the port's target, not of the interface.
            get { return Model.Target.Description; }
        }
        #endregion

        #region Constructors

        public InspectorExposedPortViewModel(ExposedPort model, BaseTemplateEditorContext context) : base(model, context)
        {
        }
        #endregion

        #region Interface IBaseTemplateProvider

        /// <summary>
        /// Interface implementation
        /// </summary>
        public BaseTemplate GetTargetBaseTemplate()
        {
            // Returns the interface template, the same one DisplayType describes.
            return Model.Interface;
        }
        #endregion
    }
}
