#region Assemblies
using JaldeMex.ProcessExpert.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
    /// <summary>
    /// Static utilities for building and reading the XML catalog.
    /// </summary>
    public static class XCatalog
    {
        #region XCatalog
        public const string FileName = "Catalog.xml";
        public const string FileDomainName = "Domain.xml";
        public const string Catalog = "Catalog";
        public const string Id = "ID";
        public const string Identifier = "Identifier";
        public const string Version = "Version";
        public const string Signature = "Signature";
        public const string Exist = "Exist";
        public const string Conflict = "Conflict";
        #endregion

        #region Externalization
        const string ExternalizationExpression = "/Externalized/Object/Data";
        #endregion

        #region Catalog
        public const string AllChanges = "Changes/*";
        public const string Replace = "Replace";
        public const string NewValue = "NewValue";
        public const string OldValue = "OldValue";
        public const string Update = "Update";
        #endregion

        #region Templates
        public const string Templates = "Templates";
        public const string Template = "Template";
        public const string Type = "Type";
        public const string State = "State";
        public const string Description = "Description";
        public const string Class = "Class";
        public const string Dependencies = "Dependencies";
        public const string PathTemplates = Templates + "/" + Template;
        #endregion

        #region Status
        public const string NewVersion = "NewVersion";
        public const string NewState = "NewState";
        #endregion

        #region Location
        public const string Path = "Path";
        public const string ChangeDescription = "ChangeDescription";
        public const string NewBuildVersion = "NewBuildVersion";
        public const string NewMinorVersion = "NewMinorVersion";
        public const string NewMajorVersion = "NewMajorVersion";
        public const string NewIdentifier = "NewIdentifier";
        public const string Location = "Location";
        public const string PathElements = "Elements/Element";
        public const string X = "X";
        public const string Y = "Y";
        #endregion

        #region Groups
        public const string Folder = "Folder";
        public const string Children = "Children";
        public const string Reference = "Reference";
        public const string Target = "Target";
        public const string PathAllChildren = Children + "/*";
        public const string PathReferences = Children + "/" + Reference;
        public const string PathFolders = Children + "/" + Folder;
        #endregion

        #region Contents
        public const string Contents = "Contents";
        public const string Content = "Content";
        public const string PrivateContent = "PrivateContent";
        public const string SharedContents = "SharedContents";
        public const string PathContents = Contents + "/" + Content;
        #endregion

        #region Domain
        public const string Domain = "Domain";
        #endregion

        #region Externalization
        public const string Object = "Object";
        public const string Name = "Name";
        public const string Size = "Size";
        public const string Collection = "Collection";
        public const string Property = "Property";
        public const string String = "String";
        public const string Fragment = "Fragment";
        #endregion

        #region Used
        public const string Used = "Used";
        #endregion

        #region Methods

        public static XElement GetXContent(Content content)
        {
            var xContent = new XElement(Content);

            xContent.Add(new XAttribute(Id, content.Key));
            xContent.Add(new XElement(Identifier, content.Identifier));
            xContent.Add(new XElement(Version, content.Version));
            xContent.Add(new XElement(Signature, content.Signature));
            return xContent;
        }

        /// <summary>
        /// Get the XElement version of a template reference.
        /// </summary>
        /// <param name="reference">The template reference.</param>
        /// <returns>The XElement version of a template reference.</returns>
        public static XElement GetXReference(Reference reference)
        {
            var xReference = new XElement(XCatalog.Reference);

            xReference.Add(new XAttribute(Id, reference.Key));
            xReference.Add(new XElement(Target, reference.Target.Key));
            return xReference;
        }

        /// <summary>
        /// Get the catalog Xelement version of a template.
        /// </summary>
        /// <param name="template">The template we want to create the Xelement version of.</param>
        /// <param name="dependencies">The list of templates that depend on this one.</param>
        /// <param name="database">The name of the database.</param>
        /// <returns>The XElement that represents the Catalog version of a template.</returns>
        public static XElement GetXTemplate(BaseTemplate template, IList<BaseTemplate> dependencies, string database = "")
        {
            var xTemplate = new XElement(XCatalog.Template);

            xTemplate.Add(new XAttribute(Id, template.Key));
            xTemplate.Add(new XElement(Identifier, template.Identifier));
            xTemplate.Add(new XElement(Version, template.Version.ToString()));
            // Type is read through dynamic because BaseTemplate itself does not expose it. A
            // template subclass without a Type member fails at run time.
            xTemplate.Add(new XElement(Type, ((dynamic)template).Type.ToString()));
            xTemplate.Add(new XElement(State, template.State.ToString()));

            if (!String.IsNullOrEmpty(template.Description))
            {
                xTemplate.Add(new XElement(Description, template.Description));
            }

            xTemplate.Add(new XElement(Signature, template.Signature.ToString()));
            xTemplate.Add(new XElement(Class, template.GetType().FullName));

            // Dependencies are written as a comma-separated list of keys. The element is omitted
            // when the list is empty. A null list throws.
            if (dependencies.Any())
            {
                xTemplate.Add(new XElement(Dependencies, String.Join(",", dependencies.Select(d => d.Key))));
            }

            // Used is emitted only when a database name is given. The template is passed with the
            // as operator, so a BaseTemplate that is not a Template arrives as null.
            if (!String.IsNullOrEmpty(database))
            {
                if (global::JaldeMex.ProcessExpert.Templatization.Domain.IsTemplateReferencedInSystem(template as Template, database))
                {
                    xTemplate.Add(new XElement(Used, "Yes"));
                }
                else
                {
                    xTemplate.Add(new XElement(Used, "No"));
                }
            }

            return xTemplate;
        }

        /// <summary>
        /// Get the XElement version of the group.
        /// </summary>
        /// <param name="group">The group we want to do the conversion for.</param>
        /// <returns>The XElement that corresponds to the group.</returns>
        public static XElement GetXGroup(Group group)
        {
            var xGroup = new XElement(XCatalog.Folder);

            xGroup.Add(new XAttribute(Id, group.Key));
            xGroup.Add(new XElement(Identifier, group.Identifier));
            return xGroup;
        }

        /// <summary>
        /// Get the XElement of a template reference from XML catalog.
        /// </summary>
        /// <param name="catalog">The XML catalog we want to search from.</param>
        /// <param name="reference">The template reference we want to search for.</param>
        /// <param name="templateId">The template id we want to search for.</param>
        /// <returns>The XElement of the template reference that matches the arguments in the XML catalog.</returns>
        public static XElement GetXReference(XElement catalog, Reference reference, string templateId)
        {
            if (reference == null || reference.Parent == null)
            {
                return null;
            }

            // References whose parent is the Root are looked up under the top folder. All others
            // are looked up by the parent's full path.
            var group = GetXGroup(catalog, reference.Parent is Root ? "Global Templates" : reference.Parent.FullPath());

            if (group == null)
            {
                return null;
            }

            // Matching is done on the Target element's text. A reference with no Target yields an
            // empty string and only matches an empty templateId.
            return group.XPathSelectElements(PathReferences).FirstOrDefault(n => n.TryGetValue(Target) == templateId);
        }

        /// <summary>
        /// Get the XElement of a group with a specified path from an XML catalog.
        /// </summary>
        /// <param name="catalog">The XML catalog to search from.</param>
        /// <param name="path">The path of group we want to find.</param>
        /// <returns>The XELement of the group with a given path.</returns>
        public static XElement GetXGroup(XElement catalog, string path)
        {
            // The path is split on backslashes, and each segment must match the Identifier of a
            // direct Folder child at that depth. For example, "A\B" finds Folder A under the top
            // folder, then Folder B under A.
            var identifiers = path.Split('\\');
            var xContext = catalog.Element(Folder);

            if (xContext == null)
            {
                return null;
            }

            // "Global Templates" is the name used for the root, and it maps to the top-level
            // Folder itself rather than to a child with that identifier.
            if (path == "Global Templates")
            {
                return xContext;
            }

            var context = xContext;

            foreach (var identifier in identifiers)
            {
                context = context.XPathSelectElements(PathFolders).FirstOrDefault(f => f.TryGetValue(Identifier) == identifier);

                if (context == null)
                {
                    // When a segment does not match, context is null and the loop stops, so any
                    // missing level makes the method return null.
                    break;
                }
            }

            return context;
        }

        /// <summary>
        /// Get the XElement of content from XML catalog.
        /// </summary>
        /// <param name="catalog">The XML catalog to search from.</param>
        /// <returns>The XELement of the content that is in the XML catalog.</returns>
        public static XElement GetXContents(XElement catalog)
        {
            // Returns the existing Contents element, or creates it and appends it to the catalog.
            // Calling this therefore changes the catalog the first time.
            var xContents = catalog.Element(Contents);

            if (xContents != null)
            {
                return xContents;
            }

            xContents = new XElement(Contents);
            catalog.Add(xContents);
            return xContents;
        }

        /// <summary>
        /// Get the XElement version of the domain.
        /// </summary>
        /// <returns>XElement version of the domain.</returns>
        public static XElement GetXDomain()
        {
            var xDomain = new XElement(XCatalog.Domain);

            xDomain.Add(new XElement(Version, Helper.Version));
            return xDomain;
        }

        #endregion

        #region Externalization
        #region Methods
        /// <summary>
        /// Builds the externalized object for one catalog folder and recurses into its child
        /// folders and references in document order. Each object gets a fresh Guid as its ID, so
        /// two calls on the same folder never produce identical IDs.
        /// </summary>
        private static XElement GetExFolder(XElement folder)
        {
            // Create object for folder.
            var exObject = new XElement("Item", new XAttribute("type", typeof(Folder).FullName), new XAttribute("id", Guid.NewGuid()));
            // Add property for identifier.
            var exIdentifierProperty = new XElement(Identifier, folder.TryGetValue(Identifier));
            // Create collection for children.
            var xChildren = folder.XPathSelectElements(PathAllChildren).ToList();
            // The Size attribute is set from the child count taken before any children are added.
            // It stays correct because exactly one element is added per child below.
            var exChildrenCollection = new XElement(Children, new XAttribute(Size, xChildren.Count));
            // Create property for children.
            var exChildrenProperty = exChildrenCollection;

            foreach (var xChild in xChildren)
            {
                // Any child that is not named Folder is treated as a reference. An unexpected
                // element name therefore goes through GetExReference and needs a Fragment
                // attribute.
                exChildrenCollection.Add(xChild.Name == XCatalog.Folder ? GetExFolder(xChild) : GetExReference(xChild));
            }

            exObject.Add(exIdentifierProperty);
            exObject.Add(exChildrenProperty);
            return exObject;
        }

        /// <summary>
        /// Produces an object whose Target property carries the reference's Fragment attribute. A
        /// missing Fragment attribute makes Attribute return null and throws here.
        /// </summary>
        private static XElement GetExReference(XElement reference)
        {
            // Create object for reference.
            var exObject = new XElement("Item", new XAttribute("type", typeof(Reference).FullName), new XAttribute("id", Guid.NewGuid()));
            // Create property for target.
            var exTargetProperty = new XElement(Target, new XAttribute("fragment", reference.Attribute(Fragment).Value));
            exObject.Add(exTargetProperty);
            return exObject;
        }
        #endregion

        #region Public
        /// <summary>
        /// Returns the copy-and-paste exchange text for the children of a catalog folder, not for
        /// the folder itself. It starts from an empty serialized CopyResult for the root so that
        /// the envelope matches what the serializer produces.
        /// </summary>
        public static string Format(XElement folder)
        {
            try
            {
                var document = XDocument.Parse(Helper.Serialize(new Queries.CopyResult() { Aggregate = Root.Instance.Key, Data = new List<global::JaldeMex.ProcessExpert.Data.Entity>() }));
                // Takes the first Collection matched by the Data property path. First throws if
                // the serialized CopyResult does not contain that path.
                var exCollection = ((System.Collections.IEnumerable)document.XPathEvaluate(String.Format(System.Globalization.CultureInfo.InvariantCulture, ExternalizationExpression))).Cast<XElement>().First();

                foreach (var xChild in folder.XPathSelectElements(PathAllChildren))
                {
                    exCollection.Add(xChild.Name == XCatalog.Folder ? GetExFolder(xChild) : GetExReference(xChild));
                }

                // Size is recomputed after the appends, because the template collection was
                // serialized empty. For example, two folders and one reference give Size 3.
                exCollection.SetAttributeValue(Size, exCollection.Elements().Count());
                return document.ToString();
            }
            catch (Exception exception)
            {
                // Rethrows only the inner exception. When an exception has no inner one, this
                // throws a null, which surfaces as a NullReferenceException and loses the original
                // stack trace.
                throw exception.InnerException;
            }
        }
        #endregion
        #endregion

        #region Extensions
        /// <summary>
        /// Gets a String value from an Element.
        /// </summary>
        /// <param name="element">Element.</param>
        /// <param name="name">Name.</param>
        /// <returns>String value.</returns>
        public static string TryGetValue(this XContainer element, string name)
        {
            var elem = element.Element(name);
            if (elem == null)
            {
                // A missing child element returns an empty string rather than null, so callers
                // compare against "" instead of checking for null.
                return string.Empty;
            }

            return elem.Value;
        }

        #endregion


        #region Send

        /// <summary>
        /// Sends notifications according to a catalog.
        /// </summary>
        /// <param name="catalog">Catalog.</param>
        /// <param name="templates">Templates.</param>
        public static void SendCatalogExported(XContainer catalog, List<BaseTemplate> templates)
        {
            var path = new List<string>();
            XCatalog.SendFolderCatalogExported(catalog.Element(Folder), ref path, templates);
        }

        /// <summary>
        /// Sends notifications for a folder in a catalog.
        /// </summary>
        /// <param name="folder">Folder.</param>
        /// <param name="path">Path.</param>
        /// <param name="templates">Templates.</param>
        private static void SendFolderCatalogExported(XContainer folder, ref List<string> path, List<BaseTemplate> templates)
        {
            var identifier = folder.TryGetValue(Identifier);
            var text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} is exported", identifier);
            // Each folder notification uses the parent path joined with backslashes plus its own
            // identifier. At the top level the path is empty, which gives a leading backslash, for
            // example "\Global".
            Core.NotificationHelper.SendNotification("Export", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}", string.Join("\\", path), "\\", identifier), text, Folder, false);
            // The folder's identifier is pushed before its children are visited, so descendants
            // see it in their path.
            path.Add(identifier);
            var count = path.Count - 1;

            // OrderBy on a bool puts false first, so references are notified before subfolders.
            // The ordering is stable, so document order is kept within each group.
            foreach (var child in folder.XPathSelectElements(PathAllChildren).OrderBy(e => e.Name == Folder))
            {
                if (child.Name == Folder)
                {
                    SendFolderCatalogExported(child, ref path, templates);

                    // After a subfolder returns, the path is trimmed back to this folder's depth
                    // (count + 1 entries). This removes the identifiers that the recursion pushed.
                    if (path.Count > count + 1)
                    {
                        path.RemoveRange(count + 1, path.Count - count - 1);
                    }
                }
                else
                {
                    SendReferenceCatalogExported(child, ref path, templates);
                }
            }

        }

        /// <summary>
        /// Sends a notification for a reference in a catalog.
        /// </summary>
        /// <param name="reference">Reference.</param>
        /// <param name="path">Path.</param>
        /// <param name="templates">Templates.</param>
        private static void SendReferenceCatalogExported(XElement reference, ref List<string> path, IEnumerable<BaseTemplate> templates)
        {
            var signature = reference.Attribute(Fragment).Value;
            // Guid.Parse throws on a malformed Fragment. A reference whose signature matches no
            // exported template is silently skipped.
            var template = templates.FirstOrDefault(t => t.Signature == Guid.Parse(signature));
            if (template == null)
            {
                return;
            }
            var identifier = Helper.Format(template);
            var text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} is exported", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", identifier, " location"));
            Core.NotificationHelper.SendNotification("Export", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}", string.Join("\\", path), "\\", identifier), text, Reference, false);
        }
        #endregion
    }
}
