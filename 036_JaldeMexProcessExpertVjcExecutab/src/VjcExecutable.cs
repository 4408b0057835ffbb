/*
 * Defines the supervision executable of a Vjc project: it owns two local contents (the expanded
 * build output and the OFS content) and keeps change lists of files, facets, data facets and pages
 * between builds. Build and BuildAll run prechecks, get a tool slot, fill the contents through
 * BuildManager and then empty the change lists. The deploy entry points set IsFullDeploy, lock the
 * executable, its contents, includes and user files, and call PerformDeployment. PerformDeployment
 * visits each mapped engine once, probes each communication module address on TCP port 445, and
 * hands a reachable address to a VjcDeploymentAgent. Read and Write persist the deployment records
 * of mapped engines and both contents as signature-keyed fragments.
 */
namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    #region Using Directives

    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Events;
    using JaldeMex.ProcessExpert.Core.Feedbacks;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.Executable;
    using JaldeMex.ProcessExpert.Executable.Commands;
    using JaldeMex.ProcessExpert.Executable.Transient;
    using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Feedback;
    using JaldeMex.ProcessExpert.Repository;
    using DomainRoot = JaldeMex.ProcessExpert.Repository.DomainRoot;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Callenix.Topology;
    using JaldeMex.ProcessExpert.Topology.Transient;
    using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
    using JaldeMex.ProcessExpert.Vjc.Executable.Transient;
    using JaldeMex.ProcessExpert.Vjc.Project;
    using JaldeMex.ProcessExpert.Vjc.Project.Events;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Repository;
    using ToolSlotManager;
    #endregion

    /// <summary>
    /// Persisted supervision executable. Its change lists hold what changed since the last build,
    /// so CanBuild can allow an incremental Build and DeployChanges can send only the differences.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable")]
    [Persistible]
    public class VjcExecutable : SupervisionExecutable
    {
        #region Persistent PropertyValues

        /// <summary>
        /// Names of facets changed since the last build; ClearModificationList empties it after
        /// Build, BuildAll or a full-deploy UpdateSuperVisionService.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<string> modifiedFacets;

        /// <summary>
        /// Keys of changed data facets; CheckModifiedFacetPageRule compares its count against 30.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<long> modifiedDataFacets;

        /// <summary>
        /// Names of deleted facets; passed by reference to IncrementalDeployData on an incremental
        /// deploy.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<string> deletedFacets;

        /// <summary>
        /// Port used only by TestIpAddressConnectivity to probe whether an engine address answers;
        /// 445 is the standard SMB port.
        /// </summary>
        private const int ServerMessageBlockProtocolPortNumber = 445;

        /// <summary>
        /// Not persistent; UpdateDeployableFileIdentifier clears it and refills it on every call,
        /// and recreates it if it is null.
        /// </summary>
        private List<DeployableFileInfoHolder> deployFileInfoHolder;

        /// <summary>
        /// Build output content, created with the description "$ExpandedBuild"; Build falls back to
        /// BuildAll while it has no files.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Reference<LocalContent> content;

        /// <summary>
        /// OFS content. It is also a DataMember named "OfsContent" and is listed as the IaPs
        /// category when deployable files are gathered.
        /// </summary>
        [DataMember(Name = "OfsContent")]
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Reference<LocalContent> ofsContent;

        /// <summary>
        /// Content file names changed since the last build; when it and DeletedFiles are both
        /// empty, CanBuild relies on CheckModifiedFacetPageRule.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<string> modifiedFiles;

        /// <summary>
        /// Content file names deleted since the last build; checked together with ModifiedFiles in
        /// CanBuild.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<string> deletedFiles;

        /// <summary>
        /// Modified pages keyed by page key, with the string value taken from IncrementalBuildData;
        /// it counts toward ModifiedPageCount.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<long, string> modifiedPages;

        /// <summary>
        /// Deleted pages keyed by page key; keys also present in ModifiedPages are counted only
        /// once by ModifiedPageCount.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<long, string> deletedPages;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcExecutable"/> class.
        /// </summary>
        /// <param name="group">The Exceutable Group</param>
        /// <param name="identifier">The identifier</param>
        public VjcExecutable(ExecutableGroup group, string identifier)
        {
            // The group identifier becomes part of the content hierarchy path below; Read rebuilds
            // the same path from the stored "ContentIdentifier".
            this.Identifier = identifier;
            this.ExecutionDomain = string.Empty;
            this.deployFileInfoHolder = new List<DeployableFileInfoHolder>();
            // The content identifier is the executable identifier with "($ExpandedBuild)"
            // appended, version "0.0.0", placed under Project/Vjc/group/executable.
            this.Content = DomainRoot.CreateLocalContent<LocalProjectContent>(identifier + "($ExpandedBuild)", "0.0.0", new[] { "Project", "Vjc", group.Identifier, identifier });
            this.Content.Description = "$ExpandedBuild";
            // The OFS content uses the bare identifier and the Ofs branch, so both contents can
            // share the same group and executable segments.
            this.OfsContent = DomainRoot.CreateLocalContent<LocalOfsContent>(identifier, "0.0.0", new[] { "Project", "Ofs", group.Identifier, identifier });
            this.OfsContent.Description = "OfsContent";
            this.ModifiedFiles = new List<string>();
            this.DeletedFiles = new List<string>();
            this.DeletedFacets = new List<string>();
            this.ModifiedFacets = new List<string>();
            this.ModifiedDataFacets = new List<long>();
            // The page maps start as ConcurrentDictionary here, while ClearModificationList
            // creates a plain Dictionary when it finds one null.
            this.ModifiedPages = new ConcurrentDictionary<long, string>();
            this.DeletedPages = new ConcurrentDictionary<long, string>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="ModifiedFacets"/>
        /// </summary>
        [Persistent]
        public IList<string> ModifiedFacets
        {
            get
            {
                return this.modifiedFacets;
            }

            private set
            {
                // The comparison is by reference, so only replacing the whole list raises
                // OnModified; adding or removing items does not. The same holds for every
                // change-list setter below.
                if (this.modifiedFacets != value)
                {
                    var oldValue = this.modifiedFacets;
                    this.modifiedFacets = value;
                    this.OnModified("ModifiedFacets", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ModifiedDataFacets"/>
        /// </summary>
        [Persistent]
        public IList<long> ModifiedDataFacets
        {
            get
            {
                return this.modifiedDataFacets;
            }

            private set
            {
                if (this.modifiedDataFacets != value)
                {
                    var oldValue = this.modifiedDataFacets;
                    this.modifiedDataFacets = value;
                    this.OnModified("ModifiedDataFacets", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DeletedFacets"/>
        /// </summary>
        [Persistent]
        public IList<string> DeletedFacets
        {
            get
            {
                return this.deletedFacets;
            }

            private set
            {
                if (this.deletedFacets != value)
                {
                    var oldValue = this.deletedFacets;
                    this.deletedFacets = value;
                    this.OnModified("DeletedFacets", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets Total number of pages modified
        /// </summary>
        public int ModifiedPageCount
        {
            get
            {
                // Counts each page key once across both maps. Example: ModifiedPages keys {1, 2}
                // and DeletedPages keys {2, 3} give 2 + 1 = 3.
                return this.ModifiedPages.Count + this.DeletedPages.Keys.Except(this.ModifiedPages.Keys).Count();
            }
        }

        /// <summary>
        /// Gets the Deployable File Identifier
        /// </summary>
        public override List<DeployableFileInfoHolder> DeployableFileIdentifier
        {
            get
            {
                // Each read rebuilds the holder list with full paths from the file system. The
                // DeployableFileInfo objects are new, so selection flags set on an earlier result
                // are not carried into the next one.
                this.UpdateDeployableFileIdentifier(true);
                return this.deployFileInfoHolder;
            }
        }

        /// <summary>
        /// Updates the Deployment Object that holds all the Local/GlobalIncludes,IapsPlus content and VJC content
        /// </summary>
        /// <param name="isFile">file path required</param>
        /// <returns>returns instance of List&lt;DeployableFileInfoHolder&gt; </returns>
        public List<DeployableFileInfoHolder> UpdateDeployableFileIdentifier(bool isFile)
        {
            // The field is not persistent, so it is recreated here if it is null.
            if (this.deployFileInfoHolder == null)
            {
                this.deployFileInfoHolder = new List<DeployableFileInfoHolder>();
            }

            List<DeployableFileInfo> deployableFileIdentifier = new List<DeployableFileInfo>();
            // Clearing first stops categories from earlier calls from piling up. Holders are added
            // in this order: IaPs, LocalIncludes (sub-project holders, then one aggregate),
            // GlobalIncludes, Vjc.
            this.deployFileInfoHolder.Clear();
            deployableFileIdentifier.Clear();
            // Every OFS file becomes an unselected IaPs entry; a full path is filled in only when
            // isFile is true.
            foreach (var ofsFile in this.OfsContent.FilesInfo.Select(file => new DeployableFileInfo { FileIdentifier = file.Identifier, IsFileSelectedForDeployment = false, FullPath = string.Empty }))
            {
                if (isFile)
                {
                    ofsFile.FullPath = this.OfsContent.GetFile(ofsFile.FileIdentifier).FullName;
                }

                deployableFileIdentifier.Add(ofsFile);
            }

            // The holder gets a copy of the working list, so clearing and reusing that list
            // afterwards does not change the holder.
            this.deployFileInfoHolder.Add(new DeployableFileInfoHolder { FileCategory = DeployContentEnumeration.IaPs.ToString(), DeployableFileContent = new List<DeployableFileInfo>(deployableFileIdentifier) });

            // Include holders are added here so that they sit between the IaPs and Vjc categories.
            this.UpdateLocalGlobalIncludesInformation(isFile);

            deployableFileIdentifier.Clear();
            List<string> executableContentFileList = this.Content.Files.ToList();
            // With paths requested on an incremental deploy, the Vjc category lists only the files
            // the mapped engines recorded as modified, instead of every content file.
            if (isFile && !this.IsFullDeploy)
            {
                executableContentFileList = this.GetModifiedFiles();
            }

            // When isFile is true, CreateAndUpdateDeployableFileInfo drops files that Content
            // cannot resolve.
            foreach (string file in executableContentFileList)
            {
                this.CreateAndUpdateDeployableFileInfo(isFile, deployableFileIdentifier, file);
            }

            // The Vjc holder is named ProjectIdentifier_Identifier; its entries start unselected.
            this.deployFileInfoHolder.Add(new DeployableFileInfoHolder { FileCategory = DeployContentEnumeration.Vjc.ToString(), FileName = this.ProjectIdentifier + "_" + this.Identifier, DeployableFileContent = new List<DeployableFileInfo>(deployableFileIdentifier) });
            deployableFileIdentifier.Clear();
            return this.deployFileInfoHolder;
        }

        /// <summary>
        /// Gets the Modified Files in the Executable Content
        /// </summary>
        /// <returns>List of modified Files</returns>
        private List<string> GetModifiedFiles()
        {
            // Engines are collected by key so that an engine reached through several service
            // mappings is queried only once.
            Dictionary<long, IEngine> engines = new Dictionary<long, IEngine>();
            List<string> modifiedExecutableContentFileList = new List<string>();
            foreach (ServiceMapping mapping in this.ServiceMappings)
            {
                if (!engines.ContainsKey(mapping.Engine.Key))
                {
                    engines.Add(mapping.Engine.Key, mapping.Engine);
                }
            }
            
            foreach (KeyValuePair<long, IEngine> engine in engines)
            {
                // Engines without a SupervisionService add nothing to the result.
                SupervisionService supervisionService = engine.Value.GetServices<SupervisionService>().FirstOrDefault();
                if (supervisionService != null)
                {
                    // Takes the first incremental deployment record of this executable on that
                    // engine; records of other executables are ignored.
                    DeploymentData lastdepoyementData = supervisionService.IncrementalDeploymentInformation.FirstOrDefault(p => p.ExecutableKey == this.Key);
                    if (lastdepoyementData != null && lastdepoyementData.ModifiedFiles.Any())
                    {
                        // Builds a case-insensitive union across engines in first-seen order.
                        // Example: engine A {a.ctg, B.ctg} and engine B {b.ctg, c.ctg} give a.ctg,
                        // B.ctg, c.ctg.
                        modifiedExecutableContentFileList.AddRange(lastdepoyementData.ModifiedFiles.Except(modifiedExecutableContentFileList, StringComparer.OrdinalIgnoreCase));
                    }
                }               
            }

            return modifiedExecutableContentFileList;
        }

        /// <summary>
        /// Creates Content information of Executable and updates the Deployment Object
        /// </summary>
        /// <param name="isFile">file path required</param>
        /// <param name="deployInfoList">instance of List&lt;DeployableFileInfo&gt;</param>
        /// <param name="file">instance of file</param>
        private void CreateAndUpdateDeployableFileInfo(bool isFile, List<DeployableFileInfo> deployInfoList, string file)
        {
            // When isFile is false, the entry is always added with an empty path. When isFile is
            // true, a file that Content cannot resolve is left out.
            bool isToBeSkipped = false;
            DeployableFileInfo deployableFileInfo = new DeployableFileInfo { FileIdentifier = file, IsFileSelectedForDeployment = false, FullPath = string.Empty };
            if (isFile)
            {
                // GetFile returning null is treated as "file not present", which marks the entry
                // to be skipped.
                FileInfo fileInfo = Content.GetFile(file);

                if (fileInfo != null)
                {
                    deployableFileInfo.FullPath = fileInfo.FullName;
                }
                else
                {
                    isToBeSkipped = true;
                }
            }

            if (!isToBeSkipped)
            {
                deployInfoList.Add(deployableFileInfo);
            }
        }

        /// <summary>
        /// Updates Local GlobalIncludes Information and updates the Deployment Object
        /// </summary>
        /// <param name="isFilePathRequired">file path required</param>
        private void UpdateLocalGlobalIncludesInformation(bool isFilePathRequired)
        {
            // One working list is shared by the local and global include passes and cleared after
            // each holder is added.
            List<DeployableFileInfo> deployableFileIdentifier = new List<DeployableFileInfo>();
            foreach (LocalContent localIncludesFile in this.Project.LocalIncludes)
            {
                // Sub-project includes get a holder of their own with per-file entries that start
                // selected. Every other local include becomes a single entry in the aggregate
                // holder added after the loop.
                if (localIncludesFile is LocalProjectContent && (localIncludesFile as LocalProjectContent).IsSubProjectInclude)
                {
                    List<string> fileList = localIncludesFile.Files.ToList();
                    // On an incremental deploy with paths, this uses the same engine-reported
                    // modified list as the Vjc category, not the include's own files.
                    if (isFilePathRequired && !this.IsFullDeploy)
                    {
                        fileList = this.GetModifiedFiles();
                    }

                    foreach (string file in fileList)
                    {
                        DeployableFileInfo deployableFileInfo = new DeployableFileInfo
                        {
                            FileIdentifier = file,
                            IsFileSelectedForDeployment = true,
                            FullPath = string.Empty
                        };
                        if (isFilePathRequired)
                        {
                            FileInfo fileInfo = localIncludesFile.GetFile(file);
                            if (fileInfo == null)
                            {
                                // A file the include cannot resolve is skipped rather than added
                                // with an empty path.
                                continue;
                            }

                            deployableFileInfo.FullPath = fileInfo.FullName;
                        }

                        deployableFileIdentifier.Add(deployableFileInfo);
                    }

                    // Everything in the working list so far is copied into this sub-project
                    // holder, and the list is then cleared.
                    this.deployFileInfoHolder.Add(
                        new DeployableFileInfoHolder
                        {
                            FileCategory = DeployContentEnumeration.LocalIncludes.ToString(),
                            FileName =
                                localIncludesFile.Identifier,
                            DeployableFileContent =
                                new List
                                <DeployableFileInfo>(deployableFileIdentifier),
                            IsSubProjectInclude = (localIncludesFile as LocalProjectContent).IsSubProjectInclude
                        });
                    deployableFileIdentifier.Clear();
                }
                else
                {
                    // A non-sub-project include is deployed as one unit, identified by the
                    // include's identifier and starting unselected.
                    DeployableFileInfo deployableFileInfo = new DeployableFileInfo
                    {
                        FileIdentifier = localIncludesFile.Identifier,
                        IsFileSelectedForDeployment = false,
                        FullPath = string.Empty
                    };
                    if (isFilePathRequired)
                    {
                        // The path points at the include's "project.ctz" file, not at its
                        // individual files.
                        deployableFileInfo.FullPath = localIncludesFile.GetFile("project.ctz").FullName;
                    }

                    deployableFileIdentifier.Add(deployableFileInfo);
                }
            }

            // The aggregate LocalIncludes holder is added even when it is empty, so callers always
            // find at least one LocalIncludes category.
            this.deployFileInfoHolder.Add(new DeployableFileInfoHolder { FileCategory = DeployContentEnumeration.LocalIncludes.ToString(), DeployableFileContent = new List<DeployableFileInfo>(deployableFileIdentifier) });
            deployableFileIdentifier.Clear();
            foreach (ContentReference globalInclude in this.Project.GlobalIncludes)
            {
                // Each global include becomes one unselected entry identified by its content
                // identifier, and its path points at that content's "project.ctz".
                DeployableFileInfo glFile = new DeployableFileInfo { FileIdentifier = globalInclude.Content.Identifier, IsFileSelectedForDeployment = false, FullPath = string.Empty };
                if (isFilePathRequired)
                {
                    glFile.FullPath = globalInclude.Content.GetFile("project.ctz").FullName;
                }

                deployableFileIdentifier.Add(glFile);
            }

            // The GlobalIncludes holder is always added, even when the project has no global
            // includes.
            this.deployFileInfoHolder.Add(new DeployableFileInfoHolder { FileCategory = DeployContentEnumeration.GlobalIncludes.ToString(), DeployableFileContent = new List<DeployableFileInfo>(deployableFileIdentifier) });
            deployableFileIdentifier.Clear();
        }

        /// <summary>
        /// Gets the Project Executable Name
        /// </summary>
        internal string ProjectExecutableName
        {
            get
            {
                // Example: group "Grp1" and executable "Executable_1" give "Grp1_Executable_1".
                return this.Parent.Identifier + "_" + this.Identifier;
            }
        }

        /// <summary>
        /// Gets or sets the Content
        /// </summary>
        [Persistent]
        public LocalContent Content
        {
            get
            {
                return this.content;
            }

            internal set
            {
                if (this.content != value)
                {
                    LocalContent oldValue = this.content;
                    this.content = value;
                    // OnModified receives both the new and the old content, as every setter here
                    // does.
                    this.OnModified("Content", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets the Project OfsContent
        /// </summary>
        [Persistent]
        public LocalContent OfsContent
        {
            get
            {
                return this.ofsContent;
            }

            internal set
            {
                if (this.ofsContent != value)
                {
                    LocalContent oldValue = this.ofsContent;
                    this.ofsContent = value;
                    // Unlike the other setters, this one passes an extra true argument to
                    // OnModified.
                    this.OnModified("OfsContent", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the modified files
        /// </summary>
        [Persistent]
        public IList<string> ModifiedFiles
        {           
            get
            {
                return this.modifiedFiles;
            }
           
            private set
            {
                if (this.modifiedFiles != value)
                {
                    var oldValue = this.modifiedFiles;
                    this.modifiedFiles = value;
                    this.OnModified("ModifiedFiles", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the deleted files
        /// </summary>
        [Persistent]
        public IList<string> DeletedFiles
        {         
            get
            {
                return this.deletedFiles;
            }
          
            private set
            {
                if (this.deletedFiles != value)
                {
                    var oldValue = this.deletedFiles;
                    this.deletedFiles = value;
                    this.OnModified("DeletedFiles", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets Modified Pages with changed entity key
        /// </summary>
        [Persistent]
        public IDictionary<long, string> ModifiedPages
        {
            get
            {
                return this.modifiedPages;
            }

            private set
            {
                if (this.modifiedPages != value)
                {
                    var oldValue = this.modifiedPages;
                    this.modifiedPages = value;
                    this.OnModified("ModifiedPages", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets Deleted Pages with corresponding PublishedPageKey of deleted pages
        /// </summary>
        [Persistent]
        public IDictionary<long, string> DeletedPages
        {
            get
            {
                return this.deletedPages;
            }

            private set
            {
                if (this.deletedPages != value)
                {
                    var oldValue = this.deletedPages;
                    this.deletedPages = value;
                    this.OnModified("DeletedPages", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets the Project
        /// </summary>
        internal VjcProject Project
        {
            get
            {
                // The cast throws InvalidCastException if the group targets a project that is not
                // a VjcProject.
                return (VjcProject)this.Parent.TargetProject;
            }
        }

        /// <summary>
        /// Gets the project the executable's group targets.
        /// </summary>
        public override IEntity TargetProject
        {
            get
            {
                return this.Parent.TargetProject;
            }
        }

        /// <summary>
        /// Gets the Notification Entity Display Name
        /// </summary>
        public override string NotificationEntityDisplayName
        {
            get
            {
                return this.Identifier;
            }
        }

        /// <summary>
        /// Gets the Notification Entity
        /// </summary>
        public override string NotificationEntity
        {
            get
            {
                return "Supervision Executable";
            }
        }

        /// <summary>
        /// Gets the Entity Full Path
        /// </summary>
        public override string FullPath
        {
            get
            {
                // Appends this executable's identifier to EntityFullPath with a backslash
                // separator.
                return this.EntityFullPath + "\\" + this.Identifier;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the ExecutableRecord for this Executable
        /// </summary>
        /// <param name="executableNode">The executable node</param>
        /// <returns>The Executable record</returns>
        public override ExecutableRecord ExecutableRecord(NodeItem executableNode)
        {
            // A null node selects the record constructor that takes only the executable.
            return executableNode == null ? new VjcExecutableRecord(this) : new VjcExecutableRecord(this, executableNode);
        }

        /// <summary>
        /// Gets the Entity type of Executable
        /// </summary>
        public override string EntityType
        {
            get
            {
                return "Supervision Executable";
            }
        }      

        /// <summary>
        /// Updates Modification information of Project
        /// </summary>
        /// <param name="buildData">Incremental Build Data</param>
        public void UpdateModificationInfo(IncrementalBuildData buildData)
        {
            // Only ModifiedPages is recreated when null; DeletedPages is used as it is.
            if (this.ModifiedPages == null)
            {
                this.ModifiedPages = new ConcurrentDictionary<long, string>();
            }

            // Add or Update Modified Pages
            foreach (KeyValuePair<long, string> modifiedPage in buildData.ModifiedPages)
            {
                // Adds the key with an empty value and then assigns, so the last value wins.
                // Example: existing {5:"A"} merged with {5:"B", 6:"C"} gives {5:"B", 6:"C"}.
                if (!this.ModifiedPages.ContainsKey(modifiedPage.Key))
                {
                    this.ModifiedPages.Add(modifiedPage.Key, string.Empty);
                }

                this.ModifiedPages[modifiedPage.Key] = modifiedPage.Value;
            }

            // Add or Update Deleted Pages
            foreach (KeyValuePair<long, string> deletedPage in buildData.DeletedPages)
            {
                // Entries are only added or overwritten here; ClearModificationList is what
                // empties these maps.
                if (!this.DeletedPages.ContainsKey(deletedPage.Key))
                {
                    this.DeletedPages.Add(deletedPage.Key, string.Empty);
                }

                this.DeletedPages[deletedPage.Key] = deletedPage.Value;
            }
        }

        /// <summary>
        /// Updates Deployment information to supervision service
        /// </summary>
        /// <param name="fullDeploy">boolean flag to find whether to full deploy or not</param>
        public void UpdateSuperVisionService(bool fullDeploy)
        {
            IncrementalDeployData deployData = new IncrementalDeployData();
            // The deploy data is filled before it is published, so subscribers see the final
            // FullDeploy flag and change collections.
            this.UpdateDeployData(deployData, fullDeploy);       
            // Publishes with this executable as the message source on the service hub's message
            // bus.
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, deployData);
        }

        /// <summary>
        /// Updates Deploy Data
        /// </summary>
        /// <param name="deployData">instance of Deployment Data</param>
        /// <param name="fullDeploy">boolean flag to find whether to full deploy or not</param>
        private void UpdateDeployData(IncrementalDeployData deployData, bool fullDeploy)
        {
            if (!fullDeploy)
            {
                // Hands over the executable's own collection instances, not copies. A later
                // ClearModificationList empties them inside deployData as well.
                deployData.DeletedPages = this.DeletedPages;
                deployData.ModifiedPages = this.ModifiedPages;
                deployData.DeletedFacets = this.DeletedFacets;
                deployData.ModifiedFacets = this.ModifiedFacets;
                deployData.ModifiedDataFacets = this.ModifiedDataFacets;
                deployData.DeletedFiles = this.DeletedFiles;
                deployData.ModifiedFiles = this.ModifiedFiles;
            }
            else
            {
                // On a full deploy no change lists are sent; they are emptied instead and
                // deployData's change properties are left unset.
                this.ClearModificationList();
            }

            deployData.FullDeploy = fullDeploy;
        }

        /// <summary>
        /// Aquire Lock on ExecutableContent
        /// </summary>
        /// <param name="operation">operation to perform</param>
        /// <param name="selectedFiles">Deployable File Holder</param>
        private void LockExecutableContent(string operation, List<DeployableFileInfoHolder> selectedFiles)
        {
            // Locks for modification in order: the executable, then its content, then the deploy
            // contents and includes through LockDeployContents.
            this.LockForModification(Content.Identifier, operation);
            Content.LockForModification(Content.Identifier, operation);
            this.LockDeployContents(selectedFiles, operation);
        }

        /// <summary>
        /// Locks Deploy Contents based on DeployableFileinfo
        /// </summary>
        /// <param name="selectedFiles">Deployable File ginfo</param>
        /// <param name="operation">operation to perform</param>
        private void LockDeployContents(List<DeployableFileInfoHolder> selectedFiles, string operation)
        {
            IList<DeployableFileInfo> selectedUserFiles = new List<DeployableFileInfo>();
            // The target project and this executable are locked for viewing before any include or
            // user file.
            Parent.TargetProject.LockForViewingWithinTransactionScope(Parent.TargetProject.Identifier, "Deploy Project");
            this.LockForViewingWithinTransactionScope(Identifier, operation);
            // Only the first LocalIncludes holder is used, although UpdateDeployableFileIdentifier
            // can produce several.
            DeployableFileInfoHolder lIncludes = selectedFiles.Where(e => e.FileCategory == DeployContentEnumeration.LocalIncludes.ToString()).FirstOrDefault();
            IList<DeployableFileInfo> selectedLocaIncludes = lIncludes != null ? lIncludes.DeployableFileContent : null;
            DeployableFileInfoHolder gIncludes = selectedFiles.Where(e => e.FileCategory == DeployContentEnumeration.GlobalIncludes.ToString()).FirstOrDefault();
            IList<DeployableFileInfo> selectedGlobaIncludes = gIncludes != null ? gIncludes.DeployableFileContent : null;
            // The OFS content is locked for modification, unlike the includes, which are only
            // locked for viewing.
            this.OfsContent.LockForModification(this.OfsContent.Identifier, operation);
            selectedUserFiles = UpdateIncludesAndLockUserFiles(operation, selectedLocaIncludes, selectedGlobaIncludes);
        }

        /// <summary>
        /// Updates Includes and locks User Files
        /// </summary>
        /// <param name="operation">operation to perform</param>
        /// <param name="localIncludes">local includes</param>
        /// <param name="globalIncludes">global Includes</param>
        /// <returns>The selected includes</returns>
        private IList<DeployableFileInfo> UpdateIncludesAndLockUserFiles(string operation, IList<DeployableFileInfo> localIncludes, IList<DeployableFileInfo> globalIncludes)
        {
            // Only entries flagged IsFileSelectedForDeployment are locked; a null category counts
            // as empty.
            IList<DeployableFileInfo> selectedIncludes = localIncludes != null ? localIncludes.Where(g => g.IsFileSelectedForDeployment).ToList() : new List<DeployableFileInfo>();

            if (globalIncludes != null)
            {
                selectedIncludes.AddRange(globalIncludes.Where(g => g.IsFileSelectedForDeployment).ToList());
            }

            foreach (DeployableFileInfo selectedcontent in selectedIncludes)
            {
                var selectedcontent1 = selectedcontent;
                // Entries are matched to project includes by identifier; an entry with no match is
                // skipped without error.
                Content content = this.Project.Includes.Where(x => x.Identifier == selectedcontent1.FileIdentifier).FirstOrDefault();
                if (content != null) content.LockForViewingWithinTransactionScope(content.Identifier, operation);
            }

            // Every user file is locked for viewing whatever the selection is.
            foreach (var tags in this.Project.UserFiles)
            {
                tags.LockForViewingWithinTransactionScope(tags.Identifier, operation);
            }

            return selectedIncludes;
        }

        /// <summary>
        /// Updates Deploy Changes and Deploys to Project
        /// </summary>
        /// <param name="selectedFiles">Deployable File Holder</param>
        /// <returns><see cref="DeployResult"/> Represents the Result of the deploy operation</returns>
        internal DeployResult DeployChanges(List<DeployableFileInfoHolder> selectedFiles)
        {
            // Set before locking so that file listings made during this deployment use only the
            // engine-reported modified files.
            this.IsFullDeploy = false;
            DeployResult deployResult = new DeployResult();

            // Locks are taken under the "Deploy Changes" label before any engine is contacted.
            this.LockExecutableContent("Deploy Changes", selectedFiles);
            deployResult = this.PerformDeployment("Deploy Changes", selectedFiles);

            return deployResult;
        }

        /// <summary>
        /// Evicts engine communication and updates mappings in “project changed” status.
        /// Ensures that lastly deployed project object's data is modified accordingly.
        /// </summary>
        public override void Evict()
        {           
            // For each mapped engine's supervision service, deployment info is removed if this
            // executable was the last deployed, and its incremental record is removed in any case.
            foreach (ServiceMapping serviceMapping in this.ServiceMappings)
            {
                var supervisionService = serviceMapping.Engine.GetServices<SupervisionService>().FirstOrDefault();
                if (supervisionService != null)
                {                   
                    if (supervisionService.DeploymentInfo != null)
                    {
                        if (supervisionService.DeploymentInfo.LastDeployed != null &&
                            supervisionService.DeploymentInfo.LastDeployed.Key == this.Key)
                        {
                            IList<Data.Entity> deployableServices = supervisionService.DeploymentInfo.Services;
                            DeleteDeploymentInfo(deployableServices, serviceMapping, supervisionService);
                        }
                    }

                    this.ClearSupervisionIncrementalData(supervisionService);
                }
            }

            // Iterates a copy, so the loop does not depend on whether deleting a mapping changes
            // CommunicationMappings.
            foreach (CommunicationMapping communicationMapping in this.CommunicationMappings.ToList())
            {
                this.DeleteCommunicationMapping(communicationMapping);
            }

            // The validity status is reset before the base eviction runs.
            this.SetValidityStatus(null);
            base.Evict();
        }

        /// <summary>
        /// Clear the Supervision Service Deployment Incremental Data that was stored for executable
        /// </summary>
        /// <param name="supervisionService">instance of supervision service for executable</param>
        private void ClearSupervisionIncrementalData(SupervisionService supervisionService)
        {
            // Returns without change when the engine holds no incremental records.
            if (supervisionService.IncrementalDeploymentInformation.Any())
            {
                DeploymentData deploymentdata = supervisionService.IncrementalDeploymentInformation.FirstOrDefault(deploymentdata1 => deploymentdata1.ExecutableKey == this.Key);
                if (deploymentdata != null)
                {
                    // The record is evicted as an entity first and then dropped from the service's
                    // list.
                    deploymentdata.Evict();

                    // Delete Incremental data info for executable from this engine
                    supervisionService.IncrementalDeploymentInformation.Remove(deploymentdata);
                }
            }
        }

        /// <summary>
        /// Create a new <see cref="Executable"/> instance and set its properties
        /// </summary>
        /// <param name="group">The executable group the executable will belongs to</param>
        /// <returns>The new built executable</returns>
        public static VjcExecutable Create(ExecutableGroup group)
        {
            // The group's Executables are locked before a unique identifier is chosen from the
            // existing identifiers with the "Executable_" prefix.
            group.LockForModification("Executables", string.Format(CultureInfo.InvariantCulture, "creating {0}", "Supervision Executable"));

            string identifier = group.Executables.UniqueString("Executable_", p => p.Identifier);

            VjcExecutable result = new VjcExecutable(group, identifier);

            return result;
        }

        /// <summary>
        /// Deletes dependant mapping
        /// </summary>
        /// <param name="serviceMapping">The service mapping</param>
        /// <param name="clear">The clear flag</param>
        protected override void DeleteDependantMapping(ServiceMapping serviceMapping, bool clear)
        {
            // Deleting any service mapping marks the build out of date before the mapping's
            // dependants are removed.
            this.SetBuiltState(BuiltState.OutOfDate, true);
            IoServer ioServer = serviceMapping.PeService as IoServer;
            if (ioServer != null)
            {
                // Mappings are found through the data provider by client device, so those of other
                // executables are found too; the parent check below keeps them.
                foreach (IoDevice ioDevice in ioServer.IoDevices)
                {
                    // Find all the communication mapping from Executble where the client is this IOdevice
                    var mappings = SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Client = ?", ioDevice);
                    foreach (CommunicationMapping communicationMapping in mappings.ToList())
                    {
                        // Delete only if the mapping is same as executable
                        if (communicationMapping.Parent.Key == this.Key)
                        {
                            communicationMapping.GetDeletor().Delete(communicationMapping);
                        }
                    }
                }
            }

            // Deployment info is removed only when this executable is the one last deployed
            // through this mapping's supervision service.
            SupervisionService supervisionService = serviceMapping.ServiceHandler as SupervisionService;
            if (supervisionService != null && supervisionService.DeploymentInfo != null &&
                supervisionService.DeploymentInfo.LastDeployed != null &&
                supervisionService.DeploymentInfo.LastDeployed.Key == this.Key)
            {
                DeleteDeploymentInfo(supervisionService.DeploymentInfo.Services, serviceMapping, supervisionService);
            }

            // Incremental deployment data of this executable is cleared whether or not it was the
            // last one deployed.
            if (supervisionService != null)
            {
                this.ClearSupervisionIncrementalData(supervisionService);
            }

            // Base removal runs last, after the dependant mappings and deployment data are gone.
            base.DeleteDependantMapping(serviceMapping, clear);
        }
        
        /// <summary>
        /// Clears the Executable Content
        /// </summary>
        public override void ClearExecutableContent()
        {
            // Both local contents are emptied before the base clears its own state.
            this.Content.Clear();
            this.OfsContent.Clear();
            base.ClearExecutableContent();
        }

        /// <summary>
        /// Method to check whether the Executable is Deployed Already
        /// </summary>
        /// <param name="errorMessage">returns the error Messages</param>
        /// <returns>boolean flag to indicate whether the Executable is Deployed Already</returns>
        public override bool IsDeployedAlready(out string errorMessage)
        {
            bool isDeployed = false;
            errorMessage = string.Empty;
            // An unmapped executable returns false with an empty message.
            if (this.IsMapped)
            {
                foreach (ServiceMapping serviceMapping in this.ServiceMappings.Where(s => s.ServiceHandler is SupervisionService))
                {
                    IEngine engine = serviceMapping.Engine;
                    SupervisionService supervisionService = engine.GetServices<SupervisionService>().FirstOrDefault();
                    // True only when the engine's last deployed entity is an Executable with this
                    // key. The loop stops at the first match, and the message names that
                    // executable and engine.
                    if (supervisionService.DeploymentInfo != null && supervisionService.DeploymentInfo.LastDeployed is ProcessExpert.Executable.Executable && supervisionService.DeploymentInfo.LastDeployed.Key == this.Key)
                    {
                        isDeployed = true;
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "Unable to modify or remove the Service Mapping because {0} is already deployed to engine {1}", supervisionService.DeploymentInfo.LastDeployed.Identifier, serviceMapping.Engine.Identifier);
                        break;
                    }
                }
            }

            return isDeployed;
        }

        /// <summary>
        /// Method to check whether the Services Mapping is Deployed Already
        /// </summary>
        /// <param name="errorMessage">returns the Error Messages</param>
        /// <param name="service">The project/IoServer service</param>
        /// <returns>boolean flag to indicate whether the Service Mapping is Deployed Already</returns>
        public override bool IsServiceDeployedAlready(out string errorMessage, PeService service)
        {
            bool isDeployed = false;
            errorMessage = string.Empty;
            if (this.IsMapped)
            {
                // Same check as IsDeployedAlready, limited to mappings of the given service,
                // matched by key.
                foreach (ServiceMapping serviceMapping in this.ServiceMappings.Where(s => s.ServiceHandler is SupervisionService && s.PeService.Key == service.Key))
                {
                    IEngine engine = serviceMapping.Engine;
                    SupervisionService supervisionService = engine.GetServices<SupervisionService>().FirstOrDefault();
                    if (supervisionService != null && supervisionService.DeploymentInfo != null && supervisionService.DeploymentInfo.LastDeployed is ProcessExpert.Executable.Executable && supervisionService.DeploymentInfo.LastDeployed.Key == this.Key)
                    {
                        isDeployed = true;
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "Unable to modify or remove the Service Mapping because {0} is already deployed to engine {1}", supervisionService.DeploymentInfo.LastDeployed.Identifier, serviceMapping.Engine.Identifier);
                        break;
                    }
                }
            }

            return isDeployed;
        }

        /// <summary>
        /// Method to Get the Service Mapping Handler for the engine
        /// </summary>
        /// <param name="service">The IoDevice</param>
        /// <param name="engine">The Engine</param>
        /// <param name="cannotCreate">Can Create mappings or not</param>
        /// <returns>The list of service handler that are available in the engine</returns>
        public override IList<ServiceHandler> GetServiceMappingHandler(PeService service, IEngine engine, out string cannotCreate)
        {
            cannotCreate = string.Empty;
            List<ServiceHandler> serviceHandlerList = new List<ServiceHandler>();
            // A service that is not a VjcService returns null and a reason, not an empty list.
            if (!(service is VjcService))
            {
                cannotCreate = string.Format(CultureInfo.InvariantCulture, "Not Supported Service {0}", service.GetType());
                serviceHandlerList = null;
            }
            else
            {
                // Without a SupervisionService handler on the engine, the result is an empty list
                // with no reason.
                ServiceHandler supervisionServ = engine.ServiceHandlers.FirstOrDefault(serviceHandler => serviceHandler is SupervisionService);
                if (supervisionServ != null)
                {
                    serviceHandlerList.Add(supervisionServ);
                    if (service is IoServer)
                    {
                        ServiceHandler ofsSrviceHandler = engine.ServiceHandlers.FirstOrDefault(serviceHandler => serviceHandler is OfsService);
                        // An IoServer needs an OFS handler unless all its devices support Nua.
                        // With supervision and OFS handlers both are returned; with no OFS and all
                        // devices Nua, only supervision; otherwise an empty list.
                        if (ofsSrviceHandler == null && !this.IsAllNuaBasedIoDevices(service as IoServer))
                        {
                            serviceHandlerList = new List<ServiceHandler>();
                        }
                        else
                        {
                            if (ofsSrviceHandler != null)
                            {
                                serviceHandlerList.Add(ofsSrviceHandler);
                            }
                        }
                    }
                }
            }

            return serviceHandlerList;
        }

        /// <summary>
        /// Check whether all Iodevices in the server are Nua based
        /// </summary>
        /// <param name="ioserver">The IoServer</param>
        /// <returns>Returns whether all IoDevices are nuaBased or not</returns>
        private bool IsAllNuaBasedIoDevices(IoServer ioserver)
        {
            // Delegates to the IoServer's own check of its devices.
            return ioserver.IsAllDevicesNuaProtocolSupport();
        }

        /// <summary>
        /// Method to check whether the  Executable can be built or not
        /// </summary>
        /// <param name="cannotReason">returns the reason why Executable can't be build</param>
        /// <returns>boolean flag to indicate whether the  Executable can be built or not</returns>
        public override bool CanBuild(out string cannotReason)
        {
            bool canBuild = false;
            // With no built content, an incremental build is refused and the caller has to run
            // BuildAll first.
            if (!Content.Files.Any())
            {
                cannotReason = "Build All is not performed";
            }
            else
            {
                // cannotReason comes only from CanBuildAll, so a refusal because of Rebuild or
                // missing changes leaves it empty.
                bool isBuild = this.CanBuildAll(out cannotReason);
                // Content always has files here, so the inner test reduces to ModifiedFiles or
                // DeletedFiles being non-empty. Otherwise the facet and page rule decides.
                // Example: no file changes and 3 data facets gives true.
                canBuild = isBuild && !this.Rebuild && (!(Content.Files.Any() && !this.ModifiedFiles.Any() && !this.DeletedFiles.Any()) || this.CheckModifiedFacetPageRule());
            }

            return canBuild;
        }

        /// <summary>
        /// Method to check Modified Facet Page Rule
        /// </summary>
        /// <returns>boolean flag to indicate whether Rule exists or not</returns>
        private bool CheckModifiedFacetPageRule()
        {
            bool isFacetPageRulePresent = false;
            // With both data facets and pages changed, both limits must hold: at most 30 data
            // facets and ModifiedPageCount of at most 5.
            if (this.ModifiedDataFacets.Any() && (this.ModifiedPages.Any() || this.DeletedPages.Any()))
            {
                if (this.ModifiedDataFacets.Count() <= 30 && this.ModifiedPageCount <= 5)
                {
                    isFacetPageRulePresent = true;
                }
            }
            else
            {
                // With only one kind changed, only its own limit applies. Example: 31 data facets
                // and no pages gives false.
                if (this.ModifiedDataFacets.Any())
                {
                    isFacetPageRulePresent = this.ModifiedDataFacets.Count() <= 30;
                }
                else
                {
                    // With nothing changed at all, the result stays false.
                    if (this.ModifiedPages.Any() || this.DeletedPages.Any())
                    {
                        isFacetPageRulePresent = this.ModifiedPageCount <= 5;
                    }
                }
            }

            return isFacetPageRulePresent;
        }

        /// <summary>
        /// Method to check whether the Executable can be built-all or not
        /// </summary>
        /// <param name="cannotReason">returns the reason why the Executable can't be built-all</param>
        /// <returns>boolean flag to indicate whether the Executable can be built-all or not</returns>
        public override bool CanBuildAll(out string cannotReason)
        {
            bool canBuildAll = true;
            cannotReason = string.Empty;
            // The generated content is checked before the mappings, so only the first failing
            // reason is reported.
            if (!this.Project.Generated.Files.Any())
            {
                cannotReason = string.Format(CultureInfo.InvariantCulture, "'{0}' has no content.", this.Project.Identifier);
                canBuildAll = false;
            }
            else if (!this.ServiceMappings.Any())
            {
                cannotReason = "Service Mapping is not performed";
                canBuildAll = false;                
            }

            return canBuildAll;
        }

        /// <summary>
        /// Locks the Deploy Contents
        /// </summary>
        /// <param name="withIncludes">flag to include deploying includes</param>
        private void LockDeployContents(bool withIncludes)
        {
            // The target project and this executable are locked for viewing under the fixed
            // "Deploy Project" label.
            this.Parent.TargetProject.LockForViewingWithinTransactionScope(this.Parent.TargetProject.Identifier, "Deploy Project");
            this.LockForViewingWithinTransactionScope(this.Identifier, "Deploy Project");

            // Includes are locked only when withIncludes is false; PrerequisiteActionOnDeployable
            // passes false.
            if (!withIncludes)
            {
                foreach (Content includes in this.Project.Includes)
                {
                    includes.LockForViewingWithinTransactionScope(includes.Identifier, "Deploy Project");
                }
            }

            // User files are locked in every case.
            foreach (var tags in this.Project.UserFiles)
            {
                tags.LockForViewingWithinTransactionScope(tags.Identifier, "Deploy Project");
            }
        }

        /// <summary>
        /// Deploys the Built Project
        /// </summary>
        /// <param name="selectedFiles">Deployable File Holder</param>
        /// <returns><see cref="DeployResult"/> Represents the result value of Deploy operation</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        internal DeployResult DeployBuiltProject(List<DeployableFileInfoHolder> selectedFiles)
        {
            DeployResult deployResult = new DeployResult();
            // A full deploy makes the later file listings include all content files, not only the
            // engine-reported modified ones.
            this.IsFullDeploy = true;
            this.LockExecutableContent("Deploy Project", selectedFiles);
            deployResult = this.PerformDeployment("Deploy Project", selectedFiles);
            return deployResult;
        }

        /// <summary>
        /// Performs Deployment of the Built Project
        /// </summary>
        /// <param name="operation">The operation to be performed</param>
        /// <param name="selectedFiles">Deployable File Holder</param>
        /// <returns>Returns the Deployment resut</returns>
        private DeployResult PerformDeployment(string operation, List<DeployableFileInfoHolder> selectedFiles)
        {
            DeployResult deployResult = new DeployResult();
            VjcDeploymentAgent supervisionDeploymentAgent = null;
            HashSet<string> deployedEngines = new HashSet<string>();
            EngineIpAddressMap engineIpAddressMap = null;
            HashSet<string> notReachbleStations = new HashSet<string>();
            List<string> warningMessageList = new List<string>();
            List<string> informationMessageList = new List<string>();
            // The whole deployment runs under one transaction record. It is marked complete and
            // IsSuccess is set after the loop, whatever the results per station; failures show up
            // as messages in the results.
            using (TransactionRecord transaction = new TransactionRecord(operation, this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, operation), this.EntityType, true))
            {
                NotificationHelper.SendNotification(operation, this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "Starting {0}", operation), this.EntityType, false);
                IList<ServiceMapping> mappings = this.ServiceMappings;
                // stationCount starts at the number of distinct engines and drops after each
                // station is handled. The agent receives true for the last one. Example: mappings
                // on A, A, B give 2, so A gets false and B gets true.
                int stationCount = mappings.Select(s => s.Engine).Distinct().ToList().Count;
                // Shared across stations, so the agent's file selection is worked out once, at the
                // first reachable module, and then reused.
                bool isFilesExtracted = false;
                foreach (ServiceMapping mapping in mappings)
                {
                    IEngine stationNode = mapping.Engine;
                    // An engine counts as handled once it is deployed or marked unreachable, so
                    // further mappings to the same engine are skipped.
                    if (!deployedEngines.Contains(stationNode.Identifier) && !notReachbleStations.Contains(stationNode.Identifier))
                    {
                        // Each station gets its own ValidationResult, named by the engine
                        // identifier.
                        ValidationResult deployResultForStationNode = new ValidationResult(stationNode.Identifier);
                        int unreachableCommunicationModules = 0;
                        this.CheckReachabilityAndPerformDeploy(operation, ref selectedFiles, ref supervisionDeploymentAgent, deployedEngines, ref engineIpAddressMap, warningMessageList, informationMessageList, stationCount, ref isFilesExtracted, stationNode, ref unreachableCommunicationModules);
                        // engineIpAddressMap here is whatever the last tried module left behind.
                        UpdateWarnings(engineIpAddressMap, notReachbleStations, warningMessageList, informationMessageList, stationNode, deployResultForStationNode, unreachableCommunicationModules);
                        deployResult.AddResult(deployResultForStationNode);
                        stationCount--;
                    }
                }

                // The audit outcome is reported before the transaction is marked complete.
                ShowNotification(deployResult);

                transaction.Complete = true;
                deployResult.IsSuccess = true;
            }

            return deployResult;
        }

        /// <summary>
        /// Checks reachability with engine and Performs Deployment
        /// </summary>
        /// <param name="operation">operation to perform</param>
        /// <param name="selectedFiles">Deployable File Holder</param>
        /// <param name="supervisionDeploymentAgent">supervision Deployment Agent</param>
        /// <param name="deployedEngines">deployed Engines</param>
        /// <param name="engineIpAddressMap">engine IpAddress Map</param>
        /// <param name="warningMessageList">warning Message List</param>
        /// <param name="informationMessageList">infromation Message List</param>
        /// <param name="serviceMappingCount">service Mapping Count</param>
        /// <param name="isFilesExtracted">is Files Extracted</param>
        /// <param name="stationNode">station node</param>
        /// <param name="unreachableCommunicationModules">unreachable Communication Modules</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        private void CheckReachabilityAndPerformDeploy(string operation, ref List<DeployableFileInfoHolder> selectedFiles, ref VjcDeploymentAgent supervisionDeploymentAgent, HashSet<string> deployedEngines, ref EngineIpAddressMap engineIpAddressMap, List<string> warningMessageList, List<string> informationMessageList, int serviceMappingCount, ref bool isFilesExtracted, IEngine stationNode, ref int unreachableCommunicationModules)
        {
            // Modules are tried in order until one deploys. Each failed probe and each failed
            // deploy raises the unreachable counter that UpdateWarnings compares to the module
            // count.
            foreach (var comms in stationNode.CommunicationModules)
            {
                // A new map is made per module, taking its address from the module's key, and is
                // handed back to the caller through ref.
                engineIpAddressMap = new EngineIpAddressMap(stationNode.Identifier, comms.Key.Address);
                bool isIpAddressReachable = this.TestIpAddressConnectivity(engineIpAddressMap, stationNode, warningMessageList);
                if (!isIpAddressReachable)
                {
                    unreachableCommunicationModules++;
                    continue;
                }

                SupervisionService supervisionService = stationNode.GetServices<SupervisionService>().FirstOrDefault();
                // A new agent is created for each reachable module, bound to the engine's first
                // SupervisionService.
                supervisionDeploymentAgent = new VjcDeploymentAgent(supervisionService);
                if (!isFilesExtracted)
                {
                    // The first reachable module fixes the selection. Replacing selectedFiles
                    // through ref makes later stations use the agent's filtered list.
                    supervisionDeploymentAgent.UpdateFileSelectionInformation(this, selectedFiles);
                    selectedFiles = supervisionDeploymentAgent.GetSelectedFiles();
                    isFilesExtracted = true;
                }

                bool isDeployed = this.AcquireLockAndStartDeploy(operation, selectedFiles, supervisionDeploymentAgent, engineIpAddressMap, warningMessageList, serviceMappingCount, stationNode);
                if (!isDeployed)
                {
                    unreachableCommunicationModules++;
                    continue;
                }
                else
                {
                    deployedEngines.Add(stationNode.Identifier);
                    // The success message becomes an information message, which ShowNotification
                    // counts as a success.
                    informationMessageList.Add(string.Format(CultureInfo.InvariantCulture, "Built Project is successfully deployed at {0} ({1}).", stationNode.Identifier, engineIpAddressMap.IpAddress));
                }

                // Stops after the first module that deploys, so an engine is deployed through only
                // one address.
                break;
            }
        }

        /// <summary>
        /// Update Warnings for Deploy operation
        /// </summary>
        /// <param name="engineIpAddressMap">engine IpAddress Map</param>
        /// <param name="notReachbleStations">not ReachbleStations</param>
        /// <param name="warningMessageList">warning Message List</param>
        /// <param name="informationMessageList">Information Message List</param>
        /// <param name="stationNode">station node</param>
        /// <param name="deployResultForStationNode">deploy Result For StationNode</param>
        /// <param name="unreachableCommunicationModules">unreachable Communication Modules</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        private static void UpdateWarnings(EngineIpAddressMap engineIpAddressMap, HashSet<string> notReachbleStations, List<string> warningMessageList, List<string> informationMessageList, IEngine stationNode, ValidationResult deployResultForStationNode, int unreachableCommunicationModules)
        {
            // Example: two modules, one unreachable and the other deployed, gives a counter of 1
            // against 2, so the result gets one warning and one success message.
            if (unreachableCommunicationModules == stationNode.CommunicationModules.Count)
            {
                // The engine identifier comes from the station itself. If the station has no
                // communication modules, 0 == 0 holds and the station is marked unreachable.
                notReachbleStations.Add(stationNode.Identifier);
                foreach (string warningMessage in warningMessageList)
                {
                    // Warnings from an unreachable station become error messages, which
                    // ShowNotification counts as failures.
                    deployResultForStationNode.AddErrorMessage(warningMessage);
                }

                warningMessageList.Clear();
            }
            else
            {
                AddWarningOrInformation(warningMessageList, deployResultForStationNode, informationMessageList);
            }
        }

        /// <summary>
        /// Acquires lock and starts deployment operation
        /// </summary>
        /// <param name="operation">operation to perform</param>
        /// <param name="selectedFiles">Deployable File Holder</param>
        /// <param name="supervisionDeploymentAgent">supervision Deployment Agent</param>
        /// <param name="engineIpAddressMap">engine IpAddress Map</param>
        /// <param name="warningMessageList">warning Message List</param>
        /// <param name="serviceMappingCount">service Mapping Count</param>
        /// <param name="stationNode">station node</param>
        /// <returns>returns instance of boolean</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        private bool AcquireLockAndStartDeploy(string operation, List<DeployableFileInfoHolder> selectedFiles, VjcDeploymentAgent supervisionDeploymentAgent, EngineIpAddressMap engineIpAddressMap, List<string> warningMessageList, int serviceMappingCount, IEngine stationNode)
        {
            bool isDeployed;
            try
            {
                ((Data.Entity)stationNode).LockForViewingWithinTransactionScope(stationNode.Identifier, operation);
                // Exactly "Deploy Project" selects a full deploy; any other operation label runs
                // StartDeployChanges.
                if (operation == "Deploy Project")
                {
                    supervisionDeploymentAgent.StartDeploy(this, engineIpAddressMap.IpAddress, serviceMappingCount == 1, selectedFiles);
                }
                else
                {
                    supervisionDeploymentAgent.StartDeployChanges(this, engineIpAddressMap.IpAddress, serviceMappingCount == 1, selectedFiles);
                }

                // The agent's warnings move into the shared list and are cleared, so a later
                // module does not report them twice.
                warningMessageList.AddRange(supervisionDeploymentAgent.WarningList);
                supervisionDeploymentAgent.WarningList.Clear();
                isDeployed = true;
            }
            catch (DeploymentExecutionException)
            {
                warningMessageList.AddRange(supervisionDeploymentAgent.WarningList);
                supervisionDeploymentAgent.WarningList.Clear();
                isDeployed = false;
            }

            return isDeployed;
        }

        /// <summary>
        /// Update <see cref="DeploymentInfo"/>.
        /// </summary>
        /// <param name="withIncludes">specify whether to include includes or not</param>
        public void UpdateDeploymentInfo(bool withIncludes)
        {
            // Each pass reads the rebuilding getter, so the flags are set on a freshly built list
            // of entries.
            foreach (DeployableFileInfoHolder deployableFileInfoHolder in this.DeployableFileIdentifier)
            {
                if (deployableFileInfoHolder.FileCategory == DeployContentEnumeration.LocalIncludes.ToString() || deployableFileInfoHolder.FileCategory == DeployContentEnumeration.GlobalIncludes.ToString())
                {
                    foreach (DeployableFileInfo deployableFileInfo in deployableFileInfoHolder.DeployableFileContent)
                    {
                        // Include entries are selected only when withIncludes is false. Example:
                        // true leaves include entries unselected while IaPs and Vjc entries are
                        // selected.
                        deployableFileInfo.IsFileSelectedForDeployment = !withIncludes;
                    }
                }
                else
                {
                    foreach (DeployableFileInfo deployableFileInfo in deployableFileInfoHolder.DeployableFileContent)
                    {
                        // IaPs and Vjc entries are always selected.
                        deployableFileInfo.IsFileSelectedForDeployment = true;
                    }
                }
            }
        }

        #region Additional task to be performed in deploy operation
        /// <summary>
        /// Prepares a deploy: it sends a start notification, reports progress, locks the executable
        /// and its content for modification, locks the deploy contents with includes, and locks the
        /// first service mapping for viewing.
        /// </summary>
        public override void PrerequisiteActionOnDeployable(string entity, string entityType)
        {
            string operation = string.Empty;
            // Only the exact label "Deploy Changes" is kept; every other entity type is reported
            // as "Deploy Built Project".
            if (entityType == "Deploy Changes")
            {
                operation = "Deploy Changes";
            }
            else
            {
                operation = "Deploy Built Project";
            }

            NotificationHelper.SendNotification(operation, entity, string.Empty, entityType, true);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            this.LockForModification(this.Content.Identifier, operation);
            this.Content.LockForModification(this.Content.Identifier, operation);

            // Passing false makes LockDeployContents lock every project include as well.
            this.LockDeployContents(false);
            LockingExtension.LockForViewingWithinTransactionScope(this.ServiceMappings.FirstOrDefault(), this.Identifier, operation);
        }
        #endregion

        /// <summary>
        /// Adds the warning or information.
        /// </summary>
        /// <param name="warningMessageList">The warning message list.</param>
        /// <param name="deployResultForStationNode">The deploy result for station node.</param>
        /// <param name="informationMessageList">The information message list.</param>
        private static void AddWarningOrInformation(List<string> warningMessageList, ValidationResult deployResultForStationNode, List<string> informationMessageList)
        {
            // Both lists are copied and then emptied, so the next station starts with empty lists.
            foreach (string warningMessage in warningMessageList)
            {
                deployResultForStationNode.AddWarningMessage(warningMessage);
            }

            warningMessageList.Clear();
            foreach (string informationMessage in informationMessageList)
            {
                deployResultForStationNode.AddInformationMessage(informationMessage);
            }

            informationMessageList.Clear();
        }

        /// <summary>
        /// Shows Notification Message
        /// </summary>
        /// <param name="deployResult">instance of deployResult</param>
        private static void ShowNotification(DeployResult deployResult)
        {
            IList<ValidationResult> validationResults = deployResult.ValidationResults;

            // The totals count messages, not machines: error messages count as failed, information
            // messages as successful.
            int failedCount = validationResults.Sum(v => v.ValidationErrorMessages.Count);
            int successCount = validationResults.Sum(v => v.InformationMessage.Count);
            int warningCount = validationResults.Sum(v => v.ValidationWarningMessages.Count);

            int totalExecutable = successCount + failedCount;
            string notificationMessage = string.Format(CultureInfo.CurrentCulture, "Deployment completed on {0} out of {1} machine(s)", successCount, totalExecutable);
            // Any error gives Failed. Warnings with at least one success give Warning. Everything
            // else, including no results at all, gives Success.
            if (failedCount > 0)
            {
                SvcExecutionContext.Current.AuditProvider.Failed(notificationMessage);
            }
            else if (successCount > 0 && failedCount == 0 && warningCount > 0)
            {
                SvcExecutionContext.Current.AuditProvider.Warning(notificationMessage);
            }
            else
            {
                SvcExecutionContext.Current.AuditProvider.Success(notificationMessage);
            }
        }

        /// <summary>
        /// Tests the IP address connectivity.
        /// </summary>
        /// <param name="engineIpAddressMap">The engine IP address map.</param>
        /// <param name="stationNode">The station node.</param>
        /// <param name="warningMessageList">The warning message list.</param>
        /// <returns>Returns instance of boolean</returns>
        private bool TestIpAddressConnectivity(EngineIpAddressMap engineIpAddressMap, IEngine stationNode, List<string> warningMessageList)
        {
            bool isIpAddressReachable = true;
            // A blocking TCP connect to the address on port 445. Success means reachable; only
            // SocketException is caught.
            TcpClient tcpClient = new TcpClient();
            try
            {
                tcpClient.Connect(engineIpAddressMap.IpAddress, ServerMessageBlockProtocolPortNumber);
            }
            catch (SocketException)
            {
                string ethernet = string.Empty;
                // For a StationNode, the ethernet socket whose connection point address equals the
                // probed address gives the network name used in the message.
                var p = stationNode as StationNode;
                if (p != null)
                {
                    foreach (var socket in p.EthernetSockets)
                    {
                        if (socket.ConnectionPoint != null && socket.ConnectionPoint.CommunicationSocket.Address == engineIpAddressMap.IpAddress)
                        {
                            ethernet = socket.ConnectedNetwork.Identifier;
                            break;
                        }
                    }
                }

                // When a network is found, the message says the network is not reachable;
                // otherwise it says the address is not mapped.
                string warningMessage = !string.IsNullOrEmpty(ethernet) ? string.Format(CultureInfo.InvariantCulture, "{0} ({1}) mapped to {2} is not reachable. Please check your network connection.", stationNode.Identifier, engineIpAddressMap.IpAddress, ethernet) : string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is not mapped. Please map to any available network.", stationNode.Identifier, engineIpAddressMap.IpAddress);
                // The notification always uses the "Deploy Project" label, also during Deploy
                // Changes.
                NotificationHelper.SendNotification("Deploy Project", this.EntityFullPath, warningMessage, this.EntityType);
                warningMessageList.Add(warningMessage);
                isIpAddressReachable = false;
            }
            finally
            {
                // The client is closed on both the success and failure paths.
                tcpClient.Close();
            }

            return isIpAddressReachable;
        }

        /// <summary>
        /// Builds the project. This will be called by Service Mapping
        /// </summary>
        /// <returns>The Build Result</returns>
        public override BuildResult Build()
        {
            BuildResult buildResult = new BuildResult { IsSuccess = true };
            // With no built content there is nothing to update incrementally, so a full BuildAll
            // runs instead.
            if (!this.Content.Files.Any())
            {
                buildResult = this.BuildAll();
            }
            else
            {
                StopwatchLogger stopwatch = new StopwatchLogger("BUILD>");

                // The prechecks can throw before a tool slot is taken; CheckIoDeviceConfiguration
                // throws BuildException.
                VjcObjectModelHelper.CheckClustersExceedingMaxLimit(this.Project.Clusters, this.Project, "Build");

                this.CheckIoDeviceConfiguration();
                stopwatch.Elapsed("Precheck");

                ToolSlot toolSlot = VjcToolConnector.TryGetNewSlot(false, true);
                stopwatch.Elapsed("Get VM tool");

                // Pending page containers are resolved before BuildManager reads the project.
                this.UpdatePagePendingContainers();

                // Generate or Update content
                BuildManager buildManager = new BuildManager(this, toolSlot: toolSlot, stopwatch: stopwatch);
                buildResult = buildManager.Build();
                // Built state, build time, signature and tool identity are updated only after
                // BuildManager returns.
                this.SetBuiltState(BuiltState.Built);
                this.LastBuiltTime = DateTime.Now;
                this.UpdateSignature();
                this.ToolIdentity = toolSlot.Identity;
                stopwatch.Total("Built '{0}'", this.Identifier);
                if (buildResult.Summary.WarningMessages.Any())
                {
                    buildResult.CompletedWithWarnings = true;
                }

                stopwatch.Elapsed("Incremental build");
                // The change lists are emptied only after a build that returns, so an exception
                // leaves them for the next build.
                this.ClearModificationList();
                this.ReleaseToolIfRequired(toolSlot);
            }

            return buildResult;
        }

        /// <summary>
        /// Builds the project.
        /// </summary>
        /// <returns>The Build Result</returns>
        public override BuildResult BuildAll()
        {
            StopwatchLogger stopwatch = new StopwatchLogger("BUILD ALL>");

            // Rebuild stays true for the whole run, and CanBuild refuses while it is set.
            this.Rebuild = true;
            VjcObjectModelHelper.CheckClustersExceedingMaxLimit(this.Project.Clusters, this.Project, "Build All");
            this.CheckIoDeviceConfiguration();
            stopwatch.Elapsed("Precheck");

            ToolSlot toolSlot = VjcToolConnector.TryGetNewSlot(false, true);
            stopwatch.Elapsed("Get VM tool");

            // Both contents are emptied before they are generated again, so no output from an
            // earlier build remains.
            this.Content.Clear();
            this.OfsContent.Clear();
            this.UpdatePagePendingContainers();

            // Generate or Update content
            BuildManager buildManager = new BuildManager(this, toolSlot: toolSlot, stopwatch: stopwatch);
            BuildResult buildResult = buildManager.BuildAll();
            this.SetBuiltState(BuiltState.Built);
            this.LastBuiltTime = DateTime.Now;
            this.UpdateSignature();
            stopwatch.Total("Built '{0}'", this.Identifier);
            if (buildResult.Summary.WarningMessages.Any())
            {
                buildResult.CompletedWithWarnings = true;
            }

            this.Rebuild = false;

            // The change lists are emptied because a full build already contains every change.
            this.ClearModificationList();
            this.ToolIdentity = toolSlot.Identity;
            this.ReleaseToolIfRequired(toolSlot);
            return buildResult;
        }

        /// <summary>
        /// Releases the tool slot if built from relative machine.
        /// </summary>
        /// <param name="toolslot">The tool slot.</param>
        private void ReleaseToolIfRequired(ToolSlot toolslot)
        {
            string machineNameOfClient = SvcExecutionContext.Current.Info.ClientMachineName;
            int terminalSessionId = SvcExecutionContext.Current.Info.Session.TerminalSessionId;
            int processSessionId = Process.GetCurrentProcess().SessionId;
            string currentMachineName = Dns.GetHostName();
            // The slot is released only when the client runs on this host and the process runs in
            // another session than the client's terminal session. Example: host and client "WS1",
            // terminal session 2, process session 0 releases it.
            if (machineNameOfClient == currentMachineName && processSessionId != terminalSessionId)
            {
                toolslot.StopConnector();
                toolslot.MarkUsed();
                toolslot.Release();
            }
        }

        /// <summary>
        /// Updates the page pending containers.
        /// </summary>
        private void UpdatePagePendingContainers()
        {
            // With no pending containers, neither the client feedback request nor the page update
            // runs.
            if (this.Project.PagePendingContainers.Any())
            {
                var pendingContainerFeedback = new PendingContainerImportFeedback(this);

                pendingContainerFeedback.IsSupervisionParticipants = true;

                // The client is asked for feedback on the pending containers before the pages are
                // updated.
                SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(pendingContainerFeedback);
                VjcProjectHelper.UpdatePagesinCitect(this.Project);
            }
        }

        /// <summary>
        /// Clears Modification List
        /// </summary>
        private void ClearModificationList()
        {
            // Existing instances are cleared in place, which raises no OnModified. Only null lists
            // are replaced, and only that goes through the setters.
            this.ModifiedFiles = this.CheckAndCreateModifiedInformation(this.modifiedFiles);
            this.DeletedFiles = this.CheckAndCreateModifiedInformation(this.deletedFiles);
            this.ModifiedPages = this.CheckAndCreateModifiedPageInformation(this.modifiedPages);
            this.DeletedPages = this.CheckAndCreateModifiedPageInformation(this.deletedPages);
            this.ModifiedFacets = this.CheckAndCreateModifiedInformation(this.modifiedFacets);
            this.DeletedFacets = this.CheckAndCreateModifiedInformation(this.deletedFacets);
            // Data facets are handled inline because they are a list of long rather than of
            // string.
            if (this.modifiedDataFacets != null)
            {
                this.ModifiedDataFacets.Clear();
            }
            else
            {
                this.ModifiedDataFacets = new List<long>();
            }
        }

        /// <summary>
        /// Checks the and create modified information.
        /// </summary>
        /// <param name="modifedList">The modifed list.</param>
        /// <returns>The IList of string</returns>
        private IList<string> CheckAndCreateModifiedInformation(IList<string> modifedList)
        {
            // Returns the same instance, now emptied, or a new List if it was null.
            if (modifedList != null)
            {
                modifedList.Clear();
            }
            else
            {
                modifedList = new List<string>();
            }

            return modifedList;
        }

        /// <summary>
        /// Checks the and create modified page information.
        /// </summary>
        /// <param name="modifedList">The modifed list.</param>
        /// <returns>The IDictionary of long and string</returns>
        private IDictionary<long, string> CheckAndCreateModifiedPageInformation(IDictionary<long, string> modifedList)
        {
            if (modifedList != null)
            {
                modifedList.Clear();
            }
            else
            {
                // A null page map is replaced with a plain Dictionary, not a ConcurrentDictionary.
                modifedList = new Dictionary<long, string>();
            }

            return modifedList;
        }

        /// <summary>
        /// Checks the content restrictions device configuration.
        /// </summary>
        private void CheckIoDeviceConfiguration()
        {
            string containerWithoutIODevice = VjcObjectModelHelper.CheckProjectIoDeviceConfiguration(this.Project);
            // A non-empty result names the tag containers without IO devices, and the build stops
            // with a BuildException.
            if (!string.IsNullOrEmpty(containerWithoutIODevice))
            {
                throw new BuildException(string.Format(CultureInfo.InvariantCulture, "No IODevice('s) configured for the following tag Container('s): '{0}'.", containerWithoutIODevice));
            }
        }
        
        /// <summary>
        /// On Identifier Update Calculate Identifier Changes
        /// </summary>
        /// <param name="propName">name of the property</param>
        /// <param name="newValue">new string value</param>
        protected override void OnIdentifierChanging(string propName, string newValue)
        {
            base.OnIdentifierChanging(propName, newValue);
            if (propName == "Identifier")
            {
                // The comparison ignores case, so a rename that only changes case leaves the
                // content untouched.
                if (!string.Equals(this.Identifier, newValue, StringComparison.OrdinalIgnoreCase))
                {
                    if (this.Content != null)
                    {
                        // The content's parent and the content itself take the new identifier. The
                        // content loses its "($ExpandedBuild)" suffix, and the OFS content is not
                        // renamed.
                        this.Content.Parent.Identifier = newValue;
                        this.Content.Identifier = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the communication mappings of related entities.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="serverResource">The server resource.</param>
        public override void HandleCommunicationMappingsOfRelatedEntities(TopologyRootEntity engine, IoDeviceServer serverResource)
        {
            // The server resource's network is taken from its parent's first ethernet socket;
            // First throws if there is none.
            LogicalEthernetNetwork serverResourceNetwork = serverResource.Parent.AllEthernetSockets.First().ConnectedNetwork;
            bool communicationModuleExistsInNetwork = Cataloger.CollectSockets(engine).OfType<EthernetSocket>().Any(socket =>
                            socket.ConnectedNetwork == serverResourceNetwork);
            // Mappings are removed only when this executable maps an IoServer on this engine and
            // the engine has no socket on that network.
            if (this.ServiceMappings.Any(m => m.PeService is IoServer && m.Engine.Key == engine.Key && !communicationModuleExistsInNetwork))
            {
                // The matching mappings are copied first, so deleting them does not affect the
                // sequence being enumerated.
                List<CommunicationMapping> deleteList = new List<CommunicationMapping>(
                    this.CommunicationMappings.Where(
                        m =>
                        m.Server.Key ==
                        serverResource.Key));
                foreach (CommunicationMapping communicationMapping in deleteList)
                {
                    communicationMapping.GetDeletor().Delete(communicationMapping);
                }
            }            
        }

        /// <summary>
        /// Read the Executable
        /// </summary>
        /// <param name="reader"><see cref="IReader"/></param>
        public override void Read(IReader reader)
        {
            // The base state is read first, so Identifier is available for the hierarchy paths
            // below.
            base.Read(reader);
            IList<DeploymentRecord> deploymentRecords = reader.Read<IList<DeploymentRecord>>("DeploymentRecords");
            if (deploymentRecords != null)
            {
                deploymentRecords.ForEach(s =>
                    {
                        // Each record is imported with the full list of records as context.
                        VjcExecutableRecord.ImportDeploymentRecord(s, deploymentRecords.ToList());

                        // check whether the deployment is not to be imported later before update deployment information
                        if (s.DeploymentInfo != null)
                        {
                            // The deployment info is pointed back to this executable as the last
                            // deployed one.
                            s.DeploymentInfo.LastDeployed = this;
                        }
                    });
            }

            // Reading Content
            IFragment<LocalContent> contentFragment = reader.ReadFragment<LocalContent>("Content");
            // Holds the parent group identifier written by Write, used as the hierarchy segment
            // for both contents.
            string moduleIdentifier = reader.Read<string>("ContentIdentifier");
            if (contentFragment != null)
            {
                // The stored content is opened by its signature GUID and placed under
                // Project/Vjc/group/executable.
                this.Content = contentFragment.Open("Signature = ?", Value.Parse<Guid>(contentFragment.Signature));
                DomainRoot.SetContentHierarchy(this.Content, new[] { "Project", "Vjc", moduleIdentifier, this.Identifier });
            }
            else
            {
                // Without a stored fragment, a fresh empty content is created the same way as in
                // the constructor.
                this.Content = DomainRoot.CreateLocalContent<LocalProjectContent>(this.Identifier + "($ExpandedBuild)", "0.0.0", new[] { "Project", "Vjc", moduleIdentifier, this.Identifier });
                this.Content.Description = "$ExpandedBuild";
            }

            // Reading OfsContent
            IFragment<LocalContent> ofsFragment = reader.ReadFragment<LocalContent>("OfsContent");
            // The OFS content is restored the same way, under the Ofs branch.
            if (ofsFragment != null)
            {
                this.OfsContent = ofsFragment.Open("Signature = ?", Value.Parse<Guid>(ofsFragment.Signature));
                DomainRoot.SetContentHierarchy(this.OfsContent, new[] { "Project", "Ofs", moduleIdentifier, this.Identifier });
            }
            else
            {
                this.OfsContent = DomainRoot.CreateLocalContent<LocalOfsContent>(this.Identifier, "0.0.0", new[] { "Project", "Ofs", moduleIdentifier, this.Identifier });
                this.OfsContent.Description = "OfsContent";
            }
        }

        /// <summary>
        /// Writes the Executable
        /// </summary>
        /// <param name="writer"><see cref="IWriter"/></param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            List<DeploymentRecord> deploymentRecords = new List<DeploymentRecord>();
            // Records come from every supervision service with deployment info on engines mapped
            // through supervision mappings, whichever executable deployed there.
            foreach (ServiceMapping serviceMapping in this.ServiceMappings.Where(s => s.ServiceHandler is SupervisionService))
            {
                IEnumerable<SupervisionService> supervisionServices = serviceMapping.Engine.ServiceHandlers.OfType<SupervisionService>();
                deploymentRecords.AddRange(supervisionServices.Where(executionService => executionService.DeploymentInfo != null).Select(executionService => new DeploymentRecord(executionService, executionService.DeploymentInfo, serviceMapping.Engine)));
            }
           
            writer.Write("DeploymentRecords", deploymentRecords);
            // Both contents are written as fragments keyed by signature, which Read uses to open
            // them again.
            writer.WriteFragment("Content", this.Content.Signature.ToString(), this.Content);
            // Writes the parent identifier, which Read uses to rebuild the content hierarchy.
            writer.Write("ContentIdentifier", this.Parent.Identifier);
            writer.WriteFragment("OfsContent", this.OfsContent.Signature.ToString(), this.OfsContent);
        }

        /// <summary>
        /// Builds the CommunicationMappings List for externalizing And also Inform the External System (AudiTrail)
        /// </summary>
        /// <returns>The List of the communication mapping record that is to be externalized</returns>
        protected override List<CommunicationMappingRecord> BuildCommunicationMappingsForExternalize()
        {
            // Every communication mapping is wrapped in a VjcCommunicationMappingRecord before
            // externalizing.
            return this.CommunicationMappings.Select(mapping => new VjcCommunicationMappingRecord(mapping)).Cast<CommunicationMappingRecord>().ToList();
        }

        /// <summary>
        /// Internalize Communication Mappings
        /// </summary>
        /// <param name="communicationMappingRecords">The List of Communication Mappings</param>
        protected override void InternalizeCommunicationMappings(IList<CommunicationMappingRecord> communicationMappingRecords)
        {
            // Records of any other type are ignored.
            foreach (VjcCommunicationMappingRecord vjcCommunicationMappingRecord in communicationMappingRecords.OfType<VjcCommunicationMappingRecord>())
            {
                IList<string> mappingInformation = vjcCommunicationMappingRecord.Import(this);
                // Each message returned by Import is logged at Info level before the mapping is
                // managed.
                mappingInformation.ForEach(info => SvcExecutionContext.Current.ServiceHub.Logger.Info(info));
                this.ManageCommunicationMapping(vjcCommunicationMappingRecord.MappingInformation);
            }
        }

        /// <summary>
        /// Creates Entity View Hierarchy
        /// </summary>
        /// <returns>returns Executable Node Item</returns>
        public override NodeItem CreateExportHierarchy()
        {
            NodeItem executableNode = null;
            // The executable and its content are locked for modification before the hierarchy is
            // read.
            this.LockForModification(this.Identifier);
            this.LockForModification(this.Content.Identifier);
            executableNode = new NodeItem { Identifier = this.Identifier, Description = this.Description, TypeId = TypeCache.Current.GetEntityTypeId(typeof(VjcExecutable)) };
            if (this.ServiceMappings.Any())
            {
                NodeItem serviceMapping = new NodeItem { Identifier = "ServiceMappings", TypeId = TypeCache.Current.GetEntityTypeId(typeof(ServiceMapping)) };
                executableNode.AddChild(serviceMapping);
                // The CommunicationMappings node appears only under existing service mappings and
                // records a dependency on the ServiceMappings node's UniqueId.
                if (this.CommunicationMappings.Any())
                {
                    NodeItem commMapping = new NodeItem { Identifier = "CommunicationMappings", TypeId = TypeCache.Current.GetEntityTypeId(typeof(CommunicationMapping)) };
                    commMapping.DependencyItems.Add(serviceMapping.UniqueId);
                    executableNode.AddChild(commMapping);
                }
            }

            if (this.Content.Files.Any())
            {
                // A "Built Participant Project" child is added only when built content exists.
                executableNode.AddChild(new NodeItem { Identifier = "Built Participant Project", TypeId = TypeCache.Current.GetEntityTypeId(typeof(VjcExecutable)) });
            }

            return executableNode;
        }

        #region Private Methods

        /// <summary>
        /// Deletes the deployment information.
        /// </summary>
        /// <param name="deployableServices">The services for which the deployment info has to be deleted</param>
        /// <param name="serviceMapping">The ServiceMapping</param>
        /// <param name="supervisionService">The supervision service.</param>
        private static void DeleteDeploymentInfo(IList<Data.Entity> deployableServices, ServiceMapping serviceMapping, SupervisionService supervisionService)
        {
            if (deployableServices != null && deployableServices.Count > 0)
            {
                ServiceMapping mapping = serviceMapping;
                // The predicate ignores its argument, so the test means at least one deployable
                // service matches the mapping's service key and DeploymentInfo is not null. Info
                // still in the New state is kept.
                if (!deployableServices.Where(service => mapping.PeService.Key == service.Key).All(service => supervisionService.DeploymentInfo == null) && supervisionService.DeploymentInfo.EntityState != EntityState.New)
                {
                    // The info is evicted and then detached from the service.
                    supervisionService.DeploymentInfo.Evict();
                    supervisionService.DeploymentInfo = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Checks whether there is any resource in the interconnection and engines for which auto assign is to be completed
        /// </summary>
        /// <returns>returns the boolean value to indicate whether auto assign has to be completed</returns>
        public override bool CheckForAutoAssignment()
        {
            // True as soon as any cluster reports pending auto assignment.
            return this.Project.Clusters.Any(cluster => cluster.CheckForAutoAssignment());
        }

        #region Methods to Update Progress State

        /// <summary>
        /// Check All Devices are Communication Mapped 
        /// </summary>
        /// <returns>Returns whether all the Devices are Communication Mapped</returns>
        private bool CheckAllDevicesAreCommunicationMapped()
        {
            bool allDevicesAreCommMapped = true;

            // With no communication mappings at all, the result is false.
            if (!this.CommunicationMappings.Any())
            {
                allDevicesAreCommMapped = false;
            }

            foreach (ServiceMapping serviceMapping in this.ServiceMappings)
            {
                IoServer ioServer = serviceMapping.PeService as IoServer;
                if (ioServer != null)
                {
                    foreach (IoDevice device in ioServer.IoDevices)
                    {
                        // A device counts as mapped only if a mapping has it as client and has a
                        // non-null server. With no IoServer mappings the result stays true
                        // whenever any communication mapping exists.
                        CommunicationMapping commMapping = this.CommunicationMappings.FirstOrDefault(x => x.Client == device && x.Server != null);
                        if (commMapping == null)
                        {
                            allDevicesAreCommMapped = false;
                        }
                    }
                }
            }

            return allDevicesAreCommMapped;
        }

        /// <summary>
        /// Updates Progress State of Executable
        /// </summary>
        /// <param name="item">Item that is to be Updated</param>
        public override void UpdateProgressState(object item)
        {
            // Build states take priority. The mapping checks apply only when the executable is
            // neither Built nor OutOfDate.
            if (this.BuiltState == BuiltState.Built)
            {
                this.ProgressState = ExecutableProgressState.Built.ToString();
            }
            else if (this.BuiltState == BuiltState.OutOfDate)
            {
                this.ProgressState = ExecutableProgressState.OutOfDate.ToString();
            }
            else if (this.CheckAllDevicesAreCommunicationMapped())
            {
                this.ProgressState = ExecutableProgressState.HardwareOrCommunicationMapped.ToString();
            }
            else if (this.ServiceMappings.Any() && this.ServiceMappings.Any(x => x.PeService is IoServer))
            {
                this.ProgressState = ExecutableProgressState.ServiceMapped.ToString();
            }
            else
            {
                this.ProgressState = ExecutableProgressState.Created.ToString();
            }

            if (this.Parent != null && this.Parent.TargetProject != null)
            {
                // The parent recomputes the project's progress only when it targets a project.
                this.Parent.UpdateProjectProgressState(this);
            }
        }
        #endregion

        /// <summary>
        /// Checks whether the executable is deployed and sets whether the project can be deleted
        /// </summary>
        /// <param name="project">The project</param>
        /// <param name="information">The Delete Information</param>
        [SuppressMessage("Microsoft.Performance", "CA1801:ReviewUnusedParameters", MessageId = "information", Justification = "DeleteInfformation is currently not set since we are throwing the exception")]
        [Subscribe(Source = typeof(VjcProject), Message = typeof(DeleteInformation))]
        public static void CheckIfProjectCanBeDeleted(VjcProject project, DeleteInformation information)
        {
            string errorMessage;
            ExecutableGroup executableGroup =
                SvcExecutionContext.Current.DataProvider.First<ExecutableGroup>(
                    "TargetProject = ?", project);
            if (executableGroup != null)
            {
                // Any executable of the group that is already deployed blocks the deletion; the
                // error message is discarded.
                if (executableGroup.Executables.Any(executable => executable.IsDeployedAlready(out errorMessage)))
                {
                    information.CanDeleteProject = false;
                }
                else
                {
                    information.CanDeleteProject = true;
                }
            }
            else
            {
                // A project without an executable group can always be deleted.
                information.CanDeleteProject = true;
            }
        }

        /// <summary>
        /// Gets the name of server resource from com mapping.
        /// </summary>
        /// <param name="mappingInfo">The mapping info.</param>
        /// <returns>The server name</returns>
        public override string GetServerResourceFromCommunicationMappingInfo(CommunicationMappingInfo mappingInfo)
        {
            string serverResourceName = string.Empty;
            var ioDeviceCommMappingInfo = mappingInfo as IoDeviceCommunicationMappingInfo;
            if (ioDeviceCommMappingInfo != null)
            {
                // Matches the client and either the primary or the secondary server of the info
                // against the mapping's server.
                IoDeviceCommunicationMapping iodeviceCommmapping = this.CommunicationMappings.OfType<IoDeviceCommunicationMapping>().FirstOrDefault(m => m.Client == ioDeviceCommMappingInfo.Client && (m.Server == ioDeviceCommMappingInfo.Server || m.Server == ioDeviceCommMappingInfo.SecondaryServer));
                if (iodeviceCommmapping != null)
                {
                    // The secondary server is preferred when both sides have one and
                    // TargetAddressB is not blank. Example: parent "RackA" with address "X1" gives
                    // "RackA [X1]".
                    if (ioDeviceCommMappingInfo.SecondaryServer != null && iodeviceCommmapping.SecondaryServer != null && !string.IsNullOrWhiteSpace(iodeviceCommmapping.TargetAddressB))
                    {
                        serverResourceName = (iodeviceCommmapping.SecondaryServer as ServerResource).Parent.Identifier;
                        serverResourceName = string.Format("{0} [{1}]", serverResourceName, iodeviceCommmapping.TargetAddressB);
                    }
                    else if (iodeviceCommmapping.Server != null && !string.IsNullOrWhiteSpace(iodeviceCommmapping.TargetAddress))
                    {
                        serverResourceName = (iodeviceCommmapping.Server as ServerResource).Parent.Identifier;
                        serverResourceName = string.Format("{0} [{1}]", serverResourceName, iodeviceCommmapping.TargetAddress);
                    }
                }
            }

            // When no mapping matches or both addresses are blank, the base implementation
            // supplies the name.
            if (string.IsNullOrEmpty(serverResourceName))
            {
                return base.GetServerResourceFromCommunicationMappingInfo(mappingInfo);
            }

            return serverResourceName;
        }
        #endregion
    }
}
