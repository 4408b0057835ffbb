/*
 * Code-behind for a password dialog that records which way it was closed and exposes that through
 * Result. The cancel paths (cancel handler, Escape, close button) set Cancel, but each first asks
 * the IManagePasswordViewModel found in DataContext whether work is still running and, if so,
 * leaves the dialog open. The two button cancel paths also blank all three password boxes.
 */
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.SystemsWorkArea
{
    public partial class SetModifyPassword
    {
        private bool isSecured;
        private MessageBoxResult modifyPasswordResult;

        public bool SecurityPassword
        {
            get
            {
                return isSecured;
            }
            set
            {
                isSecured = value;
                // Only false has an effect: it collapses the old-password label and box, and
                // setting true later does not show them again.
                if(value == false)
                {
                    OldPasswordLabel.Visibility = OldPasswordBox.Visibility = Visibility.Collapsed;
                }
            }
        }

        public SetModifyPassword()
        {
            InitializeComponent();
            ButtonCancel.Focus();
        }

        private void CloseModalDialog(object sender, RoutedEventArgs e)
        {
            if(IsExecutionInProgress())
            {
                // Marking the event handled stops the close while the view model is still working.
                e.Handled = true;
                return;
            }
            
            modifyPasswordResult = MessageBoxResult.Cancel;
            OldPasswordBox.PasswordText = NewPasswordBox.PasswordText = ConfirmPasswordBox.PasswordText = string.Empty;
            Close();
        }

        public override void CloseOnEscapePressed()
        {
            if(IsExecutionInProgress())
            {
                return;
            }

            // Unlike the two button paths, Escape does not clear the password boxes before
            // closing.
            modifyPasswordResult = MessageBoxResult.Cancel;
            base.CloseOnEscapePressed();
        }

        protected override void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            if(IsExecutionInProgress())
            {
                e.Handled = true;
                return;
            }

            modifyPasswordResult = MessageBoxResult.Cancel;
            OldPasswordBox.PasswordText = NewPasswordBox.PasswordText = ConfirmPasswordBox.PasswordText = string.Empty;
            base.OnCloseButtonClick(sender, e);
        }
        
        private void HandleEnterKey(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                // Return only moves focus to the OK button and does not press it; handling the
                // event keeps the key from going further.
                if(!ButtonOk.IsFocused)
                {
                    ButtonOk.Focus();
                }
                e.Handled = true;
            }            
        }

        public override MessageBoxResult Result
        {
            get
            {
                return modifyPasswordResult;
            }
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            // Only records OK; this handler does not close the dialog.
            modifyPasswordResult = MessageBoxResult.OK;
        }

        private bool IsExecutionInProgress()
        {
            var viewModel = DataContext as IManagePasswordViewModel;
            if(viewModel != null)
            {
                return viewModel.IsExecutionInProgress();
            }

            // Without a matching view model, closing is never blocked.
            return false;
        }
    }
}
