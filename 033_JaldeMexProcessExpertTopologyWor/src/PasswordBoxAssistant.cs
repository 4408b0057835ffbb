/*
 * Attached properties let a WPF PasswordBox, whose Password is not a dependency property, take
 * part in data binding through BoundPassword. Setting BindPassword to true subscribes to the box's
 * PasswordChanged event, and each edit then copies the password into BoundPassword. Changes to
 * BoundPassword coming from the binding source are written back into the box. The private
 * UpdatingPassword flag marks a copy that started in the box, so the change callback does not
 * write the same value straight back.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    public static class PasswordBoxAssistant
    {
        /// <summary>
        /// Defaults to an empty string, and a value set while BindPassword is still false is not
        /// copied into the box.
        /// </summary>
        public static readonly DependencyProperty BoundPassword =
          DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant), new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached(
            "BindPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        private static readonly DependencyProperty UpdatingPassword =
            DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false));

        private static void OnBoundPasswordChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox box = dependencyObject as PasswordBox;

            // only handle this event when the property is attached to a PasswordBox
            // and when the BindPassword attached property has been set to true
            if (box == null || !GetBindPassword(dependencyObject))
            {
                return;
            }

            // avoid recursive updating by ignoring the box's changed event
            box.PasswordChanged -= HandlePasswordChanged;

            string newPassword = (string)e.NewValue;

            // Trace: the user types, HandlePasswordChanged sets the flag and calls
            // SetBoundPassword, which runs this callback at once with the flag still true, so the
            // box keeps what it already holds.
            if (!IsUpdatePassword(box))
            {
                box.Password = newPassword;
            }

            // update binding, restore the change event
            box.PasswordChanged += HandlePasswordChanged;
        }

        private static void OnBindPasswordChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // when the BindPassword attached property is set on a PasswordBox,
            // start listening to its PasswordChanged event

            PasswordBox box = dependencyObject as PasswordBox;

            if (box == null)
            {
                return;
            }

            // The change callback runs only when the value really changes, so removing the old
            // handler before adding a new one leaves at most one subscription per box.
            bool wasBound = (bool)(e.OldValue);
            bool needToBind = (bool)(e.NewValue);

            if (wasBound)
            {
                box.PasswordChanged -= HandlePasswordChanged;
            }

            if (needToBind)
            {
                box.PasswordChanged += HandlePasswordChanged;
            }
        }

        /// <summary>
        /// Only boxes that have BindPassword set to true reach this handler, because only
        /// OnBindPasswordChanged subscribes it.
        /// </summary>
        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = sender as PasswordBox;

            // set a flag to indicate that we're updating the password
            SetUpdatingPassword(box, true);
            // push the new password into the BoundPassword property
            SetBoundPassword(box, box.Password);
            // Cleared right after the push, so a later change from the binding source is written
            // into the box again.
            SetUpdatingPassword(box, false);
        }

        #region Getter/setters

        /// <summary>
        /// The Get and Set pairs follow the attached-property naming pattern that XAML needs in
        /// order to set these properties on a PasswordBox.
        /// </summary>
        public static void SetBindPassword(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(BindPassword, value);
        }

        public static bool GetBindPassword(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(BindPassword);
        }

        public static string GetBoundPassword(DependencyObject dependencyObject)
        {
            return (string)dependencyObject.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject dependencyObject, string value)
        {
            dependencyObject.SetValue(BoundPassword, value);
        }

        private static bool IsUpdatePassword(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(UpdatingPassword);
        }

        private static void SetUpdatingPassword(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(UpdatingPassword, value);
        }

        #endregion Getter/setters
    }
}
