// How a template is named in messages and the audit trail (its identifier and version), and a
// list of templates narrowed to a condition, which stays a list.
namespace JaldeMex.ProcessExpert.Templatization
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public static class TemplateFormat
    {
        /// <summary>"Identifier(Version)", as the duplicate checks word it.</summary>
        public static string Format(this BaseTemplate template)
        {
            return template == null ? string.Empty : string.Format(CultureInfo.InvariantCulture, "{0}({1})", template.Identifier, template.Version);
        }

        public static IList<T> Where<T>(this IList<T> templates, Func<T, bool> predicate) where T : BaseTemplate
        {
            return Enumerable.Where(templates, predicate).ToList();
        }
    }
}
