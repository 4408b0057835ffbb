/*
 * Builds a name that is not yet taken by appending the smallest free number, starting at 1, to a
 * base string. It compares case-insensitively, either against plain strings or against a string
 * picked from each item by a selector.
 */
namespace JaldeMex.ProcessExpert.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class DatasetExtensions
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Types name is required for better code readability.")]
        public static string UniqueString(this IEnumerable<string> existing, string baseString)
        {
            int suffix = 1;
            // Materializes a non-collection sequence once, so the repeated Any scans in the loop
            // do not enumerate it again.
            var existingList = existing as ICollection<string> ?? existing.ToList();
            // For base "Item" with existing "item1" and "ITEM2", suffix goes 1, 2, 3 and the
            // result is "Item3"; a number is always appended, even when the bare base is free.
            while (existingList.Any(c => c.Equals(baseString + suffix.ToString(), StringComparison.OrdinalIgnoreCase)))
            {
                ++suffix;
            }

            return baseString + suffix.ToString();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Types name is required for better code readability.")]
        public static string UniqueString<T>(this IEnumerable<T> existing, string baseString, Func<T, string> selector)
        {
            int suffix = 1;
            var existingList = existing as ICollection<T> ?? existing.ToList();
            while (existingList.Any(c => selector.Invoke(c).Equals(baseString + suffix.ToString(), StringComparison.OrdinalIgnoreCase)))
            {
                ++suffix;
            }

            return baseString + suffix.ToString();
        }
    }
}
