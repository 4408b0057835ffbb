namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// XCatalog extension.
    /// </summary>
    public static class XCatalogExtension
    {
        /// <summary>
        /// XPath pattern to find a Genie in the catalog
        /// </summary>
        public const string GeniePath = "//Library[@Identifier='{0}']/Genie[@Identifier='{1}']";

        /// <summary>
        /// Genie type separator.
        /// </summary>
        public const string GenieTypeSeparator = "/";

        /// <summary>
        /// GenieElementType element name.
        /// </summary>
        public const string GenieElementType = "GenieElementType";

        /// <summary>
        /// Facet catalog path.
        /// </summary>
        public const string CatalogPath = ".\\Stream\\{0}\\catalog.xml";
    }
}
