/*
 * Exposes a cluster's tag containers as one unit that can be generated. The public Generate locks
 * the project, its generated content, the cluster and every tag container, checks cluster limits
 * and IO device configuration, then runs the internal Generate into a fresh VjcBulkUpdate, applies
 * it, and turns validation results into warning and error flags. The internal Generate, which also
 * takes a strategy, prepares equipment hierarchy data when some facet needs it and then generates
 * each selected container against one tools project. Auto-assignment helpers query the containers
 * and push a flag to the project.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Commands;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Project.Interfaces;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Tools;

    /// <summary>
    /// Represents the Vijeo Citect Tags of a cluster
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class Tags : TransientBase<Cluster>, IGeneratable
    {
        /// <summary>
        /// Gets the entity's (Full) Path for display or manipulation external to the database.
        /// </summary>
        public string EntityFullPath
        {
            get
            {
                // Appends to the owning cluster's path, so a cluster at "Proj\C1" yields
                // "Proj\C1\Tags".
                return this.RealObject.EntityFullPath + "\\Tags";
            }
        }

        /// <summary>
        /// Gets the entity's entity type
        /// </summary>
        public string EntityType
        {
            get
            {
                return "Tags";
            }
        }

        /// <summary>
        /// Gets or sets the identifier for this item
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Determines whether this instance can Generate.
        /// </summary>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns>Always true</returns>
        public bool CanGenerate(out string cannotReason)
        {
            // Nothing is checked here; the real checks run inside Generate, which throws instead
            // of returning false.
            cannotReason = string.Empty;
            return true;
        }

        /// <summary>
        /// Generates the tag containers of the cluster.
        /// </summary>
        /// <param name="isOnlyGenerate">if set to <c>true</c> [is only generate].</param>
        /// <returns>The result of the operation</returns>
        public GenerationResult Generate(bool isOnlyGenerate = true)
        {
            var cluster = this.RealObject;
            // The project and its generated content are locked together, against the cluster's
            // identifier, before the cluster and its containers.
            var entities = new Entity[] { cluster.Parent, cluster.Parent.Generated };
            entities.LockForModification(cluster.Identifier);
            cluster.LockForModification(cluster.Identifier);
            foreach (var tagContainer in cluster.Tags)
            {
                tagContainer.LockForModification(tagContainer.Identifier);
            }

            // The cluster count limit is checked across all clusters of the project before any
            // update package exists.
            VjcObjectModelHelper.CheckClustersExceedingMaxLimit(cluster.Parent.Clusters, this, "Generate");
            var unconfiguredContainers = VjcObjectModelHelper.CheckClusterIoDeviceConfiguration(cluster);
            // A non-empty string lists the containers with no IO device, and generation stops with
            // an exception before anything is built.
            if (!string.IsNullOrEmpty(unconfiguredContainers))
            {
                throw new GenerationException(string.Format(CultureInfo.InvariantCulture, "No IODevice('s) configured for the following tag Container('s): '{0}'.", unconfiguredContainers));
            }

            // Locked facets count as skipped up front: containers with 3 and 1 locked facets give
            // Skipped = 4, while Successful and Failed start at zero.
            var skipped = cluster.Tags.Sum(tag => tag.LockedProjectFacets.Count);
            cluster.Parent.GenerationSummaryInformation = new GenerateSummary { Skipped = skipped, Successful = 0, Failed = 0 };
            var updates = new VjcBulkUpdate(false, cluster.Parent, false);
            this.Generate(updates);
            // Nothing reaches the project until ApplyChanges runs on the collected update tables.
            updates.ApplyChanges();

            // A locked facet alone is enough to mark the result as completed with warnings, even
            // when validation produced none.
            if (this.RealObject.Tags.Any(x => x.LockedProjectFacets.Any())
                || updates.GenerationResult.ValidationResults.Any(v => v.ValidationWarningMessages.Any() || !string.IsNullOrEmpty(v.TagStartDigitWarningMessage)))
            {
                updates.GenerationResult.CompletedWithWarnings = true;
            }

            if (updates.GenerationResult.ValidationResults.Any(v => v.ValidationErrorMessages.Any()))
            {
                // CompletedWithErrors is set only when at least one item succeeded. With no
                // successes only the "Not successful" audit is written; with partial success both
                // audits are written.
                if (cluster.Parent.GenerationSummaryInformation != null && cluster.Parent.GenerationSummaryInformation.Successful > 0)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Completed with errors");
                    updates.GenerationResult.CompletedWithErrors = true;
                }

                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
            }

            cluster.Parent.SetProjectStatus();
            return updates.GenerationResult;
        }

        /// <summary>
        /// Generates the tag containers into the specified update package.
        /// </summary>
        /// <param name="updates">The Bulk update Package</param>
        /// <param name="strategy">The generation strategy.</param>
        internal void Generate(VjcBulkUpdate updates, VjcProjectGenerationStrategy strategy = null)
        {
            var cluster = this.RealObject;
            IEnumerable<TagContainer> tagContainers;
            // A strategy that is not whole-project generation narrows the set to its containers
            // whose parent is this very cluster instance. Otherwise every container of the cluster
            // is used.
            if (strategy != null && !strategy.IsProjectGeneration)
            {
                tagContainers = strategy.TagContainers.Where(tag => ReferenceEquals(tag.Parent, cluster));
            }
            else
            {
                tagContainers = cluster.Tags;
            }

            NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Generate equipment hierarchy");
            var facets = tagContainers.SelectMany(t => t.ProjectFacets);
            var isEquipmentGenerated = false;
            // Equipment data is loaded only when some facet can generate or has an assignment
            // pending deletion. The flag also gates the Genie cluster name update at the end.
            if (facets.Any(f => f.CanGenerate() || f.IsAssignmentToBeDeleted()))
            {
                isEquipmentGenerated = true;
                NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Loading the Equipment Data ");
                updates.LoadEquipData(cluster);
                updates.EquipmentHierarchyGenerator.BuildEquipmentFolderMap(updates, cluster, tagContainers.SelectMany(t => t.ProjectFacets), false, false);
                // If the cluster is not yet in the loaded list, the folder map is built again from
                // every facet already generated for the cluster, not just the selected ones.
                if (!updates.LoadedClusterList.ContainsKey(cluster.Key))
                {
                    NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Collecting the facets belongs to the cluster ");
                    var generatedFacets = VjcProjectHelper.GetGeneratedFacetForCluster(cluster);
                    NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Collecting the facets belongs to the cluster completed and count is  " + generatedFacets.Count.ToString());
                    NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Generate Build Equipment Folder Map  started");
                    updates.EquipmentHierarchyGenerator.BuildEquipmentFolderMap(updates, cluster, generatedFacets, false, false);
                    NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Generate Build Equipment Folder Map  Completed");
                }
            }

            var project = cluster.Parent;
            // The tools project is rooted at the folder holding variable.DBF in the generated
            // content and is shared by every container in the loop.
            var variableFile = ((Content)project.Generated).GetFile("variable.DBF");
            var toolsProject = new Tools.VjcProject(variableFile.DirectoryName, ProjectState.Project);
            foreach (var tagContainer in tagContainers)
            {
                NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Generate Tag Container Started: " + tagContainer.Identifier);
                if (tagContainer.EquipmentData != null)
                {
                    tagContainer.EquipmentData.Clear();
                }

                // Each container starts with an empty equipment map, so data from an earlier run
                // is not carried into this generation.
                tagContainer.EquipmentData = new Dictionary<long, EquipmentHierarchyData>();
                tagContainer.Generate(updates, toolsProject);
                NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Generate Tag Container completed: " + tagContainer.Identifier);
                tagContainer.UpdateProgressState(tagContainer);
            }

            project.UpdateProgressState(null);
            if (isEquipmentGenerated)
            {
                VjcProjectHelper.UpdateEmptyGenieClusterName(updates, project, false);
            }
        }

        /// <summary>
        /// Checks whether any tag container has auto assignment enabled.
        /// </summary>
        /// <returns>Is Autoassignment true/false</returns>
        public bool CheckForAutoAssignment()
        {
            // True as soon as one container reports auto assignment; false for a cluster with no
            // containers.
            return this.RealObject.Tags.Any(tagContainer => tagContainer.CheckForAutoAssignment());
        }

        /// <summary>
        /// Sets the auto assignment flag on the owning project.
        /// </summary>
        /// <param name="IsAutoAssignment">is auto assignment value</param>
        public void PropagateAutoAssignmentToParent(bool IsAutoAssignment)
        {
            // With no tag containers nothing is set. Otherwise the flag is set on the first
            // container's grandparent, cast to Project.
            if (this.RealObject.Tags.Any())
            {
                ((ProcessExpert.Project.Project)this.RealObject.Tags.First().Parent.Parent).IsAutoAssignment = IsAutoAssignment;
            }
        }
    }
}
