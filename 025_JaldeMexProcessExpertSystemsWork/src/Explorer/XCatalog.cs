namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System.Xml.Linq;

    /// <summary>
    /// Contiene constantes utilizadas para el parseo del xml del catalogo.
    /// </summary>
    public static class XCatalog
    {
        public const string Identifier = "Identifier";

        public const string Type = "Type";

        public const string Version = "Version";

        public const string State = "State";

        public const string Description = "Description";

        /// <summary>
        /// The ID is read from an attribute, while the other names here are child element names.
        /// </summary>
        public const string Id = "ID";

        public const string Dependencies = "Dependencies";

        public const string Children = "Children";

        public const string Folder = "Folder";

        public const string Target = "Target";

        /// <summary>
        /// Both paths are XPath expressions relative to the catalog element.
        /// </summary>
        public const string PathTemplates = "Templates/Template";

        public const string Class = "Class";

        /// <summary>
        /// Used to split the Dependencies element value into template IDs.
        /// </summary>
        public const char CollectionSeparator = ',';

        public const string PathContents = "Contents/Content";

        public const string Used = "Used";

        /// <summary>
        /// Gets a value from an attribute.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// value kfrom attribute
        /// </returns>
        public static string GetAttributeValue(this XElement element, string name)
        {
            // A missing attribute returns an empty string instead of null, so callers never get
            // null. An element with no ID therefore maps to the empty key.
            var attribute = element.Attribute(name);
            return attribute == null ? string.Empty : attribute.Value;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The name.</param>
        /// <returns>element value</returns>
        public static string GetValue(this XContainer element, string name)
        {
            // A missing element returns an empty string. If the element has nested elements,
            // XElement.Value joins all of their text.
            var obj = element.Element(name);
            return obj == null ? string.Empty : obj.Value;
        }

        /// <summary>
        /// Tries the get value.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The name.</param>
        /// <returns>element value</returns>
        public static string TryGetValue(this XContainer element, string name)
        {
            // Behaves exactly like GetValue, so the "Try" name does not mean a different result on
            // a missing element.
            var obj = element.Element(name);
            return obj == null ? string.Empty : obj.Value;
        }

        /// <summary>
        /// Tries the get value.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The name.</param>
        /// <returns>element value</returns>
        public static string TryGetAttributeValue(this XElement element, string name)
        {
            var attribute = element.Attribute(name);
            return attribute == null ? string.Empty : attribute.Value;
        }
    }
}
