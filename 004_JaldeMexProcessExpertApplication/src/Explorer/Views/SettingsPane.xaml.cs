/*
 * Dockable Telerik pane for the settings page; its constructor only loads the pane's XAML content.
 */
using System.Windows.Controls;
using Telerik.Windows.Controls;


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Views
{
    /// <summary>
    /// Interaction logic for SettingsPane.xaml
    /// </summary>
    public sealed partial class SettingsPane : RadPane
    {
        public SettingsPane()
        {
            InitializeComponent();
        }
    }
}
