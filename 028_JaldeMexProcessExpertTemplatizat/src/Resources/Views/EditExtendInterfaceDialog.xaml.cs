using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    ///     Edit define extend interface
    /// </summary>
    public partial class EditExtendInterfaceDialog : BaseModalDialog, IModalDialogFeedback, ICommonDialog
    {
        /// <summary>
        /// Stays Cancel unless Invoked records another result, so closing the dialog any other way
        /// reports Cancel.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.Cancel;

        public EditExtendInterfaceDialog()
        {
            InitializeComponent();
            // The digit mask and auto-advance are attached here and detached in Invoked, so they
            // only run while the dialog is open.
            MajorInput.PreviewTextInput += DigitMask;
            MinorInput.PreviewTextInput += DigitMask;
            RevisionInput.PreviewTextInput += DigitMask;
            MajorInput.TextChanged += VersionChanged;
            MinorInput.TextChanged += VersionChanged;
            RevisionInput.TextChanged += VersionChanged;
        }

        public string CommandHeader { get; set; }

        public IList<object> AssociatedTargets { get; set; }

        public override MessageBoxResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Records the chosen result and unhooks the input handlers added in the constructor.
        /// </summary>
        public void Invoked(MessageBoxResult result)
        {
            this.result = result;
            MajorInput.PreviewTextInput -= DigitMask;
            MinorInput.PreviewTextInput -= DigitMask;
            RevisionInput.PreviewTextInput -= DigitMask;
            MajorInput.TextChanged -= VersionChanged;
            MinorInput.TextChanged -= VersionChanged;
            RevisionInput.TextChanged -= VersionChanged;
        }

        private int GetMaxLength(TextBox textBox)
        {
            // Revision takes up to four digits while major and minor take two, for example
            // 10.2.1234.
            return textBox.Equals(RevisionInput) ? 4 : 2;
        }

        private void DigitMask(object sender, TextCompositionEventArgs e)
        {
            TextBox tb = (TextBox) sender;

            //get the max number of char of the text box according to the type of version
            int maxLenght = GetMaxLength(tb);

            // validate that the text is a digit and not a control char or the lenght limit has passed but no text
            // is selected
            if ((!char.IsDigit(e.Text, e.Text.Length - 1) &&
                 !char.IsControl(e.Text, e.Text.Length - 1)) ||
                (tb.Text.Length >= maxLenght) && string.IsNullOrEmpty(tb.SelectedText))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        ///     Validate if the input was completed then focus the next
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VersionChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox) sender;

            //get the max number of char of the text box according to the type of version
            int maxLenght = GetMaxLength(tb);

            // if all value are filled move the cursor to next input text
            if (tb.Text.Length == maxLenght)
            {
                TextBox nextInput = GetNextInput(tb);

                if (nextInput != null)
                {
                    nextInput.Focus();
                    // Selecting all lets the next typed digits replace the old value instead of
                    // hitting the length limit.
                    nextInput.SelectAll();
                }
            }
        }

        private TextBox GetNextInput(TextBox textBox)
        {
            if (textBox.Equals(MajorInput))
            {
                return MinorInput;
            }

            if (textBox.Equals(MinorInput))
            {
                return RevisionInput;
            }
            // Revision is the last field, so a full revision keeps focus where it is.
            return null;
        }
    }
}
