/*
 * An attached property that, when set true on a TextBox, focuses the box and selects all its text
 * each time it raises Loaded. Setting it false removes the Loaded handler. The focus and selection
 * are queued through DispatchHelper instead of running inside the Loaded handler. The class
 * derives from Behavior<TextBox>, but all its logic sits in the static attached property.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Behaviors
{
    public class SelectAllTextOnFocusBehavior : Behavior<TextBox>
    {
        public static readonly DependencyProperty SelectAllTextOnFocusProperty =
            DependencyProperty.RegisterAttached(
                "SelectAllTextOnFocus",
                typeof(bool),
                typeof(SelectAllTextOnFocusBehavior),
                new UIPropertyMetadata(false, OnSelectAllTextOnFocusChanged));

        public static void SetSelectAllTextOnFocus(DependencyObject textBox, bool value)
        {
            textBox.SetValue(SelectAllTextOnFocusProperty, value);
        }

        private static void OnSelectAllTextOnFocusChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var textBox = depObj as TextBox;
            if (textBox == null)
            {
                return;
            }

            // Targets that are not TextBoxes and values that are not bool are ignored rather than
            // causing an exception.
            if (!(e.NewValue is bool))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                textBox.Loaded += TextBox_Loaded;
            }
            else
            {
                textBox.Loaded -= TextBox_Loaded;
             }
        }

        private static void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            DispatchHelper.DispatcherQueueBackground(
                new Action(
                    () =>
                        {
                            // The text box is read from the event's OriginalSource when the queued
                            // action runs. If that source is not a TextBox, nothing happens.
                            var textBox = e.OriginalSource as TextBox;

                            if (textBox != null)
                            {
                                textBox.Focus();
                                textBox.SelectAll();
                            }
                        }));
        }
    }
}
