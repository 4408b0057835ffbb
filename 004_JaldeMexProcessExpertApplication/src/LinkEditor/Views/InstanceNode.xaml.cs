/*
 * Shows a header bound to Identifier through a TextClippingConverter that receives the header
 * TextBlock as its parameter, and dims the NodeInstance element while the control is disabled.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using yWorks.Graph;
using yWorks.Graph.Styles;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views
{
    /// <summary>
    /// Interaction logic for InstanceNode.xaml
    /// </summary>
    public sealed partial class InstanceNode : UserControl
    {
        public InstanceNode()
        {
            this.InitializeComponent();

            // This runs after InitializeComponent because HeaderTextBlock is only assigned once
            // the XAML has loaded.
            var binging = new Binding("Identifier");
            var converter = new TextClippingConverter();
            binging.Converter = converter;
            binging.ConverterParameter = this.HeaderTextBlock;
            this.HeaderTextBlock.SetBinding(TextBlock.TextProperty, binging);

            this.IsEnabledChanged += this.InstanceNodeIsEnabledChanged;
        }

        private void InstanceNodeIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only NodeInstance is dimmed, to 0.5; re-enabling restores 1.0.
            this.NodeInstance.Opacity = this.IsEnabled ? 1.0 : 0.5;
        }
    }
}
