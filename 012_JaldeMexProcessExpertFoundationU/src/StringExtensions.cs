/*
 * String helpers: a Replace that matches with a chosen StringComparison, scanning left to right
 * without overlaps, and Quote, which wraps text in double quotes.
 */
using System;
using System.Globalization;
using System.Text;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class StringExtensions
    {
        public static string Replace(this string text, string oldValue, string newValue, StringComparison comparison)
        {
            if (oldValue == null) throw new ArgumentNullException("oldValue");
            if (oldValue.Length == 0) throw new ArgumentException("Empty string not valid", "oldValue");
            if (oldValue == newValue) return text;

            var occurence = text.IndexOf(oldValue, comparison);

            if (occurence == -1) return text;
            
            var position = 0;
            var builder = new StringBuilder();

            while (occurence != -1)
            {
                builder.Append(text.Substring(position, occurence - position));
                builder.Append(newValue);

                // Jumping past the whole match keeps hits from overlapping: "aaa" with "aa" gives
                // one replacement plus a trailing "a", and "aAa" with "a" to "b" under
                // OrdinalIgnoreCase becomes "bbb".
                occurence += oldValue.Length;
                position = occurence;
                occurence = text.IndexOf(oldValue, occurence, comparison);
            }
           
            builder.Append(text.Substring(position));
            return builder.ToString();
        }

        public static string Quote(this string expression)
        {
            // A null expression formats as empty, giving just a pair of quotes.
            return string.Format(CultureInfo.InvariantCulture, "\"{0}\"", expression);
        }
    }
}
