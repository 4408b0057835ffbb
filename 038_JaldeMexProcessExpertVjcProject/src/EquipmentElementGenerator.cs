#pragma warning disable 1692 // C1692

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Solver;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Tools;
    using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

    /// <summary>
    /// Equipment Element Generator Class
    /// </summary>
    public abstract class EquipmentElementGenerator : ParticipantGenerator
    {
        #region fields

        /// <summary>
        /// Folder Map
        /// </summary>
        private IDictionary<long, EquipmentHierarchyData> equipmentData;

        /// <summary>
        /// Validation Result.
        /// </summary>
        private ValidationResult validationResult;

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets referenced facets
        /// </summary>
        public List<DataProjectFacet> ReferencedFacets
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets Updated records from Update Table
        /// </summary>
        public IDictionary<string, string> UpdateRecords
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets or sets the output records from vjc dbf
        /// </summary>
        public IDictionary<string, string> DbfRecords
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether is call from project import.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is call from project import]; otherwise, <c>false</c>.
        /// </value>
        public bool IsCallFromProjectImport
        {
            get;
            set;
        }

        /// <summary>
        /// Checks whether the area differs from the stored area.
        /// </summary>
        /// <param name="equipmentElementInformation">Stored equipment information.</param>
        /// <param name="area">Current area.</param>
        /// <returns>true/false</returns>
        private bool IsAreaModified(EquipmentElementInformation equipmentElementInformation, string area)
        {
            return equipmentElementInformation?.Area != area;
        }

        /// <summary>
        /// Gets or sets the truncated level
        /// </summary>
        internal bool IsLevelCharacterTrunctated
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Truncated level index
        /// </summary>
        internal int LevelTruncatedIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether Equipment already exists
        /// </summary>
        internal bool IsEquipmentAlreadyExists
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Returns the equipment name from current Facet.
        /// </summary>
        /// <returns>Equipment Name.</returns>
        public string GetEquipmentName()
        {
            return this.Name;
        }

        /// <summary>
        /// Gets or sets bulk updates used in current generator.
        /// </summary>
        internal static VjcBulkUpdate BulkUpdates { get; set; }

        /// <summary>
        /// Flag to check whether Area parameter from update table
        /// </summary>
        private bool IsFromUpdateTable = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="EquipmentElementGenerator" /> class.
        /// </summary>
        /// <param name="updates">basic type object.</param>
        /// <param name="validationResultInformation">Validation result</param>
        /// <param name="equipmentData">Folder Map</param>        
        protected EquipmentElementGenerator(VjcBulkUpdate updates, ValidationResult validationResultInformation, IDictionary<long, EquipmentHierarchyData> equipmentData)
            : base(updates)
        {
            this.validationResult = validationResultInformation;
            this.equipmentData = equipmentData;
            this.IsCallFromProjectImport = false;
            EquipmentElementGenerator.BulkUpdates = updates;
            this.IsLevelCharacterTrunctated = false;
            this.LevelTruncatedIndex = 0;
            this.IsFromUpdateTable = false;
            this.IsEquipmentAlreadyExists = false;
        }

        /// <summary>
        /// Gets EquipmentKey
        /// </summary>
        /// <param name="cluster">Parent Cluster</param>
        /// <param name="equipmentName">MEquipmentName</param>
        /// <returns>EquipmentKey</returns>
        public static string GetEquipmentKey(Cluster cluster, string equipmentName)
        {
            // When the cluster has been renamed, the old identifier is used. This keeps the key
            // equal to the one stored before the rename, for example "OLD_Pump1" and not
            // "NEW_Pump1".
            string clusterIdentifier = cluster.Identifier != cluster.OldClusterName ? cluster.OldClusterName : cluster.Identifier;
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", clusterIdentifier, equipmentName);
        }

        /// <summary>
        /// Builds the folder hierarchy based on the given facet and returns a <see cref="Dictionary{TKey,TValue}"/> containing the combined folder path to the folder name
        /// </summary>
        /// <param name="instance">The instance</param>
        /// <returns>A <see cref="Dictionary{TKey,TValue}"/> containing the combined folder path to the folder name</returns>
        public virtual Dictionary<string, string> GetFolderHierarchy(object instance)
        {
            Dictionary<string, string> folderHierarchy = new Dictionary<string, string>();

            // The cast gives null for any object that is not an Instance, and the following
            // dereference then throws.
            string instanceFolder = (instance as Instance).FullPath;
            List<string> instanceFolders = instanceFolder.Split('\\').ToList();

            StringBuilder combinedPath = new StringBuilder();

            //// Skip the Project folder
            for (int index = 1; index < instanceFolders.Count; ++index)
            {
                string folder = instanceFolders[index];

                combinedPath.Append(combinedPath.Length > 0 ? @"\" + folder : folder);

                // Each key is the cumulative path, so the last key is always the deepest folder,
                // and callers rely on Keys.Last() to get it.
                folderHierarchy.Add(combinedPath.ToString(), folder);
            }

            return folderHierarchy;
        }

        /// <summary>
        /// Handles the OutOfDate state of the current participant. <see cref="GenerateResult.AllDone" /> is always returned because special
        /// handling is performed in HandleDeleted to make sure that participants cannot go to the state GenerationState.OutOfDate.
        /// </summary>
        /// <returns>GenerateResult.AllDone</returns>
        public override GenerateResult HandleOutOfDate()
        {
            return GenerateResult.AllDone;
        }

        /// <summary>
        /// Generates Equipment data.
        /// </summary>
        /// <returns>The <see cref="GenerateResult" />.</returns>
        public override GenerateResult Generate()
        {
            // The generation type is recorded before the deleted check, so the deleted handling
            // sees the type this generator uses.
            this.Updates.UpdateFacetGenerationType(this.Facet, this.GetGeneratorType());

            if (this.IsDeleted())
            {
                return this.HandleDeleted();
            }

            var generateResult = GenerateResult.AllDone;

            // get Instance Key
            long instanceKey = this.GetItemKey(this.Facet);

            // Get the current Cluster.
            Cluster cluster = this.Cluster;

            // Load Equip data into Cluster Identifier Updates table. 
            if (cluster.EquipHierarchyData == null)
            {
                Updates.LoadEquipData(cluster);
            }

            Dictionary<string, string> folderPath;
            string equipName;
            string generatedFolderPath;

            // check is Folder Map has key.
            if (!this.equipmentData.ContainsKey(instanceKey))
            {
                EquipmentHierarchyData equipmentHierarchy = new EquipmentHierarchyData();
                folderPath = this.GetFolderHierarchy(this.Facet);

                // Check whether folder hierarchy is valid or not.
                if (!folderPath.Any())
                {
                    this.validationResult.AddErrorMessage(string.Format(CultureInfo.InvariantCulture, "The equipment name cannot be generated because NamePath and NameID are not configured properly for the facet '{0}' of the instance '{1}'.", this.Facet.Identifier, this.Facet.InstanceIdentifier));
                    return GenerateResult.FailureStop;
                }

                generatedFolderPath = GetFolderHierarchy(folderPath.Keys.Last());
                // Spaces are stripped so that this value compares like currentHierarchy, which is
                // stripped the same way.
                generatedFolderPath = generatedFolderPath.Replace(" ", string.Empty);
                equipmentHierarchy.FolderHierarchy = generatedFolderPath;
                equipmentHierarchy.MapInformation = folderPath;

                bool heirarchyValidationStatus;
                equipName = this.BuildValidEquipmentName(folderPath, this.validationResult, out heirarchyValidationStatus);

                if (!heirarchyValidationStatus)
                {
                    return GenerateResult.FailureStop;
                }

                bool equipmentValidationStatus = this.Updates.VjcValidator.IsValid(
                        equipName,
                        cluster.Identifier,
                        null,
                        this.validationResult);

                if (!equipmentValidationStatus)
                {
                    return GenerateResult.FailureStop;
                }

                this.Name = equipName;

                equipmentHierarchy.EquipmentName = equipName;
                // The entry is added only after both validations pass. A failed instance is
                // therefore built again and checked again on its next facet.
                this.equipmentData.Add(instanceKey, equipmentHierarchy);
            }
            else
            {
                folderPath = this.equipmentData[instanceKey].MapInformation;
                equipName = this.equipmentData[instanceKey].EquipmentName;

                //// Do not change this to use the combinedFloderHierarchy as the Map can be modified after it has been placed in map for all facets.
                generatedFolderPath = this.equipmentData[instanceKey].FolderHierarchy;
            }

            if (!equipName.Equals(generatedFolderPath, StringComparison.OrdinalIgnoreCase))
            {
#pragma warning disable CA1308 // Normalize Strings to uppercase
                string equipNameGenMessage = string.Format(CultureInfo.InvariantCulture, "Generated Equipment name {0} is modified from original folder hierarchy {1} \n", equipName, generatedFolderPath.ToString());
#pragma warning restore CA1308 // Normalize Strings to uppercase

                // The message is added only once per distinct name/hierarchy pair, even though
                // many facets may share the instance.
                if (!this.validationResult.InformationMessage.Contains(equipNameGenMessage))
                {
                    this.validationResult.InformationMessage.Add(equipNameGenMessage);
                }
            }

            EquipmentElementInformation equipFolderMap = null;
            string currentHierarchy = GetFolderHierarchy(folderPath.Keys.Last());
            // For implicit generation the dots are turned back into backslashes, so this matches
            // the format stored in OriginalFolderHierarchy.
            currentHierarchy = GetOriginalFolderHierarchyFormat(currentHierarchy, this.GetGeneratorType());
            currentHierarchy = currentHierarchy.Replace(" ", string.Empty);

            if (cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(instanceKey.ToString()))
            {
                equipFolderMap = cluster.EquipHierarchyData.InstanceFolderMap[instanceKey.ToString()];
            }

            string area = this.GetInstanceArea();

            bool isAreaOrParamModified = this.AreaOrParametersModified(equipFolderMap, cluster, area);

            // The record is rewritten only when the facet is new to the cluster, its hierarchy,
            // area or parameters changed, the cluster was renamed, or an import is running.
            // Otherwise the table is left untouched.
            if (equipFolderMap == null || equipFolderMap.OriginalFolderHierarchy != currentHierarchy || isAreaOrParamModified || this.IsCallFromProjectImport)
            {
                //// Get Equipment Table.
                UpdateTable equipmentUpdateTable = VjcProjectHelper.GetEquipmentTable(this.Updates);

                //// Get Equipment UpdateRecord.
                IDictionary<string, string> updateRecord = this.CreateRecord(equipName, this.Facet.ProjectFacetInstance, out generateResult);

                if (generateResult == GenerateResult.FailureStop)
                {
                    return GenerateResult.FailureStop;
                }

                // A row that was already found in the update table is not added again unless area
                // or parameters changed. This avoids a duplicate pending row.
                if (!this.IsFromUpdateTable || isAreaOrParamModified)
                {
                    // The earlier pending row with the same NAME is replaced rather than kept
                    // alongside the new row.
                    if (this.UpdateRecords != null && this.DbfRecords != null && this.UpdateRecords["NAME"] == updateRecord["NAME"])
                    {
                        equipmentUpdateTable.UpdateRecords.Remove(this.UpdateRecords);
                    }

                    equipmentUpdateTable.UpdateRecords.Add(updateRecord);
                }

                // This only covers entries that were absent. When the outer condition is false,
                // equipFolderMap is already non-null here, because a null map always makes that
                // condition true.
                if (equipFolderMap == null)
                {
                    equipFolderMap = new EquipmentElementInformation(instanceKey, this.GetItemName(this.Facet));
                }
            }

            // This if statement handles 3 cases:
            // Case 1: A facet is moved from parent cluster to another cluster
            // Case 2: A facet is renamed and also moved from parent cluster to another
            // Case 3: A facet is renamed
            if (this.Facet.GenerationState == GenerationState.OutOfDate || EquipmentParameterGeneratorHelper.CheckIfClusterMovedForGenie(cluster, this.Facet))
            {
                this.HandleMovedFacets();
            }

            equipFolderMap.Name = GetItemName(this.Facet);
            equipFolderMap.UpdateEquipmentElementInformation(equipName, folderPath.Keys.Last(), this.GetGeneratorType(), area, cluster, this.DataProvider.IsDefaultCluster);

            // The entry is added only once. Later runs change the same object in place, through
            // line 359.
            if (!cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(instanceKey.ToString()))
            {
                cluster.EquipHierarchyData.InstanceFolderMap.Add(instanceKey.ToString(), equipFolderMap);
            }

            this.Name = equipName;
            this.Facet.EquipmentGenerationType = this.GetGeneratorType();
            return GenerateResult.AllDone;
        }

        /// <summary>
        /// Gets Instance Area.
        /// </summary>
        /// <returns>Instance Area</returns>
        private string GetInstanceArea()
        {
            string area = this.Updates.GetAreaforInstance(this.Facet.InstanceKey);
            // A null from the cache means nothing is cached yet. In that case "$Area" is read once
            // and cached, even when that value is itself null.
            if (area == null)
            {
                InstanceParameter areaParameter = this.Facet.ProjectFacetInstance.ExposedParameters.FirstOrDefault(p => p.Identifier == "$Area");
                area = areaParameter?.Value;
                this.Updates.UpdateAreaofInstance(this.Facet.InstanceKey, area);
            }

            return area;
        }

        /// <summary>
        /// Check for Area or Parameters is modified or not.
        /// </summary>
        /// <param name="equipFolderMap">equipmentFolderMap for current facet.</param>
        /// <param name="cluster">Parent Cluster.</param>
        /// <param name="area">Current Instance Area.</param>
        /// <returns>true/false</returns>
        private bool AreaOrParametersModified(EquipmentElementInformation equipFolderMap, Cluster cluster, string area)
        {
            bool isAreaModified = this.IsAreaModified(equipFolderMap, area);

            // Parameters are compared only for explicit generation. Implicit generation has its
            // own test, IsImplicitAndHavingEquipment.
            bool isParamModified = (this.GetGeneratorType() != EquipmentGenerationType.Implicit) && (this.AreParametersModified());

            bool isModified = (isAreaModified || isParamModified || (cluster.OldClusterName != cluster.Identifier) || this.IsImplicitAndHavingEquipment()) ? true : false;
            return isModified;
        }

        /// <summary>
        /// Check for implicit generation and element has been found.
        /// </summary>
        /// <returns>true/false</returns>
        private bool IsImplicitAndHavingEquipment()
        {
            return this.GetGeneratorType() == EquipmentGenerationType.Implicit && this.Element != null;
        }

        /// <summary>
        /// This method performs the required action when the facet is moved into another cluster
        /// </summary>
        private void HandleMovedFacets()
        {
            Cluster facetMovedFromCluster = null;
            if (this.Facet is GenieProjectFacet)
            {
                // Genie facets keep the source cluster key directly. Data facets find it through
                // the cluster that owns their previous tag container.
                facetMovedFromCluster = this.Cluster.Parent.Clusters.FirstOrDefault(x => x.Key == (this.Facet as GenieProjectFacet).ClusterKey);
            }
            else
            {
                facetMovedFromCluster =
                this.Cluster.Parent.Clusters.Select(cluster => cluster.Tags.FirstOrDefault(container => container.Key == this.Facet.PreviousContainerId))
                .Where(previousContainer => previousContainer != null)
                .Select(previousContainer => previousContainer.Parent)
                .FirstOrDefault();
            }

            if (facetMovedFromCluster != null)
            {
                this.HandleMovedFacets(facetMovedFromCluster);
            }
            else
            {
                if (this.Facet is DataProjectFacet)
                {
                    // When there is no previous container, every other cluster is searched for a
                    // folder-map entry under this facet's key. The current cluster is excluded so
                    // it is not treated as the source.
                    IEnumerable<Cluster> clusters = this.Cluster.Parent.Clusters.Where(x => x.Key != (this.Facet.Parent as TagContainer).Parent.Key);

                    Cluster facetMovedFromClusterFromReferencedFacets = null;

                    foreach (Cluster cluster in clusters)
                    {
                        if (cluster.EquipHierarchyData == null)
                        {
                            this.Updates.LoadEquipData(cluster);
                        }

                        var instanceKey = this.Facet.InstanceKey.ToString();
                        EquipmentGenerationType previousType = GetPreviousGenerationType(this.Facet);
                        if (previousType != EquipmentGenerationType.Implicit)
                        {
                            // Explicit entries are stored under the facet key, and implicit
                            // entries under the instance key. The same rule appears in
                            // HandleDeletedFacets and BuildEquipmentFolderMap.
                            instanceKey = this.Facet.Key.ToString();
                        }

                        if (!string.IsNullOrEmpty(instanceKey) && cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(instanceKey))
                        {
                            facetMovedFromClusterFromReferencedFacets = cluster;
                            break;
                        }
                    }

                    if (facetMovedFromClusterFromReferencedFacets != null)
                    {
                        this.HandleMovedFacets(facetMovedFromClusterFromReferencedFacets);
                    }
                }
            }
        }

        /// <summary>
        /// This method performs the required action when the facet is moved into another cluster
        /// </summary>
        /// <param name="facetMovedFromCluster">the cluster from which the facet is moved</param>
        private void HandleMovedFacets(Cluster facetMovedFromCluster)
        {
            // A facet whose source is the current cluster has not really moved, and cleaning up
            // here would delete its live entry.
            if (facetMovedFromCluster.Key != this.Cluster.Key)
            {
                if (facetMovedFromCluster.EquipHierarchyData == null)
                {
                    this.Updates.LoadEquipData(facetMovedFromCluster);
                }

                HandleDeletedFacets(this.Facet, facetMovedFromCluster, this.Updates, true);
            }
        }

        /// <summary>
        /// Method to get Equipment Data From Update Table.
        /// </summary>
        /// <param name="cluster">current Cluster.</param>
        /// <param name="facet">current Facet.</param>
        /// <param name="update">basic type object.</param>
        /// <param name="isCallFromImport">Flag to check whether it is called from import</param>
        public static void BuildEquipmentFolderMap(Cluster cluster, SupervisionProjectFacet facet, VjcBulkUpdate update, bool isCallFromImport = false)
        {
            Cluster currentCluster = cluster;
            string instanceKey = facet.EquipmentGenerationType != EquipmentGenerationType.Implicit ? facet.Key.ToString() : GetInstanceKey(facet).ToString();

            // Facets that are new in an import have no stored entry yet, so there is nothing to
            // reconcile.
            if (isCallFromImport && facet.AssignmentState == AssignmentState.New)
            {
                return;
            }

            if (facet.AssignmentState != AssignmentState.NotAssigned && facet.GenerationState != GenerationState.NonGenerated)
            {
                //// AssignmentState Deleted or Hard Deleted
                if (facet.AssignmentState == AssignmentState.Deleted || facet.AssignmentState == AssignmentState.HardDeleted)
                {
                    HandleDeletedFacets(facet, currentCluster, update);
                }
                else
                {
                    //// Normal facet
                    if (instanceKey != null && currentCluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(instanceKey))
                    {
                        if (CanDeleteEquipRecord(false, facet, update, facet.EquipmentGenerationType))
                        {
                            HandleOutOfDateFacets(facet, cluster, update);
                        }
                    }
                }
            }
            else if (facet.AssignmentState == AssignmentState.NotAssigned && facet.GenerationState == GenerationState.Generated)
            {
                //// represents facet moved to another container or cluster
                if (instanceKey != null && currentCluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(instanceKey))
                {
                    EquipmentElementInformation equipmentFolderMap = currentCluster.EquipHierarchyData.InstanceFolderMap[instanceKey];
                    if (equipmentFolderMap != null)
                    {
                        // The stored hierarchy is converted to the dotted form before the
                        // equipment record is added again, even though the folder map itself is
                        // left unchanged.
                        string folderHierarchy = GetFolderHierarchy(equipmentFolderMap.OriginalFolderHierarchy);
                        HandleAssignedFacets(equipmentFolderMap.EquipName, folderHierarchy, update, cluster);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the instance key
        /// </summary>
        /// <param name="facet">The facet</param>
        /// <returns>The Instance Key</returns>
        private static long GetInstanceKey(SupervisionProjectFacet facet)
        {
            return facet.ProjectFacetInstance?.Key ?? facet.InstanceKey;
        }

        /// <summary>
        /// Method to get Existing Equipment data
        /// </summary>
        /// <param name="facet">current Facet.</param>
        /// <returns>EquipmentGenerationType</returns>
        public static EquipmentGenerationType GetPreviousGenerationType(SupervisionProjectFacet facet)
        {
            //// For Non Genie facets new folder hierarchy does not get added, so old and new folder hierarchy will always be same
            //// Because of this we need to store previous generation type in XML and improt it

            return facet.EquipmentGenerationType;
        }

        private Cluster GetPreviousClusterOnFacetMove(Cluster cluster)
        {
            if (this.Facet is GenieProjectFacet)
            {
                if (this.Facet.PreviousContainerId != cluster.Key)
                {
                    return cluster.Parent.Clusters.FirstOrDefault(x => x.Key == this.Facet.PreviousContainerId);
                }
            }
            else if (this.Facet is DataProjectFacet)
            {
                IList<Cluster> clusters = cluster.Parent.Clusters;
                Cluster previousContainer = null;
                foreach (Cluster clus in clusters)
                {
                    if (clus.Tags.Any(tagContainer => tagContainer.Key == this.Facet.PreviousContainerId))
                    {
                        previousContainer = clus;
                        break;
                    }
                }

                if (previousContainer?.Key != cluster.Key)
                {
                    return previousContainer;
                }
            }

            return null;
        }

        /// <summary>
        /// HandleOutOfDate Facets
        /// </summary>
        /// <param name="facet">current Facet</param>
        /// <param name="cluster">current Cluster</param>
        /// <param name="update">bulk updates</param>
        /// <param name="key">updated key</param>
        private static void HandleOutOfDateFacets(SupervisionProjectFacet facet, Cluster cluster, VjcBulkUpdate update, string key = null)
        {
            /* Condition for setting  the key based on the data available. 
            If the key is not set in previous cases then use this for GenieProjectFacets, folder map in the XML file has the EntityKey.*/

            if (string.IsNullOrEmpty(key))
            {
                key = facet.EquipmentGenerationType != EquipmentGenerationType.Implicit ? facet.Key.ToString() : facet.InstanceKey.ToString();
            }

            if (cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(key))
            {
                EquipmentElementInformation equipInfo = cluster.EquipHierarchyData.InstanceFolderMap[key];
#pragma warning disable SA1508 // ClosingCurlyBracketsMustNotBePrecededByBlankLine
                if (CheckforDuplicateEquipmentName(cluster, equipInfo.OriginalFolderHierarchy, equipInfo.EquipName, key))
                {

                    DeleteEquipRecords(update, cluster, equipInfo.EquipName);
                }

                // The folder-map entry is removed whether or not the record was deleted. A shared
                // name therefore stays in the table while this facet's mapping goes.
                cluster.EquipHierarchyData.InstanceFolderMap.Remove(key);
            }
#pragma warning restore SA1508 // ClosingCurlyBracketsMustNotBePrecededByBlankLine
        }

        /// <summary>
        /// Handling Assigned Facets
        /// </summary>
        /// <param name="equipName">Equipment Name</param>
        /// <param name="folderHierarchy">Folder Hierarchy</param>
        /// <param name="update">bulk update</param>
        /// <param name="cluster">Current Cluster</param>
        private static void HandleAssignedFacets(string equipName, string folderHierarchy, VjcBulkUpdate update, Cluster cluster)
        {
            //// Not modifing any data in folderMap, Adding record to equipment table.
            update.AddEquipmentRecord(equipName, folderHierarchy, cluster);
        }

        /// <summary>
        /// Check whether Equipment is moved/Deleted
        /// </summary>
        /// <param name="updateEquipNameFlag">Whether to update equipment name</param>
        /// <param name="dataProjectFacet">Facets associated to containers</param>
        /// <param name="vjcBulkUpdate">vjcBulkupdate instance</param>
        /// <param name="generationType">Current Equipment generation type</param>
        /// <param name="isMoved">whether facet is moved or not</param>
        /// <param name="handleDeletedCluster">Whether cluster is deleted</param>
        /// <param name="isContainerDelete">Whether Container is deleted</param>
        /// <returns>TRUE or false</returns>
        public static bool CanDeleteEquipRecord(bool updateEquipNameFlag, SupervisionProjectFacet dataProjectFacet, VjcBulkUpdate vjcBulkUpdate, EquipmentGenerationType generationType, bool isMoved = false, Cluster handleDeletedCluster = null, bool isContainerDelete = false)
        {
            var implicitProjectFacets = new List<ProjectFacet>();
            Cluster cluster = null;
            bool isDeletedCluster = false;

            //// Deleted Equipment check
            if ((generationType != EquipmentGenerationType.Implicit) && (GetPreviousGenerationType(dataProjectFacet) != EquipmentGenerationType.Implicit))
            {
                return true;
            }

            ////defect sonarqube
            if (handleDeletedCluster != null)
            {
                cluster = handleDeletedCluster;
                isDeletedCluster = true;
            }
            else
            {
                VjcProject project = null;
                if (dataProjectFacet is DataProjectFacet)
                {
                    cluster = (dataProjectFacet.Parent as VjcRecordContainer).Parent;
                }

                if (dataProjectFacet is GenieProjectFacet)
                {
                    cluster = VjcProjectHelper.GetClusterForFacet(dataProjectFacet, vjcBulkUpdate);
                }

                if (cluster == null)
                {
                    project = dataProjectFacet.Parent.ParentProject as VjcProject;
                    cluster = project.Clusters.FirstOrDefault();
                }
            }

            List<ProjectFacet> allProjectFacets = new List<ProjectFacet>();
            var facets = VjcProjectHelper.GetDataProjectFacets(dataProjectFacet, vjcBulkUpdate);
            if (facets.Any())
            {
                allProjectFacets.AddRange(facets);
            }

            var genieFacets = VjcProjectHelper.GetGenieProjectFacets(dataProjectFacet, vjcBulkUpdate);
            allProjectFacets.AddRange(genieFacets);

            bool isFacetAssigned = true;

            // Removing facet as we are not processing it separatly to handleUpdated logic here
            // this would cause internalDiagram.Dbf files to be removed during equipment moves:
            implicitProjectFacets = allProjectFacets.Where(
                x => x.Key != dataProjectFacet.Key && VjcProjectHelper.CheckEquipmentGenerationType(x, vjcBulkUpdate) == EquipmentGenerationType.Implicit).ToList();
            if (allProjectFacets.Count > 0)
            {
                //// Check whether the facet is just assigned to container or is it generated
                if (allProjectFacets.Any(projFacet =>
                    projFacet.Key != dataProjectFacet.Key
                    && projFacet.GenerationState != GenerationState.NonGenerated
                    && implicitProjectFacets.Any()))
                {
                    isFacetAssigned = false;
                }

                if (isFacetAssigned)
                {
                    return true;
                }
            }

            EquipmentGenerationType lastGenerationType = GetPreviousGenerationType(dataProjectFacet);
            // A move away from implicit generation frees the shared record. A move to implicit
            // frees it only when no other facet still holds it.
            if (lastGenerationType != generationType)
            {
                if (lastGenerationType == EquipmentGenerationType.Implicit)
                {
                    if (!GetFacetAssignedFlag(updateEquipNameFlag, vjcBulkUpdate, dataProjectFacet, allProjectFacets, implicitProjectFacets, cluster, isDeletedCluster, isMoved, false))
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }

            //// Check is facet assigned to cluster.
            bool isAssigned = GetFacetAssignedFlag(
                updateEquipNameFlag,
                vjcBulkUpdate,
                dataProjectFacet,
                allProjectFacets,
                implicitProjectFacets,
                cluster,
                isDeletedCluster,
                isMoved,
                isContainerDelete);
            if (!isAssigned)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method to to get Facet is assigned to cluster or not.
        /// </summary>
        /// <param name="updateEquipNameFlag">Whether to update equipment name</param>
        /// <param name="vjcBulkUpdate">vjc bulk updates</param>
        /// <param name="supervisionProjectFacet">Supervision Project Facet</param>
        /// <param name="allProjectFacets">all project facets</param>
        /// <param name="implicitProjectFacets">Implicit facets</param>
        /// <param name="cluster">Current Cluster</param>
        /// <param name="isDeletedCluster">Whether cluster is deleted or not</param>
        /// <param name="isMoved">Facet is moved or not</param>
        /// <param name="isContainerDelete">Whether Container is deleted</param>
        /// <returns>TRUE or Flase</returns>
        private static bool GetFacetAssignedFlag(bool updateEquipNameFlag, VjcBulkUpdate vjcBulkUpdate, SupervisionProjectFacet supervisionProjectFacet, List<ProjectFacet> allProjectFacets, List<ProjectFacet> implicitProjectFacets, Cluster cluster, bool isDeletedCluster, bool isMoved, bool isContainerDelete)
        {
            string facetProjectIdentifier;
            if (isDeletedCluster)
            {
                if (!CheckForAssignedProjectFacet(supervisionProjectFacet, implicitProjectFacets, isContainerDelete))
                {
                    return false;
                }
            }

            if (implicitProjectFacets.Any())
            {
                // When every other implicit facet is pending removal or will generate again, none
                // of them keeps the old record.
                if (implicitProjectFacets.All(x => x.IsAssignmentToBeDeleted() || (x.CanGenerate())))
                {
                    return false;
                }
            }

            ////Defect: Product Explorer Container has Implicit facets
            bool isExists = false;
            facetProjectIdentifier = VjcProjectHelper.GetProjectIdentifier(supervisionProjectFacet);
            // The record is kept only when another generated implicit facet of the same instance
            // and project identifier resolves to this same cluster.
            isExists = implicitProjectFacets.Any(projectFacet => (supervisionProjectFacet.InstanceKey == projectFacet.InstanceKey) && VjcProjectHelper.GetProjectIdentifier(projectFacet) == facetProjectIdentifier && VjcProjectHelper.GetClusterIdentifier(projectFacet, vjcBulkUpdate) == cluster?.Identifier && projectFacet.GenerationState != GenerationState.NonGenerated);

            return isExists;
        }

        /// <summary>
        /// Check whether Container is assigned to facet or not
        /// </summary>
        /// <param name="facet">Current Project Facet</param>
        /// <param name="implicitProjectFacets">Implicit Project facet</param>
        /// <param name="isContainerDelete">Is container dleted.</param>
        /// <returns>True/False</returns>
        private static bool CheckForAssignedProjectFacet(SupervisionProjectFacet facet, IList<ProjectFacet> implicitProjectFacets, bool isContainerDelete)
        {
            bool isCanDelete = false;
            // When the facet kinds differ, a Genie facet and a Data facet for the same instance,
            // the other kind takes over the record and the check passes on.
            if (facet is DataProjectFacet && implicitProjectFacets.Any(x => x is GenieProjectFacet))
            {
                isCanDelete = true;
            }
            else if (facet is GenieProjectFacet && implicitProjectFacets.Any(x => x is DataProjectFacet))
            {
                isCanDelete = true;
            }
            else
            {
                // When a whole container is deleted, its same-kind facets all go, so nothing keeps
                // the record.
                if (isContainerDelete)
                {
                    return false;
                }

                isCanDelete = implicitProjectFacets.Any(x => !x.IsAssignmentToBeDeleted());
            }

            return isCanDelete;
        }

        /// <summary>
        /// Remove folder map entry for facet if can be deleted.
        /// </summary>
        /// <param name="dataProjectFacet">Data Facet.</param>
        /// <param name="cluster">Current Cluster.</param>
        /// <param name="updates">Bulk Updates.</param>
        /// <param name="isFacetMoved">checks whether the facet is moved or not</param>
        private static void HandleDeletedFacets(SupervisionProjectFacet dataProjectFacet, Cluster cluster, VjcBulkUpdate updates, bool isFacetMoved = false)
        {
            string instanceKey = dataProjectFacet.InstanceKey.ToString();
            EquipmentGenerationType previousType = GetPreviousGenerationType(dataProjectFacet);
            if (previousType != EquipmentGenerationType.Implicit)
            {
                instanceKey = dataProjectFacet.Key.ToString();
            }

            Cluster handleDeletedCluster = null;
            if (isFacetMoved)
            {
                handleDeletedCluster = cluster;
            }

            if (CanDeleteEquipRecord(true, dataProjectFacet, updates, dataProjectFacet.EquipmentGenerationType, isFacetMoved, handleDeletedCluster))
            {
                VerifyAndDeleteDuplicateEquipment(cluster, updates, instanceKey);
            }
        }

        /// <summary>
        /// Method to Verify And Delete Duplicate Equipment EquipName.
        /// </summary>
        /// <param name="cluster">Parent Cluster</param>
        /// <param name="updates">updates</param>
        /// <param name="facetKey">facet Key</param>
        public static void VerifyAndDeleteDuplicateEquipment(Cluster cluster, VjcBulkUpdate updates, string facetKey)
        {
            if (cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(facetKey))
            {
                EquipmentElementInformation equipInfo = cluster.EquipHierarchyData.InstanceFolderMap[facetKey];
#pragma warning disable SA1508 // ClosingCurlyBracketsMustNotBePrecededByBlankLine
                if (CheckforDuplicateEquipmentName(cluster, equipInfo.OriginalFolderHierarchy, equipInfo.EquipName, facetKey))
                {
                    DeleteEquipRecords(updates, cluster, equipInfo.EquipName);
                }

                cluster.EquipHierarchyData.InstanceFolderMap.Remove(facetKey);
            }
#pragma warning restore SA1508 // ClosingCurlyBracketsMustNotBePrecededByBlankLine
        }

        /// <summary>
        /// Delete Equipment record from Vjc Database.
        /// </summary>
        /// <param name="updates">updates</param>
        /// <param name="cluster">Current Cluster</param>
        /// <param name="equipName">Equipment Name</param>
        private static void DeleteEquipRecords(VjcBulkUpdate updates, Cluster cluster, string equipName)
        {
            UpdateTable updateTable = VjcProjectHelper.GetEquipmentTable(updates);

            // The delete key is the name and cluster key, matching the SOCOID column that created
            // records carry.
            DbfKeyCollection dbfKeyCollection = new DbfKeyCollection { equipName, cluster.Key.ToString() };
            updateTable.DeleteRecords.Add(dbfKeyCollection);
        }

        /// <summary>
        /// Check for Duplicate Equipment name
        /// </summary>
        /// <param name="cluster">current Cluster</param>
        /// <param name="folderHierarchy">folder Hierarchy</param>
        /// <param name="equipmentName">Equipment Name</param>
        /// <param name="key">Facet key</param>
        /// <returns>True/False</returns>
        private static bool CheckforDuplicateEquipmentName(Cluster cluster, string folderHierarchy, string equipmentName, string key)
        {
            bool isCheckSuccessFul = false;

            /*
            Vaildate duplicate equipment name with cluster identifier, if cluster identifier is not available then vaildate using facet cluster key */
            string uniqueEquipment = GetEquipmentKey(cluster, equipmentName);

            // Rows are grouped by cluster-qualified equipment key and compared without regard to
            // case, so "A_Pump" and "a_pump" fall in one group. The result is true when the name
            // may be deleted: either no group matches, or the group has fewer than two rows, or no
            // other entity key in the group shares the same folder hierarchy once backslashes and
            // dots are treated alike.
            var validateEquipName = cluster.EquipHierarchyData.InstanceFolderMap.GroupBy(x => x.Value.EquipmentKey).Where(x => x.Key.Equals(uniqueEquipment, StringComparison.OrdinalIgnoreCase));
            foreach (var equip in validateEquipName)
            {
                // A single row under this key means only the entry being removed uses the name, so
                // its equipment record can go.
                if (equip.Count() < 2)
                {
                    isCheckSuccessFul = true;
                    break;
                }

#pragma warning disable SA1118 // ParameterMustNotSpanMultipleLines. Lambda would look awkward with parameter line break
                // With two or more rows, the record is kept only when another entity, under a
                // different key, maps to the same hierarchy. For example, "A\B" and "A.B" count as
                // the same hierarchy here.
                isCheckSuccessFul = !equip.Any(x => (x.Value.EntityKey.ToString() != key) && x.Value.OriginalFolderHierarchy.Replace("\\", ".").Equals(folderHierarchy.Replace("\\", ".")));
#pragma warning restore SA1118
            }

            // An empty group set means no stored entry uses this name, so deleting the record
            // leaves nothing pointing at it.
            if (validateEquipName.Count() == 0)
            {
                isCheckSuccessFul = true;
            }

            return isCheckSuccessFul;
        }

        /// <summary>
        /// Method to Check Parameter Modified or not
        /// </summary>
        /// <returns>True/False</returns>
        private bool AreParametersModified()
        {
            bool result;
            if (this.Facet.GeneratedData == null)
            {
                result = false;
            }
            else
            {
                // When no stored data exists for this element type, the element counts as changed.
                // This assumes Element is set, because its Type is read here.
                ElementData elementData = this.Facet.GeneratedData.FirstOrDefault(x => x.Type == this.Element.Type);
                if (elementData == null)
                {
                    result = true;
                }
                else
                {
                    foreach (var paramValueMap in elementData.ParameterValueMapping)
                    {
                        var parameter = this.Element.Parameters.FirstOrDefault(x => x.Identifier == paramValueMap.Key);
                        // A stored parameter that no longer exists, or whose value differs, counts
                        // as a change. The first mismatch ends the scan.
                        if (parameter == null || parameter.GetStringValue() != paramValueMap.Value)
                        {
                            result = true;
                            return result;
                        }
                    }

                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Get Data from Table using Equipment Name
        /// </summary>
        /// <param name="updateTable">Update Table</param>
        /// <param name="equipName">Equipment Name</param>
        /// <returns>Dictionary Record</returns>
        internal IDictionary<string, string> GetExistingRecordFromUpdateTable(UpdateTable updateTable, string equipName)
        {
            string clusterKey = this.Cluster.Key.ToString();
            if (this.IsCallFromProjectImport)
            {
                // During import, rows are matched by cluster name, with an empty name for the
                // default cluster. At other times they are matched by cluster key in SOCOID.
                string clusterName = DataProvider.IsDefaultCluster ? string.Empty : this.Cluster.Identifier;
                var record = updateTable.UpdateRecords.FirstOrDefault(existingRecord => existingRecord["CLUSTER"].Equals(clusterName) && existingRecord["NAME"].Equals(equipName, StringComparison.OrdinalIgnoreCase));
                return record;
            }
            else
            {
                var record = updateTable.UpdateRecords.FirstOrDefault(existingRecord => existingRecord["SOCOID"].Equals(clusterKey) && existingRecord["NAME"].Equals(equipName, StringComparison.OrdinalIgnoreCase));
                return record;
            }
        }

        /// <summary>
        /// Creates the record.
        /// </summary>
        /// <param name="equipmentName">The name.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="generateResult">The generation result.</param>
        /// <returns><see cref="UpdateRecord" /></returns> 
        private IDictionary<string, string> CreateRecord(string equipmentName, Instance instance, out GenerateResult generateResult)
        {
            bool isValidFacet = false;
            generateResult = GenerateResult.AllDone;
            IDictionary<string, string> recordDictionary;
            if (this.Element != null && !EquipmentElementGeneratorFactory.IsElementDisabled(this.Element))
            {
                var equipmentRecord = this.CreateEquipmentRecord(equipmentName, instance, out isValidFacet);
                recordDictionary = equipmentRecord;
            }
            else
            {
                recordDictionary = this.CreateImplicitRecord(equipmentName, instance, out isValidFacet);
            }

            if (!isValidFacet)
            {
                generateResult = GenerateResult.FailureStop;
            }

            return recordDictionary;
        }

        /// <summary>
        /// Create Equipment record.
        /// </summary>
        /// <param name="equipmentName">Equipment Name</param>
        /// <param name="instance">Instance Name</param>
        /// <param name="isSuccess">Is valid facet</param>
        /// <returns>Equipment Record</returns>
        private Dictionary<string, string> CreateEquipmentRecord(string equipmentName, Instance instance, out bool isSuccess)
        {
            Dictionary<string, string> returnRecord = new Dictionary<string, string>();
            isSuccess = true;
            var record = this.GetDataFromTableOrDbfFile(VjcProjectHelper.GetEquipmentTable(this.Updates), equipmentName);

            if (VjcObjectModelHelper.VjcPropertyColumnNameMap.TryGetValue(this.Element.ClassName, out IDictionary<string, string> columnMappings))
            {
                var isFacetOutOfDateAssigned = this.IsAssignedOutOfDate();
                var isAssignedNonGenerated = this.IsAssignedNonGenerated();
                foreach (var parameter in this.Element.Parameters)
                {
                    if (columnMappings.TryGetValue(parameter.Identifier, out string mappingColumnValue))
                    {
                        if (mappingColumnValue == "NAME")
                        {
                            // Only the first parameter that maps to NAME is kept, and it always
                            // carries the generated name, not the parameter value.
                            if (!returnRecord.ContainsKey("NAME"))
                            {
                                returnRecord.Add(mappingColumnValue, equipmentName);
                            }
                        }
                        else
                        {
                            // The first invalid custom pin stops the scan and makes the record
                            // fail. The partial dictionary is returned but is not used, because
                            // Generate stops.
                            if (VjcProjectHelper.ValidateCustomPin(parameter))
                            {
                                isSuccess = false;
                                this.validationResult.AddErrorMessage(this.ConstructErrorMessage(equipmentName, parameter, parameter.GetStringValue()));
                                return returnRecord;
                            }

                            // An empty value keeps the existing stored column when the facet is
                            // out of date but equipment already exists, or is assigned but not
                            // generated. Otherwise it would blank out data that was entered
                            // before.
                            if (parameter.GetStringValue() == null && isFacetOutOfDateAssigned && this.IsEquipmentAlreadyExists && record != null && record.ContainsKey(mappingColumnValue))
                            {
                                returnRecord.Add(mappingColumnValue, record[mappingColumnValue]);
                            }
                            else if (record != null && isAssignedNonGenerated && string.IsNullOrEmpty(parameter.GetStringValue()) && record.ContainsKey(mappingColumnValue))
                            {
                                returnRecord.Add(mappingColumnValue, record[mappingColumnValue]);
                            }
                            else
                            {
                                returnRecord.Add(mappingColumnValue, parameter.GetStringValue());
                            }
                        }
                    }
                }

                returnRecord.Add("SOCOID", this.Cluster.Key.ToString());
            }
    
            var area = instance.ExposedParameters.Where(a => a.Identifier == "$Area").Select(a => a.Value);
            returnRecord.Add("AREA", area.FirstOrDefault());
            returnRecord.Add("CLUSTER", this.IsDefaultCluster ? string.Empty : this.Cluster.Identifier);
            return returnRecord;
        }

        /// <summary>
        /// Get Data from Table using Equipment Name
        /// </summary>
        /// <param name="table">Update Table</param>
        /// <param name="equipmentName">Equipment Name</param>
        /// <returns>Dictionary Record</returns>
        public IDictionary<string, string> GetDataFromTableOrDbfFile(UpdateTable table, string equipmentName)
        {
            // The flag is reset on every call, because Generate reads it after CreateRecord to
            // decide whether to add a row.
            this.IsFromUpdateTable = false;
            var tskFromUpdateTable = Task.Run(() => this.GetExistingRecordFromUpdateTable(table, equipmentName));

            var tskFromDbfFile = Task.Run(() => this.GetEquipmentDbfRecords(equipmentName));

            // The two lookups run in parallel and both are awaited. A row in the update table
            // takes priority over the DBF row.
            Task.WaitAll(tskFromUpdateTable, tskFromDbfFile);

            if (tskFromUpdateTable.Result != null)
            {
                this.UpdateRecords = tskFromUpdateTable.Result;
                this.IsFromUpdateTable = true;
            }

            this.DbfRecords = tskFromDbfFile.Result;

            // The DBF row is copied, so the changes CreateImplicitRecord makes do not alter the
            // cluster's cached DBF data.
            return this.IsFromUpdateTable ? this.UpdateRecords : tskFromDbfFile.Result.ToDictionary(entry => entry.Key, entry => entry.Value);
        }

        /// <summary>
        /// Method to constrct error list.
        /// </summary>
        /// <param name="participantIdentifier">Participant identifier</param>
        /// <param name="parameter">parameter name.</param>
        /// <param name="address">address field value</param>
        /// <returns>Error message</returns>
        private string ConstructErrorMessage(string participantIdentifier, Parameter parameter, string address)
        {
            object[] parameters = { this.Facet.Parent.Identifier, this.Facet.Identifier, participantIdentifier, parameter.Identifier, address };
            string errorMessage = string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName:  '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}' contains invalid characters.", parameters);
            return errorMessage;
        }

        /// <summary>
        /// Gets Dbf Records From Equipment File.
        /// </summary>
        /// <param name="equipmentName">Equipment Name.</param>
        /// <returns>Record dictionary</returns>
        private IDictionary<string, string> GetEquipmentDbfRecords(string equipmentName)
        {
            Dictionary<string, string> emptyRecord = new Dictionary<string, string>();

            ////Get old record when old cluster identifier exists in socoEos
            var oldRecord = this.Cluster.EquipmentDataFromDBF.FirstOrDefault(record => record["NAME"] == equipmentName && record.ContainsKey("SOCOID") && record["SOCOID"] == this.Cluster.Key.ToString());
            if (oldRecord != null)
            {
                return oldRecord;
            }

            ////Get old record when old cluster identifier does not exists in socoEos
            var clusterRecord = this.Cluster.EquipmentDataFromDBF.FirstOrDefault(record => record["NAME"] == equipmentName && record.ContainsKey("CLUSTER") && record["CLUSTER"] == this.Cluster.Identifier);
            if (clusterRecord != null)
            {
                return clusterRecord;
            }

            ////Get record with equipment name
            var equipmentNameRecord = this.Cluster.EquipmentDataFromDBF.FirstOrDefault(record => record["NAME"] == equipmentName);
            if (equipmentNameRecord != null)
            {
                return equipmentNameRecord;
            }

            return emptyRecord;
        }

        /// <summary>
        /// Create Implicit Equipment record.
        /// </summary>
        /// <param name="equipName">Equipment Name</param>
        /// <param name="instance">Instance Name</param>
        /// <param name="isSuccess">Is valid facet</param>
        /// <returns>Equipment Record</returns>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Reviewed. Suppression is OK here.")]
        public IDictionary<string, string> CreateImplicitRecord(string equipName, Instance instance, out bool isSuccess)
        {
            isSuccess = true;
            IDictionary<string, string> returnRecord = this.GetDataFromTableOrDbfFile(VjcProjectHelper.GetEquipmentTable(this.Updates), equipName);
            string cluster = this.IsDefaultCluster ? string.Empty : this.Cluster.Identifier;

            // When no row exists, the record starts from the name alone, and the remaining columns
            // are added below.
            if (returnRecord == null || returnRecord.Count == 0)
            {
                returnRecord = new Dictionary<string, string> { { "NAME", equipName } };
            }

            if (!returnRecord.ContainsKey("CLUSTER"))
            {
                returnRecord.Add("CLUSTER", cluster);
            }
            else
            {
                returnRecord["CLUSTER"] = cluster;
            }

            var area = instance.ExposedParameters.Where(a => a.Identifier == "$Area").Select(a => a.Value);

            if (!returnRecord.ContainsKey("AREA"))
            {
                returnRecord.Add("AREA", area.FirstOrDefault());
            }
            else
            {
                returnRecord["AREA"] = area.FirstOrDefault();
            }

            var desc = instance.ExposedParameters.Where(a => a.Identifier == "$Description").Select(a => a.Value);

            if (!returnRecord.ContainsKey("COMMENT"))
            {
                returnRecord.Add("COMMENT", desc.FirstOrDefault());
            }
            else
            {
                returnRecord["COMMENT"] = desc.FirstOrDefault();
            }

            if (!returnRecord.ContainsKey("SOCOID"))
            {
                returnRecord.Add("SOCOID", string.Format(CultureInfo.InvariantCulture, this.Cluster.Key.ToString()));
            }
            else
            {
                returnRecord["SOCOID"] = string.Format(CultureInfo.InvariantCulture, this.Cluster.Key.ToString());
            }

            return returnRecord;
        }

        /// <summary>
        /// Handles the NonGenerated state of the current participant.
        /// Nothing special is done here because NonGenerated means that the instance has not changed compared to the last generation.
        /// </summary>
        /// <returns>GenerateResult.AllDone</returns>
        public override GenerateResult HandleNonGenerated()
        {
            return GenerateResult.AllDone;
        }

        /// <summary>
        /// Handles the Deleted state of the current participant.
        /// </summary>
        /// <returns>GenerateResult.AllDone</returns>
        public override GenerateResult HandleDeleted()
        {
            // get Instance Key
            long instanceKey = this.GetItemKey(this.Facet);

            // Get the current Cluster.
            if (this.Cluster == null)
            {
                // A deleted facet may have no cluster attached. The first cluster of the project
                // is the fallback, so the cleanup still runs.
                this.Cluster = VjcProjectHelper.GetClusterForDeletedInstance(this.Facet, this.Facet.Parent.ParentProject, this.Updates);
                if (this.Cluster == null)
                {
                    this.Cluster = (this.Facet.Parent.ParentProject as VjcProject).Clusters.FirstOrDefault();
                }
            }

            // Load Equip data into Cluster Identifier Updates table. 
            if (this.Cluster != null && this.Cluster.EquipHierarchyData == null)
            {
                this.Updates.LoadEquipData(this.Cluster);
            }

            //// If we are in case of Genie facet / Data Facet, and the container has also been deleted then we have to handle deletion with
            //// the previously existing folder hierarchy not with the new updated folder hierarchy
            VjcProjectHelper.DeleteEquipmentHierarchy(this.Updates, this.Cluster, instanceKey.ToString(), this.Facet, this);

            return GenerateResult.AllDone;
        }

        #region abstract method

        /// <summary>
        /// Get Folder Hierarchy form given folder path.
        /// </summary>
        /// <param name="folderPath">folder path.</param>
        /// <returns>Folder Hierarchy</returns>
        public static string GetFolderHierarchy(string folderPath)
        {
            return folderPath.Replace('\\', '.');
        }

        /// <summary>
        /// Get original folder hierarchy format like use '.' in Equipment generator
        /// </summary>
        /// <param name="folderHierarchy">folder Hierarchy.</param>
        /// <param name="generationType">Generation Type</param>
        /// <returns>Folder Hierarchy</returns>
        public static string GetOriginalFolderHierarchyFormat(string folderHierarchy, EquipmentGenerationType generationType)
        {
            if (generationType == EquipmentGenerationType.Implicit)
            {
                return folderHierarchy.Replace('.', '\\');
            }

            return folderHierarchy;
        }

        /// <summary>
        /// Gets the generator separator to be used in building the equipment name.
        /// </summary>
        /// <returns>Seperator to be used.</returns>
        public virtual string GetGeneratorSeparator()
        {
            return string.Empty;
        }

        /// <summary>
        /// Builds the valid equipment name based on the traverse order.
        /// </summary>
        /// <param name="folderPath">The entire folder hierarchy list.</param>
        /// <param name="validationResult">Information regarding the validation result.</param>
        /// <param name="isSuccess">Checks whether the equipment name will be successfully built or not.</param>
        /// <returns>Valid Equipmentname.</returns>
        public virtual string BuildValidEquipmentName(IDictionary<string, string> folderPath, ValidationResult validationResult, out bool isSuccess)
        {
            isSuccess = true;
            return string.Empty;
        }

        /// <summary>
        /// Returns the key based on the Facet
        /// </summary>
        /// <param name="facet">current Facet.</param>
        /// <returns>InstanceKey</returns>
        public virtual long GetItemKey(SupervisionProjectFacet facet)
        {
            if (facet.ProjectFacetInstance != null)
            {
                return facet.ProjectFacetInstance.Key;
            }
            else
            {
                return facet.InstanceKey;
            }
        }

        /// <summary>
        /// Returns the name of the current facet.
        /// </summary>
        /// <param name="facet">current Facet.</param>
        /// <returns>instance Identifier</returns>
        public virtual string GetItemName(SupervisionProjectFacet facet)
        {
            return facet.ProjectFacetInstance.Identifier;
        }

        /// <summary>
        /// Gets Current Generator Type.
        /// </summary>
        /// <returns>Implicit.</returns>
        public virtual EquipmentGenerationType GetGeneratorType()
        {
            return EquipmentGenerationType.Implicit;
        }

        /// <summary>
        /// Method to Remove deleted Participant(container/instance).
        /// </summary>
        public override void RemoveDeletedElement()
        {
            HandleOutOfDateFacets(this.Facet, this.Cluster, this.Updates);
        }
        #endregion
    }
}
