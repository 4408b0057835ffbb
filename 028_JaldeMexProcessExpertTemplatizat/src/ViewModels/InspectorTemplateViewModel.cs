using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.Templatization.Composites;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents the information base tab view model for the <see cref="BaseTemplate"/>.
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.InspectorBaseTemplateViewModel" />
    public abstract class InspectorTemplateViewModel : InspectorBaseTemplateViewModel
    {
        /// <summary>
        /// Gets the Model.
        /// </summary>
        /// <value>The model.</value>
        public new Template Model
        {
            get
            {
                return (Template)base.Model;
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public TemplateType Type
        {
            get
            {
                // Without a model the type is None instead of throwing.
                return this.Model?.Type ?? TemplateType.None;
            }
        }

        /// <summary>
        /// Gets the sub type.
        /// </summary>
        /// <value>The sub type.</value>
        public string Subtype
        {
            get
            {
                if (this.Model == null)
                {
                    return null;
                }

                // An Application has no subtype; other templates show the name of their graphic
                // design, which must be set by then.
                return (this.Model is Templatization.Composites.Application) ? Strings.NotApplicable : this.Design.GraphicDesign.Name;
            }
        }

        /// <summary>
        /// Gets or sets the attributes.
        /// </summary>
        /// <value>
        /// The attributes.
        /// </value>
        public References<Attribute> Attributes
        {
            get
            {
                // Null when there is no model.
                return (References<Attribute>)this.Model?.Attributes;
            }

            set
            {
                // The whole attribute collection is sent as one property update; no result handler
                // is attached, so failures are not shown here.
                this.Context.Execute(new UpdateProperty { Aggregate = this.Model, Property = "Attributes", Value = value });
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorTemplateViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        protected InspectorTemplateViewModel(Template model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
    }
}
