/*
 * Turns solver values stored as strings into typed objects chosen by CanonicalType, and reads
 * loosely typed values as booleans. Convert hands each numeric kind to its own private parser.
 * Each parser calls TryParse with NumberStyles.Number and the invariant culture and ignores the
 * result, so text that does not parse gives the type's default, 0 or false, instead of an
 * exception. Text-like, reference and date or time kinds come back as the original string.
 * ConvertToBool stands apart and accepts any object through its ToString text.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Core.Enums;

    /// <summary>
    /// DataTypeConverter is an utility class that holds various common conversions.
    /// </summary>
    internal static class DataTypeConverter
    {
        #region Methods

        /// <summary>
        /// This method converts the string value to its correct type based on the canonical type.
        /// </summary>
        /// <param name="value">String value to be converted to the correct object type.</param>
        /// <param name="type">Canonical Type of the object.</param>
        /// <param name="convertNullToDefaultValue">
        /// Flag to indicate whether a null value should be converted to the default type or
        /// returned as null.
        /// </param>
        /// <returns>
        /// Converted value.
        /// </returns>
        public static object Convert(string value, CanonicalType type, bool convertNullToDefaultValue = false)
        {
            // With the flag false, null is returned as is. With it true, null goes on to the
            // parsers, where TryParse fails: numeric kinds give 0 and Boolean gives false, while
            // the string-like cases below still return null.
            if (!convertNullToDefaultValue && (value == null))
            {
                return null;
            }

            switch (type)
            {
                // These kinds are kept as text, so the string is returned unchanged and is not
                // checked.
                case CanonicalType.Unknown:
                case CanonicalType.Reference:
                case CanonicalType.XML:
                case CanonicalType.HTML:   
                case CanonicalType.String:
                    return value;

                // NumberStyles.Number allows a sign, a decimal point and thousands separators but
                // no exponent, so "1,234.5" gives 1234.5 while "1e3" fails and gives 0.
                case CanonicalType.Double:
                    return ParseDouble(value);
                
                case CanonicalType.Float:
                    return ParseFloat(value);

                case CanonicalType.Long:
                    return ParseLong(value);
                
                case CanonicalType.Integer:
                    return ParseInteger(value);
                
                case CanonicalType.Short:
                    return ParseShort(value);
                
                // Byte maps to the signed sbyte, whose range is -128 to 127, so "200" fails and
                // gives 0; UnsignedByte below covers 0 to 255.
                case CanonicalType.Byte:
                    return ParseByte(value);
                
                case CanonicalType.Boolean:
                    return ParseBoolean(value);

                // Date and time kinds are not parsed; the caller receives the raw string in
                // whatever format it was stored.
                case CanonicalType.DateTime:
                case CanonicalType.EventTime:               
                    return value;

                case CanonicalType.Decimal:
                    return ParseDecimal(value);

                // For the unsigned kinds a negative input such as "-1" is out of range, so
                // TryParse fails and the result is 0.
                case CanonicalType.UnsignedLong:
                    return ParseUnsignedLong(value);
                
                case CanonicalType.UnsignedInteger:
                    return ParseUnsignedInteger(value);
                
                case CanonicalType.UnsignedShort:
                    return ParseUnsignedShort(value);
                
                case CanonicalType.UnsignedByte:
                    return ParseUnsignedByte(value);

                case CanonicalType.Date:
                case CanonicalType.Time:
                    return value;

                default:
                    return value;
            }
        }

        /// <summary>
        /// Every ParseX helper follows one pattern: a failed TryParse writes the type's default
        /// into the out variable, and that value is returned either way.
        /// </summary>
        private static byte ParseUnsignedByte(string value)
        {
            byte temp;
            byte.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        private static ushort ParseUnsignedShort(string value)
        {
            ushort temp;
            ushort.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        private static uint ParseUnsignedInteger(string value)
        {
            uint temp;
            uint.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        private static ulong ParseUnsignedLong(string value)
        {
            ulong temp;
            ulong.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA1806:DoNotIgnoreMethodResults",
            Scope = "member",
            Justification = "Ok. Result obtained in out param.")]
        private static decimal ParseDecimal(string value)
        {
            decimal temp;
            decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        private static bool ParseBoolean(string value)
        {
            // Try to convert the value to an bool.
            // The value could be an integer (1/0) value or just text (true/false).
            bool temp;
            int integer;

            // The integer test runs first, so "2" or "-1" give true and "0" gives false. For
            // integral types, "1.0" is accepted but "1.5" is rejected, so "1.5" falls to the text
            // test and gives false.
            if (int.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out integer))
            {
                return (integer != 0);  
            }

            // bool.TryParse ignores case and surrounding white space, so " TRUE " gives true; any
            // other text leaves temp false.
            bool.TryParse(value, out temp);
            return temp;
        }

        private static sbyte ParseByte(string value)
        {
            sbyte temp;
            sbyte.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        private static short ParseShort(string value)
        {
            short temp;
            short.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        private static int ParseInteger(string value)
        {
            int temp;
            int.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        private static long ParseLong(string value)
        {
            long temp;
            long.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        private static float ParseFloat(string value)
        {
            float temp;
            float.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        private static double ParseDouble(string value)
        {
            double temp;
            double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out temp);
            return temp;
        }

        /// <summary>
        /// Unlike Convert with Boolean, this tests the words before numbers and takes any object
        /// through ToString, so a boxed bool true reads as "True" and returns true.
        /// </summary>
        public static bool ConvertToBool(object value)
        {
            if (value == null)
            {
                return false;
            }

            // The word match ignores case but not spaces, so " true " misses here, fails the
            // integer test as well and gives false.
            if (value.ToString().Equals("false", System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (value.ToString().Equals("true", System.StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Numeric text counts as true when nonzero: "5" gives true and "0" gives false.
            // Anything else, including an empty string, ends in false.
            int integer;
            if (int.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out integer))
            {
                return (integer !=0);
            }

            return false;
        }

        #endregion Methods
    }
}
