using JaldeMex.ProcessExpert.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    /// <summary>
    /// Helper class for fetching all the needed object model information
    /// </summary>
    public static class VjcObjectModelHelper
    {
        #region Private Static Variable

        // VjcObjectModel stored as Xdocument to fetch all the required VjcItem specifications
        private static XDocument vjcObjectModelXDocument;

        // TemplateObjectModel stored as Xdocument to fetch all the required VjcTemplateItem specifications
        private static XDocument templateObjectModelXDocument;

        // Used to store the column name mappings for a property
        // Example: For IoProject, the Property "SystemVersion" has a mapping to "SyV" Database column
        private static Dictionary<string, IDictionary<string, string>> vjcPropertyColumnNameMap;

        // Used to store the value mapping for a property
        // Example: For BuildingBlock IoChannel, the Property "MaximumValue" has a restriciton with Max Value of "100"
        private static Dictionary<string, PropertyValueMapperList> vjcPropertySpecificationMapper;
        #endregion

        #region Object Model Property
        /// <summary>
        /// Fetches the Object Model Document contains the specification of all Vjc Objects
        /// </summary>
        private static XDocument VjcObjectModelXDocument
        {
            get
            {
                // Loaded lazily once and cached for the process; there is no lock, so the first
                // access from several threads at once may load it more than once.
                if (vjcObjectModelXDocument == null)
                {
                    // The model XML is read from a Resources folder next to the running assembly.
                    // A missing file throws when it is first used.
                    var vjcObjectModelTemplateFilePath = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), @"Resources" + Path.DirectorySeparatorChar + @"VjcObjectModelHelper.xml");
                    vjcObjectModelXDocument = XDocument.Load(vjcObjectModelTemplateFilePath);
                }

                return vjcObjectModelXDocument; ;
            }
        }

        /// <summary>
        /// Fetches the Object Model Document contains the specification of all Vjc Template Objects
        /// </summary>
        private static XDocument TemplateObjectModelXDocument
        {
            get
            {
                if (templateObjectModelXDocument == null)
                {
                    var vjcObjectModelTemplateFilePath = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), @"Resources" + Path.DirectorySeparatorChar + @"TemplatizationObjectModelHelper.xml");
                    templateObjectModelXDocument = XDocument.Load(vjcObjectModelTemplateFilePath);
                }
                return templateObjectModelXDocument;
            }
        }
        #endregion

        #region Public Static Methods

        /// <summary>
        /// Gets the VjcPropertyValueLimitation for all the objects passed through VjcObjectModel and TemplateObjectModel XML
        /// </summary>
        public static Dictionary<string, PropertyValueMapperList> VjcPropertySpecificationMapper
        {
            get
            {
                // Built on first access and cached; later changes to the XML file are not seen.
                return vjcPropertySpecificationMapper == null ? (vjcPropertySpecificationMapper = BuildSpecificationMap()) : vjcPropertySpecificationMapper;
            }
        }

        /// <summary>
        /// Gets the VjcPropertyColumnName for all the objects passed through VjcObjectModel and TemplateObjectModel XML
        /// </summary>
        public static Dictionary<string, IDictionary<string, string>> VjcPropertyColumnNameMap
        {
            get
            {
                return vjcPropertyColumnNameMap == null ? (vjcPropertyColumnNameMap = BuildColumnNameMap()) : vjcPropertyColumnNameMap;
            }
        }
        #endregion

        #region ColumnName Mapping

        /// <summary>
        /// Function to fetch VjcPropertyValueLimitation for all the objects passed through VjcObjectModel and TemplateObjectModel XML
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, PropertyValueMapperList> BuildSpecificationMap()
        {
            // Keys ignore case, so two class names that differ only in case make Add throw.
            var specificationMapping = new Dictionary<string, PropertyValueMapperList>(StringComparer.OrdinalIgnoreCase);

            //Building VjcObjectProperty SpeficationMapping with Validation
            foreach (var vjcDbfObjectSpecificationMapping in GetTemplateObjectSpecification)
            {
                specificationMapping.Add(vjcDbfObjectSpecificationMapping.Key, vjcDbfObjectSpecificationMapping.Value);
            }

            return specificationMapping;
        }

        /// <summary>
        /// Function to fetch VjcPropertyColumnName for all the objects passed through VjcObjectModel and TemplateObjectModel XML
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, IDictionary<string, string>> BuildColumnNameMap()
        {
            var columnNameMapping = new Dictionary<string, IDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

            //Building VjcDbfObjectType ColumnMapping
            foreach (var vjcDbfObjectColumnMapping in GetVjcObjectDbfColumnNameMap)
            {
                // Object and template maps share one dictionary, so a class found in both models
                // throws a duplicate-key error.
                columnNameMapping.Add(vjcDbfObjectColumnMapping.Key, vjcDbfObjectColumnMapping.Value);
            }

            //Building VjcTemplateDbfObjectType ColumnMapping
            foreach (var vjcTemplateDbfObjectColumnNameMapping in GetTemplateObjectDbfColumnNameMap)
            {
                columnNameMapping.Add(vjcTemplateDbfObjectColumnNameMapping.Key, vjcTemplateDbfObjectColumnNameMapping.Value);
            }
            return columnNameMapping;
        }

        /// <summary>
        /// Get the typeName of destination Object to fetch table name from corresponding Object Model
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetUpdateTableName(this string type)
        {
            var objectType = string.Empty;

            //If an object is an VjcTemplate Object
            if (IsVjcTemplateType(type))
            {
                objectType = GetTemplateDbfTableName(type);
            }
            //If an object is an VjcObject thn assign corresponding document.
            else if (IsVjcObjectType(type))
            {
                objectType = GetVjcDbfTableName(type);
            }

            return objectType;
        }

        #endregion

        #region VjcObjectNameMap

        /// <summary>
        /// Fetches the tablename for a VjcObject.
        /// </summary>
        /// <param name="vjcItemType">Type of the VjcProjectItem.</param>
        /// <returns></returns>
        private static string GetVjcDbfTableName(string vjcItemType)
        {
            var documentRoot = VjcObjectModelXDocument.Root;
            if (documentRoot != null)
            {
                var propertyElement = documentRoot.Descendants(XName.Get("Object"))
                    .FirstOrDefault(c => (c.Attribute(XName.Get("class")).Value == vjcItemType));

                if (propertyElement != null)
                {
                    var attributeName = propertyElement.Attributes(XName.Get("vjcTable"))
                            .FirstOrDefault();
                    if (attributeName != null)
                    {
                        return attributeName.Value;
                    }
                }
            }

            // Null means the class was not found or has no vjcTable attribute; the caller passes
            // this null on.
            return null;
        }

        /// <summary>
        /// Fetches all the VjcPropertyColumnName for a single VjcObject with PropertyIdentifier as Key.
        /// </summary>
        private static IDictionary<string, IDictionary<string, string>> GetVjcObjectDbfColumnNameMap
        {
            get
            {

                //Base VjcObject DbfColumnMap Dictionary
                var vjcDbfColumnNameMappingDictionary = new Dictionary<string, IDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
                var documentRoot = VjcObjectModelXDocument.Root;
                if (documentRoot != null)
                {
                    var objects = documentRoot.Descendants(XName.Get("Object"));
                    foreach (var element in objects)
                    {
                        //Get ElementProperty for SingleElement which has ValueMapping
                        var vjcDbfPropertiesMappingDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        var classProperty = element.Elements(XName.Get("Property"));
                        foreach (var obj in classProperty)
                        {
                            var dbfName = obj.Attributes(XName.Get("dbfColumn")).FirstOrDefault();
                            if (dbfName != null)
                            {
                                // A property with dbfColumn but without an identifier throws; a
                                // repeated identifier within one class throws on Add.
                                vjcDbfPropertiesMappingDictionary.Add(obj.Attribute(XName.Get("identifier")).Value, dbfName.Value);
                            }
                        }
                        //Insert VjcPropertyColumnMapDictionary into VjcObjectColumnMapDictionary
                        vjcDbfColumnNameMappingDictionary.Add(element.Attribute(XName.Get("class")).Value, vjcDbfPropertiesMappingDictionary);
                    }
                }
                return vjcDbfColumnNameMappingDictionary;
            }
        }

        /// <summary>
        /// Check if an object is a Vjc Object
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        private static bool IsVjcObjectType(string objectType)
        {
            return GetObject(objectType) != null;
        }

        /// <summary>
        /// Get  an Object description in xml format based on the Type/Instance
        /// </summary>
        /// <param name="type">To match with class attribute</param>
        /// <returns></returns>
        private static XElement GetObject(string type)
        {
            var vjcObjects = VjcObjectModelXDocument.Descendants("Object");
            // A missing class attribute yields an empty string instead of throwing, unlike the
            // other lookups.
            return vjcObjects.FirstOrDefault(obj => GetObjectType(obj) == type);
        }

        private static string GetObjectType(XElement element)
        {
            return GetObjectAttributeValueOfString(element, "class");
        }

        private static string GetObjectAttributeValueOfString(object obj, string attributeName)
        {
            var result = string.Empty;
            if (obj is XElement && (!string.IsNullOrEmpty(attributeName)))
            {
                var element = (XElement)obj;
                var attribute = element.Attribute(attributeName);
                if (attribute != null)
                {
                    result = attribute.Value;
                }
            }
            return result;
        }
        #endregion

        #region TemplateObjectNameMap

        private static Dictionary<string, string> templateDbfMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Fetches the tablename for a VjcTemplateObject.
        /// </summary>
        /// <param name="vjcItemType">Type of the VjcProjectItem.</param>
        /// <returns></returns>
        private static string GetTemplateDbfTableName(string vjcItemType)
        {
            // Results, including null for unknown types, are cached so the document is searched
            // only once per type.
            if (!templateDbfMapping.ContainsKey(vjcItemType))
            {
                string vjcTableName = null;
                var propertyElement = TemplateObjectModelXDocument.Descendants(XName.Get("Properties"))
                        .FirstOrDefault(c => (c.Attribute(XName.Get("class")).Value.Equals(vjcItemType, StringComparison.OrdinalIgnoreCase)));
                if (propertyElement != null)
                {
                    var attributeName = propertyElement.Attributes(XName.Get("vjcTable")).FirstOrDefault();
                    if (attributeName != null)
                    {
                        vjcTableName = attributeName.Value;
                    }
                }
                templateDbfMapping.Add(vjcItemType, vjcTableName);
            }
            return templateDbfMapping[vjcItemType];
        }

        /// <summary>
        /// Fetches all the VjcPropertyColumnName for a single VjcTemplateObject with PropertyIdentifier as Key.
        /// </summary>
        private static IDictionary<string, IDictionary<string, string>> GetTemplateObjectDbfColumnNameMap
        {
            get
            {
                //Base TemplateObject DbfColumnMap Dictionary
                var vjcTemplateDbfColumnNameMappingDictionary = new Dictionary<string, IDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
                var properties = TemplateObjectModelXDocument.Descendants(XName.Get("Properties"));
                foreach (var element in properties)
                {
                    //Get ElementProperty for SingleElement which has ValueMapping
                    var vjcDbfPropertiesMappingDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    var classProperty = element.Elements(XName.Get("Property"));
                    foreach (var obj in classProperty)
                    {
                        if (obj.Attributes(XName.Get("dbfColumn")).Any())
                        {
                            // The template model uses "Identifier" with a capital I, while the
                            // object model uses "identifier".
                            vjcDbfPropertiesMappingDictionary.Add(obj.Attribute(XName.Get("Identifier")).Value, obj.Attribute(XName.Get("dbfColumn")).Value);
                        }
                    }
                    //Insert VjcPropertyColumnMapDictionary into VjcObjectColumnMapDictionary
                    vjcTemplateDbfColumnNameMappingDictionary.Add(element.Attribute(XName.Get("class")).Value, vjcDbfPropertiesMappingDictionary);
                }
                return vjcTemplateDbfColumnNameMappingDictionary;
            }
        }

        /// <summary>
        /// Fetches all the VjcPropertyValueLimitation for a single VjcObject with PropertyIdentifier as Key.
        /// </summary>
        private static IDictionary<string, PropertyValueMapperList> GetTemplateObjectSpecification
        {
            get
            {
                //Base VjcObject ValueMappingDictionary
                var vjcDbfTemplateObjectSpecificationMap = new Dictionary<string, PropertyValueMapperList>(StringComparer.OrdinalIgnoreCase);
                var properties = TemplateObjectModelXDocument.Descendants(XName.Get("Properties"));
                foreach (var element in properties)
                {
                    //Get ElementProperty for SingleElement which has ValueMapping
                    var vjcTemplateDbfObjectMappingDictionary = new PropertyValueMapperList();
                    var classProperty = element.Elements(XName.Get("Property"));
                    foreach (var obj in classProperty)
                    {
                        // A property gets a limit only when it has both Length and
                        // IsValidationRequired, and the flag parses to true; "True" and "true"
                        // both count.
                        if (obj.Attributes(XName.Get("Length")).Any() && obj.Attributes(XName.Get("IsValidationRequired")).Any())
                        {
                            var isValidationRequired = obj.Attribute(XName.Get("IsValidationRequired")).Value;
                            bool validationFlag;
                            //For the properties in VjcObjectModelhelper are having true flag
                            if (Boolean.TryParse(isValidationRequired, out validationFlag) && validationFlag)
                            {
                                vjcTemplateDbfObjectMappingDictionary.AddProperty(obj.Attribute(XName.Get("Identifier")).Value, obj.Attribute(XName.Get("Length")).Value);
                            }
                        }
                    }
                    //Insert VjcPropertyColumnMapDictionary into VjcObjectColumnMapDictionary
                    vjcDbfTemplateObjectSpecificationMap.Add(element.Attribute(XName.Get("class")).Value, vjcTemplateDbfObjectMappingDictionary);
                }
                return vjcDbfTemplateObjectSpecificationMap;
            }
        }

        /// <summary>
        /// Check if the object is a Vjc Template Object
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static bool IsVjcTemplateType(string type)
        {
            var isTemplateObject = false;
            // A cached entry means the type was looked up before, but a cached type that was not
            // found still reads as a template here.
            if (templateDbfMapping.ContainsKey(type))
            {
                isTemplateObject = true;
            }
            else
            {
                var vjcObjects = TemplateObjectModelXDocument.Descendants("Properties");
                isTemplateObject = vjcObjects.Any(c => (c.Attribute(XName.Get("class")).Value.Equals(type, StringComparison.OrdinalIgnoreCase)));
            }
            return isTemplateObject;
        }

        /// <summary>
        /// Enumerates all the TableName from Object Model XML
        /// </summary>
        /// <remarks>
        /// Method should be used to retrieve all the TableName which has update tables
        /// </remarks>
        public static IEnumerable<string> GetAllUpdateTableName
        {
            get
            {
                // Distinct is used because several classes can share one table.
                return (TemplateObjectModelXDocument.Descendants("Properties").Where(a => a.Attribute("vjcTable") != null)
                                                    .Select(a => a.Attribute("vjcTable")?.Value)).Distinct();
            }
        }

        /// <summary>
        /// Enumerate all the IocnTable names from VjcObjectModel and IoTemplateObjectModelHelper file
        /// </summary>
        public static IEnumerable<string> GetEquipmentUpdateTableName
        {
            get
            {
                var salTableList = new List<string>() { "JaldeMex.ProcessExpert.Vjc.Templatization.Equipment", "JaldeMex.ProcessExpert.Vjc.Templatization.EquipmentParameter", "JaldeMex.ProcessExpert.Vjc.Templatization.EquipmentGroupofMessages" };
                // Only the three equipment template classes listed here count.
                return (TemplateObjectModelXDocument.Descendants("Properties").Where(a => a.Attribute("class") != null && salTableList.Contains(a.Attribute("class")?.Value) && a.Attribute("vjcTable") != null)
                                                    .Select(a => a.Attribute("vjcTable")?.Value)).Distinct();
            }
        }

        #endregion

        #region Validations

        public static void CheckClustersExceedingMaxLimit(IList<Cluster> clusters, object objectIdentifier, string operation)
        {
            var clustersWithInvalidNameList = new StringBuilder();
            foreach (var cluster in clusters)
            {
                // Every cluster is checked, so the error lists all over-long names at once rather
                // than the first one.
                if (cluster.Identifier.Length > Cluster.ClusterNameLength)
                {
                    string clusterName = "'" + cluster.Identifier + "'";
                    if (clustersWithInvalidNameList.Length > 0)
                    {
                        clusterName = ", " + Environment.NewLine + clusterName;
                    }

                    clustersWithInvalidNameList.Append(clusterName);
            }
            } 
            
            if (clustersWithInvalidNameList.Length > 0)
            {
                // The message says 16 characters, which only holds while ClusterNameLength is 16.
                var invalidMessage = string.Format(CultureInfo.InvariantCulture,
                        "The following clusters have an identifier that exceeds 16 characters. {0} has been stopped. \n\n{1}\n\nRename these clusters (16 character or less) and generate the project again.", operation,clustersWithInvalidNameList);

                throw new IdentifierNotValidException(objectIdentifier, invalidMessage);
            }
        }

        public static string CheckProjectIoDeviceConfiguration(VjcProject project, bool isFromExecutbale = true, VjcProjectGenerationStrategy strategy = null)
        {
            var containersWithNoControllers = new List<string>();
            
            // For whole-project runs, or when no strategy is given, all clusters are scanned;
            // otherwise only the strategy's containers are checked.
            var tagContainers = strategy == null || strategy.IsProjectGeneration ?
                                        (from cluster in project.Clusters
                                        from tagContainer in cluster.Tags
                                        where !tagContainer.IoDevices.Any()
                                        select tagContainer) :
                                      strategy.TagContainers.Where(t => !t.IoDevices.Any());

            foreach (var container in tagContainers)
            {
                //No Controller and tag container exposed to DCS/batch and not exposed to a workstation, we give the warning
                if (isFromExecutbale || (container.ProjectFacets.Any()))
                {
                    containersWithNoControllers.Add(container.Identifier);
                }
            }

            // Returns an empty string, never null, when nothing is found, so callers test for
            // empty.
            return containersWithNoControllers.Any() ? String.Join("\n",containersWithNoControllers) : string.Empty;
        }

        public static string CheckClusterIoDeviceConfiguration(Cluster cluster)
        {
            var containersWithNoControllers = new List<string>();
            // Only normal IO devices count here, unlike the project and container checks, which
            // use all devices.
            var normalIoDeviceDataContainers = cluster.Tags.Where(tagContainer => !tagContainer.GetNormalIoDevices().Any());
            foreach (var container in normalIoDeviceDataContainers)
            {
                //No Controller and tag container exposed to DCS/batch and not exposed to a workstation, we give the warning
                if (container.ProjectFacets.Any())
                {
                    containersWithNoControllers.Add(container.Identifier);
                }
            }

            return containersWithNoControllers.Any() ? String.Join("\n", containersWithNoControllers) : string.Empty;
        }

        public static string CheckContainerIoDeviceConfiguration(TagContainer tagContainer)
        {
            if (tagContainer.IoDevices.Any())
                return string.Empty;
            //No Controller and tag container exposed to DCS/batch and not exposed to a workstation, we give the warning
            else if (tagContainer.ProjectFacets.Any())
            {
                return tagContainer.Identifier;
            }
            return string.Empty;
        }

        #endregion

    }
}
