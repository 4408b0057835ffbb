/*
 * WPF code-behind adding nothing beyond loading the control's XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Source.Explorer.Views
{
    /// <summary>
    /// Interaction logic for GeneratedFilesPathView.xaml
    /// </summary>
    public partial class GeneratedFilesPathView : UserControl
    {
        public GeneratedFilesPathView()
        {
            // Builds the element tree from the markup.
            InitializeComponent();
        }
    }
}
