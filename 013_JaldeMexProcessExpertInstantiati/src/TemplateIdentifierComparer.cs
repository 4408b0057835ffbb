/*
 * Orders templates by identifier, ignoring case under the current culture, so "abc" and "ABC"
 * compare equal; sort order may vary with the thread's culture.
 */
using System;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.FoundationUtils;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Instantiation
{
    /// <summary>
    /// Compares two Templates by comparing their identifiers
    /// </summary>
    public class TemplateIdentifierComparer : IComparer<Template>
    {
        public int Compare(Template x, Template y)
        {
            return String.Compare(x.Identifier, y.Identifier, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
