namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Wizard
{
    using JaldeMex.ProcessExpert.Controls;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using System.Windows;
    using Vjc.TemplatizationWorkArea.Resources.Base;

    /// <summary>
    /// Interaction logic for WizardSupervisionGenieElements.xaml
    /// </summary>
    public partial class WizardSupervisionGenieElements
    {
        /// <summary>
        /// Initializes a new instance of the WizardSupervisionGenieElements class.
        /// </summary>
        public WizardSupervisionGenieElements()
        {
            // Builds the genie element page, with a detail line, the variable selection editor and
            // the selection hint row.
            this.InitializeComponent();
        }
    }
}
