namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Templatizer
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Controls;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    
    /// <summary>
    /// Interaction logic for SaveGenieDialog.xaml.
    /// </summary>
    public partial class SaveGenieDialog : BaseModalDialog, IModalDialogFeedback
    {
        /// <summary>
        /// The result of the dialog.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.Cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveGenieDialog"/> class.
        /// </summary>
        public SaveGenieDialog()
        {
            // InitializeComponent must run first so MajorInput and MinorInput exist before the
            // handlers below are attached.
            this.InitializeComponent();

            // Attach events for keys digit
            this.MajorInput.PreviewTextInput += this.DigitMask;
            // The mask runs on PreviewTextInput, before the text reaches the box, so rejected
            // characters never appear and never raise TextChanged.
            this.MinorInput.PreviewTextInput += this.DigitMask;

            // Attach events for text change
            this.MajorInput.TextChanged += this.VersionChanged;
            // Both boxes share one handler; GetNextInput decides where focus goes, so only the
            // major field moves on.
            this.MinorInput.TextChanged += this.VersionChanged;
        }

        /// <summary>
        /// Gets the result of the dialog.
        /// </summary>
        public override MessageBoxResult Result
        {
            get
            {
                return this.result;
            }
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        private void WindowClose()
        {
            (this.Parent as Window).Close();
        }

        /// <summary>
        /// Event handler for "No Button click event"
        /// </summary>
        ///
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void NoClick(object sender, RoutedEventArgs e)
        {
            // Result stays Cancel until a button or Invoked sets it, so a window closed any other
            // way reports Cancel.
            this.result = MessageBoxResult.No;
            this.WindowClose();
        }

        /// <summary>
        /// Event handler for "Cancel Button click event"
        /// </summary>
        ///
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void CancelClick(object sender, RoutedEventArgs e)
        {
            this.result = MessageBoxResult.Cancel;
            this.WindowClose();
        }

        /// <summary>
        /// Sets the result.
        /// </summary>
        ///
        /// <param name="result">Result from MessageBox.</param>
        public void Invoked(MessageBoxResult result)
        {
            this.result = result;
            // Unlike the include dialog, this dialog closes itself once the result is set.
            this.WindowClose();
        }
        
        /// <summary>
        /// Masks the digit.
        /// </summary>
        ///
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void DigitMask(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            const int MaxLength = 4;

            // Only the last character of the composed text is tested, so a pasted or
            // multi-character composition passes when its final character is a digit.
            bool isDigit = char.IsDigit(e.Text, e.Text.Length - 1);
            bool emptySelection = string.IsNullOrEmpty(textBox.SelectedText);
            // Control characters are let through so they are not blocked by the digit rule.
            bool isControl     = char.IsControl(e.Text, e.Text.Length - 1);
            // At four characters input is blocked unless text is selected, since typing then
            // replaces the selection instead of lengthening the field; for example "2024" with
            // nothing selected refuses a fifth digit.
            if ((!isDigit && !isControl) || (textBox.Text.Length >= MaxLength && emptySelection))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Text changed event
        /// </summary>
        ///
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void VersionChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            const int MaxLength = 4;
            // Focus moves only when the length is exactly four, so deleting back below four never
            // jumps away.
            if (textBox.Text.Length == MaxLength)
            {
                var nextInput = this.GetNextInput(textBox);
                if (nextInput != null)
                {
                    nextInput.Focus();
                    // SelectAll lets the next digits overwrite the minor field, which DigitMask
                    // allows because the selection is not empty.
                    nextInput.SelectAll();
                }
            }
        }

        /// <summary>
        /// Gets the next input.
        /// </summary>
        ///
        /// <param name="textBox">The textbox.</param>
        /// <returns>Returns the next textbox .</returns>
        private TextBox GetNextInput(TextBox textBox)
        {
            // Any box other than MajorInput yields null, so a full minor field keeps focus.
            if (textBox.Equals(this.MajorInput))
            {
                return this.MinorInput;
            }

            return null;
        }
    }
}
