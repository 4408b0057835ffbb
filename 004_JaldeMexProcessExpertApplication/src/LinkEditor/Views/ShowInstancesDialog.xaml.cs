using JaldeMex.ProcessExpert.Controls;
using System.Windows;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views
{
    /// <summary>
    /// Interaction logic for ShowInstancesDialog.xaml
    /// </summary>
    public sealed partial class ShowInstancesDialog : BaseModalDialog
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowInstancesDialog"/> class.
        /// </summary>
        public ShowInstancesDialog()
        {
            InitializeComponent();
            // Focus starts on OK so Enter closes the dialog right away.
            OkButton.Focus();
        }

        #endregion Constructor

        #region Event handlers

        /// <summary>
        /// This method is called when the 'OK Button' is clicked on the dialog.
        /// It closes the dialog.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The RoutedEventArgs.</param>
        private void Close(object sender, RoutedEventArgs e)
        {
            // Closing goes through the base dialog's OnDialogClosed instead of Window.Close.
            OnDialogClosed();
        }

        #endregion Event handlers
    }
}
