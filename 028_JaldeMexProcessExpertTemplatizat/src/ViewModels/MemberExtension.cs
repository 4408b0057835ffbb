namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Globalization;
    using Properties;
    using Resources.Base;
    using Templatization;

    /// <summary>
    /// Extension for Attribute.
    /// </summary>
    public static class MemberExtension
    {
        /// <summary>
        /// Gets the relative path.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <param name="insertIdentifier">if set to <c>true</c> [insert identifier].</param>
        /// <param name="withElementIdentifier">if set to <c>true</c> the element identifier will be included.</param>
        /// <returns>Return a string as Path.</returns>
        private static string GetRelativePath(Member member, bool insertIdentifier, bool withElementIdentifier)
        {
            // Compartments add no path segment of their own. Only their complex chain contributes
            // to the path.
            var compartment = member as Compartment;
            if (member.Complex != null)
            {
                // Recursion always inserts identifiers for ancestors. Only the starting member's
                // own identifier depends on insertIdentifier.
                return compartment != null ? GetRelativePath(member.Complex, true, withElementIdentifier) : string.Format(CultureInfo.InvariantCulture, Strings.PathFormat, GetRelativePath(member.Complex, true, withElementIdentifier), insertIdentifier ? member.Identifier : string.Empty);
            }

            var pathSufix = compartment != null ? string.Empty : insertIdentifier ? member.Identifier : string.Empty;

            if (withElementIdentifier)
            {
                if (pathSufix.Length > 0)
                {
                    return string.Format(CultureInfo.InvariantCulture, Strings.PathFormat, member.Owner.Identifier, pathSufix);
                }

                // Without the identifier, the owner path still gets a trailing separator slot, so
                // it reads as a prefix.
                if (!insertIdentifier)
                {
                    return string.Format(CultureInfo.InvariantCulture, Strings.PathFormat, member.Owner.Identifier, string.Empty);
                }

                // Reached only for a compartment with insertIdentifier true. The result is the
                // owner identifier alone.
                return member.Owner.Identifier;
            }

            return pathSufix;
        }

        /// <summary>
        /// Gets the relative path.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>Return a relative path.</returns>
        public static string GetRelativePath(this Member member)
        {
            return GetRelativePath(member, true, false);
        }

        /// <summary>
        /// Gets the relative path without identifier.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>Returns the relative path without identifier.</returns>
        public static string GetRelativePathWithoutIdentifier(this Member member)
        {
            return GetRelativePath(member, false, false);
        }

        /// <summary>
        /// Gets the full relative path without identifier.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>Returns the full relative path without identifier.</returns>
        public static string GetFullRelativePathWithoutIdentifier(this Member member)
        {
            return GetRelativePath(member, false, true);
        }
    }
}
