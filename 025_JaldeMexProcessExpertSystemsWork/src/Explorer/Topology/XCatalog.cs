namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Topology
{
    using JaldeMex.ProcessExpert.BaseLib.Contract;
    using System;
    using System.Xml.Linq;

    /// <summary>
    /// This class represents the xml representation of the catalog
    /// </summary>
    public static class XCatalog
    {
        #region Public Constants

        /// <summary>
        /// Identifier element 
        /// </summary>
        public const string Identifier = "Identifier";

        /// <summary>
        /// Separator initialisation.
        /// </summary>
        public const char TemplateSeparator = '|';

        /// <summary>
        /// Equipment element 
        /// </summary>
        public const string Equipment = "Equipment";
        
        /// <summary>
        /// Type element 
        /// </summary>
        public const string Type = "Type";
        
        /// <summary>
        /// Template element 
        /// </summary>
        public const string Template = "Template";

        /// <summary>
        /// Description element 
        /// </summary>
        public const string Description = "Description";
        
        /// <summary>
        /// ID element 
        /// </summary>
        public const string Id = "ID";
        
        /// <summary>
        /// Children element 
        /// </summary>
        public const string Children = "Children";
        
        /// <summary>
        /// Folder element 
        /// </summary>
        public const string Folder = "Folder";
        #endregion

        /// <summary>
        /// Gets the value of the attribute with the specified name.
        /// </summary>
        /// <param name="element">The Element</param>
        /// <param name="name">The attribute name.</param>
        /// <returns>The attribute value</returns>
        public static string GetAttributeValue(this XElement element, string name)
        {
            // A missing attribute yields an empty string rather than null, so callers cannot tell
            // an absent attribute from one whose value is empty.
            XAttribute attribute = element.Attribute(name);
            if (attribute == null)
            {
                return string.Empty;
            }
            else
            {
                return attribute.Value;
            }
        }

        /// <summary>
        /// Gets the value of the element with the specified tag name.
        /// </summary>
        /// <param name="element">The Element</param>
        /// <param name="name">The element tag name</param>
        /// <returns>The element value</returns>
        public static string GetValue(this XContainer element, string name)
        {
            // Only the first direct child with this name is read; deeper descendants and later
            // siblings of the same name are ignored.
            XElement childElement = element.Element(name);
            if (childElement == null)
            {
                // A missing child element yields an empty string rather than null, matching
                // GetAttributeValue, so callers can compare or split the result without a null
                // check.
                return string.Empty;
            }
            else
            {
                // XElement.Value concatenates all descendant text, so a child holding nested
                // elements returns their joined text, not only its own.
                return childElement.Value;
            }
        }
    }       
}
