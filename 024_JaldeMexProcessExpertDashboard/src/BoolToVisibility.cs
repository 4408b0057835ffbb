using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using JaldeMex.ProcessExpert.CommonResources.Converters;

namespace JaldeMex.ProcessExpert.Dashboard
{
    /// <summary>
    ///     A value converter for converting a boolean value to
    ///     <see langword="Visibility.Visible" /> or <see langword="Visibility.Hidden" />.
    /// </summary>
    public class BoolToVisibility : IValueConverter
    {
        /// <summary>
        /// Returns <see langword="Visibility.Visible" /> if <paramref name="value" />
        /// is <see langword="true" /> or <see langword="Visibility.Hidden" /> otherwise;
        /// it accepts a value of a <see cref="bool"/> type, only.
        /// </summary>
        /// <param name="value">The boolean value to convert.</param>
        /// <param name="targetType">The type of the expected result.</param>
        /// <param name="parameter">A converter parameter (not used).</param>
        /// <param name="culture">The input culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Hidden rather than Collapsed, so an element bound to false still keeps its layout
            // space.
            var returnValue = Visibility.Hidden;
            // The unboxing cast throws InvalidCastException when value is null or not a bool, such
            // as an unset binding source, so the binding must always deliver a bool.
            if ((bool)value)
            {
                returnValue = Visibility.Visible;
            }

            return returnValue;
        }

        /// <summary>
        /// This method is not used.
        /// </summary>
        /// <returns></returns>
        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
