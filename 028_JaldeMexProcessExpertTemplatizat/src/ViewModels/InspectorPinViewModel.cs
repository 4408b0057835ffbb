namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.Common.CommandInformation;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

    /// <summary>
    /// Represent an Pin in the inspector
    /// </summary>
    public abstract class InspectorPinViewModel : InspectorMemberViewModel
    {
        #region Properties
        /// <summary>
        /// Gets the model assoriated to this View Model.
        /// </summary>
        /// <value>The model.</value>
        public new Pin Model
        {
            // Casts the base model to Pin. The protected constructor only accepts a Pin.
            get { return (Pin)base.Model; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>Gets the description</value>
        public string Description
        {
            get { return Model.Description; }
        }       
        
        /// <summary>
        /// Gets the direction.
        /// </summary>
        /// <value>Gets the direction.</value>
        public DirectionType Direction
        {
            // These are read-only pass-throughs to the pin model. No change notification is wired
            // here, so they show the values read at binding time.
            get { return Model.Direction; }
        }        
        
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>Gets the type</value>
        public CanonicalType Type
        {
            get { return Model.Type; }
        }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the InspectorPinViewModel class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        protected InspectorPinViewModel(Pin model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
    }
}
