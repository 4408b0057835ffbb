/*
 * A modal dialog whose result starts as Cancel and changes only when Invoked stores a result
 * supplied by the caller, who then gets the close queued through DispatchHelper; the Close handler
 * closes at once and leaves the stored result as it is.
 */
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.Explorer.Wizard
{
    /// <summary>
    /// Interaction logic for ShowTrimmedIdentifiersDialog.xaml
    /// </summary>
    public partial class ShowTrimmedIdentifiersDialog : BaseModalDialog
    {
        /// <summary>
        /// Stays Cancel when the dialog is closed through Close without any earlier call to
        /// Invoked.
        /// </summary>
        private MessageBoxResult dialogResult = MessageBoxResult.Cancel;

        public ShowTrimmedIdentifiersDialog()
        {
            InitializeComponent();
            BtnClose.Focus();
        }

        public override MessageBoxResult Result
        {
            get { return dialogResult; }
        }

        public void Invoked(MessageBoxResult result)
        {
            dialogResult = result;
            DispatchHelper.DispatcherQueueBackground(OnDialogClosed);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            OnDialogClosed();
        }
    }
}
