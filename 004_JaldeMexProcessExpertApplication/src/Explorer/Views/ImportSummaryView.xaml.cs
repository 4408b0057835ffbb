/*
 * Modal summary dialog that opens with focus on OK and closes through the base dialog's
 * OnDialogClosed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Views
{
    /// <summary>
    /// Interaction logic for ImportSummaryView.xaml
    /// </summary>
    public sealed partial class ImportSummaryView : BaseModalDialog
    {
        #region Fields
        #endregion Fields

        #region Constructor(s)
        public ImportSummaryView()
        {
            InitializeComponent();
            OkButton.Focus();
        }
        #endregion Constructor(s)

        #region Handler(s)

        private void Close(object sender, RoutedEventArgs e)
        {
            // Unlike the other dialogs here, closing goes through the base dialog rather than a
            // lookup of the parent Window.
            this.OnDialogClosed();
        }
        #endregion Handler(s)


    }
}
