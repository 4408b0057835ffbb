using System;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents the inspector view model for the <see cref="Elementary"/>
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.InspectorModelViewModel" />
    public class InspectorElementaryDummyViewModel : InspectorModelViewModel, IPropertyGridEditHandler
    {
        /// <summary>
        /// The identifier
        /// </summary>
        private string identifier;

        /// <summary>
        /// The description
        /// </summary>
        private string description;

        /// <summary>
        /// Indicates if its checking a duplicated identifier
        /// </summary>
        private bool checkingIdentifier;

        /// <summary>
        /// true when its already executed on client
        /// </summary>
        private bool executed;

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public new InspectorElementaryDummy Model
        {
            get
            {
                // The cast throws unless the model given to the constructor is an
                // InspectorElementaryDummy.
                return (InspectorElementaryDummy)base.Model;
            }
        }

        /// <summary>
        /// Gets or sets the Identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Identifier
        {
            get
            {
                return this.identifier;
            }

            set
            {
                // The identifier lives only in this view model until creation; each change starts
                // a new server check for duplicates.
                this.identifier = value;
                this.RaiseViewModelPropertyChanged("Identifier");
                this.RaiseViewModelPropertyChanged("HeaderDetail");
                // Set before the validation command so that Create, if called meanwhile, waits for
                // the result instead of creating with an unchecked identifier.
                this.checkingIdentifier = true;
                this.Context.Execute(
                                new Templatization.Commands.Generic.ValidateElementaryIdentifier()
                                {
                                    Identifier = value,
                                },
                                IdentifierValidated,
                                TemplatizationContext.GetCommandHandler(this, false, "Identifier"));
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public CanonicalType Type { get; set; }

        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>
        /// The direction.
        /// </value>
        public InspectorInterfacePinDirection Direction { get; set; }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        public InspectorInterfacePinMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the Description
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                this.RaiseViewModelPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Indicates if the current elemnetary is linked to role A
        /// </summary>
        public bool IsRoleA
        {
            get
            {
                return this.Model.IsRoleA;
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
                return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Strings.NewElement, this.Identifier);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorElementaryDummyViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        public InspectorElementaryDummyViewModel(InspectorElementaryDummy model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }

        /// <summary>
        /// Returns the FlowType acording to the current selected options
        /// </summary>
        /// <returns>Flow type</returns>
        private FlowType GetFlow()
        {
            // Role A and role B see the same pin from opposite sides, so the flow depends on which
            // role the draft belongs to.
            return this.IsRoleA ? this.GetFlowFromA() : this.GetFlowFromB();
        }

        /// <summary>
        /// Gets the flow from perspective of A
        /// </summary>
        /// <returns>Flow type</returns>
        private FlowType GetFlowFromA()
        {
            if (this.Direction == InspectorInterfacePinDirection.Producer)
            {
                // Example: a producer on role A gives AtoB when direct and AtoBTransformedByA when
                // transformed.
                return this.Mode == InspectorInterfacePinMode.Direct ? FlowType.AtoB : FlowType.AtoBTransformedByA;
            }

            return this.Mode == InspectorInterfacePinMode.Direct ? FlowType.BtoA : FlowType.BtoATransformedByA;
        }

        /// <summary>
        /// Gets the flow from perspective of B
        /// </summary>
        /// <returns>Flow type</returns>
        private FlowType GetFlowFromB()
        {
            if (this.Direction == InspectorInterfacePinDirection.Producer)
            {
                // On role B a producer sends data from B to A, the reverse of role A.
                return this.Mode == InspectorInterfacePinMode.Direct ? FlowType.BtoA : FlowType.BtoATransformedByB;
            }

            return this.Mode == InspectorInterfacePinMode.Direct ? FlowType.AtoB : FlowType.AtoBTransformedByB;
        }

        /// <summary>
        /// returns to the the InterfaceValidated command
        /// </summary>
        /// <param name="invacation">Service Invocation</param>
        /// <param name="e">Result for the command</param>
        private void IdentifierValidated(ServiceInvocation invacation, object[] e)
        {
            // The check is over, so a later Create may proceed.
            this.checkingIdentifier = false;

            // Creation only continues if Create was requested while the check ran and the
            // identifier passed; otherwise the pending request is dropped.
            if (this.executed && invacation.Result.IsSuccess)
            {
                this.Create();
            }
            else
            {
                this.executed = false;
            }
        }

        /// <summary>
        /// Creates a new children object using the current configuration
        /// </summary>
        public void Create()
        {
            // Recorded before any early return, so a Create blocked by a running identifier check
            // is resumed when the check finishes.
            this.executed = true;
            if (this.Context == null || this.Context.Graph == null)
            {
                return;
            }

            // Moving focus to the graph ends any edit in progress in the property grid.
            this.Context.Graph.Binder.Focus();

            if (this.checkingIdentifier)
            {
                return;
            }

            var flow = this.GetFlow();

            // when this model was set the command context does not exists yet
            // so we need to use the context to execute commands.
            this.Context.Execute(
                 new CreateElementary
                 {
                     Type = this.Type,
                     Identifier = this.Identifier,
                     Flow = flow,
                     Description = this.Description
                 },
                this.CreateInvocation,
                TemplatizationContext.GetCommandHandler(this, false, "Identifier"));
        }

        /// <summary>
        /// Handles the result of the create elementary command.
        /// </summary>
        /// <param name="invocation">Service invocation</param>
        /// <param name="parameters">The parameters.</param>
        private void CreateInvocation(ServiceInvocation invocation, params object[] parameters)
        {
            // On failure the draft stays in the inspector so the user can correct it.
            if (!invocation.Result.IsSuccess)
            {
                return;
            }

            // when we return the editor has changed to editor mode, so we need to get the reference to the newly
            // created interface editor view model
            ((InterfaceEditorViewModel)this.Context.Editor).UpdateInspector(this.IsRoleA);
        }

        /// <summary>
        /// Called when the last property has changed we need to execute, this event is called when the lost focus happens and triggers a
        /// property changed event
        /// </summary>
        public void LastPropertyChanged()
        {
            // Queued at background priority so the property change from the lost focus is applied
            // before Create reads the values.
            DispatchHelper.DispatcherQueueBackground(this.Create);
        }
    }
}
