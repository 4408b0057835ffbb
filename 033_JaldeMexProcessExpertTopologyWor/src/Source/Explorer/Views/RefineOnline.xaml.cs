using JaldeMex.ProcessExpert.Controls.Resizing;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Source.Explorer.Views
{
    /// <summary>
    /// Interaction logic for RefineOnline.xaml
    /// </summary>
    public partial class RefineOnline : SizeConstraintsProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RefineOnline" /> class.
        /// </summary>
        public RefineOnline()
        {
            // The layout is a single wrap container inside a grid.
            this.InitializeComponent();
        }
    }
}
