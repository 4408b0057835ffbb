using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Contains methodes that converts DOM to XML to support serialisation
    /// </summary>
    public static class XCatalog
    {
        /// <summary>
        /// Xml string 'Domain'.
        /// </summary>
        public const string Domain = "Domain";

        /// <summary>
        /// Xml string 'Catalog'.
        /// </summary>
        public const string Catalog = "Catalog";

        /// <summary>
        /// File name 'Catalog.xml'.
        /// </summary>
        public const string CatalogFileName = "Catalog.xml";

        /// <summary>
        /// File name 'Domain.xml'.
        /// </summary>
        public const string DomainFileName = "Domain.xml";

        /// <summary>
        /// File name 'Hierarchy.xml'.
        /// </summary>
        public const string HierarchyFileName = "Hierarchy.xml";

        /// <summary>
        /// Xml string 'Identifier'.
        /// </summary>
        public const string Identifier = "Identifier";

        /// <summary>
        /// Collection separator ','.
        /// </summary>
        public const char CollectionSeparator = ',';

        /// <summary>
        /// Xml string 'Changes'.
        /// </summary>
        public const string Changes = "Changes";

        /// <summary>
        /// Element 'Override'.
        /// </summary>
        public const string Override = "Override";

        /// <summary>
        /// Element 'Replace'.
        /// </summary>
        public const string Replace = "Replace";

        /// <summary>
        /// Element 'NewValue'.
        /// </summary>
        public const string NewValue = "NewValue";

        /// <summary>
        /// Element 'OldValue'.
        /// </summary>
        public const string OldValue = "OldValue";

        /// <summary>
        /// Element 'Templates'.
        /// </summary>
        public const string Templates = "Templates";

        /// <summary>
        /// Element 'Template'.
        /// </summary>
        public const string Template = "Template";

        /// <summary>
        /// Path 'Templates/Template'.
        /// </summary>
        public const string PathTemplates = "Templates/Template"; // Xpath

        /// <summary>
        /// Path for folders './TopLevelTemplates/Templates'.
        /// </summary>
        public const string FolderPathTemplates = "./TopLevelTemplates/Templates"; // Xpath

        /// <summary>
        /// Element 'Signature'.
        /// </summary>
        public const string Signature = "Signature";

        /// <summary>
        /// Element 'Type'.
        /// </summary>
        public const string Type = "Type";

        /// <summary>
        /// Element 'Class'.
        /// </summary>
        public const string Class = "Class";

        /// <summary>
        /// Element 'Version'.
        /// </summary>
        public const string Version = "Version";

        /// <summary>
        /// Element 'NewVersion'.
        /// </summary>
        public const string NewVersion = "NewVersion";

        /// <summary>
        /// Element 'NewBuildVersion'.
        /// </summary>
        public const string NewBuildVersion = "NewBuildVersion";

        /// <summary>
        /// Element 'NewMajorVersion'.
        /// </summary>
        public const string NewMajorVersion = "NewMajorVersion";

        /// <summary>
        /// Element 'NewMinorVersion'.
        /// </summary>
        public const string NewMinorVersion = "NewMinorVersion";


        /// <summary>
        /// Element 'NewIdentifier'.
        /// </summary>
        public const string NewIdentifier = "NewIdentifier";

        /// <summary>
        /// Element 'NewState'.
        /// </summary>
        public const string NewState = "NewState";

        /// <summary>
        /// Element 'ChangeDescription'.
        /// </summary>
        public const string ChangeDescription = "ChangeDescription";

        /// <summary>
        /// Element 'State'.
        /// </summary>
        public const string State = "State";

        /// <summary>
        /// Element 'Path'.
        /// </summary>
        public const string Path = "Path";

        /// <summary>
        /// Element 'Exist'.
        /// </summary>
        public const string Exist = "Exist";

        /// <summary>
        /// Element 'Conflict'.
        /// </summary>
        public const string Conflict = "Conflict";

        /// <summary>
        /// Element 'Description'.
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// Element 'ID'.
        /// </summary>
        public const string Id = "ID";

        /// <summary>
        /// Element 'Dependencies'.
        /// </summary>
        public const string Dependencies = "Dependencies";

        /// <summary>
        /// Element 'Fragment'.
        /// </summary>
        public const string Fragment = "Fragment";

        /// <summary>
        /// Element 'Location'.
        /// </summary>
        public const string Location = "Location";

        /// <summary>
        /// Element 'Children'.
        /// </summary>
        public const string Children = "Children";

        /// <summary>
        /// Element 'Folder'.
        /// </summary>
        public const string Folder = "Folder";

        /// <summary>
        /// Element 'Reference'.
        /// </summary>
        public const string Reference = "Reference";

        /// <summary>
        /// Element 'Target'.
        /// </summary>
        public const string Target = "Target";

        /// <summary>
        /// XPath 'Children/*'.
        /// </summary>
        public const string AllChildren = "Children/*";

        /// <summary>
        /// Element 'Elements'.
        /// </summary>
        public const string Elements = "Elements";

        /// <summary>
        /// Element 'Element'.
        /// </summary>
        public const string Element = "Element";

        /// <summary>
        /// Element 'X'.
        /// </summary>
        public const string X = "X";

        /// <summary>
        /// Element 'Y'.
        /// </summary>
        public const string Y = "Y";

        /// <summary>
        /// Element 'PrivateContent'.
        /// </summary>
        public const string PrivateContent = "PrivateContent";

        /// <summary>
        /// Element 'SharedContents'.
        /// </summary>
        public const string SharedContents = "SharedContents";

        /// <summary>
        /// Element 'Contents'.
        /// </summary>
        public const string Contents = "Contents";

        /// <summary>
        /// Element 'Content'.
        /// </summary>
        public const string Content = "Content";

        /// <summary>
        /// XPath 'Contents/Content'.
        /// </summary>
        public const string PathContents = "Contents/Content"; // Xpath

        /// <summary>
        /// Build a group element.
        /// </summary>
        /// <param name="sender">The group.</param>
        /// <returns>The created element.</returns>
        public static XElement GetXGroup(Node sender)
        {
            // A folder element carries the node key as its ID attribute, the identifier as a
            // child, and an empty Children list to fill later.
            var xelement = new XElement(Folder);
            xelement.Add(new XAttribute(Id, sender.Key));
            xelement.Add(new XElement(Identifier, sender.Identifier));
            xelement.Add(new XElement(Children));
            return xelement;
        }

        /// <summary>
        /// Returns the group if exists.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="catalog">The catalog.</param>
        /// <returns>The group.</returns>
        public static XElement GetXGroup(string id, XElement catalog)
        {
            // The id is inserted unquoted into the XPath, so it is compared as a number;
            // non-numeric ids match nothing or fail to parse.
            return
                ((System.Collections.IEnumerable)catalog.XPathEvaluate(string.Format(CultureInfo.InvariantCulture, "//Folder[@ID = {0}]", id)))
                    .Cast<XElement>()
                    .FirstOrDefault();
        }

        /// <summary>
        /// Creates the Xhierarchy for a group.
        /// </summary>
        /// <param name="target">The group target.</param>
        /// <param name="sender">The Xelement sender.</param>
        /// <returns>The Xhierarchy.</returns>
        public static XElement GetXHierarchy(Group target, XElement sender)
        {
            // The stack holds the chain from the root down to the target.
            var current = new Stack<Node>();
            Helper.GetRootStack(target, ref current, null);

            var parent = sender;
            // Each group is nested inside the previous group's Children, which rebuilds the path
            // from the root in order.
            foreach (var old in current.OfType<Group>().Select(GetXGroup))
            {
                if (parent != null)
                {
                    parent.Add(old);
                }

                // A null parent on the first pass only skips attaching; later groups still nest
                // inside each other.
                parent = old.Element(Children);
            }

            // Returns the Children element of the deepest group, or sender itself when the chain
            // contains no group.
            return parent;
        }

        /// <summary>
        /// Adds a Xreference to the group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="fragment">The fragment name.</param>
        /// <param name="targetId">The target name.</param>
        /// <returns>The element created.</returns>
        public static XElement AddXReference(XContainer group, string fragment, string targetId)
        {
            var xelement = new XElement(
                Reference,
                new XAttribute(Fragment, fragment),
                new XElement(Target, targetId));

            group.Add(xelement);
            return xelement;
        }

        /// <summary>
        /// Gets the or create an Xelement contained in catalog.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="catalog">The catalog.</param>
        /// <returns>The element.</returns>
        public static XElement GetOrCreate(string name, XContainer catalog)
        {
            // Only the first direct child with this name is returned, so repeated calls never
            // create a second one.
            var xelement = catalog.Element(name);
            if (xelement == null)
            {
                xelement = new XElement(name);
                catalog.Add(xelement);
            }

            return xelement;
        }

        /// <summary>
        /// Creates a change.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <param name="name">Name of the change.</param>
        /// <param name="type">Type of the change.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public static void CreateChange(XElement catalog, string name, string type, object oldValue, object newValue)
        {
            // All changes go under a single Changes element that is created on first use.
            var changes = GetOrCreate(Changes, catalog);
            // The change name becomes the element name, so it must be a valid XML name.
            var xoverride = new XElement(name, new XAttribute(Type, type));
            xoverride.Add(new XElement(OldValue, oldValue));
            xoverride.Add(new XElement(NewValue, newValue));

            changes.Add(xoverride);
        }

        /// <summary>
        /// Gets the value of the attribute.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The name of attribute.</param>
        /// <returns>The value of the attribute. Empty string if no attribute found.</returns>
        public static string GetAttributeValue(this XElement element, string name)
        {
            // A missing attribute gives an empty string, never null.
            var value = element.Attribute(name);
            if (value == null)
            {
                return string.Empty;
            }

            return value.Value;
        }

        /// <summary>
        /// Gets the value of the element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The name of the element.</param>
        /// <returns>The value of the element. Empty string if no element found.</returns>
        public static string GetValue(this XContainer element, string name)
        {
            // A missing child element gives an empty string, never null.
            var element2 = element.Element(name);
            if (element2 == null)
            {
                return string.Empty;
            }

            return element2.Value;
        }

        /// <summary>
        /// Gets the value of the element or returns an empty string if not found.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The name of the element.</param>
        /// <returns>The value of the element. Empty string if no element found.</returns>
        public static string TryGetValue(this XContainer element, string name)
        {
            var element2 = element.Element(name);
            if (element2 == null)
            {
                return string.Empty;
            }

            return element2.Value;
        }

        /// <summary>
        /// Gets the value of the attribute or returns an empty string if not found.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <returns>The value of the attribute. Empty string if no attribute found.</returns>
        public static string TryGetAttributeValue(this XElement element, string name)
        {
            var value = element.Attribute(name);
            if (value == null)
            {
                return string.Empty;
            }

            return value.Value;
        }

        /// <summary>
        /// Gets the attributes of the Xelement.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The list of attributes.</returns>
        public static Dictionary<string, string> GetAttributes(this XElement element)
        {
            // Throws if two attributes share a local name in different namespaces.
            return element.Attributes().ToDictionary(attribute => attribute.Name.LocalName, attribute => attribute.Value);
        }
    }
}
