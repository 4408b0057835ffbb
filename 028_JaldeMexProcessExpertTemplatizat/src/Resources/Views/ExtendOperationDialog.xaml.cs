using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// Extend Operation Dialog Box
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
    public partial class ExtendOperationDialog : ICommonDialog
    {
        /// <summary>
        /// Fixed localized header; only AssociatedTargets can be set by the caller.
        /// </summary>
        public string CommandHeader { get { return Strings.ExtendOperation; } }
        public IList<object> AssociatedTargets { get; set; }

        /// <summary>
        /// Result of the Modal dialog box.
        /// </summary>
        public override MessageBoxResult Result
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Result won't be used, so it's not neccessary to check this argument")]
            get { return this.result; }
        }

        /// <summary>
        /// Defaults to Cancel, so every close except the OK button reports Cancel.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.Cancel;

        public ExtendOperationDialog()
        {
            this.InitializeComponent();
            // Queued at background priority, so it runs after the synchronous OkButton.Focus below
            // and after layout. The text box ends up focused with its text selected, and typing
            // replaces the old value.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                this.ExtendValue.SelectAll();
                this.ExtendValue.Focus();
            });
            // Runs first, but the queued call above takes focus away from it.
            this.OkButton.Focus();
        }

        /// <summary>
        /// Closes the form when [OK] button is clicked
        /// </summary>
        /// <param name="sender">The instance of the object that sends the event</param>
        /// <param name="e">>Data of the Routed Event</param>
        private void WindowOk(object sender, RoutedEventArgs e)
        {
            // Set before OnDialogClosed so the caller reads OK once the dialog has closed.
            this.result = MessageBoxResult.OK;
            this.OnDialogClosed();
        }

        /// <summary>
        /// Closes the form when [CANCEL] button is clicked
        /// </summary>
        /// <param name="sender">The instance of the object that sends the event</param>
        /// <param name="e">>Data of the Routed Event</param>
        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            this.OnDialogClosed();
        }
    }
}
