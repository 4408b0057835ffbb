/*
 * Restores a supervision project from a reader and then moves stored identifiers onto the freshly
 * read model. It also builds the export tree, serializes the project and keeps the project's
 * progress state in step with its containers. Read fills pages, clusters, include lists, user
 * files and generated content in that order, then calls UpdatePesIdDuringMigration, which needs
 * both the generated content and the clusters. That migration opens the generated project files
 * through a tools-side project. It then walks each cluster's containers, services and IO servers,
 * queueing updates that are committed once at the end. CreateExportHierarchy and Export lock the
 * involved entities under the project identifier before building or serializing.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Interfaces;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Solver;
    using JaldeMex.ProcessExpert.Vjc.Project.Events;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
    using JaldeMex.ProcessExpert.Vjc.Repository;
    using JaldeMex.ProcessExpert.Vjc.Templatization;
    using JaldeMex.ProcessExpert.Vjc.Tools;
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using Utils = JaldeMex.ProcessExpert.Solver.Utils;
    using FacetGenerationState = JaldeMex.ProcessExpert.Project.GenerationState;
    #endregion

    /// <summary>
    /// Represents a VijeoCitect project.
    /// </summary>
    public partial class VjcProject : SupervisionProject, ICreator, IDeletor<Page>, IDeletor<Cluster>, IGeneratable, IMultiContainerGeneratable, IRefinable, IAssignable, ISettings, ISupervisionReportable, IReportable
    {
        /// <summary>
        /// Reads the project from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            // The base data is read first; everything below adds this project's own collections on
            // top of it.
            base.Read(reader);

            #region deserialize pages
            this.Pages = new References<Page>(reader.Read<IList<Page>>("Pages"), this, "Pages");
            // When the stored value is not an IList<Cluster>, including when it is null, Clusters
            // is set to null rather than wrapped in an empty References.
            this.Clusters = reader.Read<IList<Cluster>>("Clusters") is IList<Cluster> clusters ? new References<Cluster>(clusters, this, "Clusters") : null;
            #endregion


            #region Global and Local Includes
            GlobalIncludes = new References<ContentReference>();
            LocalIncludes = new References<LocalContent>();

            List<string> contentIncludes = new List<string>();
            // A missing GlobalIncludes entry is treated as an empty list, so the loop simply does
            // nothing.
            IList<string> global = reader.Read<IList<string>>("GlobalIncludes") ?? new List<string>();
            foreach (string includedTemplate in global)
            {
                // Each stored entry is expected to be "namespace;identifier". For "A;B", ns is "A"
                // and itemIdentifier is "B".
                string ns = includedTemplate.Split(';')[0];
                string itemIdentifier = includedTemplate.Split(';')[1];
                // The identifier is matched against the include projects known to Domain. Entries
                // with no match are dropped without error, and their namespace is not recorded.
                Content projectInclude = Domain.GetIncludeProjects().FirstOrDefault(inc => inc.Identifier == itemIdentifier);
                if (projectInclude != null)
                {
                    // The namespace part is remembered so the local-includes loop below skips any
                    // local fragment whose signature equals it. A template already brought in as a
                    // global include is therefore not added twice.
                    contentIncludes.Add(ns);
                    this.globalIncludes.Add(new LocalContentReference(this, projectInclude));
                }
            }

            // load local included templates
            foreach (IFragment<LocalContent> includedTemplateFragment in reader.ReadFragmentCollection<LocalContent>("LocalIncludes"))
            {
                if (!contentIncludes.Contains(includedTemplateFragment.Signature))
                {
                    // The fragment's signature is parsed as a Guid and used as the query parameter
                    // to open the stored content.
                    LocalContent includedTemplate = includedTemplateFragment.Open("Signature = ?", Value.Parse<Guid>(includedTemplateFragment.Signature));
                    this.localIncludes.Add(includedTemplate);
                }
            }
            #endregion

            #region User Files
            this.UserFiles = new References<LocalContent>();
            foreach (IFragment<LocalContent> includedTemplateFragment in reader.ReadFragmentCollection<LocalContent>("UserFiles"))
            {
                // User files are opened the same way as local includes, but none are skipped.
                LocalContent includedTemplate = includedTemplateFragment.Open("Signature = ?", Value.Parse<Guid>(includedTemplateFragment.Signature));
                this.UserFiles.Add(includedTemplate);
            }
            #endregion

            #region Generated Content

            // Project Content
            IFragment<LocalProjectContent> generatedContentFragment = reader.ReadFragment<LocalProjectContent>("GeneratedContent");
            if (generatedContentFragment != null)
            {
                // The identifier is overwritten with the project's own identifier, and the
                // hierarchy is then registered under "Vjc".
                this.Generated = generatedContentFragment.Open("Signature = ?", Value.Parse<Guid>(generatedContentFragment.Signature));
                this.Generated.Identifier = this.Identifier;

                DomainRoot.SetContentHierarchy(this.Generated, Project, "Vjc", this.Identifier);
            }

            else
            {
                // A project stored without generated content gets a new one here, so Generated is
                // set on both branches before the migration step uses it.
                this.CreateGeneratedContent();
            }
            #endregion

            #region Deserialize Clusters
            // Each page's parent is set to this project, and each cluster's parent through
            // SetClusterParent.
            this.pages.ForEach(x => x.ParentProject = this);

            this.clusters.ForEach(this.SetClusterParent);
            #endregion

            // This runs last because it reads Generated and walks the cluster tree, both of which
            // are assigned above.
            this.UpdatePesIdDuringMigration();
        }

        /// <summary>
        /// Sets a deserialized cluster's parent to this project, as the pages' is set.
        /// </summary>
        private void SetClusterParent(Cluster cluster)
        {
            cluster.Parent = this;
        }

        /// <summary>
        /// Update PesId for Seed projet during migration
        /// </summary>
        private void UpdatePesIdDuringMigration()
        {
            // Without PROJECT.CIT in the generated content there is nothing to migrate, and the
            // method returns without changes.
            FileInfo projectCitFile = this.Generated.GetFile("PROJECT.CIT");
            if (projectCitFile == null)
            {
                return;
            }

            // For Chinese Vjc project which does not have Citect.ini file.
            // In order to create a VijeoCitectProject we need citect.ini and project.cit file.
            // We are addind that citect.ini file which having dummy data.
            if (!this.Generated.ContainFile("Citect.ini"))
            {
                // File.Create makes an empty Citect.ini next to PROJECT.CIT, which is then
                // registered with the generated content.
                using (var fileStream = File.Create(Path.Combine(projectCitFile.DirectoryName, "Citect.ini")))
                {
                    this.Generated.AddFile("Citect.ini", fileStream);
                }
            }

            // Collects the updates made during migration; they are applied only at the end of this
            // method.
            VjcBulkUpdate bulkInsert = new VjcBulkUpdate(false, this, false);

            foreach (var item in this.Generated.Files)
            {
                // The returned file is discarded; only the effect of requesting each file from
                // Generated is used here.
                this.Generated.GetFile(item);
            }

            // instantiate VijeoCitectProject with project directory.
            var project = new global::JaldeMex.ProcessExpert.Vjc.Tools.VjcProject(this.Identifier, projectCitFile.DirectoryName);

            // The tools-side project created just above is written with global:: because this
            // class is also named VjcProject, and the plain name would resolve to it. The import
            // reference ties that project to the bulk update.
            VjcProjectImportReference importProjectReference = new VjcProjectImportReference(project, null, bulkInsert);

            foreach (Cluster cluster in this.clusters)
            {
                // Clusters are located by NAME alone; services, IO servers and their children
                // below add the owning cluster, server or board.
                Dictionary<string, string> additionalHierarchyData = new Dictionary<string, string> { { "NAME", cluster.Identifier } };
                importProjectReference.MigratePesId(cluster.TableName, cluster.Key, additionalHierarchyData);

                foreach (var container in cluster.Tags)
                {
                    // Facets still in the NotGenerated state are skipped, so no member records are
                    // migrated for them.
                    foreach (var facet in container.ProjectFacets.Where(f => f.GenerationState != FacetGenerationState.NotGenerated))
                    {
                        try
                        {
                            // An assignment matches on instance identifier, template identifier
                            // and the include path built from the facet's path and its instance
                            // facet's identifier. Facets with no matching assignment are left
                            // untouched.
                            var assignment = container.Assignments.FirstOrDefault(
                               s =>
                               s.InstanceIdentifier == facet.InstanceIdentifier &&
                               s.InstanceFacet == Utils.BuildIncludePath(facet.Path, facet.InstanceFacet.Identifier) &&
                               s.InstanceTemplateIdentifier == facet.InstanceTemplateIdentifier);
                            if (assignment != null)
                            {
                                // The finally block below unloads the facet's instance whether
                                // this update succeeds, throws or is skipped for lack of an
                                // assignment.
                                importProjectReference.UpdateFacetMemberRecordsDuringMigration(facet, assignment);
                            }
                        }
                        finally
                        {
                            ////release the instance & its members from memory. 
                            facet.Instance?.Unload(false);
                        }
                    }
                }

                foreach (var vjcService in cluster.Services.OfType<VjcService>())
                {
                    // client members are already updated through container process.
                    if (vjcService is Client)
                    {
                        // Client services are skipped; only the other VjcService kinds get their
                        // own record migrated here.
                        continue;
                    }

                    // A service record is keyed by its name and its parent cluster's identifier.
                    additionalHierarchyData = new Dictionary<string, string> { { "NAME", vjcService.Identifier }, { "CLUSTER", vjcService.Parent.Identifier } };
                    importProjectReference.MigratePesId(vjcService.TableName, vjcService.Key, additionalHierarchyData);
                }

                foreach (var iOServer in cluster.IoServices.OfType<IoServer>())
                {
                    // Each IO server is handled together with its devices, boards and ports in the
                    // helper below.
                    UpdatePesIdForIoServerService(iOServer, importProjectReference);
                }
            }

            // Project-level properties are added to the same update before ApplyChanges commits
            // every queued migration at once.
            this.UpdateVjcProjectProperties(importProjectReference.CurrentProjectUpdate);
            importProjectReference.CurrentProjectUpdate.ApplyChanges();
        }

        /// <summary>
        /// Migrates an IO server and then its devices, boards and each board's ports. Each call
        /// carries the keys that place the record under its parent: the server uses CLUSTER and
        /// NAME, devices and boards use SERVER and NAME, and ports also add BOARD.
        /// </summary>
        private static void UpdatePesIdForIoServerService(IoServer ioserver, VjcProjectImportReference importProjectReference)
        {
            Dictionary<string, string> additionalHierarchyData = new Dictionary<string, string> { { "CLUSTER", ioserver.Parent.Identifier }, { "NAME", ioserver.Identifier } };
            importProjectReference.MigratePesId(ioserver.TableName, ioserver.Key, additionalHierarchyData);

            foreach (var ioDevice in ioserver.IoDevices)
            {
                additionalHierarchyData = new Dictionary<string, string> { { "SERVER", ioserver.Identifier }, { "NAME", ioDevice.Identifier } };
                importProjectReference.MigratePesId(ioDevice.TableName, ioDevice.Key, additionalHierarchyData);
            }

            foreach (var board in ioserver.CommunicationBoards)
            {
                additionalHierarchyData = new Dictionary<string, string> { { "SERVER", ioserver.Identifier }, { "NAME", board.Identifier } };
                importProjectReference.MigratePesId(board.TableName, board.Key, additionalHierarchyData);

                foreach (var port in board.CommunicationPorts)
                {
                    additionalHierarchyData = new Dictionary<string, string>
                                              {
                                                  { "NAME", port.Identifier },
                                                  { "SERVER", ioserver.Identifier },
                                                  { "BOARD", board.Identifier }
                                              };
                    importProjectReference.MigratePesId(port.TableName, port.Key, additionalHierarchyData);
                }
            }
        }

        /// <summary>
        /// Disables the incremental build.
        /// </summary>
        internal void DisableIncrementalBuild()
        {
            // Marks a rebuild as required and asks that incremental build conditions be ignored,
            // so the next build does not take the incremental path.
            IncrementalBuildData data = new IncrementalBuildData { RebuildRequired = true, IsIgnoreIncrementalBuildConditions = true };

            this.UpdateExecutables(data);
        }

        /// <summary>
        /// Gets the unique string by taking different entities.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// unique string
        /// </returns>
        public string GetUniqueIdentifier(Type type)
        {
            // Types not listed below fall through and the method returns this empty string.
            string uniqueId = string.Empty;
            if (type == typeof(IoDevice))
            {
                // Devices are gathered from every IO server, so the generated name is unique
                // across the whole project rather than within one server.
                List<IoDevice> ioDevices = new List<IoDevice>();
                foreach (var server in this.IoServers)
                {
                    ioDevices.AddRange(server.IoDevices);
                }

                uniqueId = ioDevices.UniqueString("IODevice_", c => c.Identifier);
            }
            else if (type == typeof(CommunicationBoard))
            {
                List<CommunicationBoard> boards = new List<CommunicationBoard>();
                foreach (var server in this.IoServers)
                {
                    boards.AddRange(server.CommunicationBoards);
                }

                uniqueId = boards.UniqueString("Board_", b => b.Identifier);
            }
            else if (type == typeof(CommunicationPort))
            {
                List<CommunicationPort> ports = new List<CommunicationPort>();
                foreach (var server in this.IoServers)
                {
                    // Ports sit under boards, so they are flattened from every board of every
                    // server.
                    ports.AddRange(server.CommunicationBoards.SelectMany(communicationBoard => communicationBoard.CommunicationPorts));
                }

                uniqueId = ports.UniqueString("Port_", b => b.Identifier);
            }
            else if (type == typeof(CicodeIoDevice))
            {
                List<IoDevice> ioDevices = new List<IoDevice>();
                foreach (var server in this.IoServers)
                {
                    // Only Cicode devices are gathered here, and the prefix passed carries a {0}
                    // placeholder, unlike the first three branches.
                    ioDevices.AddRange(server.IoDevices.Where(x => x is CicodeIoDevice));
                }

                uniqueId = ioDevices.UniqueString("Cicode_{0}", c => c.Identifier);
            }
            else if (type == typeof(DiskIoDevice))
            {
                List<IoDevice> ioDevices = new List<IoDevice>();
                foreach (var server in this.IoServers)
                {
                    ioDevices.AddRange(server.IoDevices.Where(x => x is DiskIoDevice));
                }

                uniqueId = ioDevices.UniqueString("Disk_{0}", c => c.Identifier);
            }

            return uniqueId;
        }

        /// <summary>
        /// Creates the export hierarchy.
        /// </summary>
        /// <returns>
        /// The export hierarchy.
        /// </returns>
        public override NodeItem CreateExportHierarchy()
        {
            // The generated content, the project and each cluster's items for generation are
            // locked under the project identifier before the tree is built.
            IEnumerable<Entity> entities = new Entity[] { Generated, this }.Concat(this.clusters.SelectMany(c => c.ItemsForGenerate()));
            entities.LockForModification(this.Identifier);

            // The builder only collects child comments; its length is what decides below whether
            // the project reports issues.
            StringBuilder sb = new StringBuilder();
            NodeItem project = new NodeItem(this) { TypeId = TypeCache.Current.GetEntityTypeId(typeof(VjcProject)) };
            // The Pages node is a grouping node whose selection is disabled and hidden; the same
            // settings are used for the Page Templates node.
            NodeItem pages = new NodeItem { Identifier = "Pages", IsSelectionEnable = false, TypeId = TypeCache.Current.GetEntityTypeId(typeof(Pages)), IsSelectionVisible = false };
            foreach (var page in this.pages)
            {
                NodeItem node = page.CreateExportHierarchy();
                if (!String.IsNullOrEmpty(node.Comment))
                {
                    sb.AppendLine(node.Comment);
                }

                pages.AddChild(node);
            }

            // The group is NotValidated when any page node is NotProcessed and Valid otherwise. A
            // group with no pages is Valid.
            pages.Validity = pages.Children.Any(s => s.Validity == Validity.NotProcessed) ? Validity.NotValidated : Validity.Valid;
            project.AddChild(pages);

            // Page template nodes are added without comment collection or a validity roll-up.
            NodeItem templates = new NodeItem { Identifier = "Page Templates", IsSelectionEnable = false, TypeId = TypeCache.Current.GetEntityTypeId(typeof(PageStyleSetting)), IsSelectionVisible = false };
            foreach (var tmpl in this.PageStyleSettings)
            {
                NodeItem node = tmpl.CreateExportHierarchy();
                templates.AddChild(node);
            }

            project.AddChild(templates);

            List<NodeItem> containers = new List<NodeItem>();
            foreach (var cluster in this.clusters)
            {
                var node = cluster.CreateExportHierarchy();
                if (!String.IsNullOrEmpty(node.Comment))
                {
                    sb.AppendLine(node.Comment);
                }

                // The cluster's first child is taken as the node holding its containers. The
                // cluster's validity comes from those containers, and they are also collected for
                // project validation.
                project.AddChild(node);

                // if any Facets are Not Processed then Cluster status is ‘Not Validated’ which is shown by Blue chip.
                node.Validity = node.Children.First().Children.Any(s => s.Validity == Validity.NotProcessed) ? Validity.NotValidated : Validity.Valid;
                containers.AddRange(node.Children.First().Children);
            }

            // When any page or cluster left a comment, the project gets a summary comment and is
            // validated against the page nodes and container nodes. Page template nodes are not
            // part of that list.
            if (sb.Length > 0)
            {
                project.Comment = "Multiple issues found, please check containers for more details";
                project.Validate(pages.Children.Concat(containers).ToList());
            }

            project.ProjectCategory = ProjectType.SupervisionProject;
            return project;
        }

        /// <summary>
        /// Exports the specified formatter.
        /// </summary>
        /// <param name="formatter">The formatter.</param>
        /// <param name="projectNode">The project node.</param>
        public override void Export(IFormatter formatter, NodeItem projectNode)
        {
            // Unlike CreateExportHierarchy, pages are locked here too. Generated is locked
            // separately because it is not in this sequence.
            IEnumerable<Entity> entities = new Entity[] { this }.Concat(this.clusters.SelectMany(c => c.ItemsForGenerate())).Concat(this.pages);
            this.Generated.LockForModification(this.Identifier);
            entities.ForEach(p => p.LockForModification(this.Identifier));

            // The record wraps the project together with the node the caller selected, and is
            // serialized under the project identifier.
            VjcProjectRecord record = new VjcProjectRecord(this, projectNode);
            formatter.Serialize(this.Identifier, record);
        }

        /// <summary>
        /// Checks for automatic assignment.
        /// </summary>
        public override bool CheckForAutoAssignment()
        {
            // True as soon as one cluster needs auto assignment; false when there are no clusters.
            return this.clusters.Any(cluster => cluster.CheckForAutoAssignment());
        }

        /// <summary>
        /// Validates the name of the container.
        /// </summary>
        /// <param name="containerName">Name of the container.</param>
        /// <returns>
        /// The validate Container.
        /// </returns>
        public string ValidateContainer(string containerName)
        {
            // An empty string means the name is acceptable; otherwise the first failing check's
            // message is returned.
            string message = string.Empty;
            // The duplicate check runs first, ignores case and spans the containers of every
            // cluster. "pump1" is rejected when "PUMP1" exists, even if it would also fail the
            // special-character check.
            if (this.clusters.SelectMany(c => c.Tags).Any(container => container.Identifier.Equals(containerName, StringComparison.OrdinalIgnoreCase)))
            {
                message = string.Format(CultureInfo.InvariantCulture, "Duplicate Identifier, '{0}' already exists in '{1}'.", containerName, this.Identifier);
                return message;
            }

            // The argument true is the flag passed to ContainsSpecialCharacter; the message shows
            // that '_' is the one allowed special character.
            if (containerName.ContainsSpecialCharacter(true))
            {
                message = "Special characters except '_' are not allowed.";
                return message;
            }

            return message;
        }

        /// <summary>
        /// Updates the progress state from containers and pages progress states.
        /// </summary>
        public override void UpdateProgressState(object item)
        {
            // A project marked Deleted keeps its state and publishes nothing.
            if (this.CommitState == EntityState.Deleted)
            {
                return;
            }

             bool anyPendingAssignments = this.IsHavingPendingAssignments;
            // NotGenerated is set when there are clusters and every container is NotGenerated, or
            // when assignments are pending. Clusters with no containers count as all-empty.
            if (this.CheckAllContainerAreEmpty() || (anyPendingAssignments))
            {
                this.ProgressState = ProjectProgressState.NotGenerated.ToString();
            }
            else
            {
                // With no clusters at all, both helpers return false, so the project lands here
                // and becomes PartiallyGenerated.
                bool isAllContranersProgressIs100 = this.CheckAllContianersGenerated();
                if (!isAllContranersProgressIs100)
                {
                    // When every container is Generated, ProgressState is not assigned here and
                    // keeps its previous value.
                    this.ProgressState = ProjectProgressState.PartiallyGenerated.ToString();
                }

                // The update message is published on both paths of this branch, but not when the
                // state was set to NotGenerated above.
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, new UpdateProjectStateInformation { Entity = item });
            }
        }

        /// <summary>
        /// Checks all container are empty.
        /// </summary>
        /// <returns>True if all containers are not generated; otherwise false.</returns>
        private bool CheckAllContainerAreEmpty()
        {
            // With no clusters this returns false, so an empty project is not treated as
            // all-empty.
            if (this.clusters.Any())
            {
                foreach (var cluster in this.clusters)
                {
                    // Any container in a state other than NotGenerated ends the check. A cluster
                    // with no containers passes, because Any over an empty set is false.
                    if (cluster.Tags.Any(container => container.ProgressState != ContainerProgressState.NotGenerated.ToString()))
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks all containers are generated.
        /// </summary>
        /// <returns>True if all containers are generated; otherwise false.</returns>
        private bool CheckAllContianersGenerated()
        {
            if (this.clusters.Any())
            {
                foreach (var cluster in this.clusters)
                {
                    // All over an empty container set is true, so clusters without containers do
                    // not block the result.
                    if (!cluster.Tags.All(container => container.ProgressState == ContainerProgressState.Generated.ToString()))
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Each child folder to request state update.
        /// </summary>
        public override void UpdateChildrenProgressStateForMigration()
        {
            foreach (var cluster in this.clusters)
            {
                foreach (var container in cluster.Tags)
                {
                    // Each container recomputes its own progress before being marked validated, so
                    // the project-level check at the end reads current values.
                    container.UpdateContainerProgressState(null);
                    container.ValidityStatus = ValidityStatusType.IsValidadted;
                }

                // Client and server event containers are reset to NotGenerated rather than
                // recomputed.
                cluster.ClientEvents.ProgressState = ContainerProgressState.NotGenerated.ToString();
                cluster.ClientEvents.ValidityStatus = ValidityStatusType.IsValidadted;
                cluster.ServerEvents.ProgressState = ContainerProgressState.NotGenerated.ToString();
                cluster.ServerEvents.ValidityStatus = ValidityStatusType.IsValidadted;
            }

            foreach (var page in this.pages)
            {
                // Pages are marked Generated outright during migration.
                page.ProgressState = ContainerProgressState.Generated.ToString();
                page.ValidityStatus = ValidityStatusType.IsValidadted;
            }

            this.ValidityStatus = ValidityStatusType.IsValidadted;
            // Runs last because it reads the container states set in the loop above.
            this.UpdateProgressState(null);
        }
    }
}
