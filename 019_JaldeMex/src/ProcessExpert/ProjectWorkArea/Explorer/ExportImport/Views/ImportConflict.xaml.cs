namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ExportImport.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Controls;

    /// <summary>
    /// Interaction logic for ImportConflict.xaml
    /// </summary>
    public partial class ImportConflict : BaseModalDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportConflict" /> class.
        /// </summary>
        public ImportConflict()
        {
            // Focus starts on Cancel so that no action is taken by accident.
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
            // Both buttons close the hosting Window; nothing happens when the parent is not a
            // Window.
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
