namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Context;
    using Templatization;

    /// <summary>
    /// Defines the <see cref="InspectorArgumentViewModel" />
    /// </summary>
    public class InspectorArgumentViewModel : InspectorPinViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorArgumentViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="Argument"/>.</param>
        /// <param name="context">The <see cref="BaseTemplateEditorContext"/>.</param>
        public InspectorArgumentViewModel(Argument model, BaseTemplateEditorContext context)
            : base(model, context)
        {
            
        } 
    }
}
