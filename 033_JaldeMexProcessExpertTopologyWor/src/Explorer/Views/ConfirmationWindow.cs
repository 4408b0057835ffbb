using System.Windows;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Views
{
    /// <summary>
    /// Window that shows a confirmation panel.
    /// </summary>
    public class ConfirmationWindow : Window
    {
    }
}
