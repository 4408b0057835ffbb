/*
 * Code-behind for a modal dialog that only loads its markup; all behaviour comes from
 * BaseModalDialog and the XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Views
{ 
    public partial class ImportSectionsFromLogicalProjectDialog : BaseModalDialog
    {
        public ImportSectionsFromLogicalProjectDialog()
        {
            this.InitializeComponent();
        }
    }
}
