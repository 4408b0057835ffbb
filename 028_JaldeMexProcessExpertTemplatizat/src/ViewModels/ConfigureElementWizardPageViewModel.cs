using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Configure element main page view model
    /// </summary>
    public class ConfigureElementWizardPageViewModel : TemplateWizardPageBaseViewModel
    {        
        /// <summary>
        /// Initializes a new instance of ConfigureElementWizardPageViewModel
        /// </summary>
        /// <param name="frame">Frame the viewmodel is associated with</param>
        public ConfigureElementWizardPageViewModel(IViewFrame frame)
            : base(frame)
        {
        }

        /// <summary>
        /// Gets or sets DisplayName
        /// </summary>
        public override string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets ConfigureElementViewModel
        /// </summary>        
        public WizardConfigureElementViewModel ConfigureElementViewModel { get; set; }

        /// <summary>
        /// Loading a page only loads the selected variables. Derived pages supply this by
        /// overriding LoadSelectedVariables, which does nothing here.
        /// </summary>
        public override void LoadPage()
        {
            this.LoadSelectedVariables();
        }

        /// <summary>
        /// Method to load selected variables
        /// </summary>
        public virtual void LoadSelectedVariables()
        {

        }
    }
}
