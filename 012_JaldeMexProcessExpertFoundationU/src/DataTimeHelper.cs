/*
 * DateTime extensions that treat DateTime.MinValue as unset. IsDefault detects it, and Value
 * renders it as an empty string and any other value as current-culture text.
 */
using System;
using System.Globalization;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class DataTimeHelper
    {
        public static bool IsDefault(this DateTime dateTime)
        {
            return dateTime.Equals(DateTime.MinValue);
        }
        public static string Value(this DateTime dateTime)
        {
            return dateTime.IsDefault() ?
                String.Empty : dateTime.ToString(CultureInfo.CurrentCulture);
        }
    }
}
