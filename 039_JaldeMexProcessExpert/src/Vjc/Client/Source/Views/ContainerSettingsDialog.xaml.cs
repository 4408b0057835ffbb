/*
 * Code-behind for a modal settings dialog that only builds its XAML content.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client.Source.Views
{
    using JaldeMex.ProcessExpert.Controls;
    using System.Diagnostics.CodeAnalysis;

    public partial class ContainerSettingsDialog : BaseModalDialog
    {
        public ContainerSettingsDialog()
        {
            InitializeComponent();
        }
    }
}
