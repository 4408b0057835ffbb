using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    /// <summary>
    /// Static helper methods for building parameter full path
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// Get the full path of the element.
        /// </summary>
        /// <param name="instanceElement">
        /// The instance element.
        /// </param>
        /// <returns>
        /// The full path of the element
        /// </returns>
        public static string GetFullPath(this InstanceMember instanceElement)
        {
            // Top-level members have no parent, so the path is the bare identifier; e.g. parent
            // "A|B", id "C" gives "A|B|C".
            if (string.IsNullOrEmpty(instanceElement.ParentPath))
            {
                return instanceElement.Identifier;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", instanceElement.ParentPath, '|', instanceElement.Identifier);
        }

        /// <summary>
        /// Gets the parameter's full path.
        /// </summary>
        /// <param name="instanceParameter">The instance parameter.</param>
        /// <returns>The parameter's full path</returns>
        /// <remarks>The parameter's full path is the qualified name of the top level struct followed by nested struct and parameter</remarks>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Reviewed. Suppression is OK here")]
        public static string GetParameterFullPath(this InstanceParameter instanceParameter)
        {
            // Gives the parent's dotted path, e.g. "S|T" becomes "S.T"; the parameter's own
            // identifier is not appended. ParentPath must be non-null.
            if (instanceParameter.ParentPath.Length > 0)
            {
                return instanceParameter.ParentPath.Replace('|', '.');
            }

            // Parameters at top level fall back to the owning instance's identifier.
            return instanceParameter.Instance.Identifier;
        }

        /// <summary>
        /// Splits the include path.
        /// </summary>
        /// <param name="includePath">The include path.</param>
        /// <returns>An array strings</returns>
        public static string[] SplitIncludePath(string includePath)
        {
            // Null is treated as empty, giving one empty segment rather than an exception.
            return (includePath ?? string.Empty).Split('|');
        }

        /// <summary>
        /// Determines whether <paramref name="parentIncludePath"/> contains a path to <paramref name="childIncludePath"/>.
        /// </summary>
        /// <param name="parentIncludePath">The parent include path.</param>
        /// <param name="childIncludePath">The child include path.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="parentIncludePath"/> contains a path to <paramref name="childIncludePath"/>; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsChildPath(string parentIncludePath, string childIncludePath)
        {
            // An empty parent is the root, and every non-empty path is its child.
            bool isChild = string.IsNullOrEmpty(parentIncludePath) && !string.IsNullOrEmpty(childIncludePath);
            if (!isChild && !string.IsNullOrEmpty(childIncludePath))
            {
                // The trailing separator stops "A|BC" from matching parent "A|B"; the match
                // ignores case.
                isChild = childIncludePath.StartsWith(parentIncludePath + "|", StringComparison.CurrentCultureIgnoreCase);
            }

            return isChild;
        }

        /// <summary>
        /// Determines whether <paramref name="parentIncludePath" /> immediately contains a path to <paramref name="childIncludePath" />.
        /// </summary>
        /// <param name="parentIncludePath">The parent include path.</param>
        /// <param name="childIncludePath">The child include path.</param>
        /// <returns><c>true</c> if <paramref name="parentIncludePath" /> immediately contains a path to <paramref name="childIncludePath"/>; otherwise, <c>false</c>.</returns>
        public static bool IsImmediateChildPath(string parentIncludePath, string childIncludePath)
        {
            bool isImmediateChild = false;
            if (IsChildPath(parentIncludePath, childIncludePath))
            {
                // Root counts as depth 0; e.g. parent "A|B" (2) has immediate child "A|B|C" (3)
                // but not "A|B|C|D".
                var parentLength = string.IsNullOrWhiteSpace(parentIncludePath) ? 0 : SplitIncludePath(parentIncludePath).Length;
                isImmediateChild = SplitIncludePath(childIncludePath).Length == parentLength + 1;
            }

            return isImmediateChild;
        }
    }
}
