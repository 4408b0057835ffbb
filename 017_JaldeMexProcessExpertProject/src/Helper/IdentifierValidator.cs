/*
 * Checks a proposed identifier against existing project items.
 */
namespace JaldeMex.ProcessExpert.Project.Helper
{
    using System;
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Data;

    public static class IdentifierValidator
    {
        /// <summary>
        /// The comparison is ordinal and ignores case. A match is allowed only when it carries the
        /// same key as entity, so renaming "Main" to "MAIN" on the same item passes. A null entity
        /// makes any match a conflict. An empty list is always unique.
        /// </summary>
        public static bool IsUnique(this string newIdentifier, Entity entity, IEnumerable<ProjectItem> existing, out string errorMsg)
        {
            var isUnique = true;
            foreach (var item in existing)
            {
                if (item.Identifier.Equals(newIdentifier, StringComparison.OrdinalIgnoreCase))
                {
                    if (entity == null || item.Key != entity.Key)
                    {
                        isUnique = false;
                        break; 
                    }
                }
            }

            if (isUnique)
            {
                errorMsg = string.Empty;
                return true;
            }

            errorMsg = "Identifier is not unique.";
            return false;
        }
    }
}
