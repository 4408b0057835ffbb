using System.Diagnostics.CodeAnalysis;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
    public sealed partial class TemplateBrowser
    {
        /// <summary>
        /// Starts as OK, so a close that does not go through Escape or WindowClose still reports
        /// OK; the Ok button has no click handler here and leaves it untouched.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.OK;

        public TemplateBrowser()
        {
            this.InitializeComponent();
            // Focus starts on Cancel, so Enter or Space right after opening cancels instead of
            // confirming.
            this.Cancel.Focus();
        }

        /// <summary>
        /// Result of the Modal dialog box.
        /// </summary>
        public override MessageBoxResult Result
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Result won't be used, so it's not neccessary to check this argument")]
            get { return this.result; }
        }

        protected override void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            // The title-bar close button shares the Cancel path, so it reports Cancel as well.
            this.WindowClose(sender, e);
        }

        public override void CloseOnEscapePressed()
        {
            // Set before the base call so the result is already Cancel when the base class closes
            // the dialog.
            this.result = MessageBoxResult.Cancel;
            base.CloseOnEscapePressed();
        }

        /// <summary>
        /// close the current window which is calling
        /// </summary>
        /// <param name="sender">The instance of the object that sends the event</param>
        /// <param name="e">Data of the Routed Event</param>
        private void WindowClose(object sender, RoutedEventArgs e)
        {
            // Any explicit close through this handler counts as a cancel.
            this.result = MessageBoxResult.Cancel;
            this.OnDialogClosed();
        }

        /// <summary>
        /// Handles the TemplateBrowser size change event.
        /// </summary>
        /// <param name="sender">The instance of the object that sends the event</param>
        /// <param name="e">Data of the Routed Event</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No needed exception handling here")]
        private void TemplateBrowserOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}
