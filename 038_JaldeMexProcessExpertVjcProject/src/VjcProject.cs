namespace JaldeMex.ProcessExpert.Vjc.Project
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    using Ionic.Zip;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Events;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Project.Interfaces;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Vjc.Project.Events;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
    using JaldeMex.ProcessExpert.Vjc.Repository;
    using JaldeMex.ProcessExpert.Vjc.Tools;

    using VjcProjectFactoryTools = JaldeMex.ProcessExpert.Vjc.Tools.VjcProject;

    #endregion

    /// <summary>
    /// Vijeo Citect Project type. This class represent the main project of a Vijeo Citect source file structure. The <see cref="VjcProject"/> serves 
    /// as the aggregate root for all objects associated
    /// with a project to ensure associated object consistency.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public partial class VjcProject : SupervisionProject, ICreator, IDeletor<Page>, IDeletor<Cluster>, IGeneratable, IMultiContainerGeneratable, IRefinable, IAssignable, ISettings, ISupervisionReportable, IReportable
    {
        #region [Constant]

        private const int MinClusterCount = 1;
        private const string DefaultNamePrefix = "Supervision_";

        /// <summary>
        /// The name of the Parameter table.
        /// </summary>
        private const string ParameterTableName = "param";

        /// <summary>
        /// The section constant.
        /// </summary>
        private const string Section = "SECTION";

        /// <summary>
        /// The data constant.
        /// </summary>
        private const string Data = "DATA";

        /// <summary>
        /// The PSX constant.
        /// </summary>
        private const string Psx = "_PSX";

        /// <summary>
        /// The project constant.
        /// </summary>
        private const string Project = "Project";

        /// <summary>
        /// The project definition constant.
        /// </summary>
        internal const string ProjectDefinition = "_socodef_";

        /// <summary>
        /// The system GUID constant used for section pTag.
        /// </summary>
        private const string SystemGuid = "SystemGuid";

        /// <summary>
        /// The privilege column name.
        /// </summary>
        private const string Privilege = "PRIV_G";

        /// <summary>
        /// The roles section name.
        /// </summary>
        private const string Roles = "ROLES";

        /// <summary>
        /// The operator column name.
        /// </summary>
        private const string Operator = "operator";

        /// <summary>
        /// The viewer role name.
        /// </summary>
        private const string ViewerRole = "EsxViewer";

        /// <summary>
        /// The viewonly column name.
        /// </summary>
        private const string ViewOnly = "viewonly";

        /// <summary>
        /// The address column name.
        /// </summary>
        private const string Address = "Address";

        /// <summary>
        /// The name of the roles table.
        /// </summary>
        private const string RolesTableName = "roles";

        /// <summary>
        /// The name of the users table.
        /// </summary>
        private const string UsersTableName = "users";

        /// <summary>
        /// The network address table name.
        /// </summary>
        private const string NetworkAddressTableName = "netaddr";

        /// <summary>
        /// The PES generated message.
        /// </summary>
        private const string PesGeneratedMessage = "PES Generated, don't change";
        #endregion

        #region [Backing fields]

        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Reference<LocalProjectContent> generatedReference;

        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "UserFiles")]
        private References<LocalContent> userFiles;

        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "LocalIncludes")]
        private References<LocalContent> localIncludes;

        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "GlobalIncludes")]
        private References<ContentReference> globalIncludes;

        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "Pages")]
        private References<Page> pages;

        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "Clusters")]
        private References<Cluster> clusters;

        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "PageStyleSettings")]
        private References<PageStyleSetting> pageStyleSettings;

        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<PagePendingContainer> pagePendingContainers;
        #endregion

        #region [Properties]

        /// <summary>
        /// Gets the Generated contents for Parameter and System Options.
        /// </summary>
        [Persistent]
        public LocalProjectContent Generated
        {
            get
            {return (LocalProjectContent)this.generatedReference; }
            private set
            {
                // The change is raised only when the reference really differs, so setting the same
                // content again sends no event.
                if (this.generatedReference != (Reference<LocalProjectContent>)value)
                {
                    var oldValue = (LocalProjectContent)this.generatedReference;
                    this.generatedReference = value;
                    OnModified("Generated", value, oldValue, false);
                }
            }
        }

        #region [User Files]

        /// <summary>
        /// Gets the UserFiles in project. The files which can be used to create pages, present user created HMI pages
        /// </summary>
        [Persistent]
        public References<LocalContent> UserFiles
        {
            get { return this.userFiles; }
            private set
            {
                if (!object.ReferenceEquals(this.userFiles, value))
                {
                    var oldValue = this.userFiles;
                    // The list given in is wrapped in a new References owned by this project and
                    // named for the property, so the caller's list itself is not kept.
                    this.userFiles = new References<LocalContent>(value, this, "UserFiles");
                    OnModified("UserFiles", value, oldValue, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the generation summary of last Generation.
        /// </summary>
        public GenerateSummary GenerationSummaryInformation { get; set; }

        #region [Local Includes]

        /// <summary>
        /// Gets the local includes.
        /// </summary>
        [Persistent, ExposeAsReadOnly]
        public References<LocalContent> LocalIncludes
        {
            get
            { return this.localIncludes; }
            private set
            {
                if (!object.ReferenceEquals(this.localIncludes, value))
                {
                    var oldValue = this.localIncludes;
                    this.localIncludes = new References<LocalContent>(value, this, "LocalIncludes");
                    OnModified("LocalIncludes", value, oldValue, true);
                }
            }
        }
        #endregion

        #region [Global Includes]

        /// <summary>
        /// Gets the global includes.
        /// </summary>
        [Persistent, ExposeAsReadOnly]
        public References<ContentReference> GlobalIncludes
        {
            get
            { return this.globalIncludes; }
            private set
            {
                if (!object.ReferenceEquals(this.globalIncludes, value))
                {
                    var oldValue = this.globalIncludes;
                    this.globalIncludes = new References<ContentReference>(value, this, "GlobalIncludes");
                    OnModified("GlobalIncludes", value, oldValue, true);
                }
            }
        }
        #endregion

        #region [Pages]

        /// <summary>
        /// Gets the pages in project.
        /// </summary>
        [Persistent, ExposeAsReadOnly]
        public References<Page> Pages
        {
            get
            { return this.pages; }
            private set
            {
                if (!object.ReferenceEquals(this.pages, value))
                {
                    var oldValue = this.pages;
                    this.pages = new References<Page>(value, this, "Pages");
                    OnModified("Pages", value, oldValue, true);
                }
            }
        }
        #endregion

        #region [Clusters]

        /// <summary>
        /// Gets the clusters in project.
        /// </summary>
        [Persistent, ExposeAsReadOnly]
        public References<Cluster> Clusters
        {
            get
            { return this.clusters; }
            private set
            {
                if (!object.ReferenceEquals(this.clusters, value))
                {
                    var oldValue = this.clusters;
                    this.clusters = new References<Cluster>(value, this, "Clusters");
                    OnModified("Clusters", value, oldValue, true);
                }
            }
        }
        #endregion

        #region [Page Style Settings]
        /// <summary>
        /// Gets the Page style settings list available for the project
        /// </summary>
        [Persistent]
        public IList<PageStyleSetting> PageStyleSettings
        {
            get
            { return this.pageStyleSettings; }
            private set
            {
                if (!object.ReferenceEquals(this.pageStyleSettings, value))
                {
                    var oldValue = this.pageStyleSettings;
                    this.pageStyleSettings = new References<PageStyleSetting>(value, this, "PageStyleSettings");
                    OnModified("PageStyleSettings", value, oldValue, true);
                }
            }
        }
        #endregion

        internal DateTime LastGeneratedTime
        {
            get { return this.LastGenerated; }
            set { this.LastGenerated = value; }
        }

        #region [Page Pending Containers]

        /// <summary>
        /// Gets the Page Pending Containers.
        /// </summary> 
        [Persistent]
        public IList<PagePendingContainer> PagePendingContainers
        {
            get { return this.pagePendingContainers; }
            private set
            {
                if (!object.ReferenceEquals(this.pagePendingContainers, value))
                {
                    var oldValue = this.pagePendingContainers;
                    // Unlike the other lists, this one is stored as given, not wrapped in
                    // References.
                    this.pagePendingContainers = value;
                    OnModified("PagePendingContainers", value, oldValue, false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether regenerate equipment hierarchy.
        /// </summary>
        public Boolean RegenerateEquipmentHierarchy { get; private set; }

        /// <summary>
        /// Gets or sets the last time refined.
        /// </summary>
        public DateTime LastRefinedTime
        {
            get { return this.LastRefined; }
            set { this.LastRefined = value; }
        }

        /// <summary>
        /// Provides enumeration access to all the included content.
        /// </summary>
        public IEnumerable<Content> Includes
        {
            // Local includes come first, followed by the content behind each global include
            // reference.
            get { return this.localIncludes.Concat(this.globalIncludes.Select(inc => inc.Content)); }
        }

        /// <summary>
        /// Gets the IO servers.
        /// </summary>
        private IEnumerable<IoServer> IoServers
        {
            // Only the IO services that are IoServer instances, taken from all clusters, are
            // returned.
            get
            { return this.clusters.SelectMany(cluster => cluster.IoServices.OfType<IoServer>()); }
        }

        /// <summary>
        /// Gets the Entity full path of the project.
        /// </summary>
        public override string EntityFullPath
        {
            get { return this.Identifier; }
        }

        /// <summary>
        /// Gets the Entity type of the project.
        /// </summary>
        public override string EntityType
        {
            get { return "Supervision Project"; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcProject"/> class.
        /// </summary>
        /// <param name="identifier">The project identifier.</param>
        public VjcProject(string identifier)
        {
            Identifier = identifier;
            Pages = new References<Page>();
            Clusters = new References<Cluster>();
            GlobalIncludes = new References<ContentReference>();
            LocalIncludes = new References<LocalContent>();
            UserFiles = new References<LocalContent>();
            this.PageStyleSettings = new List<PageStyleSetting>();

            // Generated content must exist before the default cluster and page styles are created.
            CreateGeneratedContent();

            GenerationSummaryInformation = new GenerateSummary();
            PagePendingContainers = new List<PagePendingContainer>();
            AutoAssignFacets = true;

            //Create Default Cluster.
            this.CreateCluster();

            CreateDefaultPageStyle();
        }

        #region [Methods]

        #region [Create]

        /// <summary>
        /// Create Default Page styles for new supervision project.
        /// </summary>
        public void CreateDefaultPageStyle()
        {
            // Only the Classic Template style is set as the default; Situational Awareness is
            // created with IsDefault false.
            PageStyleSetting defaultPageStyleSetting = new PageStyleSetting()
            {
                PageStyleIdentifier = "Classic Template",
                Description = "Style: tab_style_1, Resolution: 1280x1024",
                IsDefault = true
            };
            // Each style gets its own local content in the project's Project/Vjc/<identifier>
            // area, with version "0.0.0".
            defaultPageStyleSetting.PageStyleContent = DomainRoot.CreateLocalContent<LocalProjectContent>(
                "Classic Template",
                "0.0.0",
                new[] { Project, "Vjc", this.Identifier });
            defaultPageStyleSetting.PageFileName = "Page.zip";
            defaultPageStyleSetting.PageStyleContent.AddFile("Page.zip", PageManagement.NewEmptyPage);

            this.PageStyleSettings.Add(defaultPageStyleSetting);


            // Page created from Template for Situational_Awareness
            PageStyleSetting defaultPageStyleSetting2 = new PageStyleSetting()
            {
                PageStyleIdentifier = "Situational Awareness",
                Description = "Style: gpl_situational_awareness, Resolution: 1920x1080",
                IsDefault = false
            };
            defaultPageStyleSetting2.PageStyleContent = DomainRoot.CreateLocalContent<LocalProjectContent>(
                "Situational Awareness",
                "0.0.0",
                new[] { Project, "Vjc", this.Identifier });
            defaultPageStyleSetting2.PageFileName = "PageSA.zip";
            defaultPageStyleSetting2.PageStyleContent.AddFile("PageSA.zip", PageManagement.NewEmptyPageSA);

            this.PageStyleSettings.Add(defaultPageStyleSetting2);
        }

        /// <summary>
        /// This method calls tool to create all project files at once.
        /// Addition to created project, it is necessary to update added files into repository.
        /// So it better to create all structures locally and to add all of them at once.
        /// </summary>
        private void CreateGeneratedContent()
        {
            Generated = DomainRoot.CreateLocalContent<LocalProjectContent>(Identifier,
                "0.0.0",
                new[] { Project, "Vjc", Identifier });
            // All project files are built as streams first and added to Generated in one pass, so
            // the repository is updated with all the files at once.
            var streamCollection = VjcProjectFactoryTools.CreateProjectAsStream(
                Identifier);
            foreach (var streamInfo in streamCollection)
            {
                Generated.AddFile(streamInfo.Name, streamInfo.Stream);
            }
            Generated.DateTime = DateTime.Now;

            // The user, role and property updates are gathered into one bulk update and applied
            // once at the end.
            var bulkUpdate = new VjcBulkUpdate(false, this, false);

            // User and role information
            AddDefaultUserAndRole(bulkUpdate);

            // Now update the DBF Properties caches, which is derived from DBFs.
            this.UpdateVjcProjectProperties(bulkUpdate);

            bulkUpdate.ApplyChanges();
        }

        /// <summary>
        /// Updating Param dbf information after creating cuurent new project or after project upgrade.
        /// </summary>
        /// <param name="update">Bulk Update.</param>
        public void UpdateParamDbfInformation(VjcBulkUpdate update)
        {
            this.UpdateVjcProjectProperties(update);
            // The changes are applied right away, so the caller's update must not be applied a
            // second time.
            update.ApplyChanges();
        }
        #endregion

        #region [Evict]

        /// <summary>
        /// Evicts this instance.
        /// </summary>
        public override void Evict()
        {
            // lock supervision project element for deletion
            LockingExtension.LockForDeletion(this, this.Identifier);

            // Raise delete Project event before deleting its parts.
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, new DeleteInformation());

            // The first argument is true only on this delete path; CreateGeneratedContent passes
            // false.
            var bulkUpdate = new VjcBulkUpdate(true, this, false);

            foreach (var page in this.pages)
            {
                page.Evict(bulkUpdate);
                // Page keys are recorded in the bulk update's locked list after each page is
                // evicted.
                bulkUpdate.LockedEntitiesList.Add(page.Key);
            }

            foreach (var cluster in this.clusters)
            {
                cluster.Evict(bulkUpdate);
            }

            // Remove local includes.
            var localContents = new List<LocalContent> { this.Generated };
            localContents.AddRange(this.LocalIncludes);
            localContents.AddRange(this.UserFiles);

            foreach (var localContent in localContents)
            {
                DomainRoot.DeleteLocalContent((LocalContent)localContent);
            }

            // Remove global includes.
            foreach (var include in this.GlobalIncludes)
            {
                include.Evict();
            }

            // Remove pending containers.
            foreach (var item in PagePendingContainers)
            {
                item.Evict();
            }

            // Remove PageStyleSettings
            foreach (var item in PageStyleSettings)
            {
                item.Evict();
            }

            // The list is cleared only after each setting has been evicted.
            this.PageStyleSettings.Clear();
             // The base eviction runs after all parts are gone and before the notification goes
             // out, so the notification only reports a finished delete.
             base.Evict();
            NotificationHelper.SendNotification(
                "Delete",
                this.EntityFullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} is deleted", base.Identifier),
                EntityType);
        }
        #endregion

        #region [Update]

        /// <summary>
        /// Updates the project value.
        /// </summary>
        /// <param name="args">The request params.</param>
        public override void Update(UpdateArgs args)
        {
            using (var record = new TransactionRecord(
                "Update",
                this.EntityFullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Supervision Project"),
                EntityType))
            {
                // The record is marked complete only if the base update does not throw.
                base.Update(args);
                record.Complete = true;
            }
        }

        /// <summary>
        /// Only sends buildData on the message bus; the VJC client listens for it and does the
        /// update.
        /// </summary>
        internal void UpdateExecutables(IncrementalBuildData buildData)
        {
            //VJC client listen to this event and does the required updates.
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, buildData);
        }

        internal void UpdateExecutables(UpdateUserFilesData userFilesData)
        {
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, userFilesData);
        }
        #endregion

        #region [Save Page Style Settings]
        /// <summary>
        /// Save the Page styles handles all CRUD(Page Styles) and sets file content for created page styles
        /// </summary>
        /// <param name="createdPageStyles">Created Page Styles</param>
        /// <param name="modifiedPageStyles">Modified Page Styles</param>
        /// <param name="deletedPageStyles">Deleted Page Styles</param>
        /// <param name="pageStylesZippedPath">PageStyle Zipped Path</param>
        /// <returns>Result</returns>
        public Result SavePageStyleSettings(
                IList<PageStyleSettingTransient> createdPageStyles,
                IList<PageStyleSettingTransient> modifiedPageStyles,
                IList<PageStyleSettingTransient> deletedPageStyles,
                string pageStylesZippedPath)
        {
            Result result = new Result();
            try
            {
                using (TransactionRecord Record = new TransactionRecord(
                    "Save Page Style Settings",
                    this.EntityFullPath,
                    "Save Page Style Settings",
                    this.EntityType))
                {
                    LockingExtension.LockForModification(this, this.Identifier);

                    // Created styles are added first and get an empty content here, so a later
                    // step in this call can find them by identifier and fill the content from the
                    // zip.
                    foreach (var createdPageStyle in createdPageStyles)
                    {
                        var pageStyleSetting = new PageStyleSetting()
                        {
                            PageStyleIdentifier = createdPageStyle.PageStyleIdentifier,
                            IsDefault = createdPageStyle.IsDefault,
                            Description = createdPageStyle.Description
                        };

                        pageStyleSetting.PageStyleContent = DomainRoot.CreateLocalContent<LocalProjectContent>(
                            pageStyleSetting.PageStyleIdentifier,
                            "0.0.0",
                            new[] { Project, "Vjc", this.Identifier });

                        LockingExtension.LockForModification(this.PageStyleSettings, this.Identifier);
                        this.PageStyleSettings.Add(pageStyleSetting);

                        NotificationHelper.SendNotification(
                            "Create",
                            this.EntityFullPath,
                            string.Format(CultureInfo.InvariantCulture, "{0} is created", pageStyleSetting.PageStyleIdentifier));
                    }

                    foreach (var modifiedPageStyle in modifiedPageStyles)
                    {
                        // A modified or deleted entry whose key is not in the list is skipped with
                        // no error and no notification.
                        PageStyleSetting pageStyleToBeModified = PageStyleSettings.FirstOrDefault(x => x.Key == modifiedPageStyle.PageStyleKey);

                        if (pageStyleToBeModified != null)
                        {
                            LockingExtension.LockForModification(pageStyleToBeModified, this.Identifier);
                            pageStyleToBeModified.PageStyleIdentifier = modifiedPageStyle.PageStyleIdentifier;
                            pageStyleToBeModified.IsDefault = modifiedPageStyle.IsDefault;
                            pageStyleToBeModified.Description = modifiedPageStyle.Description;

                            NotificationHelper.SendNotification(
                                "Update",
                                this.EntityFullPath,
                                string.Format(CultureInfo.InvariantCulture, "{0} is updated", pageStyleToBeModified.PageStyleIdentifier));
                        }
                    }

                    foreach (var deletedPageStyle in deletedPageStyles)
                    {
                        PageStyleSetting pageStyleToBeDeleted = PageStyleSettings.FirstOrDefault(x => x.Key == deletedPageStyle.PageStyleKey);

                        if (pageStyleToBeDeleted != null)
                        {
                            // The item is locked for deletion before it is evicted, and the list
                            // is locked again for modification before it is removed from the
                            // project.
                            LockingExtension.LockForDeletion(pageStyleToBeDeleted, this.Identifier);
                            pageStyleToBeDeleted.Evict();

                            LockingExtension.LockForModification(this.PageStyleSettings, this.Identifier);
                            this.PageStyleSettings.Remove(pageStyleToBeDeleted);

                            NotificationHelper.SendNotification(
                                "Delete",
                                this.EntityFullPath,
                                string.Format(CultureInfo.InvariantCulture, "{0} is deleted", pageStyleToBeDeleted.PageStyleIdentifier));
                        }
                    }

                    //save page file(zip) if new files were imported
                    if (!string.IsNullOrWhiteSpace(pageStylesZippedPath) && File.Exists(pageStylesZippedPath))
                    {
                        // Each call extracts into its own new folder under the temp path, so two
                        // saves running at once never write over each other's files.
                        var tempDirToExtractZip = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                        Directory.CreateDirectory(tempDirToExtractZip);

                        using (ZipFile zipFile = Ionic.Zip.ZipFile.Read(pageStylesZippedPath))
                        {
                            zipFile.ExtractAll(tempDirToExtractZip, ExtractExistingFileAction.OverwriteSilently);
                        }

                        // The zip is expected to hold one folder per created style, named by its
                        // PageStyleIdentifier, with the page file inside; a style with no such
                        // file keeps empty content and no PageFileName.
                        foreach (var createdPageStyle in createdPageStyles)
                        {
                            // The match is by identifier, not by key, because the new settings
                            // have no key the caller knows; if two styles share an identifier, the
                            // first in the list gets the file.
                            var pageStyleSetting = this.PageStyleSettings.FirstOrDefault(x => x.PageStyleIdentifier.Equals(createdPageStyle.PageStyleIdentifier));

                            if (pageStyleSetting != null)
                            {
                                var pageFile = Path.Combine(tempDirToExtractZip, createdPageStyle.PageStyleIdentifier, createdPageStyle.PageFileName);

                                // The file path is built from the caller's identifier and file
                                // name, so it is only taken when it resolves inside the extraction
                                // folder and the file exists; a name such as "..\x" that points
                                // outside is skipped without an error.
                                if (IsPathInsideFolder(pageFile, tempDirToExtractZip) && File.Exists(pageFile))
                                {
                                    pageStyleSetting.PageFileName = createdPageStyle.PageFileName;
                                    pageStyleSetting.PageStyleContent.AddFile(createdPageStyle.PageFileName, pageFile);
                                }
                            }
                        }

                        // This clean-up runs only when nothing above has thrown; if the extraction
                        // or AddFile fails, the temp folder stays behind.
                        if (Directory.Exists(tempDirToExtractZip))
                        {
                            Directory.Delete(tempDirToExtractZip, true);
                        }
                    }

                    SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                    SvcExecutionContext.Current.AuditProvider.Success();

                    Record.Complete = true;
                }
            }
            catch (Exception)
            {
                // add audit entry for not successful operation
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();
                result.IsSuccess = false;
                throw;
            }

            // This is reached only on success.
            return result;
        }

        private static bool IsPathInsideFolder(string path, string folder)
        {
            // A separator is added to the folder before the prefix test, so "C:\Temp\abc" does not
            // match a sibling such as "C:\Temp\abcd\f.zip"; for folder "C:\Temp\abc\" the path
            // "C:\Temp\abc\Style\Page.zip" passes.
            var fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The comparison ignores case because Windows paths are case-insensitive.
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region [Delete]

        /// <summary>
        /// Delete a page(forms) from project.
        /// </summary>
        /// <param name="item">ProjectItem to be deleted.</param>
        public void Delete(Page item)
        {
            //lock page and child entities for deletion
            item.ApplyInstanceLockOnDelete();

            // lock project for modification, not to allow delete related operations from different context.
            LockingExtension.LockForModification(this, this.Identifier, string.Format(CultureInfo.InvariantCulture, "deleting {0}", item.Identifier));

            using (var record = new TransactionRecord(
                "Delete",
                this.EntityFullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", "Page"),
                EntityType))
            {
                // The page is taken out of the list before BulkEvict runs, and the project status
                // is recomputed only after both are done.
                this.pages.Remove(item);
                item.BulkEvict(this);
                SetProjectStatus();
                record.Complete = true;
            }
        }

        #endregion

        #endregion
    }
}
