using DispatchHelper = JaldeMex.ProcessExpert.Utilities.WPF.DispatchHelper;
using System;
using System.Windows;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Wizard
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.Controls;

    /// <summary>
    /// Interaction logic for AddTagsDialog
    /// </summary>
    public partial class AddTagsDialog : BaseModalDialog, IModalDialogFeedback
    {
        /// <summary>
        /// The result to the dialog being displayed
        /// </summary>
        private MessageBoxResult dialogResult = MessageBoxResult.Cancel;

        /// <summary>
        /// Initializes a new instance of the AddTagsDialog class
        /// </summary>
        public AddTagsDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the result of the user's confirmation
        /// </summary>
        public override MessageBoxResult Result
        {
            get
            {
                return this.dialogResult;
            }
        }

        /// <summary>
        /// Used by the MessageService to inform the dialog that it was dismissed.
        /// This method can be called from another thread
        /// </summary>
        /// <param name="result">the result from the dialog</param>
        public void Invoked(MessageBoxResult result)
        {
            this.dialogResult = result;
            DispatchHelper.DispatcherQueueBackground(this.OnDialogClosed);
        }


        /// <summary>
        /// Action during CancelButton click
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Arguments of the event</param>
        private void Close(object sender, RoutedEventArgs e)
        {
            this.OnDialogClosed();
        }
    }
}
