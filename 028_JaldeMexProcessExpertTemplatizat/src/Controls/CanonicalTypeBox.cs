/*
 * Text box that filters typed input once CanonicalType is set, allowing digits, control characters
 * or a lone N. Return commits the bound Text to its source, and Escape reloads it from the source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class CanonicalTypeBox : TextBox
    {
        #region dependency properties
        public static readonly DependencyProperty CanonicalTypeProperty = DependencyProperty.Register(
            "CanonicalType", typeof(string), typeof(CanonicalTypeBox), new UIPropertyMetadata(null));

        #endregion

        #region properties

        public string CanonicalType
        {
            get { return (string)GetValue(CanonicalTypeProperty); }
            set { SetValue(CanonicalTypeProperty, value); }
        }

        #endregion

        #region protected

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Without a CanonicalType every character is accepted.
            if (string.IsNullOrEmpty(CanonicalType))
                return;

            //digit || control char
            if (!char.IsDigit(e.Text, e.Text.Length - 1)
                && !char.IsControl(e.Text, e.Text.Length - 1))
            {
                //support for infinit
                if (!(e.Text == "N" | e.Text == "n")
                    || !string.IsNullOrEmpty(Text)
                    && SelectedText != Text)
                {
                    // Only the last character of the input is tested. A non-digit is rejected
                    // unless it is N or n and the box is empty or its whole text is selected. For
                    // example, with Text "12" and nothing selected, typing n is blocked, while in
                    // an empty box it is accepted.
                    e.Handled = true;
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key != Key.Return && e.Key != Key.Escape)
                return;

            // Return pushes the edited text into the bound source, and Escape pulls the source
            // value back, discarding the edit. All other keys pass through untouched.
            UpdateValue(e.Key == Key.Return);
        }

        #endregion

        #region private

        private void UpdateValue(bool source)
        {
            // When Text has no binding there is nothing to commit or revert, so the method does
            // nothing.
            BindingExpression be = GetBindingExpression(TextProperty);

            if (be == null)
                return;

            if (source)
                be.UpdateSource();
            else
                be.UpdateTarget();
        }

        #endregion
    }
}
