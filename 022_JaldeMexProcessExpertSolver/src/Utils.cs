using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace JaldeMex.ProcessExpert.Solver
{
    #pragma warning disable CA1724
    /// <summary>
    /// General purpose static functions.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="To reduce the conflicts between namespace and Type Export.")]
    public static class Utils
    #pragma warning restore CA1724
    {
        /// <summary>
        /// The path separator to be used when managing objects include path.
        /// </summary>
        public const string IncludePathSeparator = "|";

        /// <summary>
        /// The path separator to be used when managing objects hierarchy path.
        /// </summary>
        public const string HierarchyPathSeparator = @"\";

        /// <summary>
        /// The path separator to be used when managing objects hierarchy path.
        /// </summary>
        public const string DotPathSeparator = ".";

        /// <summary>
        /// Build an include path by joining the paths together.
        /// </summary>
        /// <param name="paths">The paths</param>
        /// <returns>The newly built path</returns>
        public static string BuildIncludePath(params string[] paths)
        {
            // Null or empty segments are dropped, so BuildIncludePath("A", "", "B") gives "A|B"
            // and no doubled separator.
            return string.Join(IncludePathSeparator, paths.Where(path => !string.IsNullOrEmpty(path)));
        }

        /// <summary>
        /// Determines whether this instance of the include path begin with the specified path.
        /// </summary>
        /// <param name="path">The full path.</param>
        /// <param name="subpath">The specified path.</param>
        /// <returns>A boolean value indicating whether the path is set to the root template.</returns>
        public static bool PathStartsWith(string path, string subpath)
        {
            // A blank subpath matches every path, standing for the root template.
            if (string.IsNullOrWhiteSpace(subpath))
            {
                return true;
            }

            // The separator is appended so "A|B" does not count as starting with "A|" plus a
            // longer name; "AB|C" does not start with "A".
            return path == subpath || path.StartsWith(subpath + IncludePathSeparator, StringComparison.Ordinal);
        }

        /// <summary>
        /// Build the hierarchy path by join the paths together.
        /// </summary>
        /// <param name="paths">The paths</param>
        /// <returns>The newly built hierarchy path</returns>
        public static string BuildPath(params string[] paths)
        {
            // Like the include path but joined with a backslash: BuildPath("A", null, "B") gives
            // "A\B".
            return string.Join(HierarchyPathSeparator, paths.Where(path => !string.IsNullOrEmpty(path)));
        }
    }
}
