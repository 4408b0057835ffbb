/*
 * Attached behaviour for property grids that restores a tag identifier when an edit is rejected.
 * Setting TextCommitOnEnter hooks a PreviewKeyDown handler on the grid. A key press in a text box
 * whose Text binding's data item implements IPropertyGridEditIndicator then hooks a one-shot
 * LostFocus handler. That handler puts the view model's Identifier back into the box when its
 * RevertOldIdentifier flag is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public static class PropertyGridValueBehavior
    {
        /// <summary>
        /// The <see cref="DependencyProperty"/> that enables or disables triggering a binding update when a key is pressed.
        /// </summary>
        public static readonly DependencyProperty TextCommitOnEnterProperty =
          DependencyProperty.RegisterAttached("TextCommitOnEnter", typeof(bool), typeof(PropertyGridValueBehavior), new PropertyMetadata(false, TextCommitOnEnterKeyPressed));

        /// <summary>
        /// Gets the <see cref="TextCommitOnEnterProperty"/> value.
        /// </summary>
        public static bool GetTextCommitOnEnter(Control control)
        {
            return (bool)control.GetValue(TextCommitOnEnterProperty);
        }

        /// <summary>
        /// Sets the <see cref="TextCommitOnEnterProperty"/> value.
        /// </summary>
        public static void SetTextCommitOnEnter(Control control, bool value)
        {
            control.SetValue(TextCommitOnEnterProperty, value);
        }

        /// <summary>
        /// The sender must be a BasePropertyGrid, or the cast throws. The handler is detached when
        /// the old value was true and is then attached.
        /// </summary>
        private static void TextCommitOnEnterKeyPressed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (BasePropertyGrid)sender;
            if (((bool)e.OldValue))
            {
                control.PreviewKeyDown -= OnPreviewKeyDown;
            }
            if (control != null)
            {
                control.PreviewKeyDown += OnPreviewKeyDown;
            }
        }

        private static void OnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            var eventElement = (FrameworkElement)keyEventArgs.OriginalSource;
            var bindingExpression = eventElement.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null &&
                bindingExpression.DataItem is IPropertyGridEditIndicator)
            {
                eventElement.LostFocus += TextBoxLostFocus;
            }
        }

        private static void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            var control = (TextBox)sender;
            if (control != null)
            {
                // A DataContext that is not a TagContainerViewModel leaves the text untouched, but
                // the handler is still unhooked.
                var context = control.DataContext as AssignmentEditor.TagContainerViewModel;
                if (context != null && context.RevertOldIdentifier)
                {
                    control.Text = context.Identifier;
                }
                // Unhooking ties the revert to the key press that armed it, not to later focus
                // changes.
                control.LostFocus -= TextBoxLostFocus;
            }
        }
    }
}
