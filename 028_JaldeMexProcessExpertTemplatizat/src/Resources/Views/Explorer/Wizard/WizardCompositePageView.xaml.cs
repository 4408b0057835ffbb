/*
 * Code-behind for a wizard page view whose constructor only loads its XAML content, adding no
 * logic of its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.Explorer.Wizard
{
    /// <summary>
    /// Interaction logic for WizardCompositePageView.xaml
    /// </summary>
    public partial class WizardCompositePageView
    {
        public WizardCompositePageView()
        {
            InitializeComponent();
        }
    }
}
