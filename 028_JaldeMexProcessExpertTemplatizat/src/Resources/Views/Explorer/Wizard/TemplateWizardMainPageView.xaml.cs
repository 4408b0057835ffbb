/*
 * Code-behind for the wizard's main page that filters what the number text boxes accept. DigitMask
 * limits RevisionInput to four characters and every other box to two, while TextBox_KeyDown and
 * TextBox_PreviewKeyDown handle single keys; no handler keeps state between calls.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.Explorer.Wizard
{
    /// <summary>
    /// Interaction logic for TemplateWizardMainPageView.xaml
    /// Code-behind crossing MVVM boundaries has been introduced so that
    /// the number inputs accept digits only, commit their binding on Enter
    /// and revert their text on Escape.
    /// </summary>
    public partial class TemplateWizardMainPageView : UserControl
    {
        public TemplateWizardMainPageView()
        {
            InitializeComponent();
        }

        private void DigitMask(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            int maxLength = GetMaxLength(textBox);
            // Only the last character of the composed text is tested, and control characters pass.
            // Input is also refused when the box is full and nothing is selected, e.g.
            // RevisionInput holding "1234" blocks a fifth digit, but with "34" selected the typed
            // digit replaces the selection.
            if ((!Char.IsDigit(e.Text, e.Text.Length - 1) && !Char.IsControl(e.Text, e.Text.Length - 1)) ||
                (textBox.Text.Length >= maxLength && String.IsNullOrEmpty(textBox.SelectedText)))
            {
                e.Handled = true;
            }
        }

        private int GetMaxLength(TextBox textBox)
        {
            // Any box that is not RevisionInput gets the two-character limit.
            return textBox.Equals(RevisionInput) ? 4 : 2;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            if (e.Key == Key.Return)
            {
                var be = textBox.GetBindingExpression(TextBox.TextProperty);
                if (be != null)
                {
                    // Commits the text to the source right away; if conversion or validation
                    // fails, focus stays on the box so the value can be corrected.
                    be.UpdateSource();
                    if (be.HasError || be.HasValidationError)
                        textBox.Focus();
                }
            }
            if (e.Key == Key.Escape)
            {
                // Reverts the last edit, then writes the reverted text back so the source matches
                // what is shown.
                textBox.Undo();
                var be = textBox.GetBindingExpression(TextBox.TextProperty);
                if (be != null)
                {
                    be.UpdateSource();
                }
            }
        }

        private void TextBox_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Space is swallowed so no blank enters a number box; other keys go on to the base
            // preview handling.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
