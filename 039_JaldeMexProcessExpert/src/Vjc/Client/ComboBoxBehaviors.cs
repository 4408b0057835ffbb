/*
 * Attached behaviour for combo boxes that writes the edited text back to its binding when Return
 * is pressed. Setting CommitOnEnter to true hooks a PreviewKeyDown handler. Any other key opens
 * the drop-down and turns off text search while the user types.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public static class ComboBoxBehaviors
    {
        /// <summary>
        /// The <see cref="DependencyProperty"/> that enables or disables triggering a binding update when a key is pressed.
        /// </summary>
        public static readonly DependencyProperty CommitOnEnterProperty =
             DependencyProperty.RegisterAttached("CommitOnEnter", typeof(bool), typeof(ComboBoxBehaviors), new PropertyMetadata(false, OnCommitOnEnterChanged));

        /// <summary>
        /// Gets the <see cref="CommitOnEnterProperty"/> value.
        /// </summary>
        public static bool GetCommitOnEnter(ComboBox control)
        {
            return (bool)control.GetValue(CommitOnEnterProperty);
        }

        /// <summary>
        /// Sets the <see cref="CommitOnEnterProperty"/> value.
        /// </summary>
        public static void SetCommitOnEnter(ComboBox control, bool value)
        {
            control.SetValue(CommitOnEnterProperty, value);
        }

        /// <summary>
        /// The handler is detached when the old value was true and attached when the new value is
        /// true, so toggling true, false, true leaves one handler rather than two. Senders other
        /// than ComboBox are ignored.
        /// </summary>
        private static void OnCommitOnEnterChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ComboBox control;
            if ((control = sender as ComboBox) != null)
            {
                if (((bool)e.OldValue))
                {
                    control.PreviewKeyDown -= Control_OnPreviewKeyDown;
                }
                if ((bool)e.NewValue)
                {
                    control.PreviewKeyDown += Control_OnPreviewKeyDown;
                }
            }
        }

        private static void Control_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            ComboBox control;
            if ((control = sender as ComboBox) != null)
            {
                if (e.Key == Key.Return)
                {
                    // Only a binding on Text is pushed with UpdateSource; without one, the key is
                    // still swallowed.
                    var expression = control.GetBindingExpression(ComboBox.TextProperty);
                    if (expression != null)
                    {
                        expression.UpdateSource();
                    }
                    // Marking the key handled stops Return from routing further to the combo box
                    // or its parents.
                    e.Handled = true;
                }
                else
                {
                    control.IsDropDownOpen = true;
                    control.IsTextSearchEnabled = false;
                }
            }
        }
    }
}
