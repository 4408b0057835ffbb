namespace JaldeMex.ProcessExpert.CommonStyles.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

    /// <summary>
    /// The Input Gesture Text Converter Class
    /// </summary>

    public class InputGestureTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Replaces the plus and minus key names with their symbols.
            if (value != null && (value.ToString().Contains(KeyData.OemPlus.ToString()) || value.ToString().Contains(KeyData.Add.ToString())))
            {
                // The plus branch returns before the minus branch, so text containing both key
                // names gets only plus replaced. Example: "Ctrl+OemPlus" becomes "Ctrl++".
                value = value.ToString().Replace(KeyData.OemPlus.ToString(), "+");
                value = value.ToString().Replace(KeyData.Add.ToString(), "+");
                return value;
            }

            // Example: "Ctrl+Subtract" becomes "Ctrl+-". A matched value comes back as a string.
            if (value != null && (value.ToString().Contains(KeyData.OemMinus.ToString()) || value.ToString().Contains(KeyData.Subtract.ToString())))
            {
                value = value.ToString().Replace(KeyData.OemMinus.ToString(), "-");
                value = value.ToString().Replace(KeyData.Subtract.ToString(), "-");
                return value;
            }

            // Null and text without these key names pass through unchanged, keeping their original
            // type.
            return value;
        }

        /// <summary>
        /// Converts back.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: the target never writes back.
            return DependencyProperty.UnsetValue;
        }
    }
}
