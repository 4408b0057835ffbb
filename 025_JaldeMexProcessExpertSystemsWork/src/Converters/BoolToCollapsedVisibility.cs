using System;
using System.Windows;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Converters
{
    /// <summary>
    /// Convert bool to Visible or Collapsed
    /// </summary>
    public class BoolToCollapsedVisibility : IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var visibility = Visibility.Collapsed;
            // The value must be a bool; null or any other type makes this cast throw. False gives
            // Collapsed, never Hidden.
            if ((bool)value)
            {
                visibility = Visibility.Visible;
            }

            return visibility;

        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// null.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // Converting back always yields null, so this converter suits one-way bindings only.
            return null;
        }
    }
}
