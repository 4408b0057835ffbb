namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ClientEssentials.UIFramework.MessageBox;
    using Controls;

    /// <summary>
    /// Implements create project container dialog.
    /// </summary>
    public partial class CreateContainer : BaseModalDialog
    {
        /// <summary>
        /// The result starts as Cancel, so closing the window by any means other than OK reports
        /// Cancel.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.Cancel;
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateContainer"/> class.
        /// </summary>
        public CreateContainer()
        {
            this.InitializeComponent();
            // Focus is requested in the constructor so the name box is ready for typing as soon as
            // the dialog opens.
            containerName.Focus();
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public override MessageBoxResult Result
        {
            get
            {
                return this.result;
            }
        }

        /// <summary>
        /// Close the window
        /// </summary>
        private void WindowClose()
        {
            (this.Parent as Window).Close();
        }

        /// <summary>
        /// Handles the Click event of the ButtonOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OkClick(object sender, RoutedEventArgs e)
        {
            // The result must be set before the window closes, because callers read Result once
            // the dialog is gone.
            this.result = MessageBoxResult.OK;
            this.WindowClose();
        }

        /// <summary>
        /// Handles the Click event of the ButtonCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void CancelClick(object sender, RoutedEventArgs e)
        {
            this.result = MessageBoxResult.Cancel;
            this.WindowClose();
        }

        /// <summary>
        /// Method to Handle Enter key of keyboard
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Key Event</param>
        private void HandleEnterKey(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var tb = sender as TextBox;

                if (tb != null)
                {
                    if (tb.Name == "containerName")
                    {
                        // Enter in the name box behaves like Tab. If that move lands on Cancel,
                        // focus is sent on to OK, so a second Enter never cancels.
                        tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        if (this.ButtonCancel.IsFocused)
                        {
                            this.ButtonOk.Focus();
                        }
                    }
                }

                var cb = sender as ComboBox;
                if (cb != null)
                {
                    // Enter in the path box always puts focus on OK rather than confirming
                    // directly. The user presses Enter again to accept.
                    if (cb.Name == "Paths")
                    {
                        if (!this.ButtonOk.IsFocused)
                        {
                            this.ButtonOk.Focus();
                        }
                    }
                }

                // Every Return is consumed, including from senders that match neither named
                // control, so Enter never triggers a default button.
                e.Handled = true;
            }
        }
    }
}
