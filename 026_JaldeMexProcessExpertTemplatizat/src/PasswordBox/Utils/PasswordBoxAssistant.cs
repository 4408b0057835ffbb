/*
 * PasswordBox.Password is a plain CLR property, so these attached properties let a string be bound
 * to it in both directions. Setting BindPassword to true subscribes to the box's PasswordChanged
 * event. Each edit in the box is then copied into BoundPassword, and a BoundPassword change coming
 * from the binding is written into Password. The private IsPasswordUpdating flag is raised around
 * the copy from the box so that the resulting BoundPassword change is not written straight back
 * into the box.
 */
namespace JaldeMex.ProcessExpert.Templatization.PasswordBox.Utils
{
    using System.Windows;
    using System.Windows.Controls;

    public static class PasswordBoxAssistant
    {
        /// <summary>
        /// Defaults to an empty string; its change callback does nothing unless the same element
        /// also has BindPassword set to true.
        /// </summary>
        public static readonly DependencyProperty BoundPassword = DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant), new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached("BindPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        /// <summary>
        /// Per-box flag that is true only while HandleChangePassword pushes the box's text into
        /// BoundPassword.
        /// </summary>
        private static readonly DependencyProperty IsPasswordUpdating = DependencyProperty.RegisterAttached("IsPasswordUpdating", typeof(bool), typeof(PasswordBoxAssistant));

        private static void OnBoundPasswordChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = dependencyObject as PasswordBox;
            if (passwordBox == null || !GetBindPassword(dependencyObject))
            {
                return;
            }

            // The handler is detached while Password is assigned, so the assignment cannot raise
            // PasswordChanged and loop back into BoundPassword; adding it again afterwards leaves
            // a single subscription.
            passwordBox.PasswordChanged -= HandleChangePassword;
            string newValue = (string)e.NewValue;
            // When the change started in the box itself, Password already holds this value, so it
            // is not reassigned.
            if (!IsUpdatePassword(passwordBox))
            {
                passwordBox.Password = newValue;
            }

            passwordBox.PasswordChanged += HandleChangePassword;
        }

        private static void OnBindPasswordChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = dependencyObject as PasswordBox;
            if (passwordBox == null)
            {
                return;
            }

            bool wasBound = (bool)e.OldValue;
            bool needToBound = (bool)e.NewValue;

            // Removing the handler for the old value and adding it for the new one keeps at most
            // one handler per box; setting the flag to false stops the syncing.
            if (wasBound)
            {
                passwordBox.PasswordChanged -= HandleChangePassword;
            }

            if (needToBound)
            {
                passwordBox.PasswordChanged += HandleChangePassword;
            }
        }

        private static void HandleChangePassword(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            // The flag brackets the SetBoundPassword call, and OnBoundPasswordChanged runs inside
            // that call and sees the flag set.
            SetUpdatingPassword(passwordBox, true);
            SetBoundPassword(passwordBox, passwordBox.Password);
            SetUpdatingPassword(passwordBox, false);
        }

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
            return (bool)dependencyObject.GetValue(IsPasswordUpdating);
        }

        private static void SetUpdatingPassword(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsPasswordUpdating, value);
        }
    }
}
