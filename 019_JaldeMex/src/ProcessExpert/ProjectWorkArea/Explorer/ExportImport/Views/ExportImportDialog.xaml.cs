namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ExportImport.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Controls;

    /// <summary>
    /// Interaction logic for ExportImportDialog.xaml
    /// </summary>
    public sealed partial class ExportImportDialog : BaseModalDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportImportDialog" /> class.
        /// </summary>
        public ExportImportDialog()
        {
            // Focus starts on Cancel, so pressing Enter closes the dialog instead of confirming.
            this.InitializeComponent();
            this.BtnCancel.Focus();
        }

        /// <summary>
        /// Windows the close.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void WindowClose(object sender, RoutedEventArgs e)
        {
            // Safety Test
            Window window = this.Parent as Window;
            // The dialog closes only when it is hosted directly in a Window; otherwise the click
            // does nothing.
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
