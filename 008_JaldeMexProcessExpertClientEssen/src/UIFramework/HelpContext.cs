using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Data;
using System.Globalization;
using System.Xml.Schema;
using System.IO;
using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Defines HelpContext
    /// </summary>
    public class HelpContext
    {
        #region constants

        /// <summary>
        /// The product
        /// </summary>
        private const string Product = "Hybrid DCS";
        #endregion



        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpContext" /> class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public HelpContext(string helpKey, bool isTemplate = false, string version = "")
        {
            // Key used in the XPath lookup that picks the Item entries from each mapping file.
            this.HelpKey = helpKey;

            this.HelpItems = new List<HelpItem>();
            // The schema is looked for one folder above the application folder first, then two
            // folders above.
            string mappingFileSchema = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\", "User Guides", "ContextualHelpRepository.xsd");

            if (!File.Exists(mappingFileSchema))
            {
                mappingFileSchema = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\", @"..\", "User Guides", "ContextualHelpRepository.xsd");
            }

            // Debug severity means no error so far; any failure below raises it to Error.
            this.TrailSeverity = TrailSeverity.Debug;
            this.IsTemplate = isTemplate;
            this.Version = version;

            // The mapping file is tried in the same parent folder as the schema; help file paths
            // are resolved against helpBase.
            string applicationPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\");
            string helpBase = System.IO.Path.Combine(applicationPath, "User Guides");
            string mappingFilePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(applicationPath, "User Guides", "ContextualHelpRepository.xml"));

            if (File.Exists(mappingFilePath))
            {
                this.TryReadMappingDetails(mappingFilePath, helpBase, mappingFileSchema);
            }
            else
            {
                // Fallback one level higher; helpBase moves with it so file names resolve next to
                // this mapping file.
                mappingFilePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(applicationPath, @"..\", "User Guides", "ContextualHelpRepository.xml"));
                if (File.Exists(mappingFilePath))
                {
                    helpBase = System.IO.Path.GetFullPath(System.IO.Path.Combine(applicationPath, @"..\", "User Guides"));
                    this.TryReadMappingDetails(mappingFilePath, helpBase, mappingFileSchema);
                }
            }

            // Template help also reads any customised repositories under the user's local
            // application data, adding to the items already found.
            if (isTemplate)
            {
                string customHelpBase = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "JaldeMex", BrandingResourceMapper.ProductNameForAppData, "User Guides");
                mappingFilePath = this.MapDetails(mappingFileSchema, mappingFilePath, customHelpBase);
            }
        }

        /// <summary>
        /// Last write time per mapping file path, shared by all instances; files are validated
        /// against the schema only when new or changed.
        /// </summary>
        private static readonly Dictionary<string, DateTime> TimeStamps = new Dictionary<string,DateTime>();

        /// <summary>
        /// Reads the root custom repository and the repository in each direct subfolder; every file
        /// found adds its items to HelpItems.
        /// </summary>
        private string MapDetails(string mappingFileSchema, string mappingFilePath, string customHelpBase)
        {
            if (Directory.Exists(customHelpBase))
            {
                mappingFilePath = System.IO.Path.Combine(customHelpBase, "ContextualHelpRepository.xml");
                // Set before reading, so AssembleHelpItems works on an underscore-prefixed copy of
                // the help file.
                this.IsCustomizeHelp = true;
                if(File.Exists(mappingFilePath))
                {
                    TryReadMappingDetails(mappingFilePath, customHelpBase, mappingFileSchema);
                }

                // Only one level of subfolders is searched; deeper folders are ignored.
                foreach (string directory in Directory.GetDirectories(customHelpBase, "*", SearchOption.TopDirectoryOnly))
                {
                    mappingFilePath = System.IO.Path.Combine(directory, "ContextualHelpRepository.xml");
                    if (File.Exists(mappingFilePath))
                    {
                        this.TryReadMappingDetails(mappingFilePath, directory, mappingFileSchema);
                    }
                }
            }

            // Returns the last path tried, which may point to a file that does not exist.
            return mappingFilePath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpContext"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="severity">The severity.</param>
        public HelpContext(string errorMessage, TrailSeverity severity)
        {
            // Error-only context: no mapping file is read and HelpItems stays empty.
            this.HelpItems = new List<HelpItem>();
            this.ErrorMessage = errorMessage;
            this.TrailSeverity = severity;
        }
        #endregion

        /// <summary>
        /// Gets the help key.
        /// </summary>
        /// <value>The help key.</value>
        public string HelpKey { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is template.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is template; otherwise, <c>false</c>.
        /// </value>
        public bool IsTemplate { get; private set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version { get; private set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the trail severity.
        /// </summary>
        /// <value>The trail severity.</value>
        public TrailSeverity TrailSeverity { get; set; }

        /// <summary>
        /// Gets or sets the help items.
        /// </summary>
        /// <value>The help items.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Reviewed. Ok to suppress")]
        public List<HelpItem> HelpItems { get; set; }

        /// <summary>
        /// Tells AssembleHelpItems to use the underscore copy; it is reset after the first item
        /// handled.
        /// </summary>
        private bool IsCustomizeHelp { get; set; }

        #region Private methods

        /// <summary>
        /// Tries the read mapping details.
        /// </summary>
        /// <param name="mappingFilePath">The mapping file path.</param>
        /// <param name="helpBase">The help base.</param>
        /// <param name="mappingFileSchema">The mapping file schema.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Gerenric catch is required here")]
        private void TryReadMappingDetails(string mappingFilePath, string helpBase, string mappingFileSchema)
        {
            if (System.IO.File.Exists(mappingFilePath))
            {
                XmlDocument mappingDoc = new XmlDocument();
                // No resolver, so external entities and DTDs in the mapping file are not fetched.
                mappingDoc.XmlResolver = null;

                try
                {
                    bool loadAndValidateTheXml = true;
                    // First sight of a path records its time and validates; a changed time
                    // validates again; an unchanged time only loads the file.
                    if (TimeStamps.ContainsKey(mappingFilePath) == false)
                    {
                        TimeStamps.Add(mappingFilePath, File.GetLastWriteTime(mappingFilePath));
                    }
                    else if (TimeStamps[mappingFilePath] != File.GetLastWriteTime(mappingFilePath))
                    {
                        TimeStamps[mappingFilePath] = File.GetLastWriteTime(mappingFilePath);
                    }
                    else
                    {
                        loadAndValidateTheXml = false;
                    }

                    if (loadAndValidateTheXml)
                    {
                        XmlReaderSettings appSettings = new XmlReaderSettings();
                        // The schema file is added under its own target namespace; a missing
                        // schema file throws and is reported below as a corrupt help file.
                        appSettings.Schemas.Add(null, mappingFileSchema);
                        appSettings.ValidationType = ValidationType.Schema;
                        using (XmlReader reader = XmlReader.Create(mappingFilePath, appSettings))
                        {
                            mappingDoc.Load(reader);
                        }
                        // The handler does nothing, so validation errors are swallowed and loading
                        // goes on.
                        mappingDoc.Validate(new ValidationEventHandler(HelpValidationEventHandler));
                    }
                    else
                    {
                        mappingDoc.Load(mappingFilePath);
                    }

                    // The result of GetHelpItems is not used; success is seen through HelpItems
                    // and ErrorMessage.
                    this.GetHelpItems(helpBase, mappingDoc);
                }
                catch (AccessViolationException)
                {
                    // Both handlers record the error rather than throw, so constructing a
                    // HelpContext does not fail on bad files.
                    this.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Help file '{0}' cannot be opened because it is already opened by another process.", new object[] { mappingFilePath });
                    this.TrailSeverity = TrailSeverity.Error;
                }
                catch (Exception ex)
                {
                    // The exception message is appended straight after the sentence with no
                    // separator.
                    this.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Help file '{0}' cannot be opened because the file is corrupt.", new object[] { mappingFilePath }) + ex.Message;
                    this.TrailSeverity = TrailSeverity.Error;
                }
            }
            else
            {
                // Reached only when the file vanished after the caller's own existence check, or
                // when called without one.
                this.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Help file '{0}' was not found. Help cannot be shown.", new object[] { mappingFilePath });
                this.TrailSeverity = TrailSeverity.Error;
            }
        }
        
        /// <summary>
        ///  get help contenst based on the help key
        /// </summary>
        /// <param name="helpBase">The help base.</param>
        /// <param name="mappingDoc">The xml document to be retrieved</param>
        /// <returns>
        /// true if help entry is found for the specified helpkey, otherwise false
        /// </returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        private bool GetHelpItems(string helpBase, XmlDocument mappingDoc)
        {
            // The key is put into the XPath as is, so a key containing an apostrophe breaks the
            // expression and throws.
            string xPath = string.Format(CultureInfo.CurrentCulture, "/ContextualHelp/Item[@HelpKey='{0}']", new object[] { this.HelpKey });
            XmlNodeList list = mappingDoc.SelectNodes(xPath);

            bool isValid = false;
            bool isValidVersion = false;
            if (list != null && list.Count > 0)
            {
                foreach (var node in list.OfType<XmlNode>())
                {
                    if (node.Attributes != null)
                    {
                        XmlAttribute versionAttribute = node.Attributes["Version"];
                        // For templates an item with no Version, or with a different one (case
                        // ignored), is skipped; the loop goes on to the next item.
                        if ((this.IsTemplate && versionAttribute == null) ||
                                (this.IsTemplate && versionAttribute != null && !this.Version.Equals(versionAttribute.Value, StringComparison.OrdinalIgnoreCase)))
                        {
                            isValid = false;
                            // Marks a version mismatch, so the result stays false even if other
                            // items were added.
                            isValidVersion = true;
                            continue;
                        }
                        else
                        {
                            this.AssembleHelpItems(helpBase, node);
                        }
                    }
                }

                if (!isValidVersion)
                {
                    // Counts every item in HelpItems, including those from files read earlier.
                    isValid = this.HelpItems.Count > 0;
                }
            }

            // True only when no version mismatch occurred and at least one item exists.
            return isValid;
        }

        /// <summary>
        /// Assemble help items from xml
        /// </summary>
        /// <param name="helpBase">The help base.</param>
        /// <param name="node">The node.</param>
        private void AssembleHelpItems(string helpBase, XmlNode node)
        {
            // MappingId, FileName and FileType are read without null checks; an Item lacking one
            // throws here and is caught by the caller.
            XmlAttribute mapIdNode = node.Attributes["MappingId"];
            XmlAttribute fileNameNode = node.Attributes["FileName"];
            XmlAttribute fileTypeNode = node.Attributes["FileType"];
            if (this.IsCustomizeHelp == true)
            {
                // Customised help uses a copy named with a leading underscore; the copy is made
                // once and then reused.
                if (!File.Exists(helpBase + "\\_" + fileNameNode.Value + "." + fileTypeNode.Value))
                {
                    File.Copy(helpBase + "\\" + fileNameNode.Value + "." + fileTypeNode.Value, helpBase + "\\_" + fileNameNode.Value + "." + fileTypeNode.Value);
                }

                // Changes the attribute in the loaded document only; the mapping file on disk is
                // not rewritten.
                fileNameNode.Value = "_" + fileNameNode.Value;
            }

            XmlAttribute descriptionNode = node.Attributes["Description"];
            // Reset after the first item, so later items in the same file use their plain names.
            this.IsCustomizeHelp = false;
            // Example: helpBase "C:\\Guides", FileName "Alarm", FileType "pdf" gives
            // "C:\\Guides\\Alarm.pdf".
            string filePath = Path.Combine(helpBase, fileNameNode.Value + "." + fileTypeNode.Value);
            if (!File.Exists(filePath))
            {
                // A missing help file is recorded as an error but does not stop the remaining
                // items.
                this.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, "Help file '{0}' was not found. Help cannot be shown.", new object[] { filePath });
                this.TrailSeverity = TrailSeverity.Error;
            }
            else
            {
                // Description is optional and becomes an empty string when absent.
                HelpItem item = new HelpItem(filePath, mapIdNode.Value, descriptionNode != null ? descriptionNode.Value : string.Empty) { FileType = fileTypeNode.Value };
                this.HelpItems.Add(item);
            }
        }
        
        /// <summary>
        /// Handles schema validation events of an xml document
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Xml.Schema.ValidationEventArgs"/> instance containing the event data.</param>
        private static void HelpValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
        }
        #endregion
    }
}
