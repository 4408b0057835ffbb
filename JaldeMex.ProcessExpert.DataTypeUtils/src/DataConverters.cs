// Conversions of parameter values between their forms: the platform form the data store and the
// solver keep (invariant culture, an enumeration as its number, a flag as True/False), the form
// shown to the user (current culture, an enumeration as its name), the form of import/export files
// (invariant culture, an enumeration as its name) and the values of another canonical type.
namespace JaldeMex.ProcessExpert.DataTypeUtils
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Core;
    using Core.Enums;

    /// <summary>A value to turn into a value of another canonical type.</summary>
    public class PlatformConversionDataInfo
    {
        /// <summary>
        /// Holds the value in platform form: invariant culture, with an enumeration given as its
        /// number.
        /// </summary>
        public string SourceDataValue { get; set; }

        public CanonicalType SourceDataType { get; set; }

        public CanonicalType TargetDataType { get; set; }

        /// <summary>
        /// Read only when TargetDataType is Enum. When null or empty, any integer is accepted as an
        /// enumeration whose name is the number's text.
        /// </summary>
        public IList<Enumeration> TargetEnumList { get; set; }
    }

    /// <summary>A value to carry from one culture's format to another's.</summary>
    public class CultureSpecificConversionDataInfo
    {
        public string SourceDataValue { get; set; }

        public CanonicalType SourceDataType { get; set; }

        /// <summary>
        /// When null, the invariant culture is used instead; the same holds for TargetDataCulture.
        /// </summary>
        public CultureInfo CurrentDataCulture { get; set; }

        public CultureInfo TargetDataCulture { get; set; }
    }

    /// <summary>Converts a platform value to a value of another canonical type.</summary>
    public static class PlatformDataConverter
    {
        /// <summary>
        /// False when the value doesn't fit the target type (then the result keeps the value as given).
        /// </summary>
        public static bool ConvertDataToDifferentDataType(PlatformConversionDataInfo data, out string result)
        {
            // Preset so that either failure below hands back the source text untouched.
            result = data.SourceDataValue;
            object value;
            // The source is read with no enumeration list, so an Enum source is taken as any
            // integer, whatever list the target has.
            if (!ValueFormat.TryParse(data.SourceDataValue, data.SourceDataType, CultureInfo.InvariantCulture, null, false, out value))
            {
                return false;
            }

            object converted;
            // Example: Boolean "True" to Integer becomes 1m, then the text "1", then 1. Double
            // "2.5" to Integer fails, because the integer styles reject the decimal point.
            if (!ValueFormat.TryChangeType(value, data.TargetDataType, data.TargetEnumList, out converted))
            {
                return false;
            }

            // Written invariantly with asName false, so an Enum target comes out as its number.
            result = ValueFormat.Format(converted, data.TargetDataType, CultureInfo.InvariantCulture, null, false);
            return true;
        }
    }

    /// <summary>Moves values between the formats of two cultures.</summary>
    public static class CultureSpecificDataConverter
    {
        public static bool ConvertToSpecificCultureFormat(CultureSpecificConversionDataInfo data, IList<Enumeration> enumerations, out string result)
        {
            // Both sides keep enumerations as numbers; only the number and date formats of the two
            // cultures differ.
            return ValueFormat.Convert(data.SourceDataValue, data.SourceDataType, enumerations, data.CurrentDataCulture ?? CultureInfo.InvariantCulture, false, data.TargetDataCulture ?? CultureInfo.InvariantCulture, false, out result);
        }

        /// <summary>Reads a value written in the given culture into the platform form.</summary>
        public static bool ConvertToPlatformFormat(string value, CanonicalType type, CultureInfo culture, IList<Enumeration> enumerations, out string result)
        {
            // A null culture is read as invariant, so the call then only normalizes the text. For
            // example, "1e3" as Double becomes "1000".
            return ValueFormat.Convert(value, type, enumerations, culture ?? CultureInfo.InvariantCulture, false, CultureInfo.InvariantCulture, false, out result);
        }
    }

    /// <summary>The form of values in import and export files.</summary>
    public static class ImportExportDataConverter
    {
        public static bool ConvertToExportFormat(string value, CanonicalType type, IList<Enumeration> enumerations, out string result)
        {
            // Reads the platform form and writes enumeration names where they exist; numbers and
            // dates stay invariant.
            return ValueFormat.Convert(value, type, enumerations, CultureInfo.InvariantCulture, false, CultureInfo.InvariantCulture, true, out result);
        }

        public static bool ConvertToImportFormat(string value, CanonicalType type, IList<Enumeration> enumerations, out string result)
        {
            // Accepts a number, a name or the "name (number)" form, and stores the number.
            return ValueFormat.Convert(value, type, enumerations, CultureInfo.InvariantCulture, true, CultureInfo.InvariantCulture, false, out result);
        }
    }

    /// <summary>The form of values shown to and typed by the user.</summary>
    public static class UiDataConverter
    {
        public static bool ConvertFromPlatformToUiFormat(string value, CanonicalType type, IList<Enumeration> enumerations, out string result)
        {
            // Example: Double "1.5" is shown as "1,5" when the current culture's decimal separator
            // is a comma.
            return ValueFormat.Convert(value, type, enumerations, CultureInfo.InvariantCulture, false, CultureInfo.CurrentCulture, true, out result);
        }

        /// <summary>Leaves result as it was when the typed text doesn't fit the type.</summary>
        public static bool ConvertFromUiToPlatformFormat(string value, CanonicalType type, IList<Enumeration> enumerations, ref string result)
        {
            string converted;
            // The user's text is read in the current culture, and enumerations are also matched by
            // name.
            if (!ValueFormat.Convert(value, type, enumerations, CultureInfo.CurrentCulture, true, CultureInfo.InvariantCulture, false, out converted))
            {
                return false;
            }

            // Assigned only on success, which is why result is passed by ref rather than out.
            result = converted;
            return true;
        }
    }

    /// <summary>Reading and writing values of the canonical types.</summary>
    internal static class ValueFormat
    {
        /// <summary>
        /// Reads value (enumerations by number, or also by name when byName) and writes it in the
        /// target culture (enumerations by name when asName). On failure result is the value as given.
        /// </summary>
        public static bool Convert(string value, CanonicalType type, IList<Enumeration> enumerations, CultureInfo source, bool byName, CultureInfo target, bool asName, out string result)
        {
            result = value;
            object parsed;
            // Empty or null text of any type except Boolean counts as a valid unset value and
            // passes through unchanged. An empty Boolean goes on to the parse and fails there,
            // because neither bool nor long reads an empty string.
            if (string.IsNullOrEmpty(value) && type != CanonicalType.Boolean)
            {
                return true;
            }

            if (!TryParse(value, type, source, enumerations, byName, out parsed))
            {
                return false;
            }

            // Parse and Format get the same type, so the boxed type that Format unboxes is the one
            // TryParse produced, for example a double for Float.
            result = Format(parsed, type, target, enumerations, asName);
            return true;
        }

        public static bool TryParse(string value, CanonicalType type, CultureInfo culture, IList<Enumeration> enumerations, bool byName, out object result)
        {
            // The raw text stays as the result for types that are not listed below.
            result = value;
            // Null is read as empty, and surrounding spaces are dropped before every type's parse.
            var text = (value ?? string.Empty).Trim();
            // Number allows signs, the culture's decimal point and thousands separators;
            // AllowExponent adds forms like "1.5E3".
            var numbers = NumberStyles.Number | NumberStyles.AllowExponent;
            switch (type)
            {
                case CanonicalType.Boolean:
                    bool flag;
                    long number;
                    // bool.TryParse accepts only "True" and "False", in any letter case and the
                    // same way in every culture.
                    if (bool.TryParse(text, out flag))
                    {
                        result = flag;
                        return true;
                    }

                    // A whole number is also read as a flag: "0" becomes false, while "2" or "-1"
                    // become true.
                    if (long.TryParse(text, NumberStyles.Integer, culture, out number))
                    {
                        result = number != 0;
                        return true;
                    }

                    return false;
                case CanonicalType.Float:
                case CanonicalType.Double:
                    double real;
                    var parsedReal = double.TryParse(text, numbers, culture, out real);
                    // The out value is 0 when the parse fails; only the return value tells whether
                    // it succeeded.
                    result = real;
                    return parsedReal;
                case CanonicalType.Decimal:
                    decimal fixedPoint;
                    var parsedFixed = decimal.TryParse(text, numbers, culture, out fixedPoint);
                    result = fixedPoint;
                    return parsedFixed;
                case CanonicalType.Integer:
                case CanonicalType.Short:
                case CanonicalType.Byte:
                case CanonicalType.Long:
                    long integer;
                    // The long parse fixes Long's range, and InRange checks the narrower types.
                    // Example: "40000" as Short parses but fails InRange. Under the invariant
                    // culture, "1,000" reads as 1000.
                    var parsedInteger = long.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, culture, out integer) && InRange(integer, type);
                    result = integer;
                    return parsedInteger;
                case CanonicalType.UnsignedInt:
                case CanonicalType.UnsignedShort:
                case CanonicalType.UnsignedByte:
                case CanonicalType.UnsignedLong:
                    ulong unsigned;
                    // A minus sign fails the unsigned parse, so "-1" is rejected here rather than
                    // by InRange.
                    var parsedUnsigned = ulong.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, culture, out unsigned) && InRange(unsigned, type);
                    result = unsigned;
                    return parsedUnsigned;
                case CanonicalType.DateTime:
                case CanonicalType.Date:
                case CanonicalType.Time:
                case CanonicalType.EventTime:
                    DateTime moment;
                    // Date, Time and EventTime are all read as a full DateTime; only Format tells
                    // them apart.
                    var parsedMoment = DateTime.TryParse(text, culture, DateTimeStyles.None, out moment);
                    result = moment;
                    return parsedMoment;
                case CanonicalType.Duration:
                    TimeSpan span;
                    var parsedSpan = TimeSpan.TryParse(text, culture, out span);
                    result = span;
                    return parsedSpan;
                case CanonicalType.Enum:
                    // Enumerations go through their own reader; the culture only affects how the
                    // number is read.
                    return TryParseEnumeration(text, culture, enumerations, byName, out result);
                default:
                    // Other types, such as String, keep the text as given, untrimmed and possibly
                    // null.
                    result = value;
                    return true;
            }
        }

        public static string Format(object value, CanonicalType type, CultureInfo culture, IList<Enumeration> enumerations, bool asName)
        {
            switch (type)
            {
                case CanonicalType.Boolean:
                    // Flags always come out as True or False, whatever the culture.
                    return ((bool)value).ToString(CultureInfo.InvariantCulture);
                case CanonicalType.Float:
                    // The double is narrowed to float before the round-trip format, so the output
                    // has float precision. For example, 1/3 is written as "0.3333333".
                    return ((float)(double)value).ToString("R", culture);
                case CanonicalType.Double:
                    // "R" writes enough digits for the text to read back as the same double.
                    return ((double)value).ToString("R", culture);
                case CanonicalType.Decimal:
                    // A decimal keeps its scale, so "1.50" stays "1.50".
                    return ((decimal)value).ToString(culture);
                case CanonicalType.Integer:
                case CanonicalType.Short:
                case CanonicalType.Byte:
                case CanonicalType.Long:
                    return ((long)value).ToString(culture);
                case CanonicalType.UnsignedInt:
                case CanonicalType.UnsignedShort:
                case CanonicalType.UnsignedByte:
                case CanonicalType.UnsignedLong:
                    return ((ulong)value).ToString(culture);
                case CanonicalType.Date:
                    // "d" is the culture's short date pattern and drops the time of day.
                    return ((DateTime)value).ToString("d", culture);
                case CanonicalType.Time:
                    // "T" is the culture's long time pattern and drops the date.
                    return ((DateTime)value).ToString("T", culture);
                case CanonicalType.DateTime:
                case CanonicalType.EventTime:
                    return ((DateTime)value).ToString("G", culture);
                case CanonicalType.Duration:
                    // "c" is the constant format [-][d.]hh:mm:ss[.fffffff], which is the same in
                    // every culture.
                    return ((TimeSpan)value).ToString("c", culture);
                case CanonicalType.Enum:
                    var enumeration = (Enumeration)value;
                    // A name is written only when asName is true and the name is not null;
                    // otherwise the number is written, always in the invariant culture.
                    return asName && enumeration.Name != null ? enumeration.Name : enumeration.Value.ToString(CultureInfo.InvariantCulture);
                default:
                    return System.Convert.ToString(value, culture);
            }
        }

        /// <summary>Turns a parsed value into one of the target type (numbers, flags, text, enumerations).</summary>
        public static bool TryChangeType(object value, CanonicalType target, IList<Enumeration> enumerations, out object result)
        {
            result = null;
            // An enumeration is reduced to its number, so it converts like any integer. For
            // example, it becomes a true Boolean when it is non-zero.
            if (value is Enumeration)
            {
                value = ((Enumeration)value).Value;
            }

            try
            {
                switch (target)
                {
                    case CanonicalType.Boolean:
                        // Text is read as a flag the same way TryParse reads it: True/False or a
                        // whole number.
                        if (value is string)
                        {
                            return TryParse((string)value, target, CultureInfo.InvariantCulture, null, false, out result);
                        }

                        // Any number other than zero becomes true. A DateTime or TimeSpan source
                        // throws InvalidCastException here and ends in false.
                        result = System.Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
                        return true;
                    case CanonicalType.Enum:
                        // A flag becomes 1 or 0 first, so true picks the member with number 1.
                        // Text is matched by number first, then by name.
                        var text = System.Convert.ToString(value is bool ? ((bool)value ? 1 : 0) : value, CultureInfo.InvariantCulture);
                        return TryParseEnumeration(text, CultureInfo.InvariantCulture, enumerations, true, out result);
                    case CanonicalType.String:
                    case CanonicalType.Undefined:
                    case CanonicalType.Variant:
                    case CanonicalType.Unknown:
                    case CanonicalType.Reference:
                    case CanonicalType.XML:
                    case CanonicalType.HTML:
                        result = value is bool ? ((bool)value).ToString(CultureInfo.InvariantCulture) : System.Convert.ToString(value, CultureInfo.InvariantCulture);
                        return true;
                    default:
                        // Text, dates and spans are written invariantly and read back as the
                        // target type, so a DateTime source can, for example, become a Date.
                        if (value is string || value is DateTime || value is TimeSpan)
                        {
                            return TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), target, CultureInfo.InvariantCulture, null, false, out result);
                        }

                        // Numbers go through decimal, and a flag becomes 1 or 0. For example, 2.7
                        // to Integer fails because "2.7" is not a whole number. A double outside
                        // decimal's range throws OverflowException and ends in false.
                        var number = value is bool ? ((bool)value ? 1m : 0m) : System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                        return TryParse(number.ToString(CultureInfo.InvariantCulture), target, CultureInfo.InvariantCulture, null, false, out result);
                }
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException)
            {
                return false;
            }
        }

        /// <summary>
        /// An enumeration is its number; by name also its name (any case) or "name (number)". With no
        /// list any number is taken.
        /// </summary>
        private static bool TryParseEnumeration(string text, CultureInfo culture, IList<Enumeration> enumerations, bool byName, out object result)
        {
            result = text;
            int number;
            var isNumber = int.TryParse(text, NumberStyles.Integer, culture, out number);
            if (enumerations == null || enumerations.Count == 0)
            {
                // With no list, every integer is accepted and wrapped with its text as the name.
                // Text that is not a number fails, even though result still holds the wrapper.
                result = new Enumeration { Value = number, Name = text };
                return isNumber;
            }

            // Numbers are matched first. When several members share a number, found[0] below takes
            // the first one in list order.
            var found = enumerations.Where(e => isNumber && e.Value == number).ToList();
            if (found.Count == 0 && byName)
            {
                // Names are compared ordinally, ignoring case, both alone and in the "name
                // (number)" form. A member named Open with number 1 matches "open (1)".
                found = enumerations.Where(e => string.Equals(e.Name, text, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(e.Name + " (" + e.Value.ToString(CultureInfo.InvariantCulture) + ")", text, StringComparison.OrdinalIgnoreCase)).ToList();
            }

            if (found.Count == 0)
            {
                return false;
            }

            result = found[0];
            return true;
        }

        /// <summary>
        /// long and ulong both convert implicitly to decimal, so one check covers the signed and
        /// unsigned types.
        /// </summary>
        private static bool InRange(decimal value, CanonicalType type)
        {
            switch (type)
            {
                case CanonicalType.Integer:
                    return value >= int.MinValue && value <= int.MaxValue;
                case CanonicalType.Short:
                    return value >= short.MinValue && value <= short.MaxValue;
                // Byte is checked against the range -128 to 127.
                case CanonicalType.Byte:
                    return value >= sbyte.MinValue && value <= sbyte.MaxValue;
                case CanonicalType.UnsignedInt:
                    // A value cannot be negative after the ulong parse, so only the upper bound is
                    // checked.
                    return value <= uint.MaxValue;
                case CanonicalType.UnsignedShort:
                    return value <= ushort.MaxValue;
                case CanonicalType.UnsignedByte:
                    return value <= byte.MaxValue;
                // Long and UnsignedLong are bounded by their parse alone.
                default:
                    return true;
            }
        }
    }
}
