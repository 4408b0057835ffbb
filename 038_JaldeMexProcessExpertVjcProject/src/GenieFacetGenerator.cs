using System.Linq;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Vjc.Project.EquipmentRules;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Generators;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// This class is used to generate Genie facet and the participant elements associated with Genie facet.
    /// This class decides whether the Genie facet and participant elements are new, modified , non high level, deleted or no change.
    /// Also this class invokes validations associated with the facet.
    /// </summary>
    public class GenieFacetGenerator
    {
        /// <summary>
        /// The VJC project facet
        /// </summary>
        private GenieProjectFacet genieProjectFacet;

        /// <summary>
        /// The updates
        /// </summary>
        private VjcBulkUpdate updates;
        
        /// <summary>
        /// The dictionary of equipments with global folder keys as its keys and Equipment Hierarchy Data as its values which represent the  total global equipment hierarchy in the project.
        /// </summary>
        private Dictionary<long, EquipmentHierarchyData> equipmentData;
        
        /// <summary>
        /// The validation result
        /// </summary>
        private JaldeMex.ProcessExpert.Project.ValidationResult validationResult;
        
        /// <summary>
        /// The specific generators associated with different types of elements.
        /// </summary>
        private List<ParticipantGenerator> elementGenerators;
        
        /// <summary>
        /// The equipment element generator
        /// </summary>
        private EquipmentElementGenerator equipElementGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenieFacetGenerator"/> class.
        /// </summary>
        /// <param name="genieProjectFacet">The genie project facet.</param>
        /// <param name="update">The update.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="equipmentData">The equipment data.</param>
        public GenieFacetGenerator(GenieProjectFacet genieProjectFacet, VjcBulkUpdate update, ValidationResult validationResult, Dictionary<long, EquipmentHierarchyData> equipmentData)
        {
            // Generators are created here, at construction, so the facet's assignment state at
            // this moment decides which elements are walked; a later change of that state does not
            // rebuild them.
            this.genieProjectFacet = genieProjectFacet;
            this.updates = update;
            this.validationResult = validationResult;
            this.equipmentData = equipmentData;
            elementGenerators = new List<ParticipantGenerator>();
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // A facet marked for root deletion is driven from its previously generated data rather
            // than from its participant elements, so every item that was generated can be found
            // again for deletion.
            if (genieProjectFacet.AssignmentState == AssignmentState.RootDelete)
            {
                foreach (ElementData eleData in genieProjectFacet.GeneratedData)
                {
                    ParticipantGenerator generator = ParticipantElementGeneratorFactory.GetGenerator(genieProjectFacet, eleData, updates, validationResult, equipmentData);
                    // Exactly one equipment generator is kept apart from the others; if several
                    // elements yield one, the last wins. It must run first, because the other
                    // generators read the equipment name from it through the data provider.
                    var elementGenerator = generator as EquipmentElementGenerator;
                    if (elementGenerator != null)
                    {
                        equipElementGenerator = elementGenerator;
                    }
                    else
                    {
                        elementGenerators.Add(generator);
                    }
                }

                // With no equipment element, a generator is still created from the facet alone, so
                // Generate and HandleDeleteFacet can call it without a null check.
                if (equipElementGenerator == null)
                {
                    equipElementGenerator = EquipmentElementGeneratorFactory.GetGenerator(genieProjectFacet, updates, validationResult, equipmentData, null);
                }
            }
            else
            {
                InitializeElements();
            }
        }

        /// <summary>
        /// Initializes the elements.
        /// </summary>
        private void InitializeElements()
        {
            // Same split as the root-delete path, but driven by the current participant elements.
            foreach (ParticipantElement element in genieProjectFacet.ParticipantElements)
            {
                ParticipantGenerator generator = ParticipantElementGeneratorFactory.GetGenerator(genieProjectFacet, element, updates, validationResult, equipmentData);
                var elementGenerator = generator as EquipmentElementGenerator;
                if (elementGenerator != null)
                {
                    equipElementGenerator = elementGenerator;
                }
                else
                {
                    elementGenerators.Add(generator);
                }
            }

            if (equipElementGenerator == null)
            {
                equipElementGenerator = EquipmentElementGeneratorFactory.GetGenerator(genieProjectFacet, updates, validationResult, equipmentData, null);
            }
        }

        /// <summary>
        /// This method generates the Genie facet and the participant elements and gives a generate result.
        /// </summary>
        /// <param name="cluster">The cluster.</param>
        /// <param name="isDefaultCluster">Whether the cluster is default cluster or not.</param>
        /// <returns>
        /// The result of the facet generation.
        /// </returns>
        public GenerateResult Generate(Cluster cluster, bool isDefaultCluster)
        {
            return GenerateFacet(cluster, isDefaultCluster);
        }

        /// <summary>
        /// Deletes the facet from container.
        /// </summary>
        private void DeleteFacetFromContainer()
        {
            // The facet leaves its parent first; an instance notification is raised only when the
            // facet carries a real instance key, and -1 means there is none to notify.
            genieProjectFacet.Parent.Delete(genieProjectFacet);
            long instKey = genieProjectFacet.InstanceKey;
            if (instKey == -1)
            {
                return;
            }

            updates.InstanceNotifications.Instances.Add(new global::JaldeMex.ProcessExpert.Instantiation.Notifications
                .InstanceNotification()
            { InstanceKey = instKey });
        }

        /// <summary>
        /// Handles the deletion of genie facet and the participant elements.
        /// </summary>
        /// <returns>The result of the deletion.</returns>
        private GenerateResult HandleDeleteFacet()
        {
            // Equipment runs before the other deletions so the data provider built from it is
            // ready. Any failing participant overwrites the result, so the last failure is
            // returned, and the facet is removed from its container even after failures.
            GenerateResult result     = equipElementGenerator.Generate();
            ElementDataProvider elementDataProvider = new ElementDataProvider(equipElementGenerator);
            elementGenerators.ForEach(delegate(ParticipantGenerator generator)
            {
                generator.DataProvider = elementDataProvider;
                GenerateResult generateResult = generator.HandleDeleted();
                if (generateResult != GenerateResult.Success)
                {
                    result = generateResult;
                }
            });

            DeleteFacetFromContainer();
            return result;
        }

        /// <summary>
        /// This method generates the Genie facet and the participant elements and gives a generate result.
        /// </summary>
        /// <param name="cluster">The cluster.</param>
        /// <param name="isDefaultCluster">Whether the cluster is default cluster or not.</param>
        /// <returns>
        /// The result of the facet generation.
        /// </returns>
        private GenerateResult GenerateFacet(Cluster cluster, bool isDefaultCluster)
        {
            try
            {
                bool isNew = false;
                List <SupervisionProjectFacet> facets = new List<SupervisionProjectFacet>() { genieProjectFacet };
                // The equipment folder map is built before anything else, even on the delete path,
                // so the equipment generator can resolve folders for this cluster.
                updates.EquipmentHierarchyGenerator.BuildEquipmentFolderMap(updates, cluster, facets, false, false);
                if (genieProjectFacet.IsAssignmentToBeDeleted())
                {
                    // Deletion has the high priority. Just handle deletion operation
                    return HandleDeleteFacet();
                }

                // A page save forces generation even when the facet itself reports that it cannot
                // generate.
                if (genieProjectFacet.CanGenerate() || updates.IsPageSave)
                {
                    equipElementGenerator.Cluster = cluster;
                    equipElementGenerator.IsDefaultCluster = isDefaultCluster;
                    ElementDataProvider elementDataProvider = new ElementDataProvider(equipElementGenerator);

                    // Refreshing template of Genie facet as well as participant elements 
                    genieProjectFacet.RefreshTemplate(updates);
                    // Empty generated data means the facet has never been generated; its element
                    // values are initialised and it is later marked as generated without the
                    // modified flag (second argument false).
                    if (genieProjectFacet.GeneratedData.Count == 0)
                    {
                        isNew = true;
                        genieProjectFacet.UpdateElementValues();
                    }

                    equipElementGenerator.DataProvider = elementDataProvider;
                    // Only OutOfMemory from the equipment step aborts; other equipment results
                    // fall through, and the participants still run.
                    if (equipElementGenerator.Generate() == GenerateResult.OutOfMemory)
                    {
                        return GenerateResult.OutOfMemory;
                    }

                    GenerateResult result = GenerateResult.Success;

                    // Every participant runs even after one fails; the last failing result is
                    // returned, and the facet is then not marked generated or given the cluster
                    // key.
                    foreach (ParticipantGenerator generator in elementGenerators)
                    {
                        generator.DataProvider = elementDataProvider;
                        GenerateResult generateResult = generator.Generate();
                        if (generateResult != GenerateResult.Success)
                        {
                            result = generateResult;
                        }
                    }

                    if (result != GenerateResult.Success)
                    {
                        return result;
                    }

                    genieProjectFacet.EquipmentName = elementDataProvider.EquipmentName;
                    genieProjectFacet.MarkAsGenerated(true, !isNew);
                    genieProjectFacet.ClusterKey = cluster.Key;
                }
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions, so the facet
                // instance is always checked and unloaded.
                updates.CheckForInstanceAndUnload(genieProjectFacet);
            }

            return GenerateResult.Success;
        }
    }
}
