namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Templatization;
    using Context;

    /// <summary>
    /// Defines the <see cref="InspectorComplexViewModel" />
    /// </summary>
    public abstract class InspectorComplexViewModel : InspectorMemberViewModel
    {
        /// <summary>
        /// Gets the Model
        /// </summary>
        public new Complex Model
        {
            // The cast assumes the base model was set from the Complex passed to the constructor;
            // any other model type throws here.
            get { return (Complex)base.Model; }
        }

        /// <summary>
        /// Gets a value indicating whether IsExpanded
        /// </summary>
        public bool IsExpanded
        {
            // Read-only view of the model flag; nothing here raises a change when the model's
            // expansion state changes.
            get { return Model.IsExpanded; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorComplexViewModel"/> class.
        /// </summary>
        /// <param name="model">The model<see cref="Complex"/></param>
        /// <param name="context">The model<see cref="BaseTemplateEditorContext"/></param>
        protected InspectorComplexViewModel(Complex model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
    }
}
