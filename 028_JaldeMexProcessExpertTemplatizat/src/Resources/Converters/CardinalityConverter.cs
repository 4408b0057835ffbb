/*
 * Two-way WPF converter between a UInt32 cardinality and its text, where UInt32.MaxValue is shown
 * as "N" and every other value as invariant-culture digits.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    public class CardinalityConverter : IValueConverter
    {
        public static readonly CardinalityConverter Instance = new CardinalityConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing requires a boxed UInt32, and any other boxed type throws
            // InvalidCastException; e.g. 7 gives "7", 4294967295 gives "N".
            var valueUint = (UInt32)value;
            if (valueUint == UInt32.MaxValue)
            {
                return "N";
            }

            return valueUint.ToString(CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Matches "n" or "N" case-insensitively; any other text is parsed, so negative, too
            // large or non-numeric input throws.
            if (value.ToString().ToUpper(CultureInfo.InvariantCulture) == "N")
            {
                return UInt32.MaxValue;
            }
            return UInt32.Parse(value.ToString(), CultureInfo.InvariantCulture);
        }
    }
}
