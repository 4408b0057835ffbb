/*
 * Builds, for one project or for every project under a domain root, a NodeItem tree that describes
 * what an export will contain, and returns it in a ResultObject. The command's Target picks the
 * branch: a Project gives one child node, a ProjectDomainRoot gives one child per exportable
 * project, and any other target gives a root with no children. Each project node is built from the
 * project's own hierarchy, then gets the broker's hierarchy and its backup-file nodes, with
 * progress notifications around the work. The finished tree is access-validated and marked
 * password protected when the active system enforces offline security.
 */
namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System.Collections.Generic;
    using System.Globalization;
    using Branding;
    using Core;
    using Core.Helper;
    using Data;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using Systems;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Project.Interfaces;

    /// <summary>
    /// Command to read project metadata for export to XML 
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class GetProjectExportData : StaticTargetCommand
    {
        #region Overriden Methods
        /// <summary>
        /// Executes the specified folder.
        /// </summary>
        public override Result Execute()
        {
            // The root defaults to the domain-root type; the project branch below replaces TypeId
            // with the project's own type.
            NodeItem rootNode = new NodeItem()
            {
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(ProjectDomainRoot)),
            };

            ResultObject<NodeItem> result = new ResultObject<NodeItem>() { IsSuccess = true };
            // Holds the identifier of the project being processed so the lock-failure message can
            // name it; it stays empty if the failure comes before any project is reached.
            string displayName = string.Empty;
            Project project = this.Target as Project;
            ProjectDomainRoot parentNodeItem = this.Target as ProjectDomainRoot;
            string entityFolderPath = string.Empty;
            // The active system is read once up front; only its EnforceOfflineSecurity flag is
            // used, after the tree is built.
            PeSystem activeMVCSystem = JaldeMex.ProcessExpert.Systems.Helper.GetSystemFromNamespace(SvcExecutionContext.Current.DataProvider.Database);
            string warningmessage = string.Empty;

            if (project != null)
            {
                entityFolderPath = project.EntityFullPath;
                // Any project that is not a SupervisionProject is categorised as a control
                // project.
                rootNode.ProjectCategory = project is SupervisionProject ? ProjectType.SupervisionProject : ProjectType.ControlProject;
                rootNode.TypeId = TypeCache.Current.GetEntityTypeId(project.GetType());

            }
            else if (parentNodeItem != null)
            {
                entityFolderPath = parentNodeItem.EntityFullPath;
            }

            try
            {
                // Complete is set only after the tree is finished, so an exception inside disposes
                // the record without marking it complete.
                using (TransactionRecord record = new TransactionRecord(GlobalConstants.Export, entityFolderPath, "Obtaining project data to export", GlobalConstants.Project, true))
                {
                    // populate export hierarchy for project (if options.IsProjectSelected = false, then it does not include Application hierarhcy and Partitions OR
                    // populate export hierarchy for complete app (default - export everything)
                    if (project != null)
                    {
                        // A single-project export is still labelled with its parent's display
                        // identifier.
                        rootNode.Identifier = project.Parent.RootDisplayIdentifier;
                        displayName = project.Identifier;
                        
                        // app data
                        NodeItem projectNodeItem = (project as IExportable).CreateExportHierarchy();

                        // project data
                        NotificationHelper.SendNotification(GlobalConstants.Export, entityFolderPath, string.Format(CultureInfo.InvariantCulture, "Fetching export data for {0}", project.Identifier), GlobalConstants.Project, false);
                        // The broker's hierarchy is added under the project node first, then
                        // CreateBackupFilesExportHierarchy appends backup-file entries to that
                        // same node.
                        projectNodeItem.AddChild(ExportImportBroker.Instance.CreateExportHierarchy(project));

                        // project refinements: to account for BackupFileDetails, adding more export hierarchy entities
                        (project as IExportable).CreateBackupFilesExportHierarchy(projectNodeItem);

                        NotificationHelper.SendNotification(GlobalConstants.Export, entityFolderPath, string.Format(CultureInfo.InvariantCulture, "Fetching export data completed for {0}", project.Identifier), GlobalConstants.Project, false);
                        rootNode.AddChild(projectNodeItem);                        
                        // The warning text is prepared on every export, but it reaches the root
                        // only when offline security is enforced.
                        warningmessage = displayName + " is protected and the password will be cleared in the exported file.";
                    }
                    else if (parentNodeItem != null)
                    {
                        rootNode.Identifier = parentNodeItem.RootDisplayIdentifier;

                        // project data
                        IList<Project> allProjectsInTheApp = ExportImportHelper.GetSortedList(parentNodeItem.Projects);

                        // we need to check if SCADA (Supervision Projects) tyep projects to be exported. If SCADA project then it will be checked against product Installed. 
                        // If it is CCS then we are not adding to the node. We are just going to not mention the project in the export.
                        foreach (Project projectEntity in allProjectsInTheApp)
                        {
                            // Supervision projects are left out entirely when the installed
                            // product is the lite one; for example, two control projects and one
                            // supervision project give a root with two children on such an
                            // install.
                            if (!(projectEntity is SupervisionProject && BrandingResourceMapper.IsInstalledProductLite))
                            {
                                // Updated before the project's work starts, so a lock failure
                                // names the project that was being read.
                                displayName = projectEntity.Identifier;
                                NodeItem projectNodeItem = (projectEntity as IExportable).CreateExportHierarchy();
                                
                                // project data
                                NotificationHelper.SendNotification(GlobalConstants.Export, entityFolderPath, string.Format(CultureInfo.InvariantCulture, "Fetching export data for {0}", projectEntity.Identifier), GlobalConstants.Project, false);
                                projectNodeItem.AddChild(ExportImportBroker.Instance.CreateExportHierarchy(projectEntity));

                                // project refinements: to account for BackupFileDetails, adding more export hierarchy entities
                                (projectEntity as IExportable).CreateBackupFilesExportHierarchy(projectNodeItem);

                                NotificationHelper.SendNotification(GlobalConstants.Export, entityFolderPath, string.Format(CultureInfo.InvariantCulture, "Fetching export data completed for {0}", projectEntity.Identifier), GlobalConstants.Project, false);
                                rootNode.AddChild(projectNodeItem);
                            }
                        }

                        // The count comes from the sorted list before supervision projects are
                        // skipped, so the warning is set whenever the domain has any projects,
                        // even if none were added.
                        if (allProjectsInTheApp.Count > 0)
                        {
                            warningmessage = string.Format(CultureInfo.InvariantCulture, "The selected {0} entities are password-protected and the password will be cleared in the exported file", "project");
                        }
                    }

                    // access rights validations
                    rootNode.Validate(rootNode.Children);

                    // Without enforced offline security the root carries neither the password flag
                    // nor the warning.
                    if (activeMVCSystem.EnforceOfflineSecurity)
                    {
                        rootNode.IsPasswordProtected = true;
                        rootNode.WarningMessage = warningmessage;
                    }

                    result.Result = rootNode;
                    record.Complete = true;
                }
            }
            catch (ConcurrentUsageException)
            {
                // Lock contention on any project stops the whole export: the user is told which
                // project was locked, the audit entry is marked unsuccessful, and the original
                // exception is rethrown.
                string message = string.Format(CultureInfo.InvariantCulture, "{0} is not exported - locked for modification", displayName);
                NotificationHelper.SendNotification(GlobalConstants.Export, entityFolderPath, message, GlobalConstants.Project, false);
                SvcExecutionContext.Current.AuditProvider.Progress(ObjectStateResource.NotSuccessful);
                throw;
            }

            // The closing notification for the whole domain is sent only on the domain-root
            // branch, and only after a successful build, since exceptions leave before this point.
            if (parentNodeItem != null)
            {
                NotificationHelper.SendNotification(GlobalConstants.Export, entityFolderPath, string.Format(CultureInfo.InvariantCulture, "Fetching export data completed for {0}", entityFolderPath), GlobalConstants.Project, false);
            }

            // The result is successful from creation; failures surface as exceptions, not as
            // IsSuccess false.
            return result;
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns><c>true</c> if this instance can execute; otherwise, <c>false</c>.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes the specified command.
        /// </summary>
        public override void Initialize()
        {
        }
        #endregion Overriden Methods
    }
}
