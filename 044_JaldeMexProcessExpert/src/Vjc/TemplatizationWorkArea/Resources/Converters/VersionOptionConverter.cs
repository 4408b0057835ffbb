namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using JaldeMex.ProcessExpert.Vjc.Templatization;
    using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// Converts between version options and radio button selections
    /// </summary>
    public class VersionOptionConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value.  
        /// </summary>
        ///
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Missing input gives an unchecked button instead of an exception.
            if (value == null || parameter == null)
            {
                return false;
            }

            string versionState = value.ToString();
            string parameterValue = parameter.ToString();

            // The match ignores case, so a parameter of "newminor" checks the button for a value
            // whose name is "NewMinor".
            return versionState.Equals(parameterValue, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Converts the value back.  
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }

            // The cast throws when the value is not a bool.
            bool checkedVersionOption = (bool)value;
            string tempString = parameter.ToString();

            if (!checkedVersionOption)
            {
                // Returning null for an unchecked button keeps the deselected radio from
                // overwriting the option set by the newly checked one.
                return null;
            }

            // Enum.Parse here is case-sensitive, unlike Convert, and targetType must be an enum
            // whose member names the parameter, otherwise it throws.
            return Enum.Parse(targetType, tempString);
        }
    }
}
