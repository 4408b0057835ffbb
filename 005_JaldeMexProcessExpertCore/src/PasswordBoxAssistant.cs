using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Attached properties that let a PasswordBox take part in two-way binding, since
    /// PasswordBox.Password is not a dependency property. BindPassword switches the wiring on,
    /// BoundPassword carries the text, and UpdatingPassword stops the echo loop.
    /// </summary>
    public static class PasswordBoxAssistant
    {
        #region DependencyProperties

        /// <summary>
        /// Attached BoundPassword Dependency property used for whole View Model
        /// </summary>
        public static readonly DependencyProperty BoundPassword = DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant), new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        /// <summary>
        /// Attached BindPassword Dependency proeprty used for whole View Model
        /// </summary>
        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached("BindPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));
        /// <summary>
        /// Attached update Password Dependency proeprty used for whole View Model
        /// </summary>
        private static readonly DependencyProperty UpdatingPassword = DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false));

        #endregion

        #region Methods

        /// <summary>
        /// Method to set the Bind Password Dependency property
        /// </summary>
        /// <param name="dependencyObject">Dependency Object</param>
        /// <param name="e">Dependency Property Changed Event Arguments</param>
        private static void OnBoundPasswordChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // BindPassword must already be true on the element; a BoundPassword set before
            // BindPassword is ignored and the box stays empty until the next change.
            var passwordBox = dependencyObject as PasswordBox;
            if (dependencyObject == null || !GetBindPassword(dependencyObject))
            {
                return;
            }

            if (passwordBox != null)
            {
                // Detach first so that writing Password below does not raise PasswordChanged and
                // push the same value back into BoundPassword.
                passwordBox.PasswordChanged -= HandlePasswordChanged;

                var password = (string)e.NewValue;

                // While the change came from the box itself, writing Password again would reset
                // the caret to the start, so the write is skipped.
                if (!IsUpdatePassword(passwordBox))
                {
                    passwordBox.Password = password;
                }

                // Reattach unconditionally, which also means a box whose handler was removed by
                // BindPassword turning false gets it back on the next BoundPassword change.
                passwordBox.PasswordChanged += HandlePasswordChanged;
            }
        }

        /// <summary>
        /// Method to handle the Password Change event
        /// </summary>
        /// <param name="dependencyObject">Dependency Object</param>
        /// <param name="e">Dependency Property Changed Event Arguments</param>
        private static void OnBindPasswordChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // when the BindPassword attached property is set on a PasswordBox,
            // start listening to its PasswordChanged event

            var passwordBox = dependencyObject as PasswordBox;

            if (passwordBox == null)
            {
                return;
            }

            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            // Remove before adding so toggling the flag never leaves two subscriptions on the same
            // box.
            if (oldValue)
            {
                passwordBox.PasswordChanged -= HandlePasswordChanged;
            }

            if (newValue)
            {
                passwordBox.PasswordChanged += HandlePasswordChanged;
            }
        }

        /// <summary>
        /// Method to handle the Password Change event
        /// </summary>
        /// <param name="sender">Source of the Event</param>
        /// <param name="e">Routed Event Arguments</param>
        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            // The flag is set before the null check, so for a non-PasswordBox sender SetValue is
            // called on null and throws; the flag is only cleared on the PasswordBox path.
            SetUpdatingPassword(passwordBox, true);
            if (passwordBox != null)
            {
                // This write reenters OnBoundPasswordChanged, which sees UpdatingPassword set and
                // leaves the box untouched.
                SetBoundPassword(passwordBox, passwordBox.Password);
                SetUpdatingPassword(passwordBox, false);
            }
        }

        /// <summary>
        /// Method to set the Value of BindPassword Dependency property
        /// </summary>
        /// <param name="dependencyObject">Dependency Object</param>
        /// <param name="value">Property Value</param>
        public static void SetBindPassword(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(BindPassword, value);
        }

        /// <summary>
        /// Method to get the Value of BindPassword Dependency property
        /// </summary>
        /// <param name="dependencyObject">Dependency Object</param>
        /// <returns>Updated Value of the Property</returns>
        public static bool GetBindPassword(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(BindPassword);
        }

        /// <summary>
        /// Method to get the Value of BoundPassword Dependency property
        /// </summary>
        /// <param name="dependencyObject">Dependency Object</param>
        /// <returns>Updated Value of the Property</returns>
        public static string GetBoundPassword(DependencyObject dependencyObject)
        {
            return (string)dependencyObject.GetValue(BoundPassword);
        }

        /// <summary>
        /// Method to set the Value of BoundPassword Dependency property
        /// </summary>
        /// <param name="dependencyObject">Dependency Object</param>
        /// <param name="value">Property Value</param>
        public static void SetBoundPassword(DependencyObject dependencyObject, string value)
        {
            dependencyObject.SetValue(BoundPassword, value);
        }
        /// <summary>
        /// Method to check whether the Password is Up to Date
        /// </summary>
        /// <param name="dependencyObject">Dependency Object</param>
        /// <returns>True or False</returns>
        private static bool IsUpdatePassword(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(UpdatingPassword);
        }

        /// <summary>
        /// Method to set the Value of UpdatingPassword Dependency property
        /// </summary>
        /// <param name="dependencyObject">Dependency Object</param>
        /// <param name="value">Property Value</param>
        private static void SetUpdatingPassword(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(UpdatingPassword, value);
        }

        #endregion
    }
}
