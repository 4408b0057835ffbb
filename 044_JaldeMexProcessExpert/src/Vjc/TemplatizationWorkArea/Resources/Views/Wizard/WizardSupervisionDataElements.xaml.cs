namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Wizard
{
    using JaldeMex.ProcessExpert.Controls;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using System.Windows;

    /// <summary>
    /// Interaction logic for WizardSupervisionDataElements.xaml
    /// </summary>
    public partial class WizardSupervisionDataElements
    {
        /// <summary>
        /// Initializes a new instance of the WizardSupervisionDataElements class.
        /// </summary>
        public WizardSupervisionDataElements()
        {
            // Builds the supervision data facet page, a detail line above the data facet tree.
            this.InitializeComponent();
        }
    }
}
