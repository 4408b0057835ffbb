namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    using Core;
    using Core.Exceptions;
    using JaldeMex.ProcessExpert.Data;
    using FoundationEssentials;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.FaultContracts;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Vjc.Common;
    using Vjc.Connector.VmCommands;
    using Vjc.Repository;
    using Vjc.Templatization.Commands;
    using Vjc.Templatization.Exceptions;
    using Vjc.Templatization.Notifications;
    using Vjc.Tools;
    using Repository = JaldeMex.ProcessExpert.Repository;

    /// <summary>
    /// Domain for Include project.
    /// </summary>
    public static class Domain
    {
        #region Private members

        /// <summary>
        /// List of include project names that are not saved yet
        /// </summary>
        private static List<string> UnsavedIncludes;

        /// <summary>
        /// inits fields
        /// </summary>
        static Domain()
        {
            UnsavedIncludes = new List<string>();
        }
        #endregion

        /// <summary>
        /// Create content hierarchy for declaration
        /// </summary>
        /// <returns>content hierarchy</returns>
        [Export("ContentHierarchyDeclarator")]
        public static Dictionary<Tuple<string, Type>, string[]> ContentHierarchies()
        {
            Dictionary<Tuple<string, Type>, string[]> declarations = new Dictionary<Tuple<string, Type>, string[]>();
            declarations.Add(new Tuple<string, Type>("Templatization", typeof(GlobalProjectContent)), HierarchyForContent());
            return declarations;
        }

        /// <summary>
        /// Hierarchy for content
        /// </summary>
        /// <returns></returns>
        private static string[] HierarchyForContent()
        {
            // The order defines the folder path from the global root to the include projects.
            return new[] { "Global Templates", "Global Constituents", "Vjc" };
        }

        /// <summary>
        /// Gets the root runtime folder
        /// </summary>
        /// <returns>
        /// root project folder
        /// </returns>
        // Overlapping type and namespace is allowed by PES.
        public static Repository.Folder GetIncludeRoot()
        {
            // The hierarchy is created if missing, so calling this also builds the folders.
            string[] hierarchy = Repository.DomainRoot.GetBaseHierarchy("Templatization", typeof(GlobalProjectContent));
            Repository.Folder root = Repository.DomainRoot.GetRoot(Repository.Scope.Global);
            return root.CreateHierarchy(hierarchy);
        }

        /// <summary>
        /// Gets all include projects
        /// </summary>
        /// <returns>projects</returns>
        public static IEnumerable<Repository.Content> GetIncludeProjects()
        {
            return Domain.GetIncludeRoot().Contents;
        }

        /// <summary>
        /// Test if the Name can be used
        /// </summary>
        /// <param name="projectName">Name of the include project</param>
        /// <returns>Return true if the name is free</returns>
        public static bool CanCreateIncludeProject(string projectName)
        {
            bool isExisting = Domain.GetIncludeProjects().Any(
                c => string.Equals(projectName, c.Identifier, StringComparison.OrdinalIgnoreCase));
            if (!isExisting)
            {
                // The name is reserved only when no repository content already has it.
                // Case-insensitive duplicates are not added twice. The return value reflects the
                // repository alone; the pending list is not consulted for the result.
                if (!UnsavedIncludes.Any(
                        x => x.Equals(projectName, System.StringComparison.OrdinalIgnoreCase)))
                {
                    UnsavedIncludes.Add(projectName);
                }
            }

            return !isExisting;
        }

        /// <summary>
        /// Gets the catalog in stream
        /// </summary>
        /// <param name="content">The content of project</param>
        /// <returns>The catalog stream</returns>
        public static Stream GetIncludeCatalog(Repository.Content content)
        {
            return content.GetMemoryStream("catalog.xml");
        }

        /// <summary>
        /// Gets the attribute names of a genie element
        /// </summary>
        /// <param name="content">The content of the project</param>
        /// <param name="library">The library name</param>
        /// <param name="genie">The genie name</param>
        /// <returns>The attribute list</returns>
        public static List<string> GetPropertyNames(Repository.Content content, string library, string genie)
        {
            using (var stream = Domain.GetIncludeCatalog(content))
            {
                XDocument xml = XDocument.Load(stream);
                // Genie must be a direct child of the matching Library, while Property may be
                // nested at any depth. An unknown library or genie yields an empty list, not an
                // error.
                return xml.Descendants("Library")
                    .Where(l => (string)l.Attribute("Identifier") == library)
                    .Elements("Genie")
                    .Where(g => (string)g.Attribute("Identifier") == genie)
                    .Descendants("Property")
                    .Attributes("Identifier")
                    .Select(a => a.Value).ToList();
            }
        }

        /// <summary>
        /// Gets the thumbnails of the genies of a library, by genie name
        /// </summary>
        /// <param name="content">The content of the project</param>
        /// <param name="library">The library name</param>
        /// <returns>The thumbnail of each genie the catalog lists in the library</returns>
        public static IDictionary<string, Stream> GetThumbnails(Repository.Content content, string library)
        {
            using (var stream = Domain.GetIncludeCatalog(content))
            {
                XDocument xml = XDocument.Load(stream);
                // The images are the files the genie extraction added beside the catalog:
                // resources\<library>\<genie>.png.
                return xml.Descendants("Library")
                    .Where(l => (string)l.Attribute("Identifier") == library)
                    .Elements("Genie")
                    .Select(g => (string)g.Attribute("Identifier"))
                    .ToDictionary(g => g, g => content.GetMemoryStream(string.Format(CultureInfo.InvariantCulture, "resources\\{0}\\{1}.png", library, g)));
            }
        }

        /// <summary>
        /// Converts to memory stream
        /// </summary>
        /// <param name="content">The content of the project</param>
        /// <param name="identifier">The identifier of the file</param>
        /// <returns>Converted memory stream</returns>
        private static Stream GetMemoryStream(this Repository.Content content, string identifier)
        {
            // The repository stream is copied so it can be disposed here. The copy is rewound so
            // callers read from the start, and the caller owns and disposes the returned stream.
            MemoryStream memoryStream = new MemoryStream();
            using (Stream stream = content.GetStream(identifier))
            {
                stream.CopyTo(memoryStream);
                memoryStream.Seek(0, SeekOrigin.Begin);
            }

            return memoryStream;
        }

        /// <summary>
        /// This will get the values of the attribute.
        /// </summary>
        /// <param name="owner">The owner</param>
        /// <param name="attribute">the attribute</param>
        /// <returns>The string values</returns>
        public static List<string> GetAttributeValues(JaldeMex.ProcessExpert.Templatization.Template owner, JaldeMex.ProcessExpert.Templatization.Attribute attribute)
        {
            var list = new List<string>();

            if (owner is JaldeMex.ProcessExpert.Templatization.Composites.StationNode)
            {
                // Only station nodes get a value; every other owner gets an empty list.
                return new List<string>() { "Supervision Runtime" };
            }
            
            return list;
        }

        /// <summary>
        /// Add the include project
        /// </summary>
        /// <param name="path">The path of ctz file for new include</param>
        /// <param name="identifier">the identifier of new include</param>
        /// <returns>The added content</returns>
        public static Repository.Content AddIncludeProject(string path, string identifier)
        {
            // The archive is sanitized before its project info is read, so version and description
            // come from the sanitized file.
            VjcProject.SanitizeCtz(path);
            ProjectInfo info = new VjcProject(path, Tools.ProjectState.Opened).ReadProjectInfo();

            Repository.Content content = Domain.GetIncludeProjects().FirstOrDefault(c => string.Equals(identifier, c.Identifier, StringComparison.OrdinalIgnoreCase));
            bool isNew = content == null;

            // An existing content keeps its identifier. It is emptied and given the archive's
            // version, then refilled below like a new one.
            if (isNew)
            {
                string[] hierarchy = Repository.DomainRoot.GetBaseHierarchy("Templatization", typeof(GlobalProjectContent));
                content = Repository.DomainRoot.CreateGlobalContent<GlobalProjectContent>(identifier, info.Version, hierarchy);
            }
            else
            {
                // The name of global content can't be changed when updating, so we don't need update name.
                content.Clear();
                content.Version = info.Version;
            }

            // Example: "Pump\nDate: d\nTime: t", with the three parts on separate lines.
            string description = string.Format(
                CultureInfo.InvariantCulture,
                "{0}\nDate: {1}\nTime: {2}",
                info.Description,
                info.Date,
                info.Time);
            content.Description = description;
            // project.ctz is stored before the tool slot runs, so ExtractGenieInfo works on a
            // content that already holds the new archive.
            content.AddFile("project.ctz", path, Repository.AddingMode.Change);

            var slot = Vjc.Connector.VmCommands.VjcToolConnector.TryGetNewSlot(true, false, false);

            var getInfo = new ExtractGenieInfo();
            getInfo.Content = content;
            getInfo.Name = identifier;
            slot.Execute(getInfo);
            // The slot is released as soon as the extraction command returns.
            slot.Release();

            string contentHierarchyString = string.Format(
                CultureInfo.InvariantCulture,
                isNew ? "{0} is added" : "{0} is updated",
                identifier);
            // Gives "Global Templates\Global Constituents\Vjc".
            string allHierarchy = string.Join("\\", Domain.HierarchyForContent());
            NotificationHelper.SendNotification("Add", allHierarchy, contentHierarchyString);

            return content;
        }

        /// <summary>
        /// Determines whether [is include project used] [the specified content].
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>true if used</returns>
        public static bool IsIncludeProjectUsed(Repository.Content content)
        {
            // A project counts as used when any GenieElement names it as its catalog, compared
            // case-insensitively.
            return SvcExecutionContext.Current.DataProvider.All<GenieElement>().Any(g => string.Compare(content.Identifier, g.Catalog, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Opens the include project.
        /// </summary>
        /// <param name="identifier">The include project identifier.</param>
        /// <param name="libraryName">The library name.</param>
        /// <param name="genieElement">The genie name.</param>
        /// <param name="isNewInclude">if set to <c>true</c> [is new include].</param>
        /// <returns>
        /// the result
        /// </returns>
        public static Result OpenIncludeProject(string identifier, string libraryName, string genieElement, bool isNewInclude)
        {
            // Get all include projects
            var gbProjects = Domain.GetIncludeProjects();
            Repository.Content content = gbProjects.FirstOrDefault(c => string.Equals(identifier, c.Identifier, StringComparison.OrdinalIgnoreCase));

            if (isNewInclude)
            {
                // A new include starts from a blank archive. The content is created under the
                // identifier even when CanCreateIncludeProject was not called first.
                string temporaryPath = VjcProject.GetBlankCtz();
                ProjectInfo info = new VjcProject(temporaryPath, Tools.ProjectState.Opened).ReadProjectInfo();
                string[] hierarchy = Repository.DomainRoot.GetBaseHierarchy("Templatization", typeof(GlobalProjectContent));
                content = Repository.DomainRoot.CreateGlobalContent<GlobalProjectContent>(identifier, info.Version, hierarchy);
                content.AddFile("project.ctz", temporaryPath, Repository.AddingMode.Existing);

                // Create an empty catalog.xml
                string tempPath = Path.GetTempPath();
                string catalog = Path.Combine(tempPath, Guid.NewGuid() + ".xml");
                var settings = new XmlWriterSettings { Indent = true, IndentChars = "  " };
                // The file holds only an empty Catalog root. GetPropertyNames then returns an
                // empty list for any library and genie.
                using (XmlWriter writer = XmlWriter.Create(catalog, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Catalog");
                    writer.WriteEndDocument();
                }

                content.AddFile("catalog.xml", catalog, Repository.AddingMode.Change);
            }

            // This can only hit the lookup of an existing project, since the new-include branch
            // always assigns content.
            if (content == null)
            {
                string faultMessage = string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    Constants.OpenProjectFailed,
                    identifier);
                throw new OpenProjectException(faultMessage);
            }

            VjcProject includeProject = new VjcProject(content.GetFile("project.ctz").FullName, Tools.ProjectState.Opened);

            // Only include entries of the archive that exist as global projects are passed to the
            // tool, matched case-insensitively. Other entries are dropped.
            var intIncProjs = from c in gbProjects where includeProject.GetIncludeEntries().Contains(c.Identifier, StringComparer.OrdinalIgnoreCase) select c;

            var slot = Vjc.Connector.VmCommands.VjcToolConnector.TryGetNewSlot(true, false, false);
            var info2 = new OpenGenie();
            info2.Content = content;
            info2.IsProjectCtz = true;
            // An empty genie name opens the project for creating a genie rather than editing one.
            info2.IsForGenieCreation = string.IsNullOrEmpty(genieElement);
            info2.ProjectName = identifier;
            info2.Includes = intIncProjs.Select(inc => inc.ToIncludeProjInfo()).ToList();
            info2.LibrayName = libraryName;
            info2.GenieName = genieElement;
            slot.Execute(info2);

            // we have to notify the client that supervision catalog is saved, us this notification to update supervision
            // types tree view.
            if (string.IsNullOrEmpty(genieElement))
            {
                SvcExecutionContext.Current.NotifyClient(new SupervisionIncludeSaved());
            }

            // Releases the reservation made in CanCreateIncludeProject. List.Remove uses default
            // string equality, so it is case-sensitive and removes only the first exact match.
            UnsavedIncludes.Remove(identifier);
            string opjectHierarchyString = string.Format(
                CultureInfo.InvariantCulture,
                "{0} is opened",
                identifier);
            string allHierarchy = string.Join("\\", HierarchyForContent());
            string operateString = isNewInclude ? "Create" : "Edit";
            NotificationHelper.SendNotification(operateString, allHierarchy, opjectHierarchyString);

            // The tool's current display is returned. The slot is kept, not released, so the
            // project stays open in the tool.
            ResultObject<VmEssentials.Info.DisplayInfoMessage> result = new ResultObject<VmEssentials.Info.DisplayInfoMessage>
            {
                IsSuccess = true,
                Result = slot.CurrentDisplay
            };

            return result;
        }

        /// <summary>
        /// This will update the templatizer project content modified flag.
        /// </summary>
        /// <param name="entity">The data base entity.</param>
        /// <returns>The dummy result.</returns>
        internal static Result IsTemplatizerProjectContentModified(Entity entity)
        {
            // Always reports the content as modified, regardless of the entity.
            ResultValue<bool> result = new ResultValue<bool>() { Result = true, IsSuccess = true };
            return result;
        }

        /// <summary>
        /// Saves the include project
        /// </summary>
        /// <param name="identifier">The identifier of project</param>
        /// <param name="version">The version of project</param>
        /// <param name="description">The description of project</param>
        /// <returns>A content of repository</returns>
        public static Repository.Content SaveIncludeProject(string identifier, string version, string description)
        {
            // The project must exist; an unknown identifier leaves content null and the next line
            // throws.
            var content = Domain.GetIncludeProjects().FirstOrDefault(c => string.Equals(identifier, c.Identifier, StringComparison.OrdinalIgnoreCase));
            content.Version = version;
            content.Description = string.Format(
                CultureInfo.InvariantCulture,
                "{0}\nDate: {1}\nTime: {2}",
                description,
                DateTime.Now.ToString("dd/MM/yyyy"),
                DateTime.Now.ToLongTimeString());
            // The save reuses the slot already holding the open project instead of acquiring a new
            // one.
            var slot = Vjc.Connector.VmCommands.VjcToolConnector.GetExisting(true, false);
            try
            {
                var toolSlot = slot;
                var info = new SaveSupervisionIncludeProject()
                {
                    Content = content,
                    ProjectName = identifier,
                    Description = description,
                    Version = version
                };
                toolSlot.Execute(info);
            }
            catch (Exception ex)
            {
                // Any failure of the save command surfaces as ProjectDeletedException, keeping
                // only the message.
                throw new ProjectDeletedException(ex.Message);
            }

            // we have to notify the client that supervision catalog is saved, us this notification to update supervision
            // types tree view.
            SvcExecutionContext.Current.NotifyClient(new SupervisionIncludeSaved());
            string saveFileString = string.Format(
                CultureInfo.InvariantCulture,
                "{0} is saved",
                identifier);
            string saveFileAllHierarchy = string.Join("\\", HierarchyForContent());
            NotificationHelper.SendNotification("Save", saveFileAllHierarchy, saveFileString);

            return content;
        }

        /// <summary>
        /// Closes the include project
        /// </summary>
        /// <param name="identifier">The identifier of include project that need to close</param>
        public static void CloseIncludeProject(string identifier)
        {
            string closeFileString = string.Format(CultureInfo.InvariantCulture, "{0} is closed", identifier);
            string closeFileAllHierarchy = string.Join("\\", HierarchyForContent());
            NotificationHelper.SendNotification("Close", closeFileAllHierarchy, closeFileString);
        }

        /// <summary>
        /// Removes the include project
        /// </summary>
        /// <param name="content">remove content</param>
        /// <param name="force">if force to remove</param>
        public static void RemoveIncludeProject(Repository.Content content, bool force)
        {
            // Being used by a GenieElement blocks removal unless forced. Force does not bypass the
            // system reference check below.
            if (Domain.IsIncludeProjectUsed(content) && !force)
            {
                throw new InvalidOperationException();
            }

            var systemReferences = GetGlobalIncludeReference(content);

            // SVC-03
            if (!systemReferences.Any())
            {
                Repository.DomainRoot.DeleteGlobalContent((Repository.GlobalContent)content);
                string removeFileString = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} is removed",
                    content.Identifier);
                // Gives "Global Templates\Global Constituents\Vjc\<identifier>".
                string removeFileAllHierarchy = string.Join("\\", new[] { JaldeMex.ProcessExpert.Templatization.Helper.Append(HierarchyForContent().ToList(), content.Identifier) });
                NotificationHelper.SendNotification("Remove", removeFileAllHierarchy, removeFileString);
            }
            else
            {
                // LPT-05
                StringBuilder message = new StringBuilder();
                // Builds, per system, "<system> System:" followed by one referencing item per
                // line.
                foreach (var system in systemReferences)
                {
                    message.Append(string.Format("{0} System:", system.Key));
                    message.Append(Environment.NewLine);
                    message.Append(string.Join(Environment.NewLine, system.Value));
                    message.Append(Environment.NewLine);
                }

                // The audit is marked failed before the exception aborts the operation.
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();
                throw new AbortOperationException(message.ToString());
            }
        }

        /// <summary>
        /// This will get the global content reference.
        /// </summary>
        /// <param name="globalInclude">The global include content to find the references.</param>
        /// <returns>The systems with referenses.</returns>
        public static Dictionary<string, List<string>> GetGlobalIncludeReference(Repository.Content globalInclude)
        {
            Dictionary<string, List<string>> systemReferences = new Dictionary<string, List<string>>();

            var masterSystems = SvcExecutionContext.Current.DataProvider.All<Systems.PeSystem>();

            foreach (var system in masterSystems)
            {
                // Each system is queried in its own execution-context scope, so DataProvider
                // inside the request reads that system's data.
                var executionContextScope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(system.Namespace, SvcExecutionContext.Current.Info);
                executionContextScope.ExecuteRequest(() =>
                {
                    IEnumerable<string> names = new List<string>();
                    var includeReferences = SvcExecutionContext.Current.DataProvider.All<Repository.LocalContentReference>();
                    // References are matched by content key, not by identifier.
                    var supervisionIncludes = from x in includeReferences where x.Content.Key == globalInclude.Key select x;
                    if (supervisionIncludes.Any())
                    {
                        names = from x in supervisionIncludes select x.User.GetIdentifier();
                    }

                    if (names.Any())
                    {
                        // Keyed by system identifier; only systems with at least one reference are
                        // listed.
                        systemReferences.Add(system.Identifier, names.ToList());
                    }
                });
            }

            return systemReferences;
        }

        /// <summary>
        /// This will set the genie element on the selected schematic G3E genie.
        /// On initial save schematic genie element is stored as empty include project name, which means it is a project
        /// content. Hence globalinclude input is null; And inlcude should also be null.
        /// </summary>
        /// <param name="facet">The genie to set the genie element.</param>
        /// <param name="content">The content of project.</param>
        /// <param name="library">The library name of project.</param>
        /// <param name="genie">The genie name of project.</param>
        /// <param name="unMarkedGenieParameters">The unmarked genie parameter list which is saved in G3E schematics.</param>
        /// <param name="isnewGenieElement">is the selected genie is a new genie element.</param>
        /// <returns>The generated genie element.</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public static GenieElement SetGenieElement(Genie facet, Repository.Content content, string library, string genie, List<string> unMarkedGenieParameters, bool isnewGenieElement)
        {
            GenieElement genieElement = null;
            var attributeNames = GetPropertyNames(content, library, genie);

            // Parameters are written first, then the genie's shared contents are replaced by a
            // single reference to this content.
            genieElement = facet.UpdateConstituent(content.Identifier, library, genie, attributeNames, unMarkedGenieParameters, isnewGenieElement);

            // Old references are evicted before the list is cleared so they do not remain as
            // orphans.
            facet.SharedContents.ForEach(c => c.Evict());

            facet.SharedContents.Clear();

            // If content is not a GlobalContent, the cast yields null and the reference is built
            // with null.
            facet.SharedContents.Add(new Repository.GlobalContentReference(facet, content as Repository.GlobalContent));

            return genieElement;
        }

        /// <summary>
        /// Creates the new genie element. In the G3E schematics the default genie element is an empty genie.
        /// So when there are equipment or cluster parameters we should create a new genie element.
        /// </summary>
        /// <param name="genie">genie</param>
        /// <param name="equipmentParameter">The equipment parameter</param>
        /// <param name="clusterParameter">The cluster parameter</param>
        /// <param name="genieElement">The genie element</param>
        /// <returns>true if create new genie element</returns>
        public static bool CreateNewGenieElement(Genie genie, string equipmentParameter, string clusterParameter, ref GenieElement genieElement)
        {
            bool isnewGenieElement = false;

            // An existing element is kept. A new one is created only when an equipment or cluster
            // parameter is given.
            if (genieElement == null)
            {
                if (!string.IsNullOrEmpty(equipmentParameter) || !string.IsNullOrEmpty(clusterParameter))
                {
                    genieElement = genie?.CreateConstituent<GenieElement>("Genie", null, true);
                    // Reported as new even when genie is null and no element was created.
                    isnewGenieElement = true;
                }
            }

            return isnewGenieElement;
        }

        /// <summary>
        /// This will Remove the Existing Genie Parameters.
        /// </summary>
        /// <param name="genieElement">The genie element</param>
        /// <param name="unmarkedGenieParameters">The unmarked genie parameter list which is saved in G3E schematics.</param>
        /// <param name="removeFromGenieParamList">The list that receives the removed genie parameters.</param>
        /// <param name="equipmentParameter">The equipment parameter</param>
        /// <param name="clusterParameter">The cluster parameter</param>
        public static void RemoveExistingGenieParameters(GenieElement genieElement, List<string> unmarkedGenieParameters, List<GenieParameter> removeFromGenieParamList, string equipmentParameter, string clusterParameter)
        {
            if (genieElement.GenieParameters != null)
            {
                // Every existing parameter is evicted and queued for removal. Those that are
                // neither the equipment nor the cluster parameter are recorded as unmarked.
                foreach (GenieParameter genieParameter in genieElement.GenieParameters)
                {
                    removeFromGenieParamList.Add(genieParameter);
                    genieParameter.Evict();
                    if (genieParameter.ParameterIdentifier != equipmentParameter && genieParameter.ParameterIdentifier != clusterParameter)
                    {
                        unmarkedGenieParameters.Add(genieParameter.ParameterIdentifier);
                    }
                }
            }
        }

        /// <summary>
        /// This will Set the Genie Element Parameters.
        /// </summary>
        /// <param name="genie">The genie.</param>
        /// <param name="genieElement">The genie element.</param>
        /// <param name="unmarkedGenieParameters">The unmarked genie parameter list which is saved in G3E schematics.</param>
        /// <param name="removeFromGenieParamList">This is a list of old genie parameters. This will be removed.</param>
        /// <param name="equipmentParameter">The equipment parameter.</param>
        /// <param name="clusterParameter">The cluster parameter.</param>
        public static void SetGenieElementParameters(Genie genie, GenieElement genieElement, List<string> unmarkedGenieParameters, List<GenieParameter> removeFromGenieParamList, string equipmentParameter, string clusterParameter)
        {
            RemoveExistingGenieParameters(genieElement, unmarkedGenieParameters, removeFromGenieParamList, equipmentParameter, clusterParameter);
            // The queued parameters are cleared from the genie's own element before the marked
            // parameters are re-added.
            foreach (GenieParameter genieParameter in removeFromGenieParamList)
            {
                genie?.GenieElement.ClearGenieParameter(genieParameter);
            }

            if (!string.IsNullOrEmpty(equipmentParameter))
            {
                var gp = new GenieParameter() { ParameterIdentifier = equipmentParameter, IsMarkedAsEquipment = true };
                genie?.GenieElement.AddGenieParameter(gp);
            }

            if (!string.IsNullOrEmpty(clusterParameter))
            {
                var gp1 = new GenieParameter() { ParameterIdentifier = clusterParameter, IsMarkedAsCluster = true };
                genie?.GenieElement.AddGenieParameter(gp1);
            }
        }

        /// <summary>
        /// This will update the existing genie.
        /// </summary>
        /// <param name="genie">The updating genie which is selected.</param>
        /// <param name="oldGenieName">The old genie name before selection of genie.</param>
        /// <param name="isnewGenieElement">is new genie element.</param>
        /// <param name="genieName">The selected genie name.</param>
        public static void UpdateExistingGenie(Genie genie, string oldGenieName, bool isnewGenieElement, string genieName)
        {
            // The replaced constituent is updated unless this is a new element under the same
            // genie name.
            if (oldGenieName != genieName || !isnewGenieElement)
            {
                genie.UpdateReplacedConstituent();
            }
        }

        /// <summary>
        /// To check the existing content version when opening project.ctz in G3E schematics 
        /// </summary>
        /// <param name="catalog">The catalog element.</param>
        public static void VerifyCatalog(XElement catalog)
        {
            // Nothing is checked when the catalog has no shared contents or the repository holds
            // no include projects.
            var sharedContents = GetSharedContents(catalog);
            // potential confilicted content, first we need to test them, if there really are conflicted ones, then
            // throw a conflicted exception.
            if (sharedContents.Any())
            {
                var contents = GetIncludeProjects().ToList();
                if (contents.Any())
                {
                    ContentCatalogConflict result = new ContentCatalogConflict();

                    var systems = SvcExecutionContext.Current.DataProvider.All<Genie>().ToList();

                    foreach (var content in sharedContents)
                    {
                        var xmlIdentifier = JaldeMex.ProcessExpert.Templatization.XCatalog.TryGetValue(content, "Identifier");
                        var xmlSignature = JaldeMex.ProcessExpert.Templatization.XCatalog.TryGetValue(content, "Signature");
                        var conflictContent = contents.FirstOrDefault(
                            c => c.Identifier == xmlIdentifier && c.Signature.ToString() != xmlSignature);

                        if (conflictContent == null)
                        {
                            // Signature is same
                            continue;
                        }

                        // Affected systems are the Genie entities whose shared contents reference
                        // the conflicting content object itself.
                        var conflictedSystems = from g in systems where g.SharedContents.Any(c => c.Content == conflictContent) select g;
                        result.AddConflict(content, conflictContent, conflictedSystems);
                    }

                    // All conflicts are collected first so one exception reports every one of
                    // them.
                    if (result.Conflicts.Any())
                    {
                        throw new CatalogValidationException(result);
                    }
                }
            }
        }

        /// <summary>
        /// This will get the shared contents
        /// </summary>
        /// <param name="catalog">The shared content</param>
        /// <returns>shared content element</returns>
        private static List<XElement> GetSharedContents(XElement catalog)
        {
            var contents = catalog.XPathSelectElements("Contents/Content").ToList();

            Dictionary<string, XElement> sharedContents = new Dictionary<string, XElement>();
            var templates = catalog.XPathSelectElements("Templates/Template").Where(n =>
            {
                XElement enclosedClass = n.Element("Class");
                XElement enclosedElement = n.Element("SharedContents");
                // Only templates whose Class is exactly the full name of Genie and that carry a
                // SharedContents element are considered. The element holds a comma-separated ID
                // list, e.g. "a,b".
                return enclosedClass != null && enclosedElement != null && enclosedClass.Value == typeof(Genie).FullName;
            })
                .Select(genie => genie.Element("SharedContents"))
                .Where(contents1 => contents1 != null && !string.IsNullOrEmpty(contents1.Value))
                .SelectMany(contents1 => contents1.Value.Split(',').Where(content => !sharedContents.ContainsKey(content)));
            foreach (var content in templates)
            {
                // Every ID in a template's SharedContents must have a matching Contents/Content
                // element with an ID attribute. Otherwise First or Attribute(...).Value throws.
                sharedContents.Add(content, contents.First(n => n.Attribute("ID").Value == content));
            }

            return sharedContents.Select(p => p.Value).ToList();
        }

        /// <summary>
        /// Gets catalog of attributes.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <returns>the catalog attribute</returns>
        public static IEnumerable<XAttribute> GetCatalogAttributes(object sender)
        {
            var genie = sender as Genie;

            // Null, not an empty list, when the sender is not a Genie or has no element.
            return genie?.GenieElement == null ? null : new List<XAttribute> { new XAttribute("GenieElementType", genie.GenieElement.Type) };
        }

        /// <summary>
        /// This will convert to include project info.
        /// </summary>
        /// <param name="content">The content to convert.</param>
        /// <returns>The converted include project info.</returns>
        public static IncludeInfo ToIncludeProjInfo(this Repository.Content content)
        {
            // The path to project.ctz is relative to the repository cache for this content's
            // database and key.
            var path = RepositoryCache.Access.RelativePath(content.Database, content.Key, "project.ctz");
            return new IncludeInfo() { ContentPath = path, Name = content.Identifier, Signature = content.Signature };
        }
    }
}
