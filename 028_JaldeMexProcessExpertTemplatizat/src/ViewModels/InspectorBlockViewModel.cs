namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Context;
    using Templatization;

    /// <summary>
    /// Common base for block elements, so they share the element handling of identifier, position
    /// and description.
    /// </summary>
    public abstract class InspectorBlockViewModel : InspectorElementViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorBlockViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="Block"/>.</param>
        /// <param name="context">The <see cref="BaseTemplateEditorContext"/>.</param>
        protected InspectorBlockViewModel(Block model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
    }
}
