/*
 * Modal dialog for import conflicts that starts with keyboard focus on Cancel and closes its
 * hosting window from a button handler.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Views
{
    /// <summary>
    /// Interaction logic for ImportConflictDialog.xaml
    /// </summary>
    public sealed partial class ImportConflictDialog : BaseModalDialog
    {
        #region Constructor[s]
        public ImportConflictDialog()
        {
            InitializeComponent();
            CancelButton.Focus();
        }

        #endregion

        #region Handler[s]
        private void WindowClose(object sender, System.Windows.RoutedEventArgs e)
        {
            // The window is closed only when the dialog sits directly inside a Window; any other
            // parent leaves it open.
            System.Windows.Window win = this.Parent as System.Windows.Window;
            if(win != null)
            {
                win.Close();
            }
        }
        #endregion
    }
}
