namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using ProcessExpert.ClientEssentials.UIFramework;
    using Templatization;

    /// <summary>
    /// Represents an EFD template viewmodel.
    /// </summary>
    public abstract class TemplateViewModel : BaseTemplateViewModel
    {
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateViewModel" /> class.
        /// </summary>
        /// <param name="model">Template represented by this instance.</param>
        /// <param name="frame">The frame.</param>
        protected TemplateViewModel(Template model, IViewFrame frame)
            : base(model, frame)
        {
            // Attribute values are loaded during construction, so derived constructors run with
            // them already present.
            this.LoadAttributeValues();
        }

        #endregion Constructors 
    }
}
