/*
 * Holds the element names, attribute names, file names and separator characters for catalog XML,
 * along with LINQ to XML helpers for reading and building it. GetXGroup finds a Folder anywhere in
 * the catalog by its ID attribute through XPath. GetOrCreate gives callers a child element they
 * can write into without a null check. The extension methods return an empty string for a missing
 * attribute or child, and turn an element's attributes into a dictionary.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.XPath;

    public static class XCatalog
    {
        #region Public Constants

        public const string Catalog = "Catalog";

        public const string CatalogFileName = "Catalog.xml";

        public const string DomainFileName = "Domain.xml";

        public const string Identifier = "Identifier";

        public const string Action = "Action";

        public const string IPAddress = "IPAddress";

        public const char CollectionSeparator = ',';

        public const char TemplateSeparator = '|';

        public const char TemplateSeparator1 = '~';

        public const string Equipments = "Equipments";

        public const string Equipment = "Equipment";

        public const string Exist = "Exist";                

        public const string Conflict = "Conflict";

        public const string IpConflict = "IpConflict";

        public const string TemplateConflict = "TemplateConflict";

        public const string InvalidName = "InvalidName";

        public const string InvalidAction = "InvalidAction";

        public const string Resolve = "Resolve";

        public const string Type = "Type";

        public const string Class = "Class";

        public const string Template = "Template";

        public const string Version = "Version";

        public const string Signature = "Signature";

        public const string Description = "Description";        
        
        public const string PasswordProtected = "PasswordProtected";

        public const string Id = "ID";

        public const string Dependencies = "Dependencies";

        public const string Children = "Children";

        public const string Folder = "Folder";

        public const string Root = "Root";

        #endregion Public Constants


        #region Public Methods and Operators

        public static XElement GetXGroup(string id, XElement catalog)
        {
            // The id is inserted as written, so with id "5" the expression becomes //Folder[@ID =
            // 5] and the attribute is compared as a number. XPathEvaluate returns a node set as a
            // non-generic enumerable, which is why it is cast. The first match in document order
            // is returned, or null when no Folder matches.
            return ((IEnumerable)catalog.XPathEvaluate(string.Format(CultureInfo.InvariantCulture, "//Folder[@{0} = {1}]", Id, id))).Cast<XElement>().FirstOrDefault();
        }

        public static XElement GetOrCreate(string name, XContainer catalog)
        {
            // Element returns the first direct child with this name, so repeated calls with the
            // same name reuse that child and never add a second one.
            var catalogElement = catalog.Element(name);
            if (catalogElement == null)
            {
                catalogElement = new XElement(name);
                // The new empty element is appended as the last child of the container.
                catalog.Add(catalogElement);
            }

            return catalogElement;
        }

        public static string GetAttributeValue(this XElement element, string name)
        {
            var attribute = element.Attribute(name);
            // A missing attribute and an attribute with an empty value both give string.Empty, so
            // callers cannot tell the two apart.
            return attribute == null ? string.Empty : attribute.Value;
        }

        public static string GetValue(this XContainer element, string name)
        {
            var value = element.Element(name);
            return value == null ? string.Empty : value.Value;
        }

        public static Dictionary<string, string> GetAttributes(this XElement element)
        {
            // Keys are local names only, so namespaces are dropped. Two attributes that share a
            // local name in different namespaces make ToDictionary throw ArgumentException.
            return element.Attributes().ToDictionary(attribute => attribute.Name.LocalName, attribute => attribute.Value);
        }

        #endregion
    }
}
