/*
 * Turns the topology tree into an XML catalog for export. It also reads such catalogs back for
 * import, or reads a 14-column CSV device list parsed into the same
 * Catalog/Folder/Children/Equipment shape. Export starts at Generate, which gathers the selected
 * root entities, stores their identifiers as a filter setting and walks down from the domain root
 * through GenerateNode, GenerateFolder and GenerateEquipment, keeping only branches that lead to a
 * selected entity. Before import, callers annotate each Equipment element in place: GetConflicts
 * handles XML catalogs and GetDeviceConflicts handles CSV rows from GetCatalog, each checking the
 * database for existing entities, clashing network addresses and missing templates; CheckNodes
 * then rejects entries whose target entity cannot be found. Two static flags are shared:
 * isPasswordProtected, raised while equipment is generated and written and cleared at the domain
 * root folder, and ImportConflictsGetInProgress, held true while GetConflicts runs.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security.Permissions;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Systems;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.Topology.Commands.ExportImport;
    using Helper = JaldeMex.ProcessExpert.Systems.Helper;

    /// <summary>
    /// Class Cataloger.
    /// </summary>
    public static class Cataloger
    {
        #region Constants

        /// <summary>
        /// The document
        /// </summary>
        public const string Document = "Catalog.xml";

        /// <summary>
        /// The root element name
        /// </summary>
        public const string Root = "Catalog";

        /// <summary>
        /// The element name folder
        /// </summary>
        public const string Folder = "Folder";

        /// <summary>
        /// The element name equipment
        /// </summary>
        public const string Equipment = "Equipment";

        /// <summary>
        /// The key
        /// </summary>
        public const string Key = "ID";

        /// <summary>
        /// The identifier
        /// </summary>
        public const string Identifier = "Identifier";

        /// <summary>
        /// The type
        /// </summary>
        public const string Type = "Type";

        /// <summary>
        /// The description
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// The error message
        /// </summary>
        public const string ErrorMessage = "ErrorMessage";

        /// <summary>
        /// The area
        /// </summary>
        public const string Area = "Area";

        /// <summary>
        /// The signature
        /// </summary>
        public const string Signature = "Signature";

        /// <summary>
        /// The class full name
        /// </summary>
        public const string Class = "Class";

        /// <summary>
        /// The action
        /// </summary>
        public const string Action = "Action";

        /// <summary>
        /// The address
        /// </summary>
        public const string Address = "Address";

        /// <summary>
        /// The device name
        /// </summary>
        public const string DeviceName = "DeviceName";

        /// <summary>
        /// The ip address.
        /// </summary>
        public const string Ip = "Ip";

        /// <summary>
        /// The version.
        /// </summary>
        public const string Version = "Version";

        /// <summary>
        /// The network.
        /// </summary>
        public const string Network = "Network";

        /// <summary>
        /// The action update
        /// </summary>
        public const string ActionUpdate = "UPDATE";

        /// <summary>
        /// The action update. Used for Device import.
        /// </summary>
        public const string ActionImportUpdate = "Update";
        /// <summary>
        /// The action create
        /// </summary>
        public const string ActionCreate = "CREATE";

        /// <summary>
        /// The action create. Used for Device import.
        /// </summary>
        public const string ActionImportCreate = "Create";

        /// <summary>
        /// The path
        /// </summary>
        public const string Path = "Path";

        /// <summary>
        /// The conflict
        /// </summary>
        public const string Conflict = "Conflict";

        /// <summary>
        /// The ip conflict
        /// </summary>
        public const string IpConflict = "IpConflict";

        /// <summary>
        /// The template conflict
        /// </summary>
        public const string TemplateConflict = "TemplateConflict";

        /// <summary>
        /// The invalid name
        /// </summary>
        public const string InvalidName = "InvalidName";

        /// <summary>
        /// The invalid action
        /// </summary>
        public const string InvalidAction = "InvalidAction";

        /// <summary>
        /// The template
        /// </summary>
        public const string Template = "Template";

        /// <summary>
        /// The row number
        /// </summary>
        public const string RowNumber = "RowNumber";

        /// <summary>
        /// The dependencies
        /// </summary>
        public const string Dependencies = "Dependencies";

        /// <summary>
        /// The child element name
        /// </summary>
        public const string Children = "Children";

        /// <summary>
        /// The equipment selector
        /// </summary>
        public const string EquipmentSelector = "//Equipment";

        /// <summary>
        /// The exist
        /// </summary>
        public const string Exist = "Exist";

        /// <summary>
        /// The warning
        /// </summary>
        public const string Warning = "Warning";

        /// <summary>
        /// The error
        /// </summary>
        public const string Error = "Error";

        /// <summary>
        /// The resolve
        /// </summary>
        public const string Resolve = "Resolve";

        /// <summary>
        /// The skip
        /// </summary>
        public const string Skip = "Skip";

        /// <summary>
        /// The override
        /// </summary>
        public const string Override = "Override";

        /// <summary>
        /// The rename
        /// </summary>
        public const string Rename = "Rename";

        /// <summary>
        /// The update
        /// </summary>
        public const string Update = "Update";

        /// <summary>
        /// The unit separator
        /// </summary>
        public const string UnitSeparator = "~";

        /// <summary>
        /// The comma separator
        /// </summary>
        public const char CommaSeparator = ',';

        /// <summary>
        /// The record separator
        /// </summary>
        public const string RecordSeparator = ";";

        /// <summary>
        /// The catalog password identifier
        /// </summary>
        public const string PasswordProtected = "PasswordProtected";

        /// <summary>
        /// Specifies whether the generated catalog is password protected.
        /// </summary>
        private static bool isPasswordProtected = false;
        #endregion

        /// <summary>
        /// The columns count for CSV import file
        /// </summary>
        private const int columnsCount = 14;

        /// <summary>
        /// Key under which Generate stores the array of selected identifiers in the setting object,
        /// and under which the IsExportable overloads read it back; a missing or empty array means
        /// everything is exportable.
        /// </summary>
        public const string ExportFilterSetting = "Filter";

        /// <summary>
        /// Gets a value indicating whether import conflicts get in progress.
        /// </summary>
        public static bool ImportConflictsGetInProgress { get; private set; }

        /// <summary>
        /// Generates the specified nodes.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <returns>System.String.</returns>
        public static XElement Generate(IList<NodeEntity> nodes)
        {
            var root = new XElement(Root);

            // Flattens each given node into the root entities beneath it: a root entity yields
            // only itself and a folder yields every root entity in its subtree, so passing one
            // folder selects every device under it.
            var entities = nodes.SelectMany(Collect).ToArray();
            // Only identifiers go into the filter, so two entities that share an identifier but
            // differ in type are both exported once either one is selected.
            var filter = entities.Select(e => e.Identifier).ToArray();
            // The tree is always walked from DomainRoot.Instance downward, so the given nodes
            // decide only which branches survive, not where the catalog starts.
            var setting = new Formatter(System.IO.Path.GetTempPath());
            setting.SetValue(ExportFilterSetting, filter);

            // With nothing selected the result is a bare Catalog element with no Folder at all,
            // rather than a domain root with no children.
            if (entities.Any())
                root.Add(GenerateNode(setting, DomainRoot.Instance));

            return root;
        }

        /// <summary>
        /// Dispatches by node kind: anything that is not a TopologyFolder is cast to
        /// TopologyRootEntity, so the tree may hold only these two kinds of node and the cast
        /// throws on any other.
        /// </summary>
        private static XElement GenerateNode(ISetting setting, NodeEntity node)
        {
            var folder = node as TopologyFolder;
            if (folder == null)
                return GenerateEquipment((TopologyRootEntity)node);

            return GenerateFolder(setting, folder);
        }

        private static XElement GenerateFolder(ISetting setting, TopologyFolder folder)
        {
            var element = new XElement(Folder);
            // The domain root is written under its type name instead of its own identifier, so the
            // top folder of every catalog carries the same Identifier text.
            element.Add(new XElement(Identifier, folder is DomainRoot ? typeof(DomainRoot).Name : folder.Identifier));
            element.Add(new XElement(Area, folder.Area));
            element.Add(new XElement(Description, folder.Description));
            var children = new XElement(Children);
            // Recurses into each child that passes the filter; a child folder passes when any root
            // entity anywhere below it is selected, so empty branches are dropped while the path
            // to each selected device is kept.
            foreach (var child in folder.Children.Where(f => setting.IsExportable(f)))
                children.Add(GenerateNode(setting, child));


            // This check runs after all children were generated, so any configurable equipment
            // below the domain root has already had the chance to raise the flag; the flag is then
            // cleared so the next Generate starts unprotected. Nested folders never write this
            // element.
            if (isPasswordProtected && folder is DomainRoot)
            {
                element.Add(new XElement(PasswordProtected, isPasswordProtected));
                isPasswordProtected = false;
            }

            // Children is appended last, after the optional PasswordProtected element.
            element.Add(children);
            return element;
        }

        private static XElement GenerateEquipment(TopologyRootEntity entity)
        {
            var element = new XElement(Equipment);
            // Key and Type go in attributes; Open later finds the existing entity from the Type
            // attribute plus the Identifier element, so both must survive a round trip unchanged.
            element.SetAttributeValue(Key, entity.Key);
            element.SetAttributeValue(Type, entity.EntityType);
            element.Add(new XElement(Identifier, entity.Identifier));
            element.Add(new XElement(Description, entity.Description));
            // On import GetChangeConflicts compares this signature with the stored entity's: equal
            // means Exist, different means Resolve.
            element.Add(new XElement(Signature, entity.Signature()));
            element.Add(new XElement(Class, entity.GetType().FullName));
            element.Add(new XElement(Address, string.Join(RecordSeparator, GetComposedAddresses(entity))));
            element.Add(new XElement(Template, string.Join(RecordSeparator, GetTemplates(entity))));

            //If any device Is password protected, then this setup will be protected
            if (entity is IConfigurable)
            {
                // The protection flag is raised only when the current system, looked up from the
                // data provider's database name, enforces offline security; a null system leaves
                // the flag as it is.
                PeSystem currentSystem = Helper.GetSystemFromNamespace(SvcExecutionContext.Current.DataProvider.Database);
                if (currentSystem != null)
                {
                    if (currentSystem.EnforceOfflineSecurity)
                        isPasswordProtected = true;
                }
            }

            // Collects the keys of every network that an Ethernet socket on any device in this
            // entity connects to, with duplicates removed; sockets with no connection point or no
            // network are skipped.
            var dependencies = Entities(entity)
                .OfType<Device>()
                .SelectMany(d => d.BuiltInCommunicationSockets).OfType<EthernetSocket>()
                .Where(s => s.ConnectionPoint != null && s.ConnectionPoint.Network != null)
                .Select(s => s.ConnectionPoint.Network.Key.ToString(CultureInfo.InvariantCulture))
                .Distinct();

            // Keys are formatted in invariant culture and joined with commas, for example 12,15.
            var dependenciesElement = new XElement(Dependencies, string.Join(CommaSeparator.ToString(), dependencies));
            element.Add(dependenciesElement);
            return element;
        }

        /// <summary>
        /// Gets the catalog version.
        /// </summary>
        /// <value>The catalog version.</value>
        public static string CatalogVersion { get { return CurrentVersion(); } }

        /// <summary>
        /// Reading the file version touches the assembly file on disk; the demand requires every
        /// caller on the stack to hold full trust where code access security is enforced.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        private static string CurrentVersion()
        {
            // Returns the file version resource of the assembly this class is compiled into, so
            // the catalog version follows that assembly's file version.
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        /// <summary>
        /// Depth-first extension used by Generate: a root entity yields itself and stops, and every
        /// other node is treated as a folder and searched recursively.
        /// </summary>
        private static IEnumerable<TopologyRootEntity> Collect(this NodeEntity entity)
        {
            var root = entity as TopologyRootEntity;
            if (root != null)
            {
                yield return root;
            }
            else
            {
                var folder = (TopologyFolder)entity;
                foreach (var child in folder.Children.SelectMany(Collect))
                    yield return child;
            }
        }

        /// <summary>
        /// Gets the composed addresses.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>IEnumerable&lt;System.String&gt;.</returns>
        public static IEnumerable<string> GetComposedAddresses(TopologyRootEntity entity)
        {
            IPAddress address;
            var addresses = Entities(entity)
                .OfType<Device>().SelectMany(d => d.BuiltInCommunicationSockets.OfType<EthernetSocket>()
                .Where(s => s.ConnectedNetwork != null && IPAddress.TryParse(s.Address, out address) && !IPAddress.IsLoopback(address))).Select(GetComposedAddress).ToList();

            return addresses;
        }

        /// <summary>
        /// Gets the composed address.
        /// </summary>
        /// <param name="socket">The socket.</param>
        /// <returns>System.String.</returns>
        public static string GetComposedAddress(EthernetSocket socket)
        {
            // Network identifier first, address second; GetIpConflicts relies on this exact format
            // to compare catalog entries with database sockets as plain strings.
            return socket.ConnectedNetwork.Identifier + UnitSeparator + socket.Address;
        }

        /// <summary>
        /// Gets the templates.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>IEnumerable&lt;System.String&gt;.</returns>
        public static IEnumerable<string> GetTemplates(TopologyRootEntity entity)
        {
            var templates = new List<string>();

            // The root entity's own template, if it has a reference instance, is listed first,
            // then nested equipment templates in depth-first order; one template may appear
            // several times, and GetTemplates(XElement) removes exact repeats on reading.
            var templatizedTopologyEntity = entity as ITemplatizedTopologyEntity;
            if (templatizedTopologyEntity != null && templatizedTopologyEntity.ReferenceInstance != null)
            {
                var rootTemplate = templatizedTopologyEntity.ReferenceInstance.Template;
                templates.Add(rootTemplate.Identifier + UnitSeparator + rootTemplate.Version);
            }

            // Walks every equipment below the root, each parent before its children, and adds an
            // identifier~version entry for each one that has a reference instance.
            foreach (ITemplatizedTopologyEntity item in Entities(entity))
            {
                if (item != null && item.ReferenceInstance != null)
                {
                    var itemTemplate = item.ReferenceInstance.Template;
                    templates.Add(itemTemplate.Identifier + UnitSeparator + itemTemplate.Version);
                }
            }

            return templates;
        }

        /// <summary>
        /// Collects the sockets.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>IEnumerable&lt;CommunicationSocket&gt;.</returns>
        public static IEnumerable<CommunicationSocket> CollectSockets(this TopologyRootEntity entity)
        {
            // Gathers into one list the sockets of every top-level equipment of the entity and of
            // all its descendants.
            return entity.Equipments.SelectMany(CollectSockets).ToList();
        }

        /// <summary>
        /// Collects the sockets.
        /// </summary>
        /// <param name="equipment">The equipment.</param>
        /// <returns>IEnumerable&lt;CommunicationSocket&gt;.</returns>
        public static IEnumerable<CommunicationSocket> CollectSockets(Equipment equipment)
        {
            // A device contributes its own built-in sockets before those of its children;
            // equipment that is not a device contributes only its children's sockets.
            var device = equipment as Device;
            if (device != null)
                foreach (var socket in device.BuiltInCommunicationSockets)
                    yield return socket;

            foreach (var socket in equipment.Children.SelectMany(CollectSockets))
                yield return socket;
        }

        /// <summary>
        /// Routes to the folder or root-entity overload; as in GenerateNode, a node that is not a
        /// folder must be a TopologyRootEntity.
        /// </summary>
        internal static bool IsExportable(this ISetting settings, NodeEntity entity)
        {
            var entitySettings = entity as TopologyFolder;
            if (entitySettings == null)
                return settings.IsExportable((TopologyRootEntity)entity);

            return settings.IsExportable(entitySettings);
        }

        private static bool IsExportable(this ISetting settings, TopologyFolder entity)
        {
            // The filter comes from the setting written by Generate; without one, every folder is
            // kept.
            var filter = settings.GetValue<string[]>(ExportFilterSetting);
            if (filter == null || filter.Length == 0)
                return true;

            // A folder is kept when any root entity at any depth under it is in the filter,
            // compared ordinally, so identifiers differing only in case do not match. A folder
            // with no root entities below it is never kept while a filter is set.
            return Entities(entity).Any(c => filter.Contains(c.Identifier, StringComparer.Ordinal));
        }

        private static bool IsExportable(this ISetting settings, TopologyRootEntity entity)
        {
            var filter = settings.GetValue<string[]>(ExportFilterSetting);
            if (filter == null || filter.Length == 0)
                return true;

            // A root entity is kept only when its own identifier is in the filter, with the same
            // ordinal comparison.
            return filter.Contains(entity.Identifier, StringComparer.Ordinal);
        }

        /// <summary>
        /// Yields every root entity under the folder in depth-first order, visiting children in the
        /// order Children lists them and descending into each subfolder as it is met.
        /// </summary>
        private static IEnumerable<TopologyRootEntity> Entities(TopologyFolder folder)
        {
            foreach (var child in folder.Children)
            {
                var entity = child as TopologyRootEntity;
                if (entity != null)
                    yield return entity;

                var childFolder = child as TopologyFolder;
                if (childFolder != null)
                {
                    foreach (var entityChild in Entities(childFolder))
                        yield return entityChild;
                }
            }
        }

        /// <summary>
        /// Yields each equipment under the root in pre-order: an equipment, then everything below
        /// it, then its next sibling.
        /// </summary>
        private static IEnumerable<Equipment> Entities(TopologyRootEntity entity)
        {
            foreach (var child in entity.Equipments)
            {
                yield return child;
                foreach (var nextChild in Entities(child))
                    yield return nextChild;
            }
        }

        /// <summary>
        /// Same pre-order walk over the children of one equipment; the equipment itself is not
        /// yielded.
        /// </summary>
        private static IEnumerable<Equipment> Entities(Equipment entity)
        {
            foreach (var child in entity.Children)
            {
                yield return child;
                foreach (var nextChild in Entities(child))
                    yield return nextChild;
            }
        }

        /// <summary>
        /// Lists the equipment.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <returns>List&lt;XElement&gt;.</returns>
        public static List<XElement> ListEquipment(XElement catalog)
        {
            // The // prefix selects Equipment elements at any depth, in document order, so
            // equipment inside nested folders is found too.
            string xpath = "//" + Equipment;
            return catalog.XPathSelectElements(xpath).ToList();
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>List&lt;XElement&gt;.</returns>
        public static List<XElement> GetChildren(XElement element)
        {
            // Returns the direct child elements of this element's Children element, folders and
            // equipment alike; an element without Children gives an empty list.
            return element.XPathSelectElements("Children" + "/*").ToList();
        }

        /// <summary>
        /// Finds the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="identifier">The identifier.</param>
        /// <returns>TopologyRootEntity.</returns>
        public static TopologyRootEntity Find(string type, string identifier)
        {
            // Queries the database by identifier, then picks the first match whose EntityType
            // equals the given type, so entities may share an identifier when their types differ;
            // the result is null when none matches.
            return SvcExecutionContext.Current.DataProvider.Where<TopologyRootEntity>("Identifier = ?", identifier).FirstOrDefault(e => e.EntityType == type);
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetIdentifier(XElement element)
        {
            // Accessors that read a child element return an empty string when it is missing, while
            // those that read attributes, such as GetAction, GetRowNumber, GetType and
            // GetConflict, need the attribute present and throw when it is absent.
            var identifier = element.XPathSelectElement(Cataloger.Identifier);
            if (identifier == null)
                return string.Empty;

            return identifier.Value;
        }

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetAction(XElement element)
        {
            return element.Attribute(Action).Value;
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetTemplate(XElement element)
        {
            var template = element.XPathSelectElement(Cataloger.Template);
            if (template == null)
                return string.Empty;

            return template.Value;
        }

        /// <summary>
        /// Gets the row number.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetRowNumber(XElement element)
        {
            return element.Attribute(RowNumber).Value;
        }

        /// <summary>
        /// Gets the composed address.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public static List<string> GetComposedAddress(XElement element)
        {
            var addresses = element.XPathSelectElement(Cataloger.Address);
            if (addresses == null)
                return new List<string>();
            // Splits on semicolons keeping empty entries, so an empty Address element gives a list
            // holding one empty string rather than an empty list.
            return addresses.Value.Split(new string[] { RecordSeparator }, StringSplitOptions.None).ToList();
        }

        /// <summary>
        /// Gets the templates.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public static List<string> GetTemplates(XElement element)
        {
            var templates = element.XPathSelectElement(Cataloger.Template);
            if (templates == null)
                return new List<string>();
            // Same split as for addresses, with exact repeats removed; GetTemplateConflicts later
            // skips blank entries.
            return templates.Value.Split(new string[] { RecordSeparator }, StringSplitOptions.None).Distinct().ToList();
        }

        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetArea(XElement element)
        {
            var area = element.XPathSelectElement(Cataloger.Area);
            if (area == null)
                return string.Empty;

            return area.Value;
        }

        /// <summary>
        /// Gets the device type.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetType(XElement element)
        {
            return element.Attribute(Type).Value;
        }

        /// <summary>
        /// Gets the conflict.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetConflict(XElement element)
        {
            return element.Attribute(Conflict).Value;
        }

        /// <summary>
        /// Updates the action.
        /// </summary>
        /// <param name="element">The element.</param>
        public static void UpdateConflict(XElement element)
        {
            // Only elements whose action is update, in any letter case, get Conflict set to
            // Override; any other action leaves the current Conflict value untouched.
            if (GetAction(element).ToUpper() == Cataloger.ActionUpdate)//if updation,then only check what conflicts would be.if creation,conflicts can be skip
            {
                element.SetAttributeValue(Conflict, Override);
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetDescription(XElement element)
        {
            var description = element.XPathSelectElement(Cataloger.Description);
            if (description == null)
                return string.Empty;

            return description.Value;
        }

        /// <summary>
        /// Gets the signature.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>Guid.</returns>
        public static Guid GetSignature(XElement element)
        {
            var signature = element.XPathSelectElement(Cataloger.Signature);
            if (signature == null)
                return Guid.Empty;

            // A missing Signature element gives Guid.Empty; otherwise the text is parsed with
            // Value.Parse.
            return Value.Parse<Guid>(signature.Value);
        }

        /// <summary>
        /// Opens the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>TopologyRootEntity.</returns>
        public static TopologyRootEntity Open(XElement element)
        {
            // Uses the Type attribute and Identifier element together; for CSV rows the Type
            // attribute stays empty until GetDeviceConflicts fills it in.
            var type = GetType(element);
            var identifier = GetIdentifier(element);
            return Find(type, identifier);
        }

        /// <summary>
        /// Gets the class full name.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetClassId(XElement element)
        {
            var classId = element.XPathSelectElement(Cataloger.Class);
            if (classId == null)
                return string.Empty;

            return classId.Value;
        }

        /// <summary>
        /// Gets the serial identifier.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetSerialId(XElement element)
        {
            // Reads the same Signature element as GetSignature but returns the raw text, or an
            // empty string when it is absent.
            var signature = element.XPathSelectElement(Cataloger.Signature);
            if (signature == null)
                return string.Empty;

            return signature.Value;
        }

        /// <summary>
        /// Gets the conflicts.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <returns>XElement.</returns>
        public static XElement GetConflicts(XElement catalog)
        {
            // The flag is cleared in the finally block, so it drops back even when a database
            // lookup throws partway through the loop.
            ImportConflictsGetInProgress = true;
            try
            {
                foreach (var element in ListEquipment(catalog))
                {
                    // Conflict ends up as Exist or Resolve when the entity exists with the same
                    // class, as Type when it exists under another class, and empty when it is new.
                    var entity = Open(element);

                    if (entity != null)
                    {
                        if (GetClassId(element) == entity.GetType().FullName)
                        {
                            var conflict = GetChangeConflicts(element);
                            element.SetAttributeValue(Conflict, conflict);
                        }
                        else
                            element.SetAttributeValue(Conflict, Type);
                    }
                    else
                        element.SetAttributeValue(Conflict, string.Empty);

                    // IP conflicts are checked for every entry, new or existing; template
                    // conflicts here use version mode, so a template present in the system only
                    // under another version still counts as unresolved.
                    UpdateIpConflicts(element);
                    UpdateTemplateConflicts(element, false);
                }
            }
            finally
            {
                ImportConflictsGetInProgress = false;
            }

            // The same catalog instance is returned, its Equipment elements changed in place.
            return catalog;
        }

        /// <summary>
        /// Updates the ip conflicts.
        /// </summary>
        /// <param name="node">The node.</param>
        private static void UpdateIpConflicts(XElement node)
        {
            // For each clash one IpConflict child records the other entity's network, address and
            // full path, and the element's IpConflict attribute is set to true.
            var conflicts = GetIpConflicts(node);
            if (conflicts.Any())
            {
                node.SetAttributeValue(Cataloger.IpConflict, true);
                // Item2 holds the network identifier at index 0 and the address at index 1, as
                // built in GetIpConflicts.
                foreach (var conflict in conflicts)
                    node.Add(
                        new XElement(
                                Cataloger.IpConflict,
                                new XAttribute(Network, conflict.Item2[0]),
                                new XAttribute(Ip, conflict.Item2[1]),
                                new XAttribute(Path, conflict.Item1)));
            }
        }

        /// <summary>
        /// Updates the template conflicts.
        /// </summary>
        /// <param name="node">The device.</param>
        private static bool UpdateTemplateConflicts(XElement node, bool isImportDevices = true)
        {
            // The default true checks only that each template exists; GetConflicts passes false to
            // compare versions. The return value tells IsTemplateConflict whether anything was
            // added.
            var unresolved = GetTemplateConflicts(node, isImportDevices);
            bool hasTemplateConflicts = unresolved.Any();
            if (hasTemplateConflicts)
            {
                node.SetAttributeValue(Cataloger.TemplateConflict, true);
                foreach (var pair in unresolved)
                    node.Add(
                        new XElement(
                                Cataloger.TemplateConflict,
                                new XAttribute(Cataloger.Template, pair.Key),
                                new XAttribute(Cataloger.Version, pair.Value)));
            }
            return hasTemplateConflicts;
        }

        /// <summary>
        /// Gets the catalog.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>List&lt;XElement&gt;.</returns>
        public static List<XElement> GetCatalog(string file)
        {
            try
            {
                // The whole file is read at once and each line is one row, so a quoted field
                // cannot span lines.
                string[] lines = File.ReadAllLines(file);

                // The first line must be the header, with exactly 14 comma-separated columns in
                // the fixed order checked below. A field in double quotes may hold commas.
                if (lines.Count() == 0)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Selected file is empty"));
                }

                string header = lines.First();

                // The header is split on every comma without quote handling, unlike the data rows,
                // which go through SplitRow.
                var headers = header.Split(CommaSeparator);
                if (headers.Count() != Cataloger.columnsCount)
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Header row column count is '{0}' in the selected file but expected column count is '{1}'.", headers.Count(), Cataloger.columnsCount));

                // Names are compared ordinally, so letter case and surrounding spaces must match
                // exactly; having 14 columns is not enough on its own.
                if (!headers[0].Equals(Cataloger.Action) ||
                    !headers[1].Equals(Cataloger.DeviceName) ||
                    !headers[2].Equals(Cataloger.Description) ||
                    !headers[3].Equals(Cataloger.Template) ||
                    !headers[4].Equals("IPAddress") ||
                    !headers[5].Equals("SubnetMask") ||
                    !headers[6].Equals(Cataloger.Key) ||
                    !headers[7].Equals("EthernetNetwork") ||
                    !headers[8].Equals("Privilege") ||
                    !headers[9].Equals("IOSType") ||
                    !headers[10].Equals("EnableDHCP") ||
                    !headers[11].Equals("IdentifyByDeviceName") ||
                    !headers[12].Equals("MACAddress") ||
                    !headers[13].Equals("DTMDeviceName"))
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Header row column names are not correct.Header row column names must be in the following order \n 'Action',\n'DeviceName', \n'Description', \n'Template', \n'IPAddress', \n'SubnetMask', \n'ID', \n'EthernetNetwork', \n'Privilege', \n'IOSType', \n'EnableDHCP', \n'IdentifyByDeviceName', \n'MACAddress', \n'DTMDeviceName'."));

                // A header with no rows after it is rejected here, while rows that all turn out
                // blank or malformed still yield a catalog with no equipment.
                if(lines.Count() == 1)
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Selected file contains no device data"));

                // The result is one Catalog root holding one Folder, without Identifier, Area or
                // Description elements, whose Children element holds one Equipment element per
                // usable row.
                XElement element = new XElement(Root, new XElement(Folder,
                    new XElement(Children, CreateEquipments(lines))));
                return new List<XElement> { element };
            }
            catch (IOException ex)
            {
                throw ex;
            }
            catch (IndexOutOfRangeException)
            {
                // An index error anywhere in parsing is reported as a corrupted file naming the
                // path; IOException and every other exception leave through the rethrowing
                // handlers.
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Csv file '{0}' is corrupted", file));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates the equipments.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>List&lt;XElement&gt;.</returns>
        private static IEnumerable<XElement> CreateEquipments(string[] source)
        {
            // rowCount starts at 1 for the first data line and grows for every line, kept or
            // skipped, so RowNumber is the row's position below the header: the fourth line of the
            // file gets RowNumber 3.
            int rowCount = 1;
            IList<XElement> equipments = new List<XElement>();
            for (int index = 1; index < source.Length; index++)
            {
                var fields = SplitRow(source[index]);

                // Rows that do not split into exactly 14 fields are dropped without error, and
                // rows whose fields are all empty, such as a line of 13 commas, are skipped as
                // well.
                if (fields != null && fields.Count() == Cataloger.columnsCount)
                {
                    if (!fields.All<string>(x => string.IsNullOrEmpty(x)))
                        equipments.Add(CreateEquipment(fields, rowCount));
                }

                rowCount++;
            }

            return equipments;
        }

        /// <summary>
        /// Writes a field for a device row: one holding a comma or a double quote goes in double
        /// quotes, its quotes doubled, so that SplitRow reads it back whole.
        /// </summary>
        internal static string CsvField(string value)
        {
            // A field containing a comma or quote is wrapped in quotes with inner quotes doubled:
            // a,b becomes "a,b" and 5" pipe becomes "5"" pipe"; any other value, null included,
            // comes back unchanged.
            return value != null && value.IndexOfAny(new[] { CommaSeparator, '"' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }

        /// <summary>
        /// Splits a device row at the commas that stand outside double quotes; a quoted field is
        /// read without its quotes, a doubled quote in it as one.
        /// </summary>
        private static string[] SplitRow(string row)
        {
            // Example: the row a,"b,c",d splits into a, b,c and d; a row with no commas gives one
            // field, so an empty line gives one empty field and fails the 14-field check.
            var fields = new List<string>();
            var field = new System.Text.StringBuilder();
            bool quoted = false;
            for (int i = 0; i < row.Length; i++)
            {
                if (quoted && row[i] == '"')
                {
                    // A quote inside quotes closes the field unless the next character is also a
                    // quote; then quoting continues, one quote is appended and the index skips the
                    // second one.
                    quoted = i + 1 < row.Length && row[i + 1] == '"';
                    if (quoted)
                    {
                        field.Append(row[i++]);
                    }
                }
                else if (!quoted && row[i] == '"' && field.Length == 0)
                {
                    // A quote opens quoting only at the very start of a field; a quote later in an
                    // unquoted field is kept as an ordinary character.
                    quoted = true;
                }
                else if (!quoted && row[i] == CommaSeparator)
                {
                    // A comma outside quotes ends the current field; characters between a closing
                    // quote and the next comma are appended to the same field.
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(row[i]);
                }
            }

            // The last field is added after the loop, so a trailing comma yields a final empty
            // field and n unquoted commas always give n+1 fields.
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        /// <summary>
        /// Creates the equipment.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>XElement.</returns>
        private static XElement CreateEquipment(string[] fields, int rowCount)
        {
            string composedAddress = null;
            if(!string.IsNullOrEmpty(fields[7]))
            {
                composedAddress = fields[7];
            }
            if(!string.IsNullOrEmpty(composedAddress))
            {
                composedAddress = composedAddress + Cataloger.UnitSeparator;
            }
            if(!string.IsNullOrEmpty(fields[4]))
            {
                composedAddress = composedAddress + fields[4];
            }
            else
            {
                composedAddress = fields[7];
            }
            // Normalises the Action column: any casing of create or update becomes Create or
            // Update; any other text is kept as typed and later flagged by GetDeviceConflicts.
            string type = fields[0];
            if (type.ToUpper() == Cataloger.ActionCreate)
                type = Cataloger.ActionImportCreate;
            else if (type.ToUpper() == Cataloger.ActionUpdate)
                type = Cataloger.ActionImportUpdate;
            // Type, Class and Conflict start empty and are filled later by GetDeviceConflicts from
            // the template; the raw CSV columns are kept as elements, and RowNumber ties each
            // element back to its source row.
            return new XElement(Cataloger.Equipment,
                                    new XAttribute(Cataloger.Type, string.Empty),
                                    new XAttribute(Cataloger.Action, type),
                                    new XAttribute(Cataloger.RowNumber, rowCount),
                                    new XElement("SubnetMask", fields[5]),
                                    new XElement(Cataloger.Key, fields[6]),
                                    new XElement("EthernetNetwork", fields[7]),
                                    new XAttribute(Cataloger.Conflict, string.Empty),
                                    new XElement(Cataloger.Identifier, fields[1]),
                                    new XElement("IPAddress", fields[4]),
                                    new XElement(Cataloger.Description, fields[2]),
                                    new XElement(Cataloger.Class, string.Empty),
                                    new XElement(Cataloger.Address, composedAddress),
                                    new XElement("Privilege", fields[8]),
                                    new XElement("IOSType", fields[9]),
                                    new XElement("EnableDHCP", fields[10]),
                                    new XElement("IdentifyByDeviceName", fields[11]),
                                    new XElement("MACAddress", fields[12]),
                                    new XElement("DTMDeviceName", fields[13]),
                                    new XElement(Cataloger.Template, fields[3]));
        }

        /// <summary>
        /// Gets the device conflicts.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <returns>XElement.</returns>
        internal static XElement GetDeviceConflicts(XElement catalog)
        {
            // Templates are looked up once per call by their Hardware Family attribute; each row's
            // Template value must equal one of these identifiers exactly.
            var List_modbus_templates = JaldeMex.ProcessExpert.Templatization.Domain.GetTemplatesFromAttribute("Hardware Family", "Modbus TCP Device");
            var List_Ethernet_templates = JaldeMex.ProcessExpert.Templatization.Domain.GetTemplatesFromAttribute("Hardware Family", "Ethernet IP Device");
            foreach (var element in ListEquipment(catalog))
            {
                // CSV-built elements always carry a Template element, so reading it directly here
                // finds a value.
                string template = element.Element(Cataloger.Template).Value;
                bool isModbusTemplate = false;
                bool isEthernetTemplate = false;
                if (List_modbus_templates != null)
                {
                    isModbusTemplate = List_modbus_templates.Any(temp => temp.Identifier == template);
                }
                if (List_Ethernet_templates != null)
                {
                    isEthernetTemplate = List_Ethernet_templates.Any(temp => temp.Identifier == template);
                }
                // A Modbus match wins when a template appears in both lists. A row matching
                // neither still gets the Modbus type, but its Class stays empty and
                // IsTemplateConflict later reports it as an invalid template name.
                if (isModbusTemplate == true)
                {
                    element.SetAttributeValue(Cataloger.Type, "Modbus TCP Device-IO");
                    element.SetElementValue(Cataloger.Class, "JaldeMex.ProcessExpert.Topology.ModbusRootEntity");
                }
                else if (isEthernetTemplate == true)
                {
                    element.SetAttributeValue(Cataloger.Type, "Ethernet IP Device-IO");
                    element.SetElementValue(Cataloger.Class, "JaldeMex.ProcessExpert.Topology.EthernetIpDeviceRootEntity");
                }
                else
                {
                    element.SetAttributeValue(Cataloger.Type, "Modbus TCP Device-IO");
                }
                string errorMessage;
                // The identifier is checked with IsValid against
                // Constants.IdentifierAllowedLength; on failure the returned message is replaced
                // with a fixed one, the row gets an InvalidName attribute and child, and every
                // later check for that row is skipped.
                if (!Cataloger.GetIdentifier(element).IsValid(true, true, Constants.IdentifierAllowedLength, out errorMessage))
                {
                    errorMessage = "The identifier\n- Must start with a letter.\n- Cannot contain any special character other than underscore ( _ ).\n- Length cannot exceed 32 characters.";
                    element.SetAttributeValue(InvalidName, true);
                    element.Add(
                        new XElement(
                            InvalidName,
                            new XAttribute(ErrorMessage, errorMessage)));
                }
                else
                {
                    // The exists check runs after Type is set above, because Open looks the entity
                    // up by Type and Identifier.
                    string existsConflict = GetDeviceExistsConflicts(element);
                    if (string.IsNullOrEmpty(existsConflict))
                        element.SetAttributeValue(Conflict, string.Empty);
                    else
                        element.SetAttributeValue(Conflict, existsConflict);

                    string templateValue = GetTemplate(element);
                    // The action is checked only when the template is fine, and IP conflicts only
                    // when the action is Create or Update, so each row shows at most one of these
                    // three kinds of problem.
                    if (IsTemplateConflict(element, isModbusTemplate, isEthernetTemplate, templateValue) == false)
                    {
                        var actionValue = GetAction(element);
                        if (string.IsNullOrEmpty(actionValue) || (actionValue.ToUpper() != Cataloger.ActionCreate && actionValue.ToUpper() != Cataloger.ActionUpdate))
                        {
                            element.SetAttributeValue(InvalidAction, true);
                            element.Add(
                                  new XElement(
                                      InvalidAction,
                                  new XAttribute(ErrorMessage, "Allowed action are Create and Update")));
                        }
                        else
                            UpdateIpConflicts(element);
                    }
                }
            }
            // Returns the same catalog with every Equipment element changed in place.
            return catalog;
        }

        /// <summary>
        /// valid template
        /// </summary>
        /// <param name="node">The element.</param>
        /// <param name="isModbusTemplate">Specify Modbus template is valid</param>
        /// <param name="isEthernetTemplate">Specify Ethernet template is valid</param>
        /// <param name="templateValue">The template.</param>
        /// <returns></returns>
        private static bool IsTemplateConflict(XElement node, bool isModbusTemplate, bool isEthernetTemplate, string templateValue)
        {
            // Checks in order and stops at the first problem found: an empty template, then a
            // template outside both device families, then a template missing from the database.
            // The first two add only a TemplateConflict child with a fixed message.
            if (string.IsNullOrEmpty(templateValue))
            {
                node.Add(
                    new XElement(
                            Cataloger.TemplateConflict,
                            new XAttribute(Cataloger.Template, "Empty Template Name"),
                            new XAttribute(Cataloger.Version, "Template does not exist")));

                return true;
            }
            if (isModbusTemplate == false && isEthernetTemplate == false)
            {
                node.Add(
                    new XElement(
                            Cataloger.TemplateConflict,
                            new XAttribute(Cataloger.Template, "Invalid Template Name"),
                            new XAttribute(Cataloger.Version, "Only device template is allowed")));
                return true;
            }
            // UpdateTemplateConflicts with true checks existence only and adds its own
            // TemplateConflict children and attribute when a template is missing.
            if (UpdateTemplateConflicts(node, true) == true)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gets the change conflicts.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>System.String.</returns>
        public static string GetChangeConflicts(XElement node)
        {
            var data = Open(node);
            if (data == null)
                return string.Empty;
            // Exist when the catalog signature equals the stored entity's, Resolve otherwise; no
            // stored entity gives an empty string.
            return GetSignature(node) == data.Signature() ? Exist : Resolve;
        }

        /// <summary>
        /// Gets the device exists in catalog conflicts.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>System.String.</returns>
        public static string GetDeviceExistsConflicts(XElement node)
        {
            // An existing entity with a non-update action such as Create gives Resolve; rows whose
            // action is Update always get an empty conflict here, whether or not the entity
            // exists.
            string deviceConflict = Open(node) == null ? string.Empty : Resolve;
            if (Cataloger.GetAction(node).ToUpper() == Cataloger.ActionUpdate)//if updation,then only check what conflicts would be
            {
                deviceConflict = string.Empty;
            }

            return deviceConflict;
        }

        /// <summary>
        /// Checks the nodes.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <param name="isImport">Whether the catalog is being imported.</param>
        /// <exception cref="CommandException">
        /// </exception>
        public static void CheckNodes(XElement catalog, bool isImport)
        {
            var nodes = ListEquipment(catalog);
            var missed = new List<XElement>();
            foreach (var node in nodes)
            {
                // On export every entry is checked; on import only entries marked Override, since
                // only those must already exist.
                if (!isImport || GetConflict(node) == Cataloger.Override)
                {
                    var entity = Open(node);
                    if (entity == null)
                        missed.Add(node);
                }
            }

            // All missing entries are gathered before throwing, so the fault message lists every
            // missing identifier, one per line.
            if (missed.Count > 0)
            {
                var nodesName = missed.Select(Cataloger.GetIdentifier);
                throw new CommandException(new ExportImportFault { Message = string.Join("\n", nodesName) });
            }
        }

        /// <summary>
        /// Gets the ip conflicts.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>List&lt;Tuple&lt;System.String, System.String[]&gt;&gt;.</returns>
        private static IList<Tuple<string, string[]>> GetIpConflicts(XElement node)
        {
            var identifier = GetIdentifier(node);
            var type = GetType(node);

            var composedAddresses = GetComposedAddress(node);
            var conflicts = new List<Tuple<string, string[]>>();

            IPAddress address;
            // Scans every Ethernet socket in the database that has a parent, a connected network
            // and a parseable non-loopback address, the same rules GetComposedAddresses applies
            // when writing a catalog.
            var systemSockets = SvcExecutionContext.Current.DataProvider.All<EthernetSocket>()
                .Where(s => s.Parent != null && s.ConnectedNetwork != null && IPAddress.TryParse(s.Address, out address) && !IPAddress.IsLoopback(address));
            foreach (var socket in systemSockets)
            {
                var parent = socket.Parent.RootEntity;
                // Sockets of the entity this element describes, matched by identifier and type,
                // are skipped, so an entity being updated never clashes with its own addresses.
                if (parent.Identifier == identifier && parent.EntityType == type)
                    continue;
                var systemSocketAddress = GetComposedAddress(socket);
                if (composedAddresses.Contains(systemSocketAddress))
                    conflicts.Add(new Tuple<string, string[]>(socket.Parent.RootEntity.FullPath,
                        new[] { socket.ConnectedNetwork.Identifier, socket.Address }));
            }
            return conflicts;
        }

        /// <summary>
        /// Gets the template conflicts.
        /// </summary>
        /// <param name="node">The Catalog node.</param>
        /// <param name="isImportDevices">Whether only the existence of the templates is checked</param>
        /// <returns>IDictionary&lt;System.String, System.String&gt;.</returns>
        public static IDictionary<string, string> GetTemplateConflicts(XElement node, bool isImportDevices = true)
        {
            var templates = GetTemplates(node);
            var unresolvedTemplates = new Dictionary<string, string>();
            // Blank entries are skipped, so an element with an empty Template yields no conflicts
            // here.
            foreach (var template in templates.Where(t => !string.IsNullOrWhiteSpace(t)))
            {
                // Each entry splits at ~ into identifier and version; existence mode uses only the
                // identifier, so a bare template name from a CSV row works.
                var components = template.Split(new[] { Cataloger.UnitSeparator }, StringSplitOptions.None);
                var systemTemplates = SvcExecutionContext.Current.DataProvider.Where<Template>("Identifier = ?", components[0]);
                if (isImportDevices)
                {
                    // Existence mode records the template name with a fixed message when no
                    // template in the database has that identifier.
                    if (!systemTemplates.Any())
                        unresolvedTemplates.Add(components[0], "Template does not exist");
                }
                else
                {
                    // Version mode needs both parts, identifier~version. An entry is unresolved
                    // when no template with that identifier has that version, and also when none
                    // has the identifier at all, since All is true for an empty set; the indexer
                    // keeps the last version seen for a repeated identifier.
                    if (systemTemplates.All(t => t.Version != Value.Parse<Version>(components[1])))
                        unresolvedTemplates[components[0]] = components[1];
                }
            }

            return unresolvedTemplates;
        }
    }
}
