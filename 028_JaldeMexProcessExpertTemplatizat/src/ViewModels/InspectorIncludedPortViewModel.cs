namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System;
    using System.Globalization;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Common.CommandInformation;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.RepositoryWorkArea.Source;
    using JaldeMex.ProcessExpert.RepositoryWorkArea.View;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

    using Controls;

    /// <summary>
    /// Represent an IncludedPort in the inspector
    /// </summary>
    public class InspectorIncludedPortViewModel : InspectorBasePortViewModel, IIncluded
    {
        /// <summary>
        /// Gets the model assoriated to this View Model.
        /// </summary>
        /// <value>The model.</value>
        public new IncludedPort Model
        {
            get { return (IncludedPort)base.Model; }
        }

        /// <summary>
        /// Gets the interface containing this pin.
        /// </summary>
        /// <value>The interface.</value>
        public string Interface
        {
            get
            {
                // Formats the interface identifier and version through the resource string, using
                // the invariant culture so the text does not vary with the user's regional
                // settings.
                return string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Model.Interface.Identifier, Model.Interface.Version);
            }
        }

        /// <summary>
        /// Gets the always property.
        /// </summary>
        /// <value>Always property.</value>
        public RuleType Always
        {
            // Reads through the base model rather than the IncludedPort cast, so this works for
            // any port type the base view model holds.
            get { return ((BasePort)base.Model).Always; }
        }

        /// <summary>
        /// Gets the role type.
        /// </summary>
        /// <value>The role.</value>
        public RoleType RoleType
        {
            get { return Model.Role; }
        }

        /// <summary>
        /// Gets the port name of the interface that matches this port's role.
        /// </summary>
        public string RoleIdentifier
        {
            get
            {
                // A Provider role maps to the interface's PortA. Every other role value falls
                // through to PortB.
                return Model.Role == RoleType.Provider ? Model.Interface.PortA : Model.Interface.PortB;
            }
        }

        /// <summary>
        /// Gets the type of interface (IN/OUT).
        /// </summary>
        /// <value>The interface.</value>
        public string InterfaceType
        {
            // Shows the interface type enum as its name text, not as its number.
            get { return Model.Interface.Type.ToString(); } 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorIncludedPortViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        public InspectorIncludedPortViewModel(IncludedPort model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }

        /// <summary>
        /// Gets the target base template.
        /// </summary>
        /// <returns>Returns the target base template.</returns>
        public BaseTemplate GetTargetBaseTemplate()
        {
            // Returns the template that owns the port's target, which may differ from the template
            // being edited.
            return this.Model.Target.Owner;
        }
    }
}
