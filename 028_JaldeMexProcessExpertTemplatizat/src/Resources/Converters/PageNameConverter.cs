using System;
using System.Globalization;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    /// <summary>
    /// This class sets the page name in specific manner.
    /// Adds spaces at the front of the name if the page has child pages
    /// </summary>
    public class PageNameConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Returns combination of spaces and name</returns>
        public object Convert(object[] value, Type targetType, Object parameter, CultureInfo culture)
        {
            // value[0] is read before the null check below, so a null array throws here.
            object originalName = value[0];
            bool hasChild = default(bool);
            // The indent is applied only when exactly two values arrive and the second is a bool.
            // Any other shape returns the name unchanged.
            if ((value != null) && (value.Length == 2)
                && (value[1] is bool))
            {
                hasChild = (bool)value[1];

                if (hasChild)
                {
                    // Three leading spaces mark a page that has children. Concatenation turns a
                    // non-string name into text, and a null name becomes just the spaces.
                    originalName = "   " + value[0];
                }
            }

            // Pages without children return the original object, not a string.
            return originalName;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
