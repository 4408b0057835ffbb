/*
 * Packs selected projects into an archive file and later reads such archives back, first as a
 * preview tree and then as a real import. Export writes each project plus its broker-owned data
 * through one Formatter, then adds a catalog.xml naming every exported project and a Domain.xml
 * carrying the file version. GetImportData reads that catalog to build a NodeItem tree with
 * conflicts and validation for the user to choose from. Import takes the tree the user marked and
 * re-reads the same archive, checking executables first, then project records, page templates,
 * communication mappings and build state, in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Project.Feedback;
using JaldeMex.ProcessExpert.Project.Source.Feedback;
using JaldeMex.ProcessExpert.Project.Source.Helper;
using JaldeMex.ProcessExpert.Project.Source.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data.Externalization;
using Formatter = JaldeMex.ProcessExpert.Data.Externalization.Formatter;

namespace JaldeMex.ProcessExpert.Project.Helper
{
    public static class ExportImportHelper
    {
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "Reviewed. Ok to suppress")]
        public static Result Export(NodeItem rootNodeItem, object target)
        {
            // Only direct children of the tree that are selected and whose entity type derives
            // from Project are exported; IsSubclassOf is false for Project itself, so only derived
            // project types qualify.
            List<NodeItem> selectedProjectItems = rootNodeItem.Children.Where(s => s.IsSelected && TypeCache.Current.GetEntityType(s.TypeId).IsSubclassOf(typeof(Project))).ToList();
            Project project = target as Project;
            ProjectDomainRoot projectDomainRoot = target as ProjectDomainRoot;
            List<string> projectIdentifiers = new List<string>();
            var fileName = Path.GetRandomFileName();
            var temporaryFile = Path.Combine(Folders.Temporary, fileName);
            // When target is a Project its path names the transaction, otherwise the domain root's
            // path does.
            var targetName = (project != null) ? project.EntityFullPath : projectDomainRoot.EntityFullPath;

            string targetProductVersion = new System.Version(FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion).ToString().Substring(0, 5);
            //Execute through transaction
            using (var transactionRecord = new TransactionRecord("Export", targetName, string.Format(CultureInfo.InvariantCulture,
                    "{0} {1}", "Export", "Project"), "Project", true))
            {
                // Disposing the formatter closes the archive in the temporary folder, which is why
                // the transaction is marked complete only after this block ends.
                using (var formatter = new Formatter(temporaryFile))
                {
                    // A single project is exported only if the user selected it in the tree;
                    // otherwise nothing is exported here, but the catalog and domain entries are
                    // still written, with an empty project list.
                    if (project != null && selectedProjectItems.Any(p => p.Identifier == project.Identifier))
                    {
                        NotificationHelper.SendNotification("Export", project.EntityFullPath, string.Format(CultureInfo.InvariantCulture,
                            "Starting project export..."), "Project", false);
                        // The NodeItem passed along is the selected tree node for this project, so
                        // the exporters can see which parts of it the user chose.
                        ExportData(formatter, project, selectedProjectItems.Find(p => p.Identifier == project.Identifier));
                        // The archive comment is rewritten after each project with the same tool
                        // name and short version.
                        formatter.ZipUpdateComment(string.Format(CultureInfo.CurrentCulture, "{0}:{1}", "ProjectExplorer", targetProductVersion));
                        NotificationHelper.SendNotification("Export", project.EntityFullPath, string.Format(CultureInfo.InvariantCulture,
                            "{0} is exported", project.Identifier), "Project", false);
                        projectIdentifiers.Add(project.Identifier);
                    }
                    else if (projectDomainRoot != null)
                    {
                        NotificationHelper.SendNotification("Export", projectDomainRoot.EntityFullPath, string.Format(CultureInfo.InvariantCulture,
                            "Starting project export..."), "Project", false);
                        // Projects are visited in the order GetSortedList yields and filtered to
                        // those whose identifier matches a selected node, so the catalog lists
                        // them in that same order.
                        foreach (Project selectedProject in GetSortedList(projectDomainRoot.Projects).Where(s => selectedProjectItems.Any(p => p.Identifier == s.Identifier)))
                        {
                            ExportData(formatter, selectedProject, selectedProjectItems.Find(p => p.Identifier == selectedProject.Identifier));
                            formatter.ZipUpdateComment(string.Format(CultureInfo.CurrentCulture, "{0}:{1}", "ProjectExplorer", targetProductVersion));

                            NotificationHelper.SendNotification("Export", selectedProject.EntityFullPath, string.Format(CultureInfo.InvariantCulture,
                                "{0} is exported", selectedProject.Identifier), "Project", false);
                            projectIdentifiers.Add(selectedProject.Identifier);
                        }
                    }
                    // Called once all project data is written and before the small catalog and
                    // domain entries are added.
                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    // catalog.xml is the index that GetImportData and Import read to find which
                    // named entries in the archive hold projects.
                    var catalogFile = Path.Combine(Folders.Temporary, "catalog.xml");
                    var xmlDoc = new XmlDocument();
                    var projectsNode = xmlDoc.CreateElement("Projects");
                    xmlDoc.AppendChild(projectsNode);
                    // One Project element with a Name attribute per exported identifier, for
                    // example <Projects><Project Name="Line1"/></Projects>.
                    foreach (var projectIdentifier in projectIdentifiers)
                    {
                        var projectNode = xmlDoc.CreateElement("Project");
                        var nameAttribute = xmlDoc.CreateAttribute("Name");
                        nameAttribute.Value = projectIdentifier;
                        projectNode.Attributes.Append(nameAttribute);
                        projectsNode.AppendChild(projectNode);
                    }

                    // The catalog is saved both as a loose file in the temporary folder and,
                    // below, as an entry inside the archive.
                    xmlDoc.Save(catalogFile);

                    var memoryStream = new MemoryStream();
                    xmlDoc.Save(memoryStream);
                    // The stream is rewound so AddStream reads the XML from its start rather than
                    // from the end left by Save.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    formatter.AddStream("catalog.xml", memoryStream);
                    memoryStream.Dispose();

                    WriteDomainFile(formatter);
                }
                // Reached only when every step above finished without throwing; an exception
                // leaves Complete unset when the record is disposed.
                transactionRecord.Complete = true;
            }
            // Returns only the random file name, not the full path; the file itself lives in
            // Folders.Temporary.
            return new ResultObject<string> { Result = fileName, IsSuccess = true };
        }

        /// <summary>
        /// Builds a new list by adding each project through SortedAdd, leaving the input list
        /// untouched; the resulting order is whatever SortedAdd maintains.
        /// </summary>
        public static IList<Project> GetSortedList(IList<Project> projects)
        {
            IList<Project> sortedProjects = new List<Project>();

            foreach (var project in projects)
            {
                sortedProjects.SortedAdd(project);
            }
            return sortedProjects;
        }

        /// <summary>
        /// Writes a Domain.xml holding the domain identifier "Project" and the full file version,
        /// both to the temporary folder and into the archive, like the catalog.
        /// </summary>
        private static void WriteDomainFile(Formatter formatter)
        {
            var domainFile = Path.Combine(Folders.Temporary, "Domain.xml");
            var domainXmlDoc = new XmlDocument();
            var domainNode = domainXmlDoc.CreateElement("Domain");
            domainXmlDoc.AppendChild(domainNode);
            var domainIdentifierNode = domainXmlDoc.CreateElement("Identifier");
            domainIdentifierNode.InnerText = "Project";
            domainNode.AppendChild(domainIdentifierNode);
            var versionNode = domainXmlDoc.CreateElement("Version");
            versionNode.InnerText = GetVersion();
            domainNode.AppendChild(versionNode);
            domainXmlDoc.Save(domainFile);

            var memoryStreamDomain = new MemoryStream();
            domainXmlDoc.Save(memoryStreamDomain);
            // Rewound before AddStream for the same reason as the catalog stream.
            memoryStreamDomain.Seek(0, SeekOrigin.Begin);
            formatter.AddStream("Domain.xml", memoryStreamDomain);
            memoryStreamDomain.Dispose();
        }

        [SecurityCritical]
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        private static string GetVersion()
        {
            // Reads the file version of the executing assembly from its file on disk.
            return FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        private static void ExportData(JaldeMex.ProcessExpert.Data.Externalization.IFormatter formatter, Project project, NodeItem projectNode)
        {
            ((Interfaces.IExportable)project).Export(formatter, projectNode);
            ExportImportBroker.Instance.Export(formatter, project, projectNode);
        }

        [SuppressMessage("Microsoft.Design", "CA2201:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        public static NodeItem GetImportData(ProjectDomainRoot projectDomainRoot, string importFile)
        {
            TransactionRecord transactionRecord = null;
            // Holds the name of the project being read so the ConcurrentUsageException handler can
            // say which project was locked; it stays empty if the failure happens before the first
            // catalog entry.
            var projectIdentifier = string.Empty;
            try
            {
                // Created inside the try so the finally block can dispose it even when later steps
                // fail; the null check there covers a failure in this constructor.
                transactionRecord = new TransactionRecord("Import", projectDomainRoot.EntityFullPath, "Obtaining project data to import", "Project", true);

                NodeItem root = new NodeItem { Identifier = projectDomainRoot.RootDisplayIdentifier, TypeId = TypeCache.Current.GetEntityTypeId(typeof(ProjectDomainRoot)) };
                List<ProjectConflict> projectConflictList = new List<ProjectConflict>();
                List<PageTemplateConflict> pageTemplateConflictList = new List<PageTemplateConflict>();

                using (var formatter = new Formatter(importFile))
                {
                    try
                    {
                        // DTDs are prohibited and no resolver is set, so the catalog cannot pull
                        // in external content; a missing Projects root element yields null and an
                        // empty tree.
                        var document = XDocument.Load(XmlReader.Create(formatter.OpenStream("catalog.xml"), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })).Element("Projects");
                        if (document != null)
                        {
                            foreach (var element in document.Elements("Project"))
                            {
                                projectIdentifier = element.Attribute("Name").Value;
                                // The project record is stored in the archive under the project's
                                // name; a SerializationException becomes InvalidXmlFileException
                                // in DeserializeData.
                                var projectRecord = (ProjectRecord)DeserializeData(formatter, projectIdentifier);

                                var projectNode = projectRecord.CreateImportHierarchy();

                                // In a Lite installation supervision projects are dropped from the
                                // tree, so they never reach conflict detection or validation.
                                if (projectNode.ProjectCategory == ProjectType.SupervisionProject && BrandingResourceMapper.IsInstalledProductLite)
                                {
                                    //Ignore supervision projects for C1 branded installation 
                                    continue;
                                }

                                NotificationHelper.SendNotification("Import", projectDomainRoot.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "Fetching import data for {0}", projectIdentifier), "Project", false);

                                // Broker-owned content for the project (read again by Import under
                                // the entry name plus "Executables") is attached as a child of the
                                // project node.
                                projectNode.AddChild(ExportImportBroker.Instance.CreateImportHierarchy(formatter, projectIdentifier));
                                projectRecord.CreateBackupFilesImportHierarchy(projectNode);

                                // Conflicts from every project are merged into one shared list, so
                                // the same conflict reported by two projects appears once.
                                GetConflictList(projectRecord, projectConflictList);

                                // Invalid containers are recorded before validation so both
                                // Validate calls below see them on the node.
                                UpdateInvalidContainers(projectRecord, projectNode);
                                projectNode.Validate(projectNode.Children);
                                projectRecord.ValidateProjectNode(projectNode);
                                root.AddChild(projectNode);
                            }
                        }
                    }
                    catch (ConcurrentUsageException)
                    {
                        //regradless of any validation error here, we should throw ConcurrentUsageException that means it's locked by someone before.
                        throw;
                    }
                    catch (Exception)
                    {
                        // Any failure other than a concurrency lock, including
                        // InvalidXmlFileException from DeserializeData, reaches the caller as this
                        // one generic message.
                        throw new Exception(string.Format(CultureInfo.CurrentCulture, "The selected file cannot be imported. It is either corrupted, invalid, or has been created with a different version of the software."));
                    }
                }

                //Cross project feature should show "Project" as the type if all nodes are the same type otherwise cross-project
                if (AllAreSameProjectType(root.Children))
                {
                    root.TypeId = root.Children[0].TypeId;
                }

                root.Validate(root.Children);

                var serviceContextProvider = SvcExecutionContext.Current.AuditProvider;

                serviceContextProvider.Progress("Completed");
                root.ProjectConflicts = projectConflictList;
                root.PageTemplateConflicts = pageTemplateConflictList;
                // Set only on success; the finally block disposes the record in every case.
                transactionRecord.Complete = true;

                NotificationHelper.SendNotification("Import", projectDomainRoot.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "Fetching import data completed for {0}", projectDomainRoot.EntityFullPath), "Project", false);
                return root;
            }
            catch (ConcurrentUsageException)
            {
                // Uses the last project name read from the catalog, so the message names the
                // project whose reading hit the lock.
                string addMessageToUiLog = string.Format(CultureInfo.InvariantCulture, "{0} is not imported - locked for modification", projectIdentifier);
                NotificationHelper.SendNotification("Import", projectDomainRoot.EntityFullPath, addMessageToUiLog, "Project", false);

                var serviceContextProvider = SvcExecutionContext.Current.AuditProvider;
                serviceContextProvider.Progress("Not successful");

                // The lock exception is rethrown unchanged after logging, so callers can tell it
                // apart from the generic import failure.
                throw;
            }
            finally
            {
                transactionRecord?.Dispose();
            }
        }

        /// <summary>
        /// Returns false for an empty list; otherwise true only if every item's TypeId equals the
        /// first one's, for example {A, A} is true and {A, B} is false.
        /// </summary>
        private static bool AllAreSameProjectType(IList<NodeItem> items)
        {
            var allAreSame = false;
            if (items.Any())
            {
                allAreSame = items.All(x => x.TypeId == items[0].TypeId);
            }

            return allAreSame;
        }

        /// <summary>
        /// Turns a SerializationException into InvalidXmlFileException so a version mismatch is
        /// reported as such; other exceptions pass through unchanged.
        /// </summary>
        private static IExternalizable DeserializeData(Formatter formatter, string projectName)
        {
            try
            {
                return formatter.Deserialize(projectName);
            }
            catch (SerializationException)
            {
                throw new Core.Exceptions.InvalidXmlFileException(string.Format(CultureInfo.InvariantCulture, "Unable to import the file because it was created with a different version of Process Expert.", JaldeMex.ProcessExpert.PesVersion.AssemblyVersion()));
            }
        }

        /// <summary>
        /// Each group from GetFlatListInvalidContainers sets the node's category to its key and
        /// appends its containers, so with several groups the last key processed is the category
        /// left on the node.
        /// </summary>
        private static void UpdateInvalidContainers(ProjectRecord projectRecord, NodeItem projectNode)
        {
            foreach (var invalidContainer in projectRecord.GetFlatListInvalidContainers(projectNode))
            {
                projectNode.ProjectCategory = invalidContainer.Key;
                projectNode.InvalidContainers.AddRange(invalidContainer.Value);
            }
        }

        /// <summary>
        /// Adds each new conflict from the record, or merges its project names into the existing
        /// conflict that has the same identifier.
        /// </summary>
        private static void GetConflictList(ProjectRecord projectRecord, ICollection<ProjectConflict> conflictList)
        {
            foreach (var importConflict in projectRecord.FindImportConflicts())
            {
                var risk = conflictList.FirstOrDefault(x => x.Identifier == importConflict.Identifier);
                if (risk != null)
                {
                    var projects = risk.Projects + ", " + importConflict.Projects;
                    // Example: existing "A, B" plus new "B, C" gives "A, B, B, C", spaces are
                    // stripped to "A,B,B,C", split and deduplicated, and rejoined as "A, B, C".
                    risk.Projects = string.Join(", ", projects.Replace(" ", string.Empty).Split(',').Distinct<string>());
                }
                else
                {
                    conflictList.Add(importConflict);
                }
            }
        }

        /// <summary>
        /// Performs the import the user confirmed on the preview tree, reading the same archive
        /// again and returning an ImportResult that collects every non-empty validation result.
        /// </summary>
        public static ImportResult Import(ProjectItem projectItem, NodeItem root, string importFile)
        {
            var result = new Commands.ImportResult();
            Dictionary<string, ProjectRecord> projectRecords = new Dictionary<string, ProjectRecord>();
            // Supervision projects are also in the Project list, since SupervisionProject is used
            // here as a project type; the second list picks out just that subset.
            var selectedProjectItems = root.Children.Where(s => s.IsSelected && TypeCache.Current.GetEntityType(s.TypeId).IsSubclassOf(typeof(Project))).ToList();
            var selectedSupervisionProjectItems = root.Children.Where(s => s.IsSelected && TypeCache.Current.GetEntityType(s.TypeId).IsSubclassOf(typeof(SupervisionProject))).ToList();
            // Each selected supervision node gets only the project conflicts the user ticked on
            // the root, for later page template conflict detection.
            selectedSupervisionProjectItems.ForEach(s => s.ProjectConflicts = root.ProjectConflicts.Where(m => m.IsSelected).ToList());

            //Execute import through transaction
            using (var transactionRecord = new TransactionRecord("Import", projectItem.EntityFullPath, string.Format(CultureInfo.InvariantCulture,
                    "{0} {1}", "Import", "Project"), "Project", true))
            {

                NotificationHelper.SendNotification("Import", projectItem.EntityFullPath, string.Format(CultureInfo.InvariantCulture,
                    "Starting project import..."), "Project", false);

                using (var formatter = new Formatter(importFile))
                {
                    var document = XDocument.Load(XmlReader.Create(formatter.OpenStream("catalog.xml"), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));

                    // Entries are matched by the Name attribute against selected tree nodes, so
                    // projects the user deselected are skipped in every loop below.
                    var exportedProjects = document.XPathSelectElements("Projects/Project");
                    var executableRecords = new Dictionary<NodeItem, IExternalizable>();

                    foreach (var location in exportedProjects)
                    {
                        var projectName = location.Attribute("Name").Value;
                        var projectItemDevice = selectedProjectItems.FirstOrDefault(s => s.Identifier == projectName);
                        if (projectItemDevice != null)
                        {
                            // Executables are stored under the project name plus "Executables",
                            // for example "Line1Executables", and are keyed by the selected
                            // NodeItem itself.
                            IExternalizable executableRecord = formatter.Deserialize(projectName + "Executables");
                            executableRecords.Add(projectItemDevice, executableRecord);
                        }
                    }

                    // All executables are checked together before any project is deserialized or
                    // imported, so declining here changes nothing in the domain.
                    var validationErrorMessages = ExportImportBroker.Instance.ValidateExecutable(executableRecords);
                    if (validationErrorMessages.Any())
                    {
                        var feedbackRequest = new ProjectImportFeedback();
                        feedbackRequest.ErrorList = validationErrorMessages;
                        // When validation reports errors the user must confirm; a decline marks
                        // the audit as failed and returns the still-empty result, leaving the
                        // transaction incomplete.
                        var feedbackResult = (ProjectImportFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedbackRequest);

                        if (!feedbackResult.Confirmed)
                        {
                            SvcExecutionContext.Current.AuditProvider.Failed();
                            return result;
                        }
                    }

                    // Fills projectRecords with one ProjectRecord per selected project found in
                    // the catalog, keyed by project name.
                    DeSerializeSelectedProjects(projectItem, result, selectedProjectItems, formatter, exportedProjects, executableRecords, projectRecords);

                    // May lock the topology domains and ask for safety passwords before anything
                    // is written.
                    PreImportValidation(projectItem, projectRecords, selectedProjectItems);

                    foreach (var projectRecordItem in projectRecords)
                    {
                        var projectName = projectRecordItem.Key;
                        var projectRecord = projectRecordItem.Value;

                        // Null for non-supervision projects; FindPageTemplateImportConflicts
                        // receives that null as it is.
                        var selectedSupervisionProjectItem = selectedSupervisionProjectItems.FirstOrDefault(s => s.Identifier == projectName);
                        var pageTemplateConflicts = projectRecord.FindPageTemplateImportConflicts(selectedSupervisionProjectItem);

                        var selectedProject = selectedProjectItems.FirstOrDefault(s => s.Identifier == projectName);

                        if (selectedProject != null)
                        {
                            // Page template conflicts need user resolution before this project is
                            // imported; with none, or a null result, the project is imported
                            // directly.
                            if (pageTemplateConflicts != null && pageTemplateConflicts.Any())
                            {
                                ImportConflictPageTemplateFeedbackReply conflictFeedbackReply = null;

                                // The feedback request runs in a new "Global" execution context
                                // scope; the reply is captured by the delegate and read after
                                // ExecuteRequest returns.
                                PlatformServiceHub.Instance.CreateNewExecutionContextScope("Global").ExecuteRequest(delegate
                                {
                                    ImportConflictPageTemplateFeedbackRequest feedbackRequest = new ImportConflictPageTemplateFeedbackRequest();
                                    foreach (var pageTemplateConflict in pageTemplateConflicts)
                                    {
                                        feedbackRequest.ImportConflictObjectInfo.Add(new PageTemplateConflict()
                                        {
                                            Description = pageTemplateConflict.Description,
                                            Identifier = pageTemplateConflict.Identifier,
                                            ImportIdentifier = pageTemplateConflict.ImportIdentifier,
                                            ImportDescription = pageTemplateConflict.ImportDescription
                                        });
                                    }
                                    conflictFeedbackReply = (ImportConflictPageTemplateFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedbackRequest);
                                });

                                // Declining stops the whole import at this project; projects
                                // already imported earlier in this loop stay imported while the
                                // transaction is left incomplete.
                                if (!conflictFeedbackReply.Confirmed)
                                {
                                    SvcExecutionContext.Current.AuditProvider.Failed();
                                    return result;
                                }
                                // The list is replaced for each project that has conflicts, so it
                                // holds only the resolutions for the project about to be imported.
                                projectItem.ResolvedConflicts = new List<PageTemplateConflictResolved>();
                                foreach (PageTemplateConflict item in conflictFeedbackReply.ImportableObjectInfo)
                                {
                                    projectItem.ResolvedConflicts.Add(new PageTemplateConflictResolved() { Identifier = item.Identifier, Action = item.Action });
                                }
                                ImportProject(projectItem, result, executableRecords, projectName, selectedProject, projectRecordItem.Value);
                            }
                            else
                            {
                                ImportProject(projectItem, result, executableRecords, projectName, selectedProject, projectRecordItem.Value);
                            }
                        }
                    }

                    // Mappings and build state are handled after all projects are imported,
                    // because they act on the imported projects as a whole.
                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    // The last argument is true when executable validation reported errors; in
                    // that case only supervision projects get their communication mappings.
                    ImportCommunicationMappings(exportedProjects, root, executableRecords, result, validationErrorMessages.Count > 0);
                    SetBuildStateAfterImport(exportedProjects, root, executableRecords, result);
                }
                // Only reached when no user decline and no exception occurred.
                transactionRecord.Complete = true;
                return result;
            }
        }
        /// <summary>
        /// Deserializes a ProjectRecord for each catalog entry that matches a selected node; the
        /// cast assumes the named entry holds a ProjectRecord.
        /// </summary>
        private static void DeSerializeSelectedProjects(ProjectItem projectItem, ImportResult result, List<NodeItem> selectedProjectItems, Formatter formatter, IEnumerable<XElement> exportedProjects, Dictionary<NodeItem, IExternalizable> executableRecords, Dictionary<string, ProjectRecord> projectRecords)
        {
            foreach (var exportedProject in exportedProjects)
            {
                var projectName = exportedProject.Attribute("Name").Value;
                var projectItemDevice = selectedProjectItems.FirstOrDefault(s => s.Identifier == projectName);
                if (projectItemDevice != null)
                {
                    IExternalizable projectRecord = formatter.Deserialize(projectName);
                    projectRecords.Add(projectName, (ProjectRecord)projectRecord);
                }
            }
        }

        /// <summary>
        /// Collects projects whose records report that pre-import validation is needed for their
        /// selected node, and runs a password-based check only if at least one does.
        /// </summary>
        private static void PreImportValidation(ProjectItem projectItem, Dictionary<string, ProjectRecord> projectRecords, List<NodeItem> selectedProjectItems)
        {
            var validationRequiredProjects = new List<object>();
            foreach (var projectRecordItem in projectRecords)
            {
                var projectItemDevice = selectedProjectItems.FirstOrDefault(s => s.Identifier == projectRecordItem.Key);
                if (projectRecordItem.Value.PreImportValidationNeeded(projectItemDevice))
                {
                    validationRequiredProjects.Add(projectRecordItem.Value);
                }
            }
           
            if (validationRequiredProjects.Any())
            {
                // Topology domains are locked before any password is requested, so the check
                // happens against a stable topology.
                ExportImportFactory.Instance.LockProjectTopologyDomains("Locked for Project Import", null);
                int MAX_RETRY_COUNT = 3;
                GetSafetyPasswordsFeedback ImportFeedback = new GetSafetyPasswordsFeedback(projectItem);
                ImportFeedback.IsFromProject = true;
                ImportFeedback.SafetyProjectPasswordInfos = new List<SafetyPasswordInfo>();
                foreach (var project in validationRequiredProjects)
                {
                    // One password entry per project needing validation, identified by the
                    // record's identifier.
                    ImportFeedback.SafetyProjectPasswordInfos.Add(new SafetyPasswordInfo { EntityIdentifier = ((ProjectRecord)project).Identifier });
                }
                // Up to MAX_RETRY_COUNT (3) attempts are passed to the retry helper for the users
                // to supply valid passwords.
                ImportHelper.RetryPreImportValidation(ImportFeedback, projectItem, validationRequiredProjects, MAX_RETRY_COUNT, true);
            }
        }

        /// <summary>
        /// Imports the project record first and then its executables, adding both results and
        /// sending a notification after each step.
        /// </summary>
        private static void ImportProject(ProjectItem projectItem, ImportResult result, Dictionary<NodeItem, IExternalizable> executableRecords, string projectName, NodeItem projectItemDevice, ProjectRecord projectRecord)
        {
            var projectResult = projectRecord.Import(projectItem, projectItemDevice);
            UpdateResult(result, projectResult);
            NotificationHelper.SendNotification("Import", projectItem.EntityFullPath, string.Format(CultureInfo.InvariantCulture,
                "{0} is imported", projectName), "Project", false);

            // The node passed in is found by name in the same selected list used to build
            // executableRecords, so it is the same object and the lookup finds its entry.
            var executableResult = ExportImportBroker.Instance.Import(executableRecords[projectItemDevice], projectName, projectItemDevice);
            UpdateResult(result, executableResult);
            NotificationHelper.SendNotification("Import", projectItem.EntityFullPath, string.Format(CultureInfo.InvariantCulture,
               "Executables imported for {0}", projectName), "Project", false);
        }

        /// <summary>
        /// Updates the build state only for selected projects that are fully imported and whose
        /// selection the user did not change.
        /// </summary>
        private static void SetBuildStateAfterImport(IEnumerable<XElement> exportedProjects, NodeItem root, Dictionary<NodeItem, IExternalizable> records, ImportResult result)
        {
            //If required files missing/download faild, build state should not be updated
            if (result.ValidationResults.Any(validationResult => validationResult.InformationMessage.Any(i => i.Equals("Hence communication and hardware mappings are skipped."))))
            {
                return;
            }

            var selectedProjectItems = root.Children.Where(s => s.IsSelected && TypeCache.Current.GetEntityType(s.TypeId).IsSubclassOf(typeof(Project))).ToList();

            foreach (var exportedProject in exportedProjects)
            {
                var projectName = exportedProject.Attribute("Name").Value;
                var selectedProject = selectedProjectItems.FirstOrDefault(s => s.Identifier == projectName);
                if (selectedProject != null && selectedProject.FullImport && selectedProject.SelectionChangesByUser == false)
                {
                    ExportImportBroker.Instance.SetBuildStateAfterImport(records[selectedProject], projectName, selectedProject);
                }
            }
        }

        /// <summary>
        /// Imports communication mappings for selected projects, unless a result says required
        /// files are missing.
        /// </summary>
        private static void ImportCommunicationMappings(IEnumerable<XElement> exportedProjects, NodeItem root, Dictionary<NodeItem, IExternalizable> records, ImportResult result,bool peerToPeer)
        {
            //If required files missing/download faild, communication and hardware mappings should not be imported
            if (result.ValidationResults.Any(validationResult => validationResult.InformationMessage.Any(i => i.Equals("Hence communication and hardware mappings are skipped."))))
            {
                return;
            }

            var selectedProjectItems = root.Children.Where(s => s.IsSelected && TypeCache.Current.GetEntityType(s.TypeId).IsSubclassOf(typeof(Project))).ToList();
            //For cross project import only mapping of supervision project should be imported
            var selectedSupervisionProjects = root.Children.Where(s => s.IsSelected && TypeCache.Current.GetEntityType(s.TypeId).IsSubclassOf(typeof(SupervisionProject))).ToList();
            
            foreach (var exportedProject in exportedProjects)
            {
                var projectName = exportedProject.Attribute("Name").Value;

                var isPresent = selectedSupervisionProjects.Any(s => s.Identifier == projectName);

                // With peerToPeer false every selected project is processed; with it true only
                // projects also in the selected supervision list are, for example a selected
                // controller project is skipped.
                if(!peerToPeer || isPresent)
                {
                    var selectedProject = selectedProjectItems.FirstOrDefault(s => s.Identifier == projectName);

                    if (selectedProject != null)
                    {
                        var importCommunicationResult = ExportImportBroker.Instance.ImportCommunicationMapping(records[selectedProject], projectName, selectedProject);
                        UpdateResult(result, importCommunicationResult);
                    }
                }
            }
        }

        /// <summary>
        /// Copies into result only those validation results carrying at least one information,
        /// error or warning message, so empty results never reach the caller.
        /// </summary>
        private static void UpdateResult(ImportResult result, ImportResult projectResult)
        {
            foreach (var validationResult in projectResult.ValidationResults.Where(s => s.InformationMessage.Any() || s.ValidationErrorMessages.Any() || s.ValidationWarningMessages.Any()))
            {
                result.AddResult(validationResult);
            }
        }
    }
}
