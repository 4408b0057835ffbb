/*
 * Binds an element's IsBusyBehavior.IsBusyProperty one way to the IsBusy value of its DataContext,
 * but only when that context is an IBusyIndicator. If the DataContext is still null when the
 * property changes, binding waits for the first DataContextChanged event, then unsubscribes. The
 * new value is never read, so changing the property to false also creates the binding.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using JaldeMex.ProcessExpert.Utilities.AttachedBehaviors;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Behaviors
{
    /// <summary>
    /// Attached behavior for IsBusyIndicatorProperty
    /// </summary>
    public static class IsBusyIndicatorBehavior
    {
        /// <summary>
        /// Attached dependency property IsBusyIndicatorProperty
        /// </summary>
        public static readonly DependencyProperty IsBusyIndicatorProperty =
            DependencyProperty.RegisterAttached("IsBusyIndicator",
            typeof(bool),
            typeof(IsBusyIndicatorBehavior),
            new PropertyMetadata(false, OnIsBusyIndicatorChanged));

        private static void OnIsBusyIndicatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var frameworkElement = (FrameworkElement)d;
            if (frameworkElement.DataContext == null)
            {
                // The handler starts as null and is assigned afterwards, so the lambda can refer
                // to itself and detach the same instance it was attached as.
                DependencyPropertyChangedEventHandler handler = null;
                handler = (o, args) =>
                    {
                        // The handler runs only once. If the first new DataContext is not an
                        // IBusyIndicator, nothing is bound and no later context change retries.
                        SetBinding(d, frameworkElement);
                        frameworkElement.DataContextChanged -= handler;
                    };
                frameworkElement.DataContextChanged += handler;
            }
            else
            {
                SetBinding(d, frameworkElement);
            }
        }

        private static void SetBinding(DependencyObject d, FrameworkElement frameworkElement)
        {
            if (!(frameworkElement.DataContext is IBusyIndicator))
            {
                return;
            }

            // Using the element itself as Source with the path DataContext.IsBusy makes the
            // binding follow a later replacement of the DataContext as well as IsBusy changes.
            var binding = new Binding
            {
                Path = new PropertyPath("DataContext.IsBusy"),
                Mode = BindingMode.OneWay,
                Source = d
            };

            BindingOperations.SetBinding(frameworkElement, IsBusyBehavior.IsBusyProperty, binding);
        }

        /// <summary>
        /// Set method to set IsBusyIndicatorProperty
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public static void SetIsBusyIndicator(DependencyObject element, bool value)
        {
            element.SetValue(IsBusyIndicatorProperty, value);
        }

        /// <summary>
        /// GetHandleBusyIndicator method for IsBusyIndicatorProperty
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetIsBusyIndicator(DependencyObject element)
        {
            return (bool)element.GetValue(IsBusyIndicatorProperty);
        }
    }
}
