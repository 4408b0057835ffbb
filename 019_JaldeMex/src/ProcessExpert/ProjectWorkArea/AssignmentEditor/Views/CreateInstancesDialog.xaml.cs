/*
 * Code-behind for a modal dialog that records OK or Cancel from its buttons, closes its hosting
 * window, and moves focus toward OK as Enter is pressed in its fields.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Controls;
using Telerik.Windows.Controls;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views
{
    /// <summary>
    /// Interaction logic for CreateInstancesDialog.xaml
    /// </summary>    
    
    public partial class CreateInstancesDialog : BaseModalDialog
    {
        /// <summary>
        /// Starts as Cancel, so closing the window without either button reports Cancel.
        /// </summary>
        MessageBoxResult result = MessageBoxResult.Cancel;

        public CreateInstancesDialog()
        {
            InitializeComponent();
        }

        public override MessageBoxResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Requires the dialog's parent to be a Window.
        /// </summary>
        private void WindowClose()
        {
            (Parent as Window).Close();
        }

      
        private void OkClick(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.OK;
            WindowClose();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.Cancel;
            WindowClose();
        }

        private void HandleEnterKey(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox focusedTextBox = sender as TextBox;
                if(focusedTextBox != null && focusedTextBox.Name == "containerName")
                {
                    // If moving on from the name box lands on Cancel, focus goes to OK instead.
                    focusedTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    if (CancelButton.IsFocused)
                    {
                        OkButton.Focus();
                    }
                }

                ComboBox editedComboBox = sender as ComboBox;
                if (editedComboBox != null && editedComboBox.Name == "Paths" && !OkButton.IsFocused)
                {
                    OkButton.Focus();
                }
                // Enter is marked handled for any sender, even when neither field matched.
                e.Handled = true;
            }
        }

    }
}
