// Culture-invariant text forms of the values written in externalized documents (XML, CSV).
using System;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Data.Externalization
{
    public static class Value
    {
        public static string Format(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }

            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }

            if (value is TimeSpan)
            {
                return ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture);
            }

            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        public static T Parse<T>(string text)
        {
            return (T)Parse(text, typeof(T));
        }

        public static object Parse(string text, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (text == null)
            {
                return type.IsValueType && target == type ? Activator.CreateInstance(type) : null;
            }

            if (target == typeof(string))
            {
                return text;
            }

            if (target == typeof(Guid))
            {
                return Guid.Parse(text);
            }

            if (target == typeof(Version))
            {
                return Version.Parse(text);
            }

            if (target == typeof(DateTime))
            {
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }

            if (target == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }

            if (target.IsEnum)
            {
                return Enum.Parse(target, text, true);
            }

            return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
        }
    }
}
