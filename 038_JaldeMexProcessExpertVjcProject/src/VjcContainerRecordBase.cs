/*
 * Base for container records that import exported assignments into a cluster's project and
 * regenerate their database records. CreateProjectFacets groups the assignments by instance and
 * template, then reuses a facet already assigned in the same cluster or internalizes the exported
 * one. During import it copies the exported generation state and drives participant element
 * generators that write into the current project update. Parent, IsNewProject and the base
 * Container must be set before CreateProjectFacets runs, since the facet lookup, the deletions and
 * the notifications depend on them.
 */
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Globalization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Generators;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Vjc.Common;
using UpdateTable = JaldeMex.ProcessExpert.Vjc.Tools.UpdateTable;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class VjcContainerRecordBase : ContainerRecord
    {
        protected VjcContainerRecordBase(Container container)
            : base(container)
        {
        }

        /// <summary>
        /// Target cluster; facet lookups compare a facet's cluster key with this one.
        /// </summary>
        public Cluster Parent { get; set; }
        /// <summary>
        /// When true, the library lookups are skipped, so every exported assignment is internalized
        /// as a new facet.
        /// </summary>
        protected bool IsNewProject { get; set; }

        /// <summary>
        /// Queues a delete in the current project update for each generated element of the facet,
        /// in the table named after the element's class, using its key as an invariant-culture
        /// string.
        /// </summary>
        protected static void DeleteFacetMemberRecords(ProjectFacet dataProjectFacet, VjcProjectImportReference importProjectReference)
        {
            foreach (ElementData genData in dataProjectFacet.GeneratedData)
            {
                UpdateTable updateTable = importProjectReference.CurrentProjectUpdate.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(genData.ClassName));
                updateTable.DeleteRecords.Add(genData.Key.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Update each project facets. 
        /// </summary>
        /// <param name="importState">true for import else false for non import case</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "For better code readability suppression is ok")]
        protected void CreateProjectFacets(IEnumerable<XAssignment> assignments, bool importState, VjcProjectImportReference importProjectReference, bool isEquipmentUpdate = false)
        {
            // One equipment hierarchy map is shared by every generator created in this call,
            // across all groups.
            Dictionary<long, EquipmentHierarchyData> equipmentData = new Dictionary<long, EquipmentHierarchyData>();
            Dictionary<string, List<XAssignment>> dataProjectFacetsMap = new Dictionary<string, List<XAssignment>>();
            foreach (XAssignment dataProjectFacet in assignments)
            {
                // Assignments with the same instance and template identifiers, for example
                // "Pump01#Motor", land in one list in their input order.
                string key = dataProjectFacet.InstanceIdentifier + "#" + dataProjectFacet.InstanceTemplateIdentifier;
                if (!dataProjectFacetsMap.ContainsKey(key))
                {
                    dataProjectFacetsMap.Add(key, new List<XAssignment>());
                }
                dataProjectFacetsMap[key].Add(dataProjectFacet);
            }

            foreach (KeyValuePair<string, List<XAssignment>> kvp in dataProjectFacetsMap)
            {
                Instance containingInstance = null;
                foreach (XAssignment exportedFacet in kvp.Value)
                {
                    // A facet with the same identifier, template and template version already
                    // assigned to this cluster is reused; otherwise the exported assignment is
                    // internalized, and a result that is not a DataProjectFacet becomes null and
                    // is skipped by the import steps.
                    ProjectFacet currentSupervisonFacet = GetProjectFacetAssignedtoCluster(exportedFacet);
                    if (currentSupervisonFacet == null)
                    {
                        currentSupervisonFacet = InternalizeAssignment(exportedFacet) as DataProjectFacet;
                    }

                    // When not importing, the loop only resolves or internalizes facets.
                    if (importState && currentSupervisonFacet != null)
                    {
                        containingInstance = currentSupervisonFacet.Instance;
                        // A facet whose instance facet is disabled is removed from the container,
                        // reported as skipped, and not generated.
                        if (!currentSupervisonFacet.InstanceFacet.IsEnabled)
                        {
                            Container.Delete(currentSupervisonFacet);
                            NotificationHelper.SendNotification("Import", ((ProjectItem)Container).EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} skipped due to unavailability", currentSupervisonFacet.Identifier), "Facet", false);
                            continue;
                        }

                        // Assignments exported with generation off are kept without copying state
                        // or generating records.
                        if (exportedFacet.GenerationState != GenerationState.Off)
                        {
                            currentSupervisonFacet.GenerationResult = exportedFacet.GenerationResult;
                            currentSupervisonFacet.AssignmentState = exportedFacet.AssignmentState;
                            currentSupervisonFacet.GenerationState = exportedFacet.GenerationState;

                            currentSupervisonFacet.UpdateElementValues();
                            // A changed instance data checksum marks the facet out of date unless
                            // this is an equipment update; generation still runs afterwards.
                            if (exportedFacet.InstanceDataChecksum != currentSupervisonFacet.Instance.InstanceDataChecksum && !isEquipmentUpdate)
                            {
                                currentSupervisonFacet.AssignmentState = AssignmentState.OutOfDate;
                                NotificationHelper.SendNotification("Import", ((ProjectItem)Container).EntityFullPath, string.Format(CultureInfo.InvariantCulture, "facet {0} moved to out of date", currentSupervisonFacet.Identifier), "Facet", false);
                            }

                            GenerateParticipantElements(importProjectReference, currentSupervisonFacet as DataProjectFacet, equipmentData, exportedFacet);
                        }

                        // The facet's instance is unloaded once its generation step is done.
                        if (containingInstance != null)
                        {
                            containingInstance.Unload(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the records for one facet. Participant elements are split by their generator into
        /// one equipment generator, parameter and parameter group generators, and other members;
        /// elements with no generator are dropped. The equipment generator runs first, the
        /// parameter generators then share its data provider, and the other members are written
        /// with the equipment name it produced.
        /// </summary>
        private void GenerateParticipantElements(VjcProjectImportReference importProjectReference, DataProjectFacet projectfacet, Dictionary<long, EquipmentHierarchyData> equipmentData, XAssignment assignment)
        {
            List<ParticipantGenerator> elementGenerators = new List<ParticipantGenerator>();
            List<ParticipantElement> facetMemberData = new List<ParticipantElement>();
            ElementDataProvider provider = null;
            string foundEquipName = string.Empty;
            EquipmentElementGenerator equipmentGenerator = null;

            foreach (ParticipantElement item in projectfacet.ParticipantElements)
            {
                ParticipantGenerator generator = ParticipantElementGeneratorFactory.GetGenerator(projectfacet, item, importProjectReference.CurrentProjectUpdate, new ValidationResult(this.Identifier), equipmentData);
                if (generator != null)
                {
                    if (generator is EquipmentElementGenerator)
                    {
                        // If several elements yield an equipment generator, the last one wins.
                        equipmentGenerator = generator as EquipmentElementGenerator;
                    }
                    else if (generator is EquipmentParameterGenerator || generator is EquipmentParameterGroupGenerator)
                    {
                        elementGenerators.Add(generator);
                    }
                    else
                    {
                        facetMemberData.Add(item);
                    }
                }
            }

            if (equipmentGenerator == null)
            {
                // Without an equipment element, the equipment generator comes from the facet
                // alone.
                equipmentGenerator = EquipmentElementGeneratorFactory.GetGenerator(projectfacet, importProjectReference.CurrentProjectUpdate, new ValidationResult(this.Identifier), equipmentData, null);
            }
            
            // The facet's parent must be a VjcRecordContainer; its cluster is handed to the
            // generator.
            VjcRecordContainer recordContainer = projectfacet.Parent as VjcRecordContainer;
            equipmentGenerator.Cluster = recordContainer.Parent;
            provider = new ElementDataProvider(equipmentGenerator);
            equipmentGenerator.DataProvider = provider;
            equipmentGenerator.IsCallFromProjectImport = true;
            equipmentGenerator.Generate();
            foundEquipName = equipmentGenerator.GetEquipmentName();

            elementGenerators.ForEach((ParticipantGenerator elementGenerator) =>
            {
                if (elementGenerator != null)
                {
                    ((ParticipantElementGenerator)elementGenerator).DataProvider = provider;
                    if (elementGenerator is EquipmentParameterGroupGenerator)
                    {
                        ((EquipmentParameterGroupGenerator)elementGenerator).ForceEquipDbfUpdate = true;
                    }

                    // When the facet has no generated data yet, its element values are refreshed
                    // before each parameter generator runs.
                    if (projectfacet.GeneratedData.Count == 0)
                    {
                        projectfacet.UpdateElementValues();
                    }

                    elementGenerator.Generate();
                }
            });

            ValidationResult result = new ValidationResult();
            foreach (ParticipantElement member in facetMemberData)
            {
                importProjectReference.UpdateFacetMemberRecords(projectfacet, assignment, foundEquipName, member);
                // The same result is passed by ref for every member, so item-name checks
                // accumulate into one ValidationResult.
                ValidItemNameHelper.CheckForValidItemName(recordContainer.Parent, foundEquipName, importProjectReference.CurrentProjectUpdate, member, projectfacet, ref result);
            }

            // The facet keeps the name held by the shared provider after all generators ran.
            projectfacet.EquipmentName = provider.EquipmentName;
        }

        /// <summary>
        /// Same query as the lookup below but only reports whether any match exists; always false
        /// for a new project.
        /// </summary>
        private bool IsFacetAssignedToProject(XAssignment exportedFacet)
        {
            if (!IsNewProject)
            {
                // Library facets are matched on instance facet identifier, template identifier and
                // template version string.
                IEnumerable<ProjectFacet> facetsFromlibrary = SvcExecutionContext.Current.DataProvider.Where<ProjectFacet>("Identifier = ? AND TemplateIdentifier = ? AND TemplateVersion = ?", new object[] { exportedFacet.InstanceFacetIdentifier, exportedFacet.TemplateIdentifier, exportedFacet.TemplateVersion.ToString() }).ToList();
                // The casts expect each match's parent to be a VjcRecordContainer whose parent is
                // a ProjectItem; the match must sit in this record's cluster.
                return facetsFromlibrary.Any((projectfacet) => ((ProjectItem)((VjcRecordContainer)projectfacet.Parent).Parent).Key == ((ProjectItem)Parent).Key);
            }
            return false;
        }

        /// <summary>
        /// Returns the first facet from the same query that sits in this record's cluster, or null
        /// for a new project or when none does.
        /// </summary>
        private ProjectFacet GetProjectFacetAssignedtoCluster(XAssignment exportedFacet)
        {
            if (!IsNewProject)
            {
                IEnumerable<ProjectFacet> facetsFromlibrary = SvcExecutionContext.Current.DataProvider.Where<ProjectFacet>("Identifier = ? AND TemplateIdentifier = ? AND TemplateVersion = ?", new object[] { exportedFacet.InstanceFacetIdentifier, exportedFacet.TemplateIdentifier, exportedFacet.TemplateVersion.ToString() }).ToList();
                return facetsFromlibrary.FirstOrDefault((projectfacet) => ((ProjectItem)((VjcRecordContainer)projectfacet.Parent).Parent).Key == ((ProjectItem)Parent).Key);
            }
            return null;
        }
    }
}
