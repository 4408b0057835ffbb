namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Globalization;

    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

    using Templatization;
    using Context;

    /// <summary>
    /// Defines the <see cref="InspectorExposedNestedViewModel" />
    /// </summary>
    public class InspectorExposedNestedViewModel : InspectorComplexViewModel, IIncluded, IBaseTemplateProvider
    {
        /// <summary>
        /// Gets the Model
        /// </summary>
        public new ExposedNested Model
        {
            get { return (ExposedNested)base.Model; }
        }

        /// <summary>
        /// Gets Interface
        /// </summary>
        public string Interface
        {
            get
            {
                // Shown as the interface identifier formatted together with its version.
                return string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Model.Interface.Identifier, Model.Interface.Version);
            }
        }

        /// <summary>
        /// Gets Type
        /// </summary>
        public string InterfaceType
        {
            get
            {
                return Model.Interface.Type.ToString();
            }
        }

        /// <summary>
        /// Gets Role
        /// </summary>
        public string Role
        {
            get
            {
                // A provider shows port A of the interface; every other role shows port B.
                return Model.Role != Core.Enums.RoleType.Provider ? Model.Interface.PortB : Model.Interface.PortA;
            }
        }

        /// <summary>
        /// Gets Description
        /// </summary>
        public string Description
        {
            get
            {
                return Model.Target.Description;
            }
        }

        /// <summary>
        /// Gets the HeaderDetail.
        /// </summary>
        public override string HeaderDetail
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Identifier, Interface);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorExposedNestedViewModel"/> class.
        /// </summary>
        /// <param name="model">The model<see cref="ExposedNested"/></param>
        /// <param name="context">The model<see cref="BaseTemplateEditorContext"/></param>
        public InspectorExposedNestedViewModel(ExposedNested model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }

        /// <summary>
        /// Defines a method for getting the targetBaseTemplate.
        /// </summary>
        /// <returns>Returns the targetBaseTemplate.</returns>
        public BaseTemplate GetTargetBaseTemplate()
        {
            // The exposed interface is the base template this item points to.
            return Model.Interface;
        }
    }
}
