/*
 * Imports and exports a templatization project (pages, page templates, clusters, include and
 * user-file content, and generated content) through a record that the base ProjectRecord machinery
 * reads and writes. A record is built from a live VjcProject, either whole or filtered by a
 * selection tree, and written out; on the import side Read restores it, CreateImportHierarchy
 * turns it into a NodeItem tree the user selects from, and the Find…Conflicts methods report
 * clashes. Import then applies the selected parts to a new or existing project, and
 * ImportProjectContents merges user files and includes. Read must run before Import, because only
 * Read fills the generated-content fragment and the include and user-file lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.IO;
using JaldeMex.ProcessExpert.Project.Source.Transient;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Globalization;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Vjc.Repository;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Project.Extensions;
using ImportResult = JaldeMex.ProcessExpert.Project.Commands.ImportResult;


namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Record of a VjcProject. The page, page-template and cluster records are carried in both
    /// directions, while include, user-file and generated content travel as fragments addressed by
    /// their signatures.
    /// </summary>
    public class VjcProjectRecord : ProjectRecord
    {
        /// <summary>
        /// Fragment for the exported generated content. Only Read sets it, and Import opens it into
        /// Generated, so Import fails unless Read ran first.
        /// </summary>
        private IFragment<LocalProjectContent> generated;
        /// <summary>
        /// Live project this record belongs to. Constructors set it from the argument, while
        /// CreateImportHierarchy and Import re-resolve it by Identifier from the data provider and
        /// may leave it null when no project of that name exists yet.
        /// </summary>
        public VjcProject Project { get; private set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Neater")]
        public IList<IFragment<LocalContent>> UserFiles { get; private set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Neater")]
        public IList<IFragment<LocalContent>> LocalIncludes { get; private set; }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Neater")]
        public IList<IFragment<GlobalContent>> GlobalIncludes { get; private set; }

        /// <summary>
        /// Generated content opened from the generated fragment during Import. After import it is
        /// deleted and purged when a selection tree was passed.
        /// </summary>
        public LocalProjectContent Generated { get; set; }
        public IList<PageRecord> Pages { get; private set; }
        public IList<PageStyleRecord> PageStyles { get; private set; }
        public IList<ClusterRecord> Clusters { get; private set; }
        /// <summary>
        /// Identifiers of pages and cluster containers found invalid while building the import
        /// hierarchy. GetFlatListInvalidContainers returns a copy of this list.
        /// </summary>
        public IList<string> InvalidContainers { get; private set; }

        /// <summary>
        /// Full export: records every page, cluster and page-style setting of the project, with no
        /// selection filtering.
        /// </summary>
        public VjcProjectRecord(VjcProject project)
            : base(project)
        {
            Pages = project.Pages.Select(p => new PageRecord(p)).ToList();
            Clusters = project.Clusters.Select(p => new ClusterRecord(p)).ToList();
            PageStyles = project.PageStyleSettings.Select(ps => new PageStyleRecord(ps)).ToList();


            this.Project = project;
            InvalidContainers = new List<string>();
        }

        /// <summary>
        /// Selective export driven by a selection tree. projectNode must have one child typed as
        /// Pages and one typed as PageStyleSetting, since First throws otherwise; clusters are
        /// instead matched by selected direct children whose Identifier equals the cluster's.
        /// </summary>
        public VjcProjectRecord(VjcProject project, NodeItem projectNode)
            : base(project)
        {
            this.Project = project;
            NodeItem pageNode = projectNode.Children.First(c => c.TypeId == TypeCache.Current.GetEntityTypeId(typeof(Pages)));
            // Lazy query over the selected page nodes. It is re-run for each project page tested
            // in the Where below.
            IEnumerable<string> selectedPages = pageNode.Children.Where(p => p.IsSelected).Select(p => p.Identifier);
            Pages = Project.Pages.Where(p => selectedPages.Contains(p.Identifier)).Select(p => new PageRecord(p)).ToList();

            NodeItem pagestyleNode = projectNode.Children.First(c => c.TypeId == TypeCache.Current.GetEntityTypeId(typeof(PageStyleSetting)));
            IEnumerable<string> selectedPageStyles = pagestyleNode.Children.Where(p => p.IsSelected).Select(p => p.Identifier);
            PageStyles = Project.PageStyleSettings.Where(ps => selectedPageStyles.Contains(ps.PageStyleIdentifier)).Select(ps => new PageStyleRecord(ps)).ToList();

            Clusters = new List<ClusterRecord>();
            foreach (Cluster cluster in project.Clusters)
            {
                NodeItem selectedClusterNode = projectNode.Children.FirstOrDefault(c => c.IsSelected && c.Identifier == cluster.Identifier);
                if (selectedClusterNode != null)
                {
                    // The matching node is passed on so the cluster record can apply the selection
                    // of its own children.
                    Clusters.Add(new ClusterRecord(cluster, selectedClusterNode));
                }
            }

            InvalidContainers = new List<string>();
        }

        /// <summary>
        /// Restores the record from an export. Lists missing from the stream become empty lists
        /// rather than null, and the keys must match those used in Write, for example "Page
        /// Templates" for PageStyles.
        /// </summary>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            Pages = reader.Read<IList<PageRecord>>("Pages") ?? new List<PageRecord>();
            PageStyles = reader.Read<IList<PageStyleRecord>>("Page Templates") ?? new List<PageStyleRecord>();
            Clusters = reader.Read<IList<ClusterRecord>>("Clusters") ?? new List<ClusterRecord>();
            // The fragment collections are copied into new mutable lists so that later code can
            // read them as IList.
            GlobalIncludes = new List<IFragment<GlobalContent>>();
            foreach (var file in reader.ReadFragmentCollection<GlobalContent>("GlobalIncludes"))
            {
                this.GlobalIncludes.Add(file);
            }
            LocalIncludes = new List<IFragment<LocalContent>>();
            foreach (var file in reader.ReadFragmentCollection<LocalContent>("LocalIncludes"))
            {
                this.LocalIncludes.Add(file);
            }

            UserFiles = new List<IFragment<LocalContent>>();
            foreach (var file in reader.ReadFragmentCollection<LocalContent>("UserFiles"))
            {
                this.UserFiles.Add(file);
            }

            this.generated = reader.ReadFragment<LocalProjectContent>("GeneratedContent");
        }

        /// <summary>
        /// Serializes the record. The three record lists come from this record, but includes, user
        /// files and generated content are taken from Project, each paired with its signature
        /// formatted as the fragment name; Project and Project.Generated must therefore be non-null
        /// here.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Pages", Pages);
            writer.Write("Page Templates", PageStyles);
            writer.Write("Clusters", Clusters);

            // A global include is written by its Content, keyed by the content's signature, so the
            // names and payload lists line up index by index.
            writer.WriteFragmentCollection("GlobalIncludes", Project.GlobalIncludes.Select(g => Value.Format(g.Content.Signature)).ToList<String>(), Project.GlobalIncludes.Select(g => g.Content).ToList());
            writer.WriteFragmentCollection("LocalIncludes", Project.LocalIncludes.Select(c => Value.Format(c.Signature)).ToList<String>(), Project.LocalIncludes);
            writer.WriteFragmentCollection("UserFiles", Project.UserFiles.Select(c => Value.Format(c.Signature)).ToList<String>(), Project.UserFiles);

            writer.WriteFragment("GeneratedContent", Value.Format(Project.Generated.Signature), Project.Generated);
        }

        /// <summary>
        /// Builds the selection tree shown before an import. The result has a project node whose
        /// children are, in order, the "Pages" node, the "Page Templates" node and one node per
        /// cluster. Invalid pages and cluster containers are collected into InvalidContainers, and
        /// the project node is marked with a summary comment and validated when any child reported
        /// an issue.
        /// </summary>
        public override NodeItem CreateImportHierarchy()
        {
            // Looks up an existing project with the same identifier. When one exists, its
            // generated content, the project itself and every cluster's generate items are locked
            // under this record's identifier.
            Project = SvcExecutionContext.Current.DataProvider.Where<VjcProject>("Identifier = ?", Identifier).FirstOrDefault();
            if (Project != null)
            {
                var entities = new Entity[] { Project.Generated, Project }.Concat(Project.Clusters.SelectMany(c => c.ItemsForGenerate()));
                entities.LockForModification(base.Identifier);
            }

            // Read does not set this list, so a record restored from an export arrives here with
            // it null.
            if (InvalidContainers == null)
            {
                InvalidContainers = new List<string>();
            }

            // Only the length of this builder is used: each child with a comment appends an empty
            // line, so a non-zero length means at least one issue was found.
            StringBuilder comment = new StringBuilder();

            NodeItem projectNodeItem = new NodeItem(this) { TypeId = TypeCache.Current.GetEntityTypeId(typeof(VjcProject)), ProjectCategory = ProjectType.Templatization };
            NodeItem pageNode = new NodeItem() { Identifier = "Pages", IsSelectionEnable = false, TypeId = TypeCache.Current.GetEntityTypeId(typeof(Pages)), IsSelectionVisible = false };
            // Page and cluster records need their parent project to build their nodes; both may be
            // null for a project that does not exist yet.
            Pages.ForEach(s => s.ParentProject = Project);
            Clusters.ForEach(s => s.Parent = Project);

            // All application instances are loaded once and shared by every page and cluster
            // record.
            List<ApplicationInstance> instances = SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>().ToList();

            foreach (var page in Pages)
            {
                NodeItem pageChild = page.CreateImportHierarchy(instances);
                if (!string.IsNullOrEmpty(pageChild.Comment))
                {
                    comment.AppendLine();
                }
                if (pageChild.Validity == Validity.Invalid)
                {
                    InvalidContainers.Add(pageChild.Identifier);
                }
                pageNode.AddChild(pageChild);
            }
            // The Pages node becomes PartiallyValid when any page is Invalid, and Valid otherwise,
            // including when there are no pages.
            pageNode.Validity = pageNode.Children.Any(s => s.Validity == Validity.Invalid) ? Validity.PartiallyValid : Validity.Valid;
            projectNodeItem.AddChild(pageNode);
            NodeItem attributeNode = new NodeItem() { Identifier = "Page Templates", IsSelectionEnable = false, TypeId = TypeCache.Current.GetEntityTypeId(typeof(PageStyleSetting)), IsSelectionVisible = false };

            foreach (PageStyleRecord pageStyleRecord in PageStyles)
            {
                var templateNodeItem = pageStyleRecord.CreateImportHierarchy();
                attributeNode.AddChild(templateNodeItem);
            }

            projectNodeItem.AddChild(attributeNode);
            List<NodeItem> clusterContainer = new List<NodeItem>();

            foreach (ClusterRecord clusterRecord in Clusters)
            {
                // Each cluster node is added directly under the project node, not under a grouping
                // node like pages and page templates.
                var clusterNodeItem = clusterRecord.CreateImportHierarchy(instances);
                SetContainerExistsForPartialImport(projectNodeItem, clusterNodeItem);
                if (!string.IsNullOrEmpty(clusterNodeItem.Comment))
                {
                    comment.AppendLine();
                    // A cluster's own comment is replaced by a generic summary; the details stay
                    // on its containers.
                    clusterNodeItem.Comment = "Multiple issues found, please check containers for more details";
                }

                // Cluster validity is reset to Valid and downgraded to PartiallyValid only when
                // the cluster reports invalid containers, whatever validity its record assigned.
                clusterNodeItem.Validity = Validity.Valid;

                if (clusterNodeItem.InvalidContainers.Any())
                {
                    InvalidContainers.AddRange(clusterNodeItem.InvalidContainers);
                    clusterNodeItem.Validity = Validity.PartiallyValid;
                }

                projectNodeItem.AddChild(clusterNodeItem);
                // Expects each cluster node to have at least one child; the containers under its
                // first child are gathered for project-level validation.
                clusterContainer.AddRange(clusterNodeItem.Children.First().Children);
            }
            if (comment.Length > 0)
            {
                projectNodeItem.Comment = "Multiple issues found, please check containers for more details";
                // Validation runs over all page nodes plus all gathered cluster containers, and
                // only when some comment was recorded.
                projectNodeItem.Validate(pageNode.Children.Concat(clusterContainer).ToList());
            }

            // Include parent projects opened by page records while building nodes are evicted and
            // their content purged once the tree is built.
            foreach (var page in Pages)
            {
                if (page.IncludeParentProject != null)
                {
                    page.IncludeParentProject.Evict();
                    page.IncludeParentProject.PurgeContent();
                }
            }

            projectNodeItem.ProjectCategory = ProjectType.Templatization;
            // Signals that the import data for this project has been fetched; the notification
            // carries the project node's identifier.
            Core.NotificationHelper.SendNotification("Import", projectNodeItem.Identifier, string.Format(CultureInfo.InvariantCulture, "Fetching import data completed for {0}", Identifier), "Project", false);
            return projectNodeItem;
        }

        /// <summary>
        /// Rolls a cluster's partial-import information up into the project node. Counts are summed
        /// only from clusters that report existing containers, and the project flag is raised once
        /// and only when a target project already exists. Example: clusters reporting 2 and 3
        /// existing containers give the project a total of 5.
        /// </summary>
        private void SetContainerExistsForPartialImport(NodeItem projectNodeItem, NodeItem clusterNodeItem)
        {
            if (clusterNodeItem.ContainerExistsForPartialImport)
            {
                projectNodeItem.NumberOfContainersThatExists = projectNodeItem.NumberOfContainersThatExists + clusterNodeItem.NumberOfContainersThatExists;
            }

            if (!projectNodeItem.ContainerExistsForPartialImport && clusterNodeItem.ContainerExistsForPartialImport)
            {
                projectNodeItem.ContainerExistsForPartialImport = clusterNodeItem.ContainerExistsForPartialImport && (this.Project != null);
            }
        }

        /// <summary>
        /// Applies this record to the project with the same identifier, creating it under
        /// projectItem when none exists. Clusters are imported first, then pages, page styles and
        /// finally include and user-file contents. A null projectNode means everything is selected
        /// and no page counts as unselected. Several bulk updates collect the changes and are
        /// flushed after clusters, after each page and at the end.
        /// </summary>
        public override ImportResult Import(ProjectItem projectItem, NodeItem projectNode)
        {
            var importResult = new ImportResult();
            bool newProject = false;
            var exportedNodeItem = projectNode;

            Project = SvcExecutionContext.Current.DataProvider.Where<VjcProject>("Identifier = ?", Identifier).FirstOrDefault();

            // The generated fragment is opened under a stream name equal to its signature parsed
            // as a Guid and rendered as a string.
            this.Generated = this.generated.OpenStream(Value.Parse<Guid>(generated.Signature).ToString());
            VjcBulkUpdate generatedBulkUpdate = new VjcBulkUpdate(false, this.Generated);

            // Each listed file is requested once through GetFile; the returned values are not
            // kept.
            foreach (var file in this.Generated.Files) { this.Generated.GetFile(file); }
            var projectFile = this.Generated.GetFile("PROJECT.CIT");

            // PROJECT.CIT must be present in the generated content; its directory is the location
            // of the exported project.
            var exportProject = new Tools.VjcProject(Identifier, projectFile.DirectoryName);

            if (Project == null)
            {
                // projectItem is cast to ProjectDomainRoot only when a new project is created. The
                // exported generated content is then moved into the new project's Generated
                // content.
                var domainRoot = (ProjectDomainRoot)projectItem;
                Project = (VjcProject)VjcProject.Create(domainRoot);
                domainRoot.AddProject(Project);

                this.Project.Generated.MoveContent(this.Generated);
                newProject = true;
            }
            else
            {
                // For an existing project, pages are locked as well as the generated content,
                // project and cluster generate items.
                var entities = new Entity[] { Project.Generated, Project }.Concat(Project.Clusters.SelectMany(c => c.ItemsForGenerate())).Concat(Project.Pages);
                entities.ForEach(p => p.LockForModification(Identifier));
            }

            // This reference pairs the exported project with one update over the generated content
            // and one over the target project. Cluster imports share it, and its project update is
            // applied once all clusters are done.
            var importReference = new VjcProjectImportReference(exportProject, generatedBulkUpdate, new VjcBulkUpdate(false, Project));
            Project.Identifier = Identifier;
            Project.Description = Description;
            Project.AutoAssignFacets = base.AutoAssignFacets;
            Project.ValidityStatus = ValidityStatus;

            IEnumerable<string> selectedclusters = GetSelectedClusters(projectNode);

            foreach (var clusterRecord in Clusters.Where(c => selectedclusters.Contains(c.Identifier)))
            {
                // The fourth argument is true when any cluster record has the identifier
                // "Cluster_1", and is the same for every cluster.
                clusterRecord.Import(Project, GetSelectedClusterNode(clusterRecord, projectNode), importReference, Clusters.FirstOrDefault(s => s.Identifier == "Cluster_1") != null, newProject);
            }

            importReference.CurrentProjectUpdate.ApplyChanges();

            // Local includes flagged as sub-project includes change how pages are imported. When
            // any exist, a separate bulk update over the project is created for local includes and
            // flushed after every page.
            LocalContent[] subProjectIncludes = Project.LocalIncludes.Where(x => x is LocalProjectContent && ((LocalProjectContent)x).IsSubProjectInclude).ToArray();
            VjcBulkUpdate localIncludesBulkUpdate = null;
            if (subProjectIncludes.Length != 0)
            {
                localIncludesBulkUpdate = new VjcBulkUpdate(false, Project);
            }

            var selectedPages = GetSelectedPageContainers(projectNode);

            foreach (var record in Pages.Where(s => selectedPages.Contains(s.Identifier)))
            {
                // A fresh import reference is built for each page. Without sub-project includes,
                // the project update targets the project itself. Otherwise it targets the last
                // sub-project include (for [A, B, C] that is C), and the generated update targets
                // the page's include parent project when it has one.
                if (subProjectIncludes.Length == 0)
                {
                    importReference = new VjcProjectImportReference(exportProject, generatedBulkUpdate, new VjcBulkUpdate(false, Project));
                }
                else if (subProjectIncludes.Length != 0 && record.IncludeParentProject != null)
                {
                    importReference = new VjcProjectImportReference(exportProject, new VjcBulkUpdate(false, record.IncludeParentProject, Project), new VjcBulkUpdate(false, subProjectIncludes.Reverse().ToArray()[0], Project));
                }
                else if (subProjectIncludes.Length != 0 && record.IncludeParentProject == null)
                {
                    importReference = new VjcProjectImportReference(exportProject, generatedBulkUpdate, new VjcBulkUpdate(false, subProjectIncludes.Reverse().ToArray()[0], Project));
                }
                record.Import(Project, importReference, localIncludesBulkUpdate);
                importReference.CurrentProjectUpdate.ApplyChanges();
                if(localIncludesBulkUpdate!=null) localIncludesBulkUpdate.ApplyChanges();
            }

            var nonSelectedPages = GetUnSelectedPageContainers(projectNode);

            // Unselected pages are handled differently for new and existing projects: for a new
            // project their page-related information is deleted, while for an existing one only
            // their SAL elements are generated.
            if (newProject)
            {
                foreach (var record in Pages.Where(s => nonSelectedPages.Contains(s.Identifier)))
                {
                    record.DeletePageRelatedInformation(Project);
                }
            }
            else
            {
                foreach (PageRecord record in Pages.Where(s => nonSelectedPages.Contains(s.Identifier)))
                {
                    record.ImportToGenerateSalElements(Project, importReference, localIncludesBulkUpdate);
                }
            }

            var selectedPageStyles = GetSelectedPageStyles(projectNode);
            List<PageTemplateConflictResolved> resolvedConflicts = projectItem.ResolvedConflicts;

            // A page style with a resolved conflict is imported with that conflict's action; every
            // other selected style is imported with a null action.
            foreach (PageStyleRecord pagestyleRecord in PageStyles.Where(s => selectedPageStyles.Contains(s.Identifier)))
            {
                if (resolvedConflicts != null && resolvedConflicts.Count > 0)
                {
                    var conflcit = resolvedConflicts.FirstOrDefault(c => c.Identifier == pagestyleRecord.Identifier);
                    if (conflcit != null)
                    {
                        pagestyleRecord.Import(Project, conflcit.Action);
                    }
                    else
                    {
                        pagestyleRecord.Import(Project, null); // existing pagestyle has to be overwritten
                    }
                }
                else
                {
                    pagestyleRecord.Import(Project, null); // existing pagestyle has to be overwritten
                }
            }

            // Must run after the page styles are imported so that a default can be chosen among
            // them.
            SetDefaultPageTemplate();
            StopwatchLogger updateDBFFileHangingEntryTimeEntry = new StopwatchLogger("UpdateDBFFileHangingEntry>");
            // Uses the import reference left by the last branch above, which may be a
            // page-specific one, and then flushes its project update and the local-include update.
            importReference.UpdateDbfFileHangingEntry(Project);
            updateDBFFileHangingEntryTimeEntry.Total("Update DBF file hanging entry");
            importReference.CurrentProjectUpdate.ApplyChanges();
            if(localIncludesBulkUpdate!=null) localIncludesBulkUpdate.ApplyChanges();
            // Temporary generated content and include parent projects are cleaned up only when a
            // selection tree was passed.
            if (exportedNodeItem != null)
            {
                //delete generated content entity after import.
                DomainRoot.DeleteLocalContent(Generated);
                Generated.PurgeContent();
                foreach (var page in Pages)
                {
                    if (page.IncludeParentProject != null)
                    {
                        page.IncludeParentProject.Evict();
                        page.IncludeParentProject.PurgeContent();
                    }
                }
            }
            ImportProjectContents(exportedNodeItem);

            if (newProject)
            {
                // Only a newly created project takes its param DBF information from the final
                // project update.
                Project.UpdateParamDbfInformation(importReference.CurrentProjectUpdate);
            }
            Project.UpdateChildrenProgressStateForMigration();
            // An empty list is passed as the instances to notify.
            Project.NotifyAssignedInstances(new List<Instance>());
            return importResult;
        }
        /// <summary>
        /// Makes the first page-style setting the default when none is marked as default; an
        /// existing default is left unchanged.
        /// </summary>
        public void SetDefaultPageTemplate()
        {
            var currentDefault = this.Project.PageStyleSettings.FirstOrDefault(p => p.IsDefault);
            if (currentDefault == null)
            {
                this.Project.PageStyleSettings.FirstOrDefault().IsDefault = true;
            }
        }

        /// <summary>
        /// Merges user files first, then local includes, then global includes. A local include
        /// whose first file already exists in a project include with the same identifier replaces
        /// that file and is discarded. The rest, together with the global include projects that are
        /// not yet referenced, are added to the project in one AddIncludes call.
        /// </summary>
        private void ImportProjectContents(NodeItem exportedNodeItem)
        {

            ImportUserFiles();

            var includeProjects = new List<Content>();

            foreach (var localInclude in LocalIncludes)
            {
                bool match = false;
                var content = localInclude.OpenStream(Value.Parse<Guid>(localInclude.Signature).ToString());
                // Only the first file of each exported local include is used for matching and
                // copying.
                string userFile = content.Files.First();

                foreach (LocalContent include in Project.LocalIncludes.Where(localContent => localContent.ContainFile(userFile) && localContent.Identifier.Equals(content.Identifier)))
                {
                    using (var stream = content.GetStream(userFile))
                        include.AddFile(userFile, stream);

                    DomainRoot.DeleteLocalContent(content);
                    content.PurgeContent();
                    match = true;
                    // Only the first matching include receives the file.
                    break;
                }
                if (!match)
                {
                    includeProjects.Add(content);
                }
            }

            ImportGlobalContents(exportedNodeItem, includeProjects);
            Project.AddIncludes(includeProjects, null);
        }

        /// <summary>
        /// Resolves each exported global include against the domain's include projects by
        /// identifier and appends to includeProjects the ones the project does not yet reference.
        /// When the user was shown a conflict for that identifier, the include project is re-added
        /// from the exported project.ctz after the existing one is locked. containsContent records
        /// whether content with that signature was already stored, so that only freshly opened
        /// export content is evicted and purged.
        /// </summary>
        private void ImportGlobalContents(NodeItem exportedNodeItem, List<Content> includeProjects)
        {
            foreach (var global in GlobalIncludes)
            {
                bool containsContent = SvcExecutionContext.Current.DataProvider.Where<GlobalContent>("Signature = ?",Value.Parse<Guid>(global.Signature)).FirstOrDefault() != null;
                var exportContent = global.Open("Signature = ?", Value.Parse<Guid>(global.Signature));
                var content = Templatization.Domain.GetIncludeProjects().FirstOrDefault(c => c.Identifier == exportContent.Identifier);
                // Conflicts are only known when a selection tree was passed; with a null tree the
                // existing include project is kept.
                var contentConflict = exportedNodeItem != null && exportedNodeItem.ProjectConflicts.Any(s => s.Identifier == exportContent.Identifier);

                if (content != null && contentConflict)
                {
                    content.LockForModification(content.Identifier);
                    content = Templatization.Domain.AddIncludeProject(exportContent.GetFile("project.ctz").FullName, exportContent.Identifier);
                }

                var temp = Project.GlobalIncludes.FirstOrDefault(s => s.Content.Identifier == exportContent.Identifier);
                if (temp == null)
                {
                    // The added value can be null when no include project with that identifier
                    // exists in the domain.
                    includeProjects.Add(content);
                }

                if (!containsContent && content != null)
                {
                    exportContent.Evict();
                    exportContent.PurgeContent();
                }
            }
        }

        /// <summary>
        /// Reports version conflicts between each exported global include and the include project
        /// of the same identifier already in the domain. The conflict lists this project and every
        /// other project whose reference to that include differs in signature. Stored content is
        /// locked and reused; otherwise the export is opened temporarily and purged afterwards.
        /// </summary>
        public override List<ProjectConflict> FindImportConflicts()
        {
            List<ProjectConflict> projectConflicts = new List<ProjectConflict>();

            foreach (var global in GlobalIncludes)
            {
                var gContent = SvcExecutionContext.Current.DataProvider.Where<GlobalContent>("Signature = ?", Value.Parse<Guid>(global.Signature)).FirstOrDefault();
                GlobalContent exportContent = null;

                if (gContent != null)
                {
                    gContent.LockForModification(gContent.Identifier);
                    exportContent = gContent;
                }
                else
                { 
                    exportContent = global.Open("Signature = ?", Value.Parse<Guid>(global.Signature));
                }

                var filePath = exportContent.GetFile("project.ctz");
                var exportContentProject = new Tools.VjcProject(filePath.FullName, ProjectState.Configuration);
                // The exported project.ctz is sanitized in place and re-added to the content
                // before its version is read.
                Tools.VjcProject.SanitizeCtz(exportContentProject.Location);
                // Need to  add to temp files for refreshing
                exportContent.AddFile(filePath.Name, filePath.FullName);
                var exportProjectVersion = exportContentProject.ReadProjectVersion();

                var existingContent = Templatization.Domain.GetIncludeProjects().FirstOrDefault(content => content.Identifier == exportContent.Identifier);
                if (existingContent != null)
                {
                    CreateGlobalConfilicts(existingContent, exportProjectVersion, exportContentProject, projectConflicts, Identifier);

                    // Other projects are added only when their reference, the export or the domain
                    // include differ in signature, so a project on exactly the same content is not
                    // listed.
                    foreach (var project in SvcExecutionContext.Current.DataProvider.All<VjcProject>().Where(s => s.Identifier != Identifier))
                    {
                        var projectContent = project.GlobalIncludes.FirstOrDefault(content => content.Content.Identifier == exportContent.Identifier && (content.Content.Signature != existingContent.Signature || exportContent.Signature != existingContent.Signature));

                        if (projectContent != null)
                        {
                            CreateGlobalConfilicts(projectContent.Content, exportProjectVersion, exportContentProject, projectConflicts, project.Identifier);
                        }
                    }
                }

                if (gContent == null)
                {
                    exportContent.Evict();
                    exportContent.PurgeContent();
                }
            }

            return projectConflicts;
        }

        /// <summary>
        /// Lists page-template conflicts for the selected templates under the "Page Templates"
        /// child of root. Only templates whose identifier already exists in the stored project are
        /// reported. The result is empty when that node is missing, nothing is selected or no
        /// project with this identifier exists.
        /// </summary>
        public override List<PageTemplateConflict> FindPageTemplateImportConflicts(NodeItem root)
        {
            List<PageTemplateConflict> conflicts = new List<PageTemplateConflict>();
            VjcProject project = SvcExecutionContext.Current.DataProvider.Where<VjcProject>("Identifier = ?", Identifier).FirstOrDefault();
            NodeItem pageTemplateNode = root.Children.FirstOrDefault(c => c.Identifier == "Page Templates");
            if (pageTemplateNode == null) return conflicts;
            if (pageTemplateNode.Children != null && pageTemplateNode.Children.Any(t => t.IsSelected))
            {
                IEnumerable<string> selectedPageStylesIdentifier = pageTemplateNode.Children.Where(t => t.IsSelected).Select(t => t.Identifier);
                IEnumerable<PageStyleRecord> pageStyleRecords = PageStyles.Where(p => selectedPageStylesIdentifier.Any(x => x == p.Identifier));
                if (project != null)
                {
                    foreach (PageStyleRecord style in pageStyleRecords)
                    {
                        PageStyleSetting pst = project.PageStyleSettings.FirstOrDefault(pt => pt.PageStyleIdentifier == style.Identifier);
                        if (pst != null)
                        {
                            //Don't show conflict if page template is "Classic Template" / "situational Awareness"
                            if (pst.PageStyleIdentifier != "Classic Template" && pst.PageStyleIdentifier != "Situational Awareness")
                            {
                                conflicts.Add(new PageTemplateConflict() { Identifier = pst.PageStyleIdentifier, Description = pst.Description, ImportIdentifier = style.Identifier, ImportDescription = style.Description });
                            }
                        }
                    }
                }
            }
            return conflicts;
        }

        /// <summary>
        /// Adds or extends a conflict for an include project. Both the export and existing
        /// project.ctz versions must be non-empty, otherwise nothing is recorded. Each call appends
        /// projectName to the conflict's comma-separated Projects, so calls for "P1" then "P2" give
        /// "P1, P2".
        /// </summary>
        private static void CreateGlobalConfilicts(Content existingContent, string exportProjectVersion, Tools.VjcProject exportProject, List<ProjectConflict> projectConflicts, string projectName)
        {
            var file = existingContent.GetFile("project.ctz");
            Tools.VjcProject existingProject = new Tools.VjcProject(file.FullName, ProjectState.Configuration);
            var fileProjectVersion = existingProject.ReadProjectVersion();

            if (!string.IsNullOrEmpty(exportProjectVersion) && !string.IsNullOrEmpty(fileProjectVersion))
            {
                var projectConflict = projectConflicts.FirstOrDefault(s => s.Identifier == existingProject.Name);

                if (projectConflict == null)
                {
                    projectConflict = new ProjectConflict { FileVersion = fileProjectVersion, ImportVersion = exportProjectVersion, Identifier = exportProject.Name };
                    projectConflicts.Add(projectConflict);
                }

                projectConflict.Projects = string.IsNullOrEmpty(projectConflict.Projects) ? projectName : projectConflict.Projects + ", " + projectName;
            }
        }

        /// <summary>
        /// Each exported user file either overwrites the same file in the first project user-file
        /// content that contains it, after which the exported content is deleted and purged, or is
        /// added to the project as new user-file content.
        /// </summary>
        private void ImportUserFiles()
        {
            //import userFiles
            foreach (var userfile in UserFiles)
            {
                bool match = false;
                var localContent = userfile.OpenStream(Value.Parse<Guid>(userfile.Signature).ToString());
                string userFile = localContent.Files.First();
                foreach (var include in this.Project.UserFiles)
                {
                    if (include.ContainFile(userFile))
                    {
                        using (var stream = localContent.GetStream(userFile))
                            include.AddFile(userFile, stream);

                        DomainRoot.DeleteLocalContent(localContent);
                        localContent.PurgeContent();
                        match = true;
                        break;
                    }
                }
                if (!match)
                {
                    this.Project.UserFiles.Add(localContent);
                }
            }
        }

        /// <summary>
        /// With no selection tree every cluster counts as selected; otherwise the selected direct
        /// children typed as Cluster are used.
        /// </summary>
        private IEnumerable<string> GetSelectedClusters(NodeItem projectNode)
        {
            if (projectNode == null)
            {
                return Clusters.Select(s => s.Identifier);
            }

            var selectedClusters = projectNode.Children.Where(c => c.IsSelected && c.TypeId == TypeCache.Current.GetEntityTypeId(typeof(Cluster))).Select(s => s.Identifier);
            return selectedClusters;
        }

        /// <summary>
        /// Returns the selected direct child matching the cluster's identifier, or null when there
        /// is no tree or no such selected child.
        /// </summary>
        private static NodeItem GetSelectedClusterNode(ClusterRecord clusterRecord, NodeItem projectNode)
        {
            if (projectNode != null)
            {
                NodeItem selectedClusterNode = projectNode.Children.FirstOrDefault(c => c.IsSelected && c.Identifier == clusterRecord.Identifier);
                return selectedClusterNode;
            }
            return null;
        }

        /// <summary>
        /// With no tree every page counts as selected. With a tree, the Pages node must exist and
        /// only its selected Page-typed children count.
        /// </summary>
        private IEnumerable<string> GetSelectedPageContainers(NodeItem projectNode)
        {
            if (projectNode == null)
            {
                return Pages.Select(s => s.Identifier);
            }

            NodeItem pagesRoot = projectNode.Children.First(c => c.TypeId == TypeCache.Current.GetEntityTypeId(typeof(Pages)));
            return pagesRoot.Children.Where(t => t.IsSelected && t.TypeId == TypeCache.Current.GetEntityTypeId(typeof(Page))).Select(t => t.Identifier);
        }

        /// <summary>
        /// Same pattern as page selection, reading the node typed as PageStyleSetting, which
        /// CreateImportHierarchy labels "Page Templates".
        /// </summary>
        private IEnumerable<string> GetSelectedPageStyles(NodeItem projectNode)
        {
            if (projectNode == null)
            {
                return PageStyles.Select(s => s.Identifier);
            }

            NodeItem pagesRoot = projectNode.Children.First(c => c.TypeId == TypeCache.Current.GetEntityTypeId(typeof(PageStyleSetting)));
            return pagesRoot.Children.Where(t => t.IsSelected && t.TypeId == TypeCache.Current.GetEntityTypeId(typeof(PageStyleSetting))).Select(t => t.Identifier);
        }

        /// <summary>
        /// With no tree nothing is unselected, so Import treats every page as selected and skips
        /// the unselected-page handling.
        /// </summary>
        private static IEnumerable<string> GetUnSelectedPageContainers(NodeItem projectNode)
        {
            if (projectNode == null)
            {
                return new List<string>();
            }
            NodeItem pagesRoot = projectNode.Children.First(c => c.TypeId == TypeCache.Current.GetEntityTypeId(typeof(Pages)));
            return pagesRoot.Children.Where(t => !t.IsSelected && t.TypeId == TypeCache.Current.GetEntityTypeId(typeof(Page))).Select(t => t.Identifier);
        }

        /// <summary>
        /// Ignores projectNodeItem and returns a copy of InvalidContainers under the Templatization
        /// key; the list is empty unless CreateImportHierarchy has filled it.
        /// </summary>
        public override Dictionary<ProjectType, List<string>> GetFlatListInvalidContainers(NodeItem projectNodeItem)
        {
            Dictionary<ProjectType, List<string>> pageFiles = new Dictionary<ProjectType, List<string>>();
            pageFiles.Add(ProjectType.Templatization, new List<string>(InvalidContainers));     
            return pageFiles;
        }
    }
}
