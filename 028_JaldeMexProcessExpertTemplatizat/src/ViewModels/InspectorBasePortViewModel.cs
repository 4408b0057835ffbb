namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Context;
    using Templatization;

    /// <summary>
    /// Defines the <see cref="InspectorBasePortViewModel" />.
    /// </summary>
    public abstract class InspectorBasePortViewModel : InspectorBlockViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorBasePortViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="BasePort"/>.</param>
        /// <param name="context">The <see cref="BaseTemplateEditorContext"/>.</param>
        protected InspectorBasePortViewModel(BasePort model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
    }
}
