/*
 * Registers an attached bool IsBusy whose change handler switches a FrameworkElement between busy
 * and idle. While it is true, the wait cursor is forced over the element and its children and hit
 * testing is turned off, so mouse input goes past them; false restores both.
 */
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.Utilities.AttachedBehaviors
{
    /// <summary>
    /// Attached IsBusy: while set, the element shows the wait cursor and takes no input.
    /// </summary>
    public static class IsBusyBehavior
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.RegisterAttached(
            "IsBusy", typeof(bool), typeof(IsBusyBehavior), new PropertyMetadata(false, OnIsBusyChanged));

        public static bool GetIsBusy(DependencyObject element)
        {
            return (bool)element.GetValue(IsBusyProperty);
        }

        public static void SetIsBusy(DependencyObject element, bool value)
        {
            element.SetValue(IsBusyProperty, value);
        }

        private static void OnIsBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Other DependencyObjects ignore the value, because Cursor, ForceCursor and
            // IsHitTestVisible are set through FrameworkElement.
            var element = d as FrameworkElement;
            if (element == null)
            {
                return;
            }

            bool busy = (bool)e.NewValue;
            // A null cursor lets the element inherit its cursor again instead of pinning an arrow.
            element.Cursor = busy ? Cursors.Wait : null;
            element.ForceCursor = busy;
            element.IsHitTestVisible = !busy;
        }
    }
}
