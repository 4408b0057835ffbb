/*
 * Generates, or tears down, the project records for one data project facet: it picks per-element
 * generators, runs them against a shared bulk update, and then moves the related Genie equipment
 * and equipment-parameter records onto the facet's cluster. The constructor builds one equipment
 * generator plus a list of other participant generators from the facet's current assignment state.
 * Generate then either runs the delete path or validates and runs the equipment generator before
 * the others, passing element information through a shared ElementDataProvider. Every path ends by
 * asking the bulk update to unload the facet's instance, even when an exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.Instantiation.Notifications;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Vjc.Project.Generators;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.RepositoryCache;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Intended use is to construct it, optionally set IoDeviceName and RegenerationRequired, then
    /// call Generate; the generator lists are fixed at construction, so facet changes made
    /// afterwards are not picked up.
    /// </summary>
    public class DataFacetGenerator
    {
        /// <summary>
        /// Gets or sets the name of the IO device.
        /// </summary>
        /// <value>
        /// The name of the io device.
        /// </value>
        public string IoDeviceName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [regeneration required].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [regeneration required]; otherwise, <c>false</c>.
        /// </value>
        public bool RegenerationRequired { get; set; }

        /// <summary>
        /// The data project facet
        /// </summary>
        private DataProjectFacet dataProjectFacet;

        /// <summary>
        /// The bulk update
        /// </summary>
        private VjcBulkUpdate updates;

        /// <summary>
        /// Equipment hierarchy data keyed by a long identifier, handed unchanged to every generator
        /// factory call so each generator sees the same lookup.
        /// </summary>
        private Dictionary<long, EquipmentHierarchyData> equipmentData;

        /// <summary>
        /// The validation result
        /// </summary>
        private ValidationResult validationResult;

        /// <summary>
        /// May be null; when it is, GenerateFacet skips both the IO-cluster and UI-message
        /// modification checks, leaving uiMessageModified false.
        /// </summary>
        private Tools.VjcProject toolsProject;

        /// <summary>
        /// Holds every generator that is not an EquipmentElementGenerator, in the order the facet
        /// enumerated its elements; GenerateFacet and HandleDeleteFacet run them in that order.
        /// </summary>
        private List<ParticipantGenerator> elementGenerators;

        private List<ParticipantElementGenerator> equipmentParameterGenerators;

        /// <summary>
        /// Exactly one equipment generator is kept: if the factory returns several, each later one
        /// replaces the earlier, and if it returns none a default one is created, so this is
        /// non-null after construction.
        /// </summary>
        private EquipmentElementGenerator equipElementGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFacetGenerator" /> class.
        /// </summary>
        /// <param name="dataProjectFacet">The data project facet.</param>
        /// <param name="update">The update.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="equipmentData">The equipment data.</param>
        /// <param name="toolsProject">The Vjc tools project instance</param>
        public DataFacetGenerator(DataProjectFacet dataProjectFacet, VjcBulkUpdate update, ValidationResult validationResult, Dictionary<long, EquipmentHierarchyData> equipmentData, Tools.VjcProject toolsProject)
        {
            this.dataProjectFacet = dataProjectFacet;
            this.updates = update;
            this.validationResult = validationResult;
            this.equipmentData = equipmentData;
            this.toolsProject = toolsProject;
            this.elementGenerators = new List<ParticipantGenerator>();
            this.equipmentParameterGenerators = new List<ParticipantElementGenerator>();
            // Runs last because it fills elementGenerators and equipElementGenerator, which the
            // assignments above must already have created.
            this.Initialize();
        }

        /// <summary>
        /// Initializes the generator.
        /// </summary>
        private void Initialize()
        {
            // A facet still in IncompleteNotAssigned has no participant elements to read, so its
            // generators are built from the previously generated element data instead.
            if (this.dataProjectFacet.AssignmentState == AssignmentState.IncompleteNotAssigned)
            {
                // Each generated data entry gets one generator from the factory; an equipment
                // generator is held apart so it can run before the others.
                foreach (ElementData generatedData in this.dataProjectFacet.GeneratedData)
                {
                    ParticipantGenerator pg = ParticipantElementGeneratorFactory.GetGenerator(this.dataProjectFacet, generatedData, this.updates, this.validationResult, this.equipmentData);
                    EquipmentElementGenerator equipGenerator = pg as EquipmentElementGenerator;
                    if (equipGenerator != null)
                    {
                        this.equipElementGenerator = equipGenerator;
                    }
                    else
                    {
                        this.elementGenerators.Add(pg);
                    }
                }

                // Guarantees an equipment generator even when no generated data produced one; the
                // null last argument is passed straight to the factory.
                if (this.equipElementGenerator == null)
                {
                    this.equipElementGenerator = EquipmentElementGeneratorFactory.GetGenerator(this.dataProjectFacet, this.updates, this.validationResult, this.equipmentData, null);
                }
            }
            else
            {
                this.InitializeElements();
            }
        }   

        /// <summary>
        /// Initializes the elements.
        /// </summary>
        private void InitializeElements()
        {
            // Same split as the IncompleteNotAssigned branch, but driven by the facet's current
            // participant elements rather than its generated data.
            foreach (ParticipantElement pe in this.dataProjectFacet.ParticipantElements)
            {
                ParticipantGenerator pg = ParticipantElementGeneratorFactory.GetGenerator(this.dataProjectFacet, pe, this.updates, this.validationResult, this.equipmentData);

                // If several elements map to equipment generators, the last one wins, matching the
                // behaviour of the branch above.
                if (pg is EquipmentElementGenerator)
                {
                    this.equipElementGenerator = pg as EquipmentElementGenerator;
                }
                else
                {
                    this.elementGenerators.Add(pg);
                }
            }

            // Falls back to a factory-made equipment generator so GenerateFacet and
            // HandleDeleteFacet can call it without a null check.
            if (this.equipElementGenerator == null)
            {
                this.equipElementGenerator = EquipmentElementGeneratorFactory.GetGenerator(this.dataProjectFacet, this.updates, this.validationResult, this.equipmentData, null);
            }
        }

        /// <summary>
        /// Generates DataFacet 
        /// </summary>
        public GenerateResult Generate()
        {
            return this.GenerateFacet();
        }

        /// <summary>
        /// Generates the facet.
        /// </summary>
        /// <returns>GenerateResult</returns>
        private GenerateResult GenerateFacet()
        {
            try
            {
                // Becomes true only when the facet has no generated data yet; it later tells
                // MarkAsGenerated whether this is a regeneration (false on first run).
                var isFirstGeneration = false;
                // Expects the facet's parent to be a VjcRecordContainer, since its Parent cluster
                // is read at once and used on both the delete and generate paths.
                var container = this.dataProjectFacet.Parent as VjcRecordContainer;
                // Set before the delete check so both HandleDeleteFacet and the generate path run
                // the equipment generator against the same cluster.
                this.equipElementGenerator.Cluster = container.Parent;
                // Stays Cancel unless the generate branch completes; the final return then maps
                // Cancel to either Cancel or Error from the facet's GenerationState.
                var result = GenerateResult.Cancel;

                // The delete path first updates the Genie records with handleDeleted true and
                // isClusterMoved true, then removes the facet; its result is returned directly,
                // but the finally block still unloads the instance.
                if (this.dataProjectFacet.IsAssignmentToBeDeleted())
                {
                    this.UpdateGenieClusterName(container.Parent, true, false, true);
                    return this.HandleDeleteFacet();
                }

                // RegenerationRequired forces generation even when the facet itself reports it
                // cannot generate.
                if (this.dataProjectFacet.CanGenerate() || this.RegenerationRequired)
                {
                    // Validate the facet
                    if (!this.updates.VjcValidator.IsValid(this.dataProjectFacet, this.validationResult))
                    {
                        return GenerateResult.ValidationError;
                    }

                    // An empty GeneratedData collection marks a first generation, for which the
                    // element values are populated before any generator reads them.
                    if (this.dataProjectFacet.GeneratedData.Count == 0)
                    {
                        isFirstGeneration = true;
                        this.dataProjectFacet.UpdateElementValues();
                    }

                    Cluster cluster = container.Parent;
                    bool uiMessageModified = false;

                    if (this.toolsProject != null)
                    {
                        // The IO-cluster modification flag is cached on the container as a
                        // nullable, so it is computed once per container and reused by its other
                        // facets.
                        if (!container.IoClusterModified.HasValue)
                        {
                            container.IoClusterModified = this.dataProjectFacet.CheckForIoDeviceClusterModification(this.toolsProject, this.IoDeviceName, cluster.Identifier);
                        }

                        // UI Message parameter needs to be checked for modification only when the container is not regenerating.
                        if (!container.IoClusterModified.Value)
                        {
                            // When the IO cluster was modified, this check is skipped and
                            // uiMessageModified stays false.
                            uiMessageModified = this.dataProjectFacet.CheckForUiMessageModification(this.updates, false);
                        }
                    }

                    // The template is refreshed after the modification checks and before any
                    // generator runs, so generators see the refreshed template.
                    this.dataProjectFacet.RefreshTemplate(updates);

                    // Data provider used to share element information between generators
                    ElementDataProvider elementDataProvider = new ElementDataProvider(this.equipElementGenerator);

                    // Delete records in this.dataProjectFacet.DeletedElements and DataProject facet deleted elements collection
                    if (this.dataProjectFacet.GenerationState != GenerationState.NotGenerated)
                    {
                        // Only facets generated before have stale elements and item names to
                        // remove; a NotGenerated facet skips this cleanup.
                        VjcProjectHelper.GenerateDeletedElements(this.dataProjectFacet, this.updates, this.validationResult, this.equipmentData, elementDataProvider);
                        DataProjectFacetHelper.DeleteItemNameForFacet(this.dataProjectFacet, this.updates);
                    }

                    // The equipment generator runs first because the data provider is built from
                    // it and the element generators read equipment information through that
                    // provider.
                    this.equipElementGenerator.DataProvider = elementDataProvider;
                    GenerateResult generateResult = this.equipElementGenerator.Generate();

                    // Only a ValidationError from the equipment generator stops generation; any
                    // other non-OK result lets the element generators still run.
                    if (generateResult == GenerateResult.ValidationError)
                    {
                        return GenerateResult.ValidationError;
                    }

                    // Captured by the lambda below; every generator runs even after a failure, and
                    // the last non-OK result is the one kept. Example: results OK, Error,
                    // ValidationError leave ValidationError.
                    GenerateResult elementGenerateResult = GenerateResult.OK;

                    // Each generator is cast to ParticipantElementGenerator to receive the shared
                    // provider and IO device name, so every non-equipment generator is expected to
                    // be of that type.
                    this.elementGenerators.ForEach(
                        new Action<ParticipantGenerator>(generator =>
                            {
                                (generator as ParticipantElementGenerator).DataProvider = elementDataProvider;
                                (generator as ParticipantElementGenerator).IoDeviceName = this.IoDeviceName;
                                generator.UiMessageModified = uiMessageModified;
                                GenerateResult result1 = generator.Generate();
                                if (result1 != GenerateResult.OK)
                                {
                                    elementGenerateResult = result1;
                                }
                            }));

                    // Copied before the element result is checked, so the facet records the
                    // provider's equipment name even when an element generator failed.
                    this.dataProjectFacet.EquipmentName = elementDataProvider.EquipmentName;

                    // A failing element generator returns here, before the Genie update,
                    // MarkAsGenerated and the Genie cluster update, so the facet is not marked as
                    // generated.
                    if (elementGenerateResult != GenerateResult.OK)
                    {
                        return elementGenerateResult;
                    }

                    // Once Genie Update Table has generated we need to load Genie Project so as to move the data.
                    updates.UpdateDataFacetsInformation(this.dataProjectFacet.Key);

                    // Read before MarkAsGenerated so the cluster-move flag reflects the state
                    // generation started in, and is then passed to the Genie cluster update.
                    var isClusterMoved = this.dataProjectFacet.GenerationState == GenerationState.GeneratedWithClusterMove;
                    // The second argument is false on a first generation and true on a
                    // regeneration.
                    this.dataProjectFacet.MarkAsGenerated(true, !isFirstGeneration);
                    result = GenerateResult.OK;
                    // Runs with addClusterName true after the facet is marked generated; any
                    // exception inside is logged and does not change the OK result.
                    this.UpdateGenieClusterName(container.Parent, false, true, isClusterMoved);
                }

                // Reached with OK only when the generate branch completed; when neither deletion
                // nor generation applied, result is still Cancel and control falls through.
                if (result == GenerateResult.OK) 
                {
                    return GenerateResult.OK;
                }
            }
            finally
            {
                // Runs on every exit from the try block, including early returns and exceptions,
                // so the facet's instance is always checked for unloading.
                this.updates.CheckForInstanceAndUnload(this.dataProjectFacet);
            }

            // A facet that was neither deleted nor generated returns Cancel when its
            // GenerationState is NotAssigned, and Error in every other state.
            return this.dataProjectFacet.GenerationState == GenerationState.NotAssigned ? GenerateResult.Cancel : GenerateResult.Error;
        }

        /// <summary>
        /// Generates the elements in parallel.
        /// </summary>
        /// <param name="elementDataProvider">The element data provider.</param>
        /// <param name="uiMessageModified">if set to <c>true</c> [UI message modified].</param>
        /// <param name="ioDeviceName">Name of the io device.</param>
        /// <returns>Generate result indicating result.</returns>
        private GenerateResult GenerateElementsParallel(ElementDataProvider elementDataProvider, bool uiMessageModified, string ioDeviceName)
        {
            GenerateResult result = GenerateResult.OK;

            Task<GenerateResult> t1 = Task.Run(() => this.GenerateItemGenerators(elementDataProvider, uiMessageModified, ioDeviceName));
            Task<GenerateResult> t2 = Task.Run(() => this.GenerateEquipmentParameterGenerators(elementDataProvider, uiMessageModified, ioDeviceName));
            Task.WaitAll(t1, t2);

            if (t1.Result != GenerateResult.OK || t2.Result != GenerateResult.OK)
            {
                result = GenerateResult.ValidationError;
            }

            return result;
        }

        /// <summary>
        /// Generates the element generators.
        /// </summary>
        /// <param name="elementDataProvider">The element data provider.</param>
        /// <param name="uiMessageModified">if set to <c>true</c> [UI message modified].</param>
        /// <param name="ioDeviceName">Name of the io device.</param>
        /// <returns>Generate result indicating result.</returns>
        private GenerateResult GenerateItemGenerators(ElementDataProvider elementDataProvider, bool uiMessageModified, string ioDeviceName)
        {
            GenerateResult elementGenerateResult = GenerateResult.OK;

            this.elementGenerators.ForEach(
                new Action<ParticipantGenerator>(generator =>
                {
                    (generator as ParticipantElementGenerator).DataProvider = elementDataProvider;
                    (generator as ParticipantElementGenerator).IoDeviceName = ioDeviceName;
                    generator.UiMessageModified = uiMessageModified;
                    GenerateResult result = generator.Generate();
                    if (result != GenerateResult.OK)
                    {
                        elementGenerateResult = result;
                    }
                }));

            return elementGenerateResult;
        }
        
        /// <summary>
        /// Generates the equipment parameter generators.
        /// </summary>
        /// <param name="elementDataProvider">The element data provider.</param>
        /// <param name="uiMessageModified">if set to <c>true</c> [UI message modified].</param>
        /// <param name="ioDeviceName">Name of the io device.</param>
        /// <returns>Generate result indicating result.</returns>
        private GenerateResult GenerateEquipmentParameterGenerators(ElementDataProvider elementDataProvider, bool uiMessageModified, string ioDeviceName)
        {
            GenerateResult elementGenerateResult = GenerateResult.OK;

            this.equipmentParameterGenerators.ForEach(
              new Action<ParticipantElementGenerator>(generator =>
              {
                  generator.DataProvider = elementDataProvider;
                  generator.IoDeviceName = ioDeviceName;
                  generator.UiMessageModified = uiMessageModified;
                  GenerateResult result = generator.Generate();
                  if (result != GenerateResult.OK)
                  {
                      elementGenerateResult = result;
                  }
              }));

            return elementGenerateResult;
        }

        /// <summary>
        /// Updates the name of the genie cluster.
        /// </summary>
        /// <param name="cluster">The cluster.</param>
        /// <param name="handleDeleted">if set to <c>true</c> [handle deleted].</param>
        /// <param name="addClusterName">if set to <c>true</c> [add cluster name].</param>
        /// <param name="isClusterMOved">if cluster name has changed</param>
        private void UpdateGenieClusterName(Cluster cluster, bool handleDeleted, bool addClusterName, bool isClusterMOved)
        {
            // Genie update failures are caught and logged, so they never propagate into the
            // generation or delete result.
            try
            {
                // Only Genie facets in a generated state are considered; with none, nothing is
                // updated.
                var genieProjectFacets = VjcProjectHelper.GetGenieProjectFacetswithGeneratedState(this.dataProjectFacet, this.updates);

                if (genieProjectFacets.Any())
                {
                    // Parameter update comes first, then equipment records, then
                    // equipment-parameter records, all against the same bulk update.
                    VjcProjectHelper.UpdateGenieParameter(this.dataProjectFacet, this.updates, handleDeleted, addClusterName, false, isClusterMOved, "");
                    this.UpdateGenieClusterForEquipmentElement(cluster, genieProjectFacets);
                    this.UpdateGenieClusterForEquipmentParameterElement(cluster, genieProjectFacets);
                }
            }
            catch (Exception ex)
            {
                // Logged at Error level and swallowed.
                FoundationEssentials.Services.SvcExecutionContext.Current.ServiceHub.Logger.LogException(NLog.LogLevel.Error, "Error occured while updating the Genie", ex);
            }
        }

        /// <summary>
        /// Updates the genie cluster for equipment element.
        /// </summary>
        /// <param name="cluster">The cluster.</param>
        /// <param name="genieProjectFacets">The genie project facets.</param>
        private void UpdateGenieClusterForEquipmentElement(Cluster cluster, List<SupervisionProjectFacet> genieProjectFacets)
        {
            // Equipment information is gathered across every cluster of the cluster's parent,
            // keyed by a facet key string, so an entry can point at a cluster other than the
            // target one.
            Dictionary<string, EquipmentElementInformation> equipmentInformation = VjcProjectHelper.GetEquipmentInformationFromAllClusters(updates, cluster.Parent);
            UpdateTable equipTable = VjcProjectHelper.GetEquipmentTable(this.updates);
            // These DBF records belong to the target cluster, and the loop below may edit them in
            // place by rewriting their CLUSTER and SOCOID values.
            ICollection<IDictionary<string, string>> existingEquipDbfRecords = cluster.EquipmentDataFromDBF;

            foreach (SupervisionProjectFacet genieProjectFacet in genieProjectFacets)
            {
                try
                {
                    EquipmentGenerationType equipGenerationType = genieProjectFacet.EquipmentGenerationType;
                    // A non-default EquipmentGenerationType means the Genie facet is parented by
                    // equipment; that choice also decides which key identifies it.
                    bool isEquipParentedGenieFacet = equipGenerationType != default(EquipmentGenerationType);
                    // Equipment-parented facets are looked up by their own Key, others by their
                    // InstanceKey.
                    string genieFacetKey = isEquipParentedGenieFacet ? genieProjectFacet.Key.ToString() : genieProjectFacet.InstanceKey.ToString();
                    if (!string.IsNullOrEmpty(genieFacetKey) && equipmentInformation.ContainsKey(genieFacetKey))
                    {
                        var equipmentInfo = equipmentInformation[genieFacetKey];
                        // Skips records already mapped to this exact cluster as a non-default
                        // cluster with the same name; example: target Key 5 named A and info
                        // ClusterKey 5, not default, named A is skipped unless the type is
                        // Implicit.
                        if (!(cluster.Key == equipmentInfo.ClusterKey && !equipmentInfo.IsDefaultCluster && cluster.Identifier == equipmentInfo.ClusterName) || equipGenerationType == EquipmentGenerationType.Implicit /* avoid deleting the equip record by not checking if equip props are still mapped to Explicit equipment of other cluster. It would have been re-mapped by an explicit genie */)
                        {
                            // Looks for a pending update record still tied to the old cluster key
                            // and equipment name; SOCOID and NAME are compared with exact string
                            // equality.
                            IDictionary<string, string> genieUpdateRecord = equipTable.UpdateRecords.FirstOrDefault(existingRecord => existingRecord["SOCOID"].Equals(equipmentInfo.ClusterKey.ToString()) && existingRecord["NAME"].Equals(equipmentInfo.EquipName));
                            // A default-cluster entry resolves to the parent's first cluster;
                            // otherwise the cluster with the matching key, which may be null.
                            var existingCluster = equipmentInfo.IsDefaultCluster ? cluster.Parent.Clusters.FirstOrDefault() : cluster.Parent.Clusters.FirstOrDefault(x => x.Key == equipmentInfo.ClusterKey);
                            if (genieUpdateRecord != null)
                            {
                                // Queues deletion of the old record under its old NAME and SOCOID,
                                // read before the record is retargeted below.
                                equipTable.DeleteRecords.Add(new DbfKeyCollection() { genieUpdateRecord["NAME"], genieUpdateRecord["SOCOID"] });
                                // If the target cluster already has an update record for this
                                // equipment, the old record is left as it is instead of being
                                // retargeted onto the new cluster.
                                var equipRecordAddedInClusterBefore = equipTable.UpdateRecords.FirstOrDefault(updateRecord => updateRecord["SOCOID"].Equals(cluster.Key.ToString()) && updateRecord["NAME"].Equals(equipmentInfo.EquipName));
                                if (equipRecordAddedInClusterBefore == null)
                                {
                                    // Adds the CLUSTER column when it is missing so the assignment
                                    // below sets a value on an existing key.
                                    if (!genieUpdateRecord.ContainsKey("CLUSTER"))
                                    {
                                        genieUpdateRecord.Add("CLUSTER", string.Empty);
                                    }
                                    genieUpdateRecord["CLUSTER"] = cluster.Identifier;
                                    genieUpdateRecord["SOCOID"] = cluster.Key.ToString();
                                }

                                // existingCluster may be null here, in which case the SOCOID
                                // compared against is null.
                                var equipRecordUpdateInCluster = equipTable.UpdateRecords.FirstOrDefault(updateRecord => updateRecord["SOCOID"].Equals(existingCluster?.Key.ToString()) && updateRecord["NAME"].Equals(equipmentInfo.EquipName));
                                // Drops the old cluster's pending record only when its CLUSTER is
                                // empty or missing; records with a non-empty CLUSTER stay queued.
                                if (equipRecordUpdateInCluster != null && ((equipRecordUpdateInCluster.ContainsKey("CLUSTER") && equipRecordUpdateInCluster["CLUSTER"]== string.Empty) || (!equipRecordUpdateInCluster.ContainsKey("CLUSTER"))))
                                {
                                    equipTable.UpdateRecords.Remove(equipRecordUpdateInCluster);
                                }
                            }
                            else
                            {
                                // No pending update exists, so the matching persisted DBF record
                                // is moved instead, found by old cluster key and equipment name.
                                IDictionary<string, string> dbfRecord = existingEquipDbfRecords.FirstOrDefault(existingRecord => existingRecord["SOCOID"].Equals(equipmentInfo.ClusterKey.ToString()) && existingRecord["NAME"].Equals(equipmentInfo.EquipName));
                                if (dbfRecord != null)
                                {
                                    // Duplicate equipment in the old cluster is removed only when
                                    // the helper allows deleting the equipment record for this
                                    // facet and generation type.
                                    if (EquipmentElementGenerator.CanDeleteEquipRecord(true, genieProjectFacet, updates, equipGenerationType))
                                    {
                                        EquipmentElementGenerator.VerifyAndDeleteDuplicateEquipment(existingCluster, updates, genieFacetKey);
                                    }
                                    if (!dbfRecord.ContainsKey("CLUSTER"))
                                    {
                                        dbfRecord.Add("CLUSTER", string.Empty);
                                    }
                                    // The DBF record is retargeted in place to the new cluster's
                                    // name and key before being queued for update.
                                    dbfRecord["CLUSTER"] = cluster.Identifier;
                                    dbfRecord["SOCOID"] = cluster.Key.ToString();
                                    // Avoids queuing a second update for the same SOCOID and name;
                                    // the name comparison ignores case and the SOCOID comparison
                                    // does not.
                                    if (!equipTable.UpdateRecords.Any(x => x["SOCOID"] == dbfRecord["SOCOID"] && x["NAME"].Equals(dbfRecord["NAME"], StringComparison.OrdinalIgnoreCase)))
                                    {
                                        equipTable.UpdateRecords.Add(dbfRecord);
                                    }
                                }
                            }

                            // The shared information object is updated so later lookups treat it
                            // as bound to an explicit cluster; the facet is expected to be a
                            // GenieProjectFacet for the ClusterKey assignment below.
                            equipmentInfo.IsDefaultCluster = false;
                            (genieProjectFacet as GenieProjectFacet).ClusterKey = cluster.Key;
                            // When the facet moved clusters and the old cluster still maps it, its
                            // duplicate equipment there is removed if deletion is allowed.
                            if (existingCluster != null && existingCluster.Key != cluster.Key && existingCluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(genieFacetKey))
                            {
                                if (EquipmentElementGenerator.CanDeleteEquipRecord(true, genieProjectFacet, updates, equipGenerationType))
                                {
                                    EquipmentElementGenerator.VerifyAndDeleteDuplicateEquipment(existingCluster, updates, genieFacetKey);
                                }
                            }

                            // The target cluster's folder map gets the entry only once; when the
                            // key is already present, the information's cluster key and name are
                            // left unchanged.
                            if (!cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(genieFacetKey))
                            {
                                equipmentInfo.ClusterKey = cluster.Key;
                                equipmentInfo.ClusterName = cluster.Identifier;
                                cluster.EquipHierarchyData.InstanceFolderMap.Add(genieFacetKey, equipmentInfo);
                            }
                        }
                    }
                }
                finally
                {
                    // Runs after each Genie facet, including when an exception escapes the body.
                    this.updates.CheckForInstanceAndUnload(this.dataProjectFacet);
                }
            }
        }

        /// <summary>
        /// Updates the genie cluster for equipment parameter element.
        /// </summary>
        /// <param name="cluster">The cluster.</param>
        /// <param name="genieProjectFacets">The genie project facets.</param>
        private void UpdateGenieClusterForEquipmentParameterElement(Cluster cluster, List<SupervisionProjectFacet> genieProjectFacets)
        {
            // Equipment-parameter information is a list per Genie facet key, gathered across every
            // cluster of the parent.
            Dictionary<string, List<EquipmentParameters>> equipmentInformation = VjcProjectHelper.GetEquipmentParameterInformationFromAllClusters(updates, cluster.Parent);
            UpdateTable equipmentParameterTable = VjcProjectHelper.GetEquipmentParameterTable(this.updates);
            ICollection<IDictionary<string, string>> existingEquipParamDBFRecords = cluster.EquipmentParameterFromDbf;

            foreach (SupervisionProjectFacet genieProjectFacet in genieProjectFacets)
            {
                // Unlike the equipment method, lookups here always use the facet's Key, whatever
                // its generation type.
                if (equipmentInformation.ContainsKey(genieProjectFacet.Key.ToString()))
                {
                    List<EquipmentParameters> equipmentParameterList = equipmentInformation[genieProjectFacet.Key.ToString()];
                    foreach (var equipmentInfo in equipmentParameterList)
                    {
                        // An entry is moved when it names a different cluster or still sits in the
                        // default cluster; default entries are moved even when the names match.
                        if (cluster.Identifier != equipmentInfo.ClusterName || equipmentInfo.IsDefaultCluster)
                        {
                            // Pending update records are matched on CLUSTER (empty for default
                            // entries, compared with exact equality) and on EQUIP and NAME
                            // ignoring case.
                            IDictionary<string, string> genieUpdateRecord = equipmentParameterTable.UpdateRecords.FirstOrDefault(existingRecord => existingRecord["CLUSTER"].Equals(equipmentInfo.IsDefaultCluster ? string.Empty : equipmentInfo.ClusterName) && existingRecord["EQUIP"].Equals(equipmentInfo.EquipmentName, StringComparison.OrdinalIgnoreCase) && existingRecord["NAME"].Equals(equipmentInfo.Name, StringComparison.OrdinalIgnoreCase));
                            // A default-cluster entry resolves to the parent's first cluster;
                            // otherwise the cluster with the matching key, which may be null.
                            var existingCluster = equipmentInfo.IsDefaultCluster ? cluster.Parent.Clusters.FirstOrDefault() : cluster.Parent.Clusters.FirstOrDefault(x => x.Key == equipmentInfo.ClusterKey);

                            if (genieUpdateRecord != null)
                            {
                                // The delete key is built from NAME, CLUSTER and EQUIP before
                                // CLUSTER is overwritten, so it names the old cluster.
                                equipmentParameterTable.DeleteRecords.Add(new DbfKeyCollection() { genieUpdateRecord["NAME"], genieUpdateRecord["CLUSTER"], genieUpdateRecord["EQUIP"] });
                                if (!genieUpdateRecord.ContainsKey("CLUSTER"))
                                {
                                    genieUpdateRecord.Add("CLUSTER", string.Empty);
                                }
                                // The pending record is retargeted in place to the new cluster's
                                // identifier.
                                genieUpdateRecord["CLUSTER"] = cluster.Identifier;
                                // The cluster map is updated with the same information object,
                                // with the old cluster passed alongside.
                                EquipmentParameterGeneratorHelper.UpdateClusterMapWithEquipmentParameterInfo(cluster, genieProjectFacet, equipmentInfo, existingCluster, true);
                            }
                            else
                            {
                                IEnumerable<IDictionary<string, string>> equipParamDBFRecordsToDel;
                                // A default-cluster entry matches DBF records on EQUIP and NAME in
                                // any cluster; otherwise CLUSTER must match too, all ignoring
                                // case.
                                if (equipmentInfo.IsDefaultCluster)
                                {
                                    equipParamDBFRecordsToDel = existingEquipParamDBFRecords.Where(existingRecord => existingRecord["EQUIP"].Equals(equipmentInfo.EquipmentName, StringComparison.OrdinalIgnoreCase) && existingRecord["NAME"].Equals(equipmentInfo.Name, StringComparison.OrdinalIgnoreCase));
                                }
                                else
                                {
                                    equipParamDBFRecordsToDel = existingEquipParamDBFRecords.Where(existingRecord => existingRecord["CLUSTER"].Equals(equipmentInfo.ClusterName, StringComparison.OrdinalIgnoreCase) && existingRecord["EQUIP"].Equals(equipmentInfo.EquipmentName, StringComparison.OrdinalIgnoreCase) && existingRecord["NAME"].Equals(equipmentInfo.Name, StringComparison.OrdinalIgnoreCase));
                                }

                                // A single entry can match several DBF records, and each one is
                                // moved.
                                foreach (var dbfRecord in equipParamDBFRecordsToDel)
                                {
                                    if (dbfRecord != null)
                                    {
                                        if (EquipmentParameterGeneratorHelper.CanDeleteEquipmentParameters(dbfRecord["EQUIP"], existingCluster, dbfRecord["NAME"]))
                                        {
                                            // Deletion is queued only when the helper allows it,
                                            // with an empty cluster in the key for default-cluster
                                            // entries.
                                            equipmentParameterTable.DeleteRecords.Add(new DbfKeyCollection() { dbfRecord["NAME"], equipmentInfo.IsDefaultCluster ? string.Empty : dbfRecord["CLUSTER"], dbfRecord["EQUIP"] });
                                        }
                                        if (!dbfRecord.ContainsKey("CLUSTER"))
                                        {
                                            dbfRecord.Add("CLUSTER", string.Empty);
                                        }

                                        dbfRecord["CLUSTER"] = cluster.Identifier;
                                        // Avoids queuing a duplicate update; here NAME, CLUSTER
                                        // and EQUIP are compared with exact string equality.
                                        if (!equipmentParameterTable.UpdateRecords.Any(p => p["NAME"] == dbfRecord["NAME"] && p["CLUSTER"] == dbfRecord["CLUSTER"] && p["EQUIP"] == dbfRecord["EQUIP"]))
                                        {
                                            equipmentParameterTable.UpdateRecords.Add(dbfRecord);
                                        }
                                        // The cluster map is updated once for each moved DBF
                                        // record.
                                        EquipmentParameterGeneratorHelper.UpdateClusterMapWithEquipmentParameterInfo(cluster, genieProjectFacet, equipmentInfo, existingCluster, true);
                                    }
                                }
                            }

                            (genieProjectFacet as GenieProjectFacet).ClusterKey = cluster.Key;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check whether tag container has valid IoDevice present.
        /// </summary>
        /// <param name="container">VJC recordContainer.</param>
        /// <param name="ioDeviceName">IO device name to set if valid IoDevice present.</param>
        /// <returns>Boolean indicating whether valid IO device present.</returns>
        private bool CheckForIoDeviceMapping(VjcRecordContainer container, ref string ioDeviceName)
        {
            if (container is TagContainer tagContainer)
            {
                IoDevice ioDevice = tagContainer.IoDevices.FirstOrDefault(io => io.StartupMode.Equals(Mode.Primary));
                if (ioDevice != null)
                {
                    ioDeviceName = ioDevice.Identifier;
                }
                else
                {
                    string validationMessage = string.Empty;
                    if (!tagContainer.IoDevices.Any())
                    {
                        validationMessage = string.Format(CultureInfo.InvariantCulture, "No IODevice('s) configured for the following tag Container('s): '{0}'.", tagContainer.Identifier);
                    }
                    else
                    {
                        validationMessage = string.Format(CultureInfo.InvariantCulture, "No IODevice configured with Primary Startup Mode for tag container: '{0}'.", tagContainer.Identifier);
                    }

                    if (!this.validationResult.ValidationErrorMessages.Contains(validationMessage))
                    {
                        this.validationResult.AddErrorMessage(validationMessage);
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles delete scenario of dataFacet.
        /// </summary>
        /// <returns>Sucess</returns>
        private GenerateResult HandleDeleteFacet()
        {
            // The equipment generator's result is returned only when every element deletion
            // reports OK; any non-OK element result replaces it.
            GenerateResult elementGenerateResult = GenerateResult.OK;

            // The equipment generator runs before the provider is built, so the provider wraps a
            // generator that has already run.
            elementGenerateResult = this.equipElementGenerator.Generate();

            // Data provider used to share element information between generators
            ElementDataProvider elementDataProvider = new ElementDataProvider(this.equipElementGenerator);
            // Each element generator receives the shared provider and handles its own deletion;
            // all run even after one fails, and the last non-OK result is kept.
            this.elementGenerators.ForEach(
                new Action<ParticipantGenerator>(generator =>
                {
                    (generator as ParticipantElementGenerator).DataProvider = elementDataProvider;
                    // Unlike the generate path, the IO device name and UI message flag are not
                    // passed to the generators here.
                    GenerateResult result1 = generator.HandleDeleted();
                    if (result1 != GenerateResult.OK)
                    {
                        elementGenerateResult = result1;
                    }
                }));

            // Remove DataFacet from Tag Container facet
            this.DeleteFacetFromContainer();
            // The facet is removed from its container whatever the element results were.
            return elementGenerateResult;
        }

        /// <summary>
        /// Delete Data project facet from the parent Vjc Record Container facet.
        /// </summary>
        private void DeleteFacetFromContainer()
        {
            // The facet is removed from its parent container before any instance notification is
            // queued.
            this.dataProjectFacet.Parent.Delete(this.dataProjectFacet);
            var instanceKey = this.dataProjectFacet.InstanceKey;
            // An InstanceKey of -1 queues no notification; any other key adds one instance
            // notification to the bulk update.
            if (instanceKey != -1)
            {
                this.updates.InstanceNotifications.Instances.Add(new InstanceNotification { InstanceKey = instanceKey });
            }
        }
    }
}
