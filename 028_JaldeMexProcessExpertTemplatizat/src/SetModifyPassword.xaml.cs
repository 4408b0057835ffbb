using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    /// <summary>
    /// Interaction logic for SetModifyPassword.xaml
    /// </summary>
    /// Class which is responsible to set and modify password
    /// <seealso cref="JaldeMex.ProcessExpert.Controls.BaseModalDialog" />
    public partial class SetModifyPassword
    {
        //// The is secured
        /// <summary>
        /// The is secured
        /// </summary>
        private bool isSecured;

        //// The modify password result
        /// <summary>
        /// The modify password result
        /// </summary>
        private MessageBoxResult modifyPasswordResult;

        /// <summary>
        ///  Initializes a new instance of the <see cref="SetModifyPassword"/> class.
        /// </summary>
        public SetModifyPassword()
        {
            // Cancel gets the initial focus, so Enter pressed before any other focus change lands
            // on Cancel rather than OK.
            this.InitializeComponent();
            this.ButtonCancel.Focus();
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether [security password].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [security password]; otherwise, <c>false</c>.
        /// </value>
        public bool SecurityPassword
        {
            get
            {
                return this.isSecured;
            }

            set
            {
                // Only the false branch changes the layout; setting true afterwards does not make
                // the old-password row visible again.
                this.isSecured = value;
                if (value == false)
                {
                    // Without an existing password there is nothing to verify, so the old-password
                    // label and box are hidden together.
                    this.OldPasswordLabel.Visibility = this.OldPasswordBox.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Closes the modal dialog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">[System.Windows.RoutedEventArgs] instance containing the event data.</param>
        private void CloseModalDialog(object sender, RoutedEventArgs e)
        {
            // While the view model reports an operation in progress, the dialog stays open and the
            // result is left unchanged.
            if (this.IsExecutionInProgress())
            {
                e.Handled = true;
                return;
            }

            // The password boxes are cleared before closing so the entered text is not left behind
            // in the controls after a cancel.
            this.modifyPasswordResult = MessageBoxResult.Cancel;
            this.OldPasswordBox.PasswordText = this.NewPasswordBox.PasswordText = this.ConfirmPasswordBox.PasswordText = string.Empty;
            this.Close();
        }

        /// <summary>
        /// Closes the on escape pressed.
        /// </summary>
        public override void CloseOnEscapePressed()
        {
            if (this.IsExecutionInProgress())
            {
                return;
            }

            // Escape counts as a cancel; unlike the other close paths, the password boxes are not
            // cleared here.
            this.modifyPasswordResult = MessageBoxResult.Cancel;
            base.CloseOnEscapePressed();
        }

        /// <summary>
        /// Called when [close button click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e"><see cref="RoutedEventArgs"/> instance containing the event data.</param>
        protected override void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.IsExecutionInProgress())
            {
                e.Handled = true;
                return;
            }

            // The title-bar close button behaves like Cancel: same in-progress guard, same
            // clearing of all three boxes.
            this.modifyPasswordResult = MessageBoxResult.Cancel;
            this.OldPasswordBox.PasswordText = this.NewPasswordBox.PasswordText = this.ConfirmPasswordBox.PasswordText = string.Empty;
            base.OnCloseButtonClick(sender, e);
        }

        /// <summary>
        /// Handles the enter key.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void HandleEnterKey(object sender, KeyEventArgs e)
        {
            // Enter on the check box moves focus to OK instead of activating anything; Handled
            // stops the key from travelling further.
            if (e.Key == Key.Return)
            {
                if (!this.ButtonOk.IsFocused)
                {
                    this.ButtonOk.Focus();
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        public override MessageBoxResult Result
        {
            get
            {
                return this.modifyPasswordResult;
            }
        }

        /// <summary>
        /// Buttons the ok click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">[System.Windows.RoutedEventArgs] instance containing the event data.</param>
        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            // Only the result is recorded here; closing the dialog is left to the base dialog's
            // handling of OK.
            this.modifyPasswordResult = MessageBoxResult.OK;
        }

        /// <summary>
        /// Determines whether [is execution in progress].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is execution in progress]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsExecutionInProgress()
        {
            // A data context of any other type, or null, counts as nothing in progress, so the
            // dialog can always close.
            var viewModel = this.DataContext as ManageOfflinePasswordViewModel;
            return viewModel != null && viewModel.IsExecutionInProgress();
        }
    }
}
