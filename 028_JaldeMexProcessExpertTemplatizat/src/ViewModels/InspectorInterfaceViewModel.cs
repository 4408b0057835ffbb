using System;
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents the inspector view model for the <see cref="Interface"/> model.
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.InspectorBaseTemplateViewModel" />
    public class InspectorInterfaceViewModel : InspectorBaseTemplateViewModel
    {
        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public Interface Model
        {
            // The cast throws if the base model is not an Interface, so this view model must only
            // be built over an Interface.
            get
            {
                return (Interface)base.Model;
            }
        }

        /// <summary>
        /// Gets the first role.
        /// </summary>
        /// <value>
        /// The a.
        /// </value>
        public Port A
        {
            get
            {
                // Role A is always the first element of the interface; an interface with no
                // elements, or a first element that is not a Port, throws here.
                return (Port)this.Model.Elements[0];
            }
        }

        /// <summary>
        /// Gets the second role.
        /// </summary>
        /// <value>
        /// The b.
        /// </value>
        public Port B
        {
            get
            {
                // Role B is always the second element, so the interface needs at least two
                // elements, the second being a Port.
                return (Port)this.Model.Elements[1];
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public InterfaceType Type
        {
            get
            {
                return this.Model.Type;
            }

            set
            {
                this.Context.UpdateProperty("Type", value, this.PostInvocation, new[] { "Type" });
            }
        }

        /// <summary>
        /// Gets or sets the execution order.
        /// </summary>
        /// <value>
        /// The execution order.
        /// </value>
        public InspectorExecutionOrder ExecutionOrder
        {
            get
            {
                // Any model value other than AtoB or BtoA, including None, is shown as None in the
                // inspector.
                switch (this.Model.ExecutionOrder)
                {
                    case ExecutionOrderType.AtoB:
                        return InspectorExecutionOrder.AtoB;
                    case ExecutionOrderType.BtoA:
                        return InspectorExecutionOrder.BtoA;
                    default:
                        return InspectorExecutionOrder.None;
                }
            }

            set
            {
                // The inspector enum and the model enum are mapped case by case, so adding a
                // member to either needs a matching case here and in the getter.
                var executionOrder = ExecutionOrderType.None;
                switch (value)
                {
                    case InspectorExecutionOrder.AtoB:
                        executionOrder = ExecutionOrderType.AtoB;
                        break;
                    case InspectorExecutionOrder.BtoA:
                        executionOrder = ExecutionOrderType.BtoA;
                        break;
                    default:
                        executionOrder = ExecutionOrderType.None;
                        break;
                }

                // Unlike Type, this goes through SetProperty with no post-invocation handler, so a
                // failure raises no validation error on this property.
                this.Context.SetProperty(this.Model, "ExecutionOrder", executionOrder);
            }
        }

        /// <summary>
        /// Gets or sets the role one identifier.
        /// </summary>
        /// <value>
        /// The role one identifier.
        /// </value>
        public string RoleOneIdentifier
        {
            get
            {
                return this.A.Identifier;
            }

            set
            {
                this.Context.UpdateElementProperty(this.A, "Identifier", value, null, TemplatizationContext.GetCommandHandler(this, false, "RoleOneIdentifier"));
            }
        }

        /// <summary>
        /// Gets or sets the first element cardinality.
        /// </summary>
        /// <value>
        /// The role one cardinality.
        /// </value>
        public string RoleOneCardinality
        {
            get
            {
                // The cardinality is shown as text; Cardinality.Value must be set, or reading
                // Value throws.
                return CardinalityConverter.Instance.Convert(this.A.Cardinality.Value, null, null, null).ToString();
            }

            set
            {
                // ConvertBack runs inside the fault handler, so text that cannot be parsed as a
                // cardinality is reported against RoleOneCardinality instead of escaping the
                // setter.
                TemplatizationContext.ExecuteWithFaultHandler(this, () => this.Context.UpdateElementProperty(this.A, "Cardinality", CardinalityConverter.Instance.ConvertBack(value, null, null, null), null, null, TemplatizationContext.GetCommandHandler(this, false, "RoleOneCardinality")), "RoleOneCardinality");
            }
        }

        /// <summary>
        /// Gets or sets the role two identifier.
        /// </summary>
        /// <value>
        /// The role two identifier.
        /// </value>
        public string RoleTwoIdentifier
        {
            get
            {
                return this.B.Identifier;
            }

            set
            {
                this.Context.UpdateElementProperty(this.B, "Identifier", value, null, TemplatizationContext.GetCommandHandler(this, false, "RoleTwoIdentifier"));
            }
        }

        /// <summary>
        /// Gets or sets the second element cardinality.
        /// </summary>
        /// <value>
        /// The role two cardinality.
        /// </value>
        public string RoleTwoCardinality
        {
            get
            {
                return CardinalityConverter.Instance.Convert(this.B.Cardinality.Value, null, null, null).ToString();
            }

            set
            {
                // Same as role one: a parse failure is reported against RoleTwoCardinality.
                TemplatizationContext.ExecuteWithFaultHandler(this, () => this.Context.UpdateElementProperty(this.B, "Cardinality", CardinalityConverter.Instance.ConvertBack(value, null, null, null), null, null, TemplatizationContext.GetCommandHandler(this, false, "RoleTwoCardinality")), "RoleTwoCardinality");
            }
        }

        /// <summary>
        /// Gets the header detail.
        /// </summary>
        /// <value>
        /// The header detail.
        /// </value>
        public override string HeaderDetail
        {
            get
            {
                // The version text is formatted first and then embedded in the detail text,
                // followed by the interface type.
                return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Identifier, Version), this.Type);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorInterfaceViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        public InspectorInterfaceViewModel(Interface model, BaseTemplateEditorContext context)
            : base(model, context)
        {
            // The roles are watched directly because their changes do not come through the
            // interface's own property changed event.
            this.A.PropertyChanged += this.RolePropertyChanged;
            this.B.PropertyChanged += this.RolePropertyChanged;
        }

        /// <summary>
        /// This method is a generic way for the cleaning the managed resources that uses the specific implementation.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Unsubscribing from both roles keeps the long-lived ports from holding this view
            // model alive after cleanup.
            this.A.PropertyChanged -= this.RolePropertyChanged;
            this.B.PropertyChanged -= this.RolePropertyChanged;

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Called when [model property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Type")
            {
                // The header text includes the type, so it must be refreshed whenever the type
                // changes.
                this.RaiseViewModelPropertyChanged("HeaderDetail");

                // when the user changes the interface type update the icon in the inspector view model
                this.UpdateDesign();
            }

            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Handles the property changed event of a <see cref="Port"/>.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void RolePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Both role properties are raised for any port change, since the handler does not
            // check which of the two ports sent it.
            if (sender is Port)
            {
                switch (e.PropertyName)
                {
                    case "Identifier":
                        this.RaiseViewModelPropertyChanged("RoleOneIdentifier");
                        this.RaiseViewModelPropertyChanged("RoleTwoIdentifier");
                        break;

                    case "Cardinality":
                        this.RaiseViewModelPropertyChanged("RoleOneCardinality");
                        this.RaiseViewModelPropertyChanged("RoleTwoCardinality");
                        break;
                }
            }
        }
    }
}
