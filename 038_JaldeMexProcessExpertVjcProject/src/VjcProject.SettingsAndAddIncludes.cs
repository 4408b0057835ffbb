/*
 * Runs the project's advanced-settings editor through tool slots from VjcToolConnector, with open,
 * store and hide each wrapped in a RefineNotifier transaction record. It also renames the project
 * and its sub-project includes by rewriting PROJECT.CIT files, and reconciles the page objects
 * with the pages table. It queues default role, user and parameter records into a VjcBulkUpdate,
 * adds include projects and user files, and creates new projects with unique names. Only open
 * requests a new slot; save, close and the modified check call GetExisting. Several operations
 * lock the project, disable incremental build and send a "Create" notification.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using Connector.VmCommands;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Core;
    using Core.Helper;
    using Core.ObjectContracts;
    using FoundationEssentials.DataContracts;
    using FoundationServices;
    using FoundationUtils;
    using Helpers;
    using ProcessExpert.Project;
    using ProcessExpert.Project.Helper;
    using ProcessExpert.Project.Interfaces;
    using Project.Interfaces;
    using ProcessExpert.Repository;
    using ProcessExpert.Repository.VmCommands;
    using Repository;
    using ToolSlotManager;
    using VmEssentials.Commands;
    using VmEssentials.Info;
    using Templatization;
    using Tools;
    using ModifiedResult = JaldeMex.ProcessExpert.Vjc.Connector.VmCommands.ModifiedResult;

    /// <summary>
    /// The VJC project in the PES model
    /// </summary>
    public partial class VjcProject : SupervisionProject, ICreator, IDeletor<Page>, IDeletor<Cluster>, IGeneratable, IMultiContainerGeneratable, IRefinable, IAssignable, ISettings, ISupervisionReportable, IReportable
    {
        #region Operations

        /// <summary>
        /// Opens the project settings.
        /// </summary>
        /// <returns>The Result</returns>
        public Result OpenProjectSettings()
        {
            AcquireViewLock("Viewing");
            // The record is disposed by the using block, and Complete is set only as the last
            // step, so an exception from the tool slot or the sub-record call leaves Complete
            // false when the record is disposed.
            using (TransactionRecord transactionRecord = RefineNotifier.RecordOpen("Advance Settings", EntityFullPath, EntityType))
            {
                // Unlike the store, hide and modified-check operations, open asks the connector
                // for a new slot instead of looking up an existing one.
                ToolSlot toolSlot = VjcToolConnector.TryGetNewSlot(true, false, false);
                // Show, store and hide all pass the same Generated content and the same
                // FilterAllExcept("Citect.ini") filter, so the three commands work on one file
                // set.
                toolSlot.Execute(new ShowProjectAdvancedSettings
                {
                    Content = Generated,
                    ExcludedFiles = new FilterAllExcept("Citect.ini")
                });
                RefineNotifier.OpenSubRecord(this, "Advance Settings");
                transactionRecord.Complete = true;

                // The slot's CurrentDisplay after the show command is handed back inside a
                // successful ResultObject.
                return new ResultObject<DisplayInfoMessage> { IsSuccess = true, Result = toolSlot.CurrentDisplay };
            }
        }

        /// <summary>
        /// Saves the project settings.
        /// </summary>
        /// <returns>The Result</returns>
        public Result SaveProjectSettings()
        {
            // The response starts as successful and is never changed, so a failure while storing
            // reaches the caller as an exception rather than as IsSuccess false.
            Result response = new Result { IsSuccess = true };

            using (TransactionRecord transactionRecord = RefineNotifier.RecordSave(EntityFullPath, EntityType))
            {
                ToolSlot toolSlot = VjcToolConnector.GetExisting(true, false);
                toolSlot.Execute(new StoreProjectAdvancedSettings
                {
                    Content = Generated,
                    ExcludedFiles = new FilterAllExcept("Citect.ini")
                });

                RefineNotifier.SaveSubRecord(this);
                // As when an include is added, incremental build is disabled once settings are
                // stored.
                DisableIncrementalBuild();

                transactionRecord.Complete = true;
                return response;
            }
        }

        /// <summary>
        /// Closes the project settings.
        /// </summary>
        /// <returns>The Result</returns>
        public Result CloseProjectSettings()
        {
            Result response = new Result { IsSuccess = true };

            using (TransactionRecord transactionRecord = RefineNotifier.RecordClose(EntityFullPath, EntityType))
            {
                // Hiding uses the existing slot with the same flags as storing; no new slot is
                // created for closing.
                ToolSlot toolSlot = VjcToolConnector.GetExisting(true, false);
                toolSlot.Execute(new HideProjectAdvancedSettings
                {
                    Content = Generated,
                    ExcludedFiles = new FilterAllExcept("Citect.ini")
                });

                RefineNotifier.CloseSubRecord(this);

                transactionRecord.Complete = true;
                return response;
            }
        }

        /// <summary>
        /// Determines whether [is project settings modified].
        /// </summary>
        /// <returns><c>true</c> if [is project settings modified]; otherwise, <c>false</c>.</returns>
        public bool IsProjectSettingsModified()
        {
            ToolSlot toolSlot = VjcToolConnector.GetExisting(true, false);
            // The command's return value is cast straight to ModifiedResult, so any other return
            // type throws InvalidCastException.
            ModifiedResult currentModifedState = (ModifiedResult)toolSlot.Execute(new IsProjectAdvancedSettingsModified());
            return currentModifedState.Modified;
        }
#endregion

        /// <summary>
        /// Renames the VJC project.
        /// </summary>
        /// <param name="newName">The new name.</param>
        private void RenameVjcProject(string newName)
        {
            // Only the main project's PROJECT.CIT in Generated is rewritten; if the file is
            // absent, nothing happens.
            FileInfo projectFile = Generated.GetFile("PROJECT.CIT");
            if (projectFile != null)
            {
                UpdateProjectNameinCitFile(newName, projectFile);
            }
        }

        /// <summary>
        /// Renames the sub include projects.
        /// </summary>
        /// <param name="oldName">The old name.</param>
        /// <param name="newName">The new name.</param>
        private void RenameSubIncludeProjects(string oldName, string newName)
        {
            FileInfo projectFile;
            // Only local includes flagged IsSubProjectInclude are renamed; ordinary local includes
            // and global includes keep their identifiers.
            var localContent = this.localIncludes.Where(x => x is LocalProjectContent && (x as LocalProjectContent).IsSubProjectInclude);
            foreach (var content in localContent)
            {
                // Replace is ordinal and case-sensitive and swaps every occurrence: renaming
                // "Plant" to "Site" turns "Plant_Sub" into "Site_Sub", while "plant_Sub" stays
                // unchanged.
                var identifier = content.Identifier.Replace(oldName, newName);
                content.Identifier = identifier;
                // The parent's identifier is kept equal to the include's identifier.
                content.Parent.Identifier = identifier;

                projectFile = content.GetFile("PROJECT.CIT");
                if (projectFile != null)
                {
                    UpdateProjectNameinCitFile(identifier, projectFile, content);
                }
            }

        }

        /// <summary>
        /// Updates the project name in CIT file.
        /// </summary>
        /// <param name="newName">The new name.</param>
        /// <param name="projectFile">The project file.</param>
        /// <param name="include">The include content holding the file.</param>
        private void UpdateProjectNameinCitFile(string newName, FileInfo projectFile, Content include = null)
        {
            // The project in the file's directory is opened under the new name and its project
            // data rewritten, then the file is added again under the PROJECT.CIT key from its full
            // path.
            Tools.VjcProject cit = new Tools.VjcProject(newName, projectFile.DirectoryName);
            cit.SetProjectData(new Tools.ProjectInfo(newName));
            // A LocalProjectContent include receives the file; a null include, or one of any other
            // type, sends it to Generated instead.
            if (include != null && include is LocalProjectContent)
            {
                (include as LocalProjectContent).AddFile("PROJECT.CIT", projectFile.FullName);
            }
            else
            {
                Generated.AddFile("PROJECT.CIT", projectFile.FullName);
            }

        }

        /// <summary>
        /// Syncs pages between database and PES model.
        /// </summary>
        internal void SyncPages()
        {
            // The pages.dbf location in Generated gives the directory of the generated project,
            // whose pages table is read for the NAME of every record.
            FileInfo pageFile = this.Generated.GetFile("pages.dbf");
            Tools.VjcProject project = new Tools.VjcProject(pageFile.DirectoryName, Tools.ProjectState.Unknown);
            var generatedPages = project.ListRecords("pages", false).Select(r => r["NAME"]).ToList();

            // The copy lets pages be removed from this.pages while the loop still iterates.
            var pageList = this.pages.ToList();
            var updates = new VjcBulkUpdate(false, this.Generated, false);

            // Remove pages which don't exist in the database anymore.
            foreach (Page page in pageList.Where(p => !generatedPages.Contains(p.Identifier, StringComparer.OrdinalIgnoreCase)))
            {
                // Matching is case-insensitive, so a page "Main" is kept when the table holds
                // "MAIN"; the removed page is also evicted using the update batch.
                this.pages.Remove(page);
                page.Evict(updates);
            }

            // Table names starting with "!" are never turned into pages, and existing names are
            // skipped case-insensitively; for example, table names {"Main", "!Hidden", "Alarm"}
            // with existing page "main" create only "Alarm".
            foreach (string pageName in generatedPages.Where(p => !p.StartsWith("!", false, CultureInfo.InvariantCulture)).Except(pageList.Select(p => p.Identifier), StringComparer.OrdinalIgnoreCase))
            {
                CreatePageObject(pageName);
            }
        }

        
        /// <summary>
        /// Adds the default user and role.
        /// </summary>
        /// <param name="updates">The updates.</param>
        private static void AddDefaultUserAndRole(VjcBulkUpdate updates)
        {
            // The role is queued first, and the user's Roles field names the same ViewerRole.
            AddDefaultRole(updates);
            AddDefaultUser(updates);
        }

        /// <summary>
        /// Adds the default role.
        /// </summary>
        /// <param name="updates">The updates.</param>
        private static void AddDefaultRole(VjcBulkUpdate updates)
        {
            // Each call appends another record, so calling this twice queues the same role twice.
            UpdateTable updateTable = updates.GetUpdateTable(RolesTableName);
            Dictionary<string, string> record = new Dictionary<string, string>
                {
                    { "NAME", ViewerRole },
                    { Privilege, "0" },
                    { "SOCOID", ProjectDefinition },
                    { "ALLOW_RPC", "TRUE" },
                    { "ALLOW_EXEC", "FALSE" },
                    { "MANAGE_USR", "FALSE" },
                    { "ACCESS", "1..250" }
                };

            updateTable.UpdateRecords.Add(record);
        }

        /// <summary>
        /// Adds the default user.
        /// </summary>
        /// <param name="updates">The updates.</param>
        private static void AddDefaultUser(VjcBulkUpdate updates)
        {
            UpdateTable updateTable = updates.GetUpdateTable(UsersTableName);
            // The user record has no password column, and its comment says so; its rights come
            // only from the ViewerRole it names.
            Dictionary<string, string> record = new Dictionary<string, string>
                {
                    { "NAME", ViewOnly },
                    { Roles, ViewerRole },
                    { "COMMENT", "password is not set" },
                    { "SOCOID", ProjectDefinition },
                };

            updateTable.UpdateRecords.Add(record);
        }

        /// <summary>
        /// Update VJC Exp Project data.
        /// </summary>
        /// <param name="updates">The updates.</param>
        private void UpdateVjcProjectProperties(VjcBulkUpdate updates)
        {
            #region Parameter File
            // Both rows go into the Psx section: one stores Database under the SystemGuid name,
            // the other stores this project's Identifier under the Project name.
            UpdateTable updateTable = updates.GetUpdateTable(ParameterTableName);
            updateTable.UpdateRecords.Add(new Dictionary<string, string>
            {
                { Section, Psx },
                { "NAME", SystemGuid },
                { Data, Database },
                { "COMMENT", PesGeneratedMessage },
                { "SOCOID", ProjectDefinition }
            });
            updateTable.UpdateRecords.Add(new Dictionary<string, string>
            {
                { Section, Psx },
                { "NAME", Project },
                { Data, Identifier },
                { "COMMENT", PesGeneratedMessage },
                { "SOCOID", ProjectDefinition }
            });
            #endregion
        }

        /// <summary>
        /// Updates the VJC project property.
        /// </summary>
        /// <param name="updates">The updates.</param>
        public void UpdateVjcProjectProperty(VjcBulkUpdate updates)
        {
            // Public entry point that queues the same two parameter rows into a caller-supplied
            // batch.
            this.UpdateVjcProjectProperties(updates);
        }

        /// <summary>
        /// Adds the include project.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="isSubIncludeProject">set the flag as need to check only before save the project</param>
        /// <returns><c>true</c> if [is successfull] [the specified identifier]; otherwise, <c>false</c>.</returns>
        internal bool AddIncludeProject(string identifier, string filePath, bool isSubIncludeProject = false)
        {
            // Error #1: 1. Project.ctz not existed.
            if (identifier == null || !File.Exists(filePath))
            {
                // A null identifier or a missing file stops here, before any lock is taken, and
                // the message does not say which check failed.
                throw new InvalidOperationException(string.Format(
                                CultureInfo.InvariantCulture,
                                "Unable to add Include"));
            }
            LocalContent content;
            // The lock is taken before the system-include and global-include checks, so those
            // exceptions are thrown after the project has been locked.
            this.LockForModification(this.Identifier);

            if (Tools.VjcProject.IsSystemInclude(identifier))
            {
                throw new InvalidOperationException(string.Format(
                                CultureInfo.InvariantCulture,
                                "Unable to add System Include '{0}'.",
                                identifier));
            }

            // A name already used by a global include, compared case-insensitively, is rejected.
            if (Domain.GetIncludeProjects().Any(inc => inc.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException(string.Format(
                                CultureInfo.InvariantCulture,
                                "Unable to add Global Include '{0}'.",
                                identifier));
            }

            //Retrieve existing Local Include Project with the same name from ProjectTree.
            content = this.localIncludes.FirstOrDefault(includeProject => includeProject.Identifier == identifier);
            // This local lookup uses case-sensitive ==, unlike the global check, so "Lib" and
            // "lib" end up as two separate local includes.
            if (content == null)
            {
                // A new include gets version "0.0.0" and the path Project/Vjc/identifier;
                // IsSubProjectInclude is set only on newly created content, so reused content
                // keeps its earlier flag.
                content = DomainRoot.CreateLocalContent<LocalProjectContent>(identifier, "0.0.0", new string[] { Project, "Vjc", identifier });
                this.localIncludes.Add(content);
                (content as LocalProjectContent).IsSubProjectInclude = isSubIncludeProject;
            }

            //add new include project file.
            if (!isSubIncludeProject)
            {
                // Ordinary includes have their project.ctz sanitized, stored and processed on
                // their own; sub-project includes skip this step and are only recorded.
                Tools.VjcProject.SanitizeCtz(filePath);
                content.AddFile("project.ctz", filePath);
                this.ProcessIncludeProjects(new List<Content> { content }, null);
            }
            

            // This runs for both kinds of include but acts only when some local include is a
            // sub-project include.
            this.AddIncludesToExtendedProject();

            // Disable incremental build. This is done to update generated project with changes
            // for this new include.
            DisableIncrementalBuild();

            // Each SCADA tool slot whose last caller scope is "Client" gets "AddLocalInclude" set
            // to true on its session; slots without an active matching session are skipped.
            var availClients = VjcToolConnector.GetAllScadaToolSlots().Where(x => x.LastCallerScope == "Client");
            foreach (var avail in availClients)
            {
                var clientSession = PlatformServiceHub.Instance.SessionManager.ActiveSessions.FirstOrDefault(s => s.SessionId == avail.SessionId);
                if (clientSession != null)
                {
                    clientSession.WriteData("AddLocalInclude", true);
                }
            }

            NotificationHelper.SendNotification("Create", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", identifier), this.EntityType, false);

            // Every path that does not throw returns true.
            return true;
        }

        /// <summary>
        /// Existing content is reused only when it already holds identifier, identifier is non-null
        /// and filePath exists; otherwise a new LocalUFilesContent is created and added, even when
        /// matching content already exists.
        /// </summary>
        internal bool AddUserFiles(string identifier, string filePath)
        {
            this.LockForModification(this.Identifier);

            LocalContent content = this.UserFiles.FirstOrDefault(userFile => userFile.ContainFile(identifier));
            if (content != null && identifier != null && File.Exists(filePath))
            {
                content.AddFile(identifier, filePath);
            }
            else
            {
                content = DomainRoot.CreateLocalContent<LocalUFilesContent>(identifier, "0.0.0", new string[] { Project, "Vjc", identifier });
                content.AddFile(identifier, filePath);
                content.Description = "VJC User Files";
                UserFiles.Add(content);
            }

            // The stored copy is read back from the content and written into Generated under the
            // same name.
            using (Stream fileStream = content.GetStream(identifier))
            {
                this.Generated.AddFile(identifier, fileStream);
            }

            // LastGenerated is set to local time right after Generated is changed directly.
            this.LastGenerated = DateTime.Now;

            DisableIncrementalBuild();

            NotificationHelper.SendNotification("Create", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", identifier), this.EntityType, false);

            return true;
        }

        /// <summary>
        /// Adds the includes.
        /// </summary>
        /// <param name="includes">The includes.</param>
        /// <param name="timer">Specify existing timer to use, which useful to profile generation.</param>
        internal void AddIncludes(IList<Content> includes, StopwatchLogger timer = null)
        {
            // An empty list does nothing; otherwise the includes are processed before being stored
            // in the local or global list.
            if (includes.Any())
            {
                this.ProcessIncludeProjects(includes, timer);

                this.localIncludes.AddRange(includes.OfType<LocalContent>());
                // Global includes are kept as LocalContentReference wrappers owned by this
                // project; items that are neither local nor global are processed but not stored.
                this.globalIncludes.AddRange(includes.OfType<GlobalContent>().Select(inc => new LocalContentReference(this, inc)));
                this.AddIncludesToExtendedProject();
            }
        }

        /// <summary>
        /// Adds include project files to extended VJC project.
        /// </summary>
        internal void AddIncludesToExtendedProject()
        {
            // A snapshot is taken, and without any sub-project includes the method returns early.
            var existingIncludes = this.localIncludes.Where(x => x is LocalProjectContent && (x as LocalProjectContent).IsSubProjectInclude).ToArray();
            if (existingIncludes.Length == 0)
            {
                return;
            }

            foreach (var existingInclude in existingIncludes)
            {
                // The include list is copied again for each sub-project include.
                UpdateIncludeEntries(this.Includes.ToList(), existingInclude as LocalProjectContent);
            }
        }

        internal bool CheckPagePendingContainer(long pageKey)
        {
            // Returns true only when some pending container has this page key; an empty collection
            // gives false.
            if (this.PagePendingContainers.Any())
            {
                IEnumerable<PagePendingContainer> results = this.PagePendingContainers.Where(x => x.PageKey == pageKey);
                if (results.Any())
                {
                    return true;
                } 
                return false;
            }
            return false;
        }

        internal PagePendingContainer GetPagePendingContainer(long pageKey)
        {
            // Returns the first container with this page key, or null when none matches or the
            // collection is empty.
            if (this.PagePendingContainers.Any())
            {
                PagePendingContainer result = this.PagePendingContainers.FirstOrDefault(x => x.PageKey == pageKey);
                if (result != null)
                {
                    return result;
                }
                return null;
            }
            return null;
        }

        public static ProcessExpert.Project.Project Create(ProjectDomainRoot root)
        {
            // The domain root is locked with a "creating Supervision Project" message before a
            // name is chosen.
            root.LockForModification(root.RootDisplayIdentifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "Supervision Project"), true);

            // A name that no existing project identifier uses is derived from DefaultNamePrefix;
            // the new project is returned but is not added to root.Projects here.
            String newProjectName = root.Projects.UniqueString(DefaultNamePrefix, p => p.Identifier);
            VjcProject project = new VjcProject(newProjectName);
            NotificationHelper.SendNotification("Create", project.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", project.Identifier), project.EntityType, false);

            return project;
        }

        internal static bool CanCreate(out string cannotCreateReason)
        {
            // Creation is always allowed, with an empty reason.
            cannotCreateReason = string.Empty;
            return true;
        }
    }
}
