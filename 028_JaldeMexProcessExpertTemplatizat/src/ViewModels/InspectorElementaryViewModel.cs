using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents the inspector view model for the <see cref="Elementary"/> model.
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.InspectorPortMemberViewModel" />
    public class InspectorElementaryViewModel : InspectorPortMemberViewModel
    {
        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public new Elementary Model
        {
            get
            {
                return (Elementary)base.Model;
            }
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Identifier
        {
            get
            {
                return this.Model.Identifier;
            }

            set
            {
                // Writing the same value again is skipped, so no command is sent for it.
                if (value != this.Model.Identifier)
                {
                    this.Context.UpdateMemberProperty(this.Model.Owner, this.Model, "Identifier", value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public CanonicalType Type
        {
            get
            {
                return this.Model.Type;
            }

            set
            {
                if (value != this.Model.Type)
                {
                    this.Context.UpdateMemberProperty(this.Model.Owner, this.Model, "Type", value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>
        /// The direction.
        /// </value>
        public InspectorInterfacePinDirection Direction
        {
            get
            {
                return this.GetCurrentDirection();
            }

            set
            {
                if (value != this.GetCurrentDirection())
                {
                    // Producer maps to Output and Consumer to Input; the two enums have no other
                    // cases handled.
                    var newDirection = (value == InspectorInterfacePinDirection.Producer) ? DirectionType.Output : DirectionType.Input;
                    // This runs without a result callback, so the graph is reversed below without
                    // waiting for the command to succeed.
                    this.Context.Execute(new UpdatePortElementaryDirection { Aggregate = this.Context.BaseTemplate, NewDirection = newDirection, Port = (Port)this.Model.Owner, Target = this.Model });

                    // Get the connection
                    var connection = this.Context.Editor.Graph.Factories.GetEntityViewModel(this.Model);
                    var port = this.Context.Editor.Graph.Factories.GetEntityViewModel(this.Model.Owner);

                    // The graph may have no view model for the pin or its port; then only the
                    // model is updated.
                    if (port != null && connection != null)
                    {
                        this.Context.Editor.Graph.Binder.ReversePortDirection(port, connection);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        public InspectorInterfacePinMode Mode
        {
            get
            {
                return this.GetCurrentMode();
            }

            set
            {
                // Any value other than Direct is sent as transformed mode.
                var direct = value == InspectorInterfacePinMode.Direct;

                this.Context.Execute(new UpdatePortElementaryMode { Aggregate = this.Context.BaseTemplate, ToDirectMode = direct, Port = (Port)this.Model.Owner, Target = this.Model }, this.UpdatePortElementaryModeResult);
            }
        }

        /// <summary>
        /// Updates the port elementary mode result.
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="parameters">The parameters.</param>
        protected void UpdatePortElementaryModeResult(ServiceInvocation invocation, params object[] parameters)
        {
            var connection = this.Context.Editor.Graph.Factories.GetEntityViewModel(this.Model) as GraphElementaryViewModel;
            if (connection != null)
            {
                // Deselecting the connection after the mode change drops the graph's current
                // selection of it.
                connection.IsSelected = false;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return this.Model.Description;
            }

            set
            {
                if (value != this.Model.Description)
                {
                    this.Context.UpdateMemberProperty(this.Model.Owner, this.Model, "Description", value);
                }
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
                return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, this.Identifier, this.Type);
            }
        }

        /// <summary>
        /// Gets the object update triggers.
        /// </summary>
        /// <value>
        /// The object update triggers.
        /// </value>
        protected override IEnumerable<string> UpdateObjectTriggers
        {
            get
            {
                // Direction is added so a direction change also rebuilds the context menu.
                return base.UpdateObjectTriggers.Union(new[] { "Direction" });
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorElementaryViewModel" /> class.
        /// </summary>
        /// <param name="model">The <see cref="Elementary"/>.</param>
        /// <param name="context">The context.</param>
        public InspectorElementaryViewModel(Elementary model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }

        /// <summary>
        /// Gets the current mode of this elementary.
        /// </summary>
        /// <returns>Mode for the current elementary</returns>
        private InspectorInterfacePinMode GetCurrentMode()
        {
            // The cast assumes the editor's aggregate view model is an InterfaceViewModel.
            if (!((InterfaceViewModel)this.Context.Editor.AggregateViewModel).IsDirectMode(this.Model))
            {
                return InspectorInterfacePinMode.Transform;
            }

            return InspectorInterfacePinMode.Direct;
        }

        /// <summary>
        /// Gets the current direction of this port
        /// </summary>
        /// <returns>Direction fo the model</returns>
        private InspectorInterfacePinDirection GetCurrentDirection()
        {
            if (this.Model != null)
            {
                return this.Model.Direction == DirectionType.Input ? InspectorInterfacePinDirection.Consumer : InspectorInterfacePinDirection.Producer;
            }

            // Without a model the pin is shown as a consumer.
            return InspectorInterfacePinDirection.Consumer;
        }

        /// <summary>
        /// Called when [model property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The header text is built from the identifier and type, so either change must refresh
            // it.
            if (e.PropertyName == "Identifier" || e.PropertyName == "Type")
            {
                this.RaiseViewModelPropertyChanged("HeaderDetail");
            }

            base.OnModelPropertyChanged(sender, e);
        }
    }
}
