/*
 * Checks identifier strings for allowed characters, a leading letter, length, spaces, and
 * case-insensitive uniqueness against names drawn from existing items by a selector, plus a file
 * path length limit. The IsValid, IsUnique and IsValidFilepath checks return false with a
 * user-facing message in the out parameter, and an empty message on success.
 */
namespace JaldeMex.ProcessExpert.Core
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;

    public static class ValidationExtensions
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public static bool ContainsSpecialCharacter(this string valueToCheck, bool excludeUnderscore = false)
        {
            // \p{L} matches any Unicode letter and \p{Nd} any decimal digit, so "Ünit 2" passes;
            // with excludeUnderscore false, "a_b" counts as containing a special character. An
            // empty string matches, so the result is false.
            var regex = excludeUnderscore ? new Regex("^[\\p{L}\\p{Nd}_\\s]*$") : new Regex("^[\\p{L}\\p{Nd}\\s]*$"); // letters, digits, underscore & whitespace
            return !regex.IsMatch(valueToCheck);
        }

        public static bool StartsWithLetter(this string valueToCheck)
        {
            // Only the first character is tested, so "1abc" and "_a" fail.
            var regex = new Regex("^[\\p{L}]");
            return regex.IsMatch(valueToCheck);
        }

        public static bool IsAlreadyUsed<T>(this string valueToCheck, IEnumerable<T> existing, Func<T, string> selector)
        {
            // The comparison ignores case, so "TANK" counts as used when an item's selected name
            // is "tank".
            return (existing as ICollection<T> ?? existing.ToList()).Any(obj => selector.Invoke(obj).Equals(valueToCheck, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsValid(this string valueToCheck, bool excludeUnderscore, int allowedLength, out string errorMsg)
        {
            // The checks run in this order, and the first failure decides the message.
            if (string.IsNullOrEmpty(valueToCheck))
            {
                errorMsg = "Identifier is empty.";
                return false;
            }

            if (ContainsSpecialCharacter(valueToCheck, excludeUnderscore))
            {
                errorMsg = "Special characters except '_' are not allowed.";
                return false;
            }

            if (!StartsWithLetter(valueToCheck))
            {
                errorMsg = "Identifier must start with a letter.";
                return false;
            }

            // An allowedLength of -1 or any negative value turns the length check off; "Tank_1"
            // with a limit of 5 fails because its length is 6.
            if (allowedLength > -1 && valueToCheck.Length > allowedLength)
            {
                errorMsg = string.Format(CultureInfo.CurrentCulture, "Identifier length must be less then or equal to '{0}' characters.", allowedLength);
                return false;
            }

            errorMsg = string.Empty;
            return true;
        }

        public static bool IsValid(this string valueToCheck, bool excludeUnderscore, bool excludeSpace, int allowedLength, out string errorMsg)
        {
            errorMsg = string.Empty;
            // The space check runs even when the base check already failed and then replaces its
            // message: "1 a" reports the space error, not the leading-letter one.
            bool isSuccess = IsValid(valueToCheck, excludeUnderscore, allowedLength, out errorMsg);

            if (excludeSpace && valueToCheck != null && valueToCheck.Contains(" "))
            {
                errorMsg = "Identifier must not contain empty space.";
                isSuccess = false;
            }

            return isSuccess;
        }

        public static bool IsUnique<T>(this string valueToCheck, IEnumerable<T> existing, Func<T, string> selector, out string errorMsg)
        {
            if (IsAlreadyUsed(valueToCheck, existing, selector))
            {
                errorMsg = "Identifier is not unique.";
                return false;
            }

            errorMsg = string.Empty;
            return true;
        }

        public static bool IsValidFilepath(this int filepathToCheck, out string errorMsg)
        {
            // Takes a path length rather than a path and compares it with
            // Constants.FilepathAllowedLength; a length equal to the limit still passes.
            if (filepathToCheck > Constants.FilepathAllowedLength)
            {
                errorMsg = "Repository File Path length should be less then or equal to 255 characters.";
                return false;
            }

            errorMsg = string.Empty;
            return true;
        }
    }
}
