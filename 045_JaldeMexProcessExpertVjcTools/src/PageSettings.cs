/*
 * Holds one fixed set of page settings: project style, tab style, template, XGA resolution and a
 * title bar. The constructor sets all five, and the private setters are assigned nowhere else, so
 * every instance equals DefaultSettings. Equality and hashing both use all five values.
 */
using System;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public class PageSettings : IEquatable<PageSettings>
    {
        private const string SupervisionProjectStyle = "Tab_Style_Include";
        private const string PageTabStyle = "tab_style_1";
        private const string Pagetemplate = "normal";
        private const PageResolution VjcPageResolution = PageResolution.Xga;
        private const bool IncludeTitleBar = true;

        /// <summary>
        /// Shared instance; its values cannot change after construction.
        /// </summary>
        public static readonly PageSettings DefaultSettings = new PageSettings();

        public PageSettings()
        {
            ProjectStyle = SupervisionProjectStyle;
            TabStyle = PageTabStyle;
            Template = Pagetemplate;
            Resolution = VjcPageResolution;
            TitleBar = IncludeTitleBar;
        }

        public string ProjectStyle { get; private set; }
        public string TabStyle { get; private set; }
        public string Template { get; private set; }
        public PageResolution Resolution { get; private set; }
        public bool TitleBar { get; private set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so a subclass instance never equals a base instance
            // even when all values match.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((PageSettings)obj);
        }

        public bool Equals(PageSettings other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Strings compare ordinally and case-sensitively, so Normal and normal differ.
            return string.Equals(ProjectStyle, other.ProjectStyle) && string.Equals(TabStyle, other.TabStyle) && string.Equals(Template, other.Template) && Resolution == other.Resolution && TitleBar.Equals(other.TitleBar);
        }

        public override int GetHashCode()
        {
            // Each step multiplies by 397 and XORs in the next value; unchecked lets overflow wrap
            // instead of throwing, and a null string counts as zero.
            unchecked
            {
                int hashCode = (ProjectStyle != null ? ProjectStyle.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (TabStyle != null ? TabStyle.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Template != null ? Template.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ((Int16)Resolution);
                hashCode = (hashCode * 397) ^ (TitleBar.GetHashCode());
                return hashCode;
            }
        }
    }
}
