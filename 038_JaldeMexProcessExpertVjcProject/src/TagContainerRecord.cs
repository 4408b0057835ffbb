/*
 * Holds a serializable snapshot of a TagContainer (scan time, protocol, Modbus options, I/O
 * devices, associated control project and, through the base record, its project facets) so it can
 * be exported and later re-applied to a cluster. The constructor copies a live container, while
 * Read and Write move the same values through IReader/IWriter under fixed keys. On import,
 * CreateImportHierarchy first builds a selection tree whose "Constituent File" child tells Import
 * whether facets were chosen. Import then finds or creates the container in the cluster, copies
 * the values onto it, sets Container and only after that reconciles or creates facets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ToolSlotManager;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class TagContainerRecord : VjcContainerRecordBase
    {
        /// <summary>
        ///     ScanTime in ms
        /// </summary>
        public int ScanTime { get; set; }

        /// <summary>
        ///     Get the protocol
        /// </summary>
        public string Protocol { get; set; }
       
        /// <summary>
        ///     Optim/Normal mode for ModbusTCP I/O scanning
        /// </summary>
        public string OfsExtension { get; set; }

        /// <summary>
        ///     Supports Optimized Modbus Frames. Custom (Native) scanning mode.
        /// </summary>
        public string OptimizeModbusValue { get; set; }

        /// <summary>
        /// Replaced wholesale by Read, so after a read it holds the deserialized list rather than
        /// the one built in the constructor.
        /// </summary>
        public IList<IoDeviceRecord> IoDevices { get; private set; }

        /// <summary>
        /// Only the project identifier is kept; Import resolves it back to a project by matching it
        /// against the project list, and it is null when the source container had no associated
        /// project.
        /// </summary>
        public string AssociatedControlProjectIdentifier { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="tagContainer">TagContainer</param>
        public TagContainerRecord(TagContainer tagContainer)
            : base(tagContainer)
        {
            ScanTime = tagContainer.ScanTime;
            Protocol = tagContainer.Protocol;
            OfsExtension = tagContainer.OfsExtension;
            OptimizeModbusValue = tagContainer.OptimizeModbusValue;
            // Each live device is wrapped in a new IoDeviceRecord, so the record's list is
            // separate from the container's collection.
            IoDevices = tagContainer.IoDevices.Select(s => new IoDeviceRecord(s)).ToList();
            AssociatedControlProjectIdentifier = tagContainer.AssociatedControlProject?.Identifier;
        }

        /// <summary>
        /// <see cref="VjcContainerRecordBase.Read"/>
        /// </summary>
        /// <param name="reader"><see cref="IReader"/></param>
        public override void Read(IReader reader)
        {
            base.Read(reader);

            // Keys here must match those in Write; OfsExtension and OptimizeModbusValue are stored
            // under descriptive keys rather than their property names, so renaming a key would
            // stop existing data from reading back.
            ScanTime = reader.Read<int>("ScanTime");
            Protocol = reader.Read<string>("Protocol");
            OfsExtension = reader.Read<string>("Direct TCP IP Addressing Mode");
            OptimizeModbusValue = reader.Read<string>("Supports Optimized Modbus Frames");
            // Uses the same VirtualData item option as Write so the device list round-trips in the
            // same form.
            IoDevices = reader.Read<IList<IoDeviceRecord>>("IoDevices", new OptionCollection() { ItemSpec = ItemSpecs.VirtualData });
            AssociatedControlProjectIdentifier = reader.Read<string>("AssociatedControlProjectIdentifier");
        }

        /// <summary>
        /// <see cref="VjcContainerRecordBase.Write"/>
        /// </summary>
        /// <param name="writer"><see cref="IWriter"/></param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.Write("ScanTime", ScanTime);
            writer.Write("Protocol", Protocol);
            writer.Write("Direct TCP IP Addressing Mode", OfsExtension);
            writer.Write("Supports Optimized Modbus Frames", OptimizeModbusValue);
            writer.Write("IoDevices", IoDevices, new OptionCollection() {ItemSpec = ItemSpecs.VirtualData});
            writer.Write("AssociatedControlProjectIdentifier", AssociatedControlProjectIdentifier);
        }

        /// <summary>
        /// Create Import Hierarchy
        /// </summary>
        /// <param name="instances">List of Application Instances</param>
        /// <returns></returns>
        internal NodeItem CreateImportHierarchy(List<ApplicationInstance> instances)
        {
            // The node can only be selected when the record already has a parent cluster to import
            // into.
            NodeItem node = new NodeItem(this) { IsSelectionEnable = Parent != null };
            node.TypeId = TypeCache.Current.GetEntityTypeId(typeof(TagContainer));

            // This identifier string is matched literally in Import to detect whether facets were
            // selected, so both places must change together.
            NodeItem subNode = new NodeItem
                {
                    Identifier = "Constituent File",
                    IsSelectionEnable = Parent != null
                };
            node.AddChild(subNode);

            // When the cluster already has a container with the same identifier, the facet child
            // starts selected and both nodes are flagged for partial import; otherwise the facet
            // child cannot be selected.
            if (Parent != null)
            {
                var tag = Parent.Tags.FirstOrDefault(s => s.Identifier == Identifier);
               
                if (tag == null)
                {
                    subNode.IsSelectionEnable = false;
                }
                else
                {
                    subNode.IsSelected = true;
                    subNode.ContainerExistsForPartialImport = node.ContainerExistsForPartialImport = true;
                }
            }

            // Each facet must find an instance matching identifier, template identifier and
            // template version; the first miss marks the whole node incompatible and unselectable,
            // and the loop stops, so the comment names only that first missing instance. For
            // example, facets pointing at template versions 1 and 2 where only version 1 exists
            // fail on the second one.
            foreach (XAssignment projectFacet in ProjectFacets)
            {
                ApplicationInstance instance = instances.FirstOrDefault(i => i.Identifier == projectFacet.InstanceIdentifier && i.TemplateIdentifier == projectFacet.InstanceTemplateIdentifier && i.Template.Version == projectFacet.InstanceTemplateVersion);

                if (instance == null)
                {
                    node.Validity = Validity.ContainerAreIncompatible;
                    node.IsSelected = false;
                    node.IsSelectionEnable = false;

                    subNode.IsSelected = false;
                    subNode.IsSelectionEnable = false;

                    node.Comment = string.Format(CultureInfo.InvariantCulture, "Instance {0} of template {1}-{2} does not exist", projectFacet.InstanceIdentifier, projectFacet.InstanceTemplateIdentifier, projectFacet.InstanceTemplateVersion);
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Import Tag Container
        /// </summary>
        /// <param name="cluster">Parent Cluster</param>
        /// <param name="nodeItem">Node Item</param>
        /// <param name="importProjectReference">VjcProjectImportReference</param>
        /// <param name="newProject">True if new container</param>
        internal void Import(Cluster cluster, NodeItem nodeItem, VjcProjectImportReference importProjectReference, bool newProject)
        {
            // Parent context is set before the lookup so later steps and base-class helpers work
            // against this cluster.
            Parent = cluster;
            ParentProject = cluster.Parent;
            IsNewProject = newProject;

            var tag = cluster.Tags.FirstOrDefault(s => s.Identifier == Identifier);
            // A container is created only when none with the same identifier exists; it is created
            // in a non-discarded state unless the cluster itself is discarded.
            if (tag == null)
            {
                tag = (TagContainer)cluster.CreateTagContainer(null, cluster.EntityState != EntityState.Discarded);
                // Devices are reattached by identifier across every IoServer in the cluster, and
                // only for a newly created container; an existing container keeps its current
                // devices.
                IEnumerable<string> exportedIoDevices = IoDevices.Select(s => s.Identifier);
                List<IoDevice> attachedDevices = new List<IoDevice>();
                foreach (IoServer ioServer in cluster.IoServices.OfType<IoServer>())
                {
                    attachedDevices.AddRange(ioServer.IoDevices.Where(ioDevice => exportedIoDevices.Contains(ioDevice.Identifier)));
                }
                tag.AttachIoDevices(attachedDevices);
            }

            // These values overwrite the container whether it was just created or already existed.
            tag.Identifier = Identifier;
            tag.Description = Description;
            tag.ScanTime = ScanTime;
            tag.Protocol = Protocol;
            tag.OfsExtension = OfsExtension;
            tag.OptimizeModbusValue = OptimizeModbusValue;
            tag.LastGenerated = LastGenerated;
            tag.ValidityStatus = ValidityStatus;

            // The associated project is found by an ordinal identifier comparison; if none
            // matches, the container's current association is left unchanged.
            var parentprojects = ProcessExpert.Project.ProjectDomainRoot.GetProjectsList();
            var parentProject =
                parentprojects.FirstOrDefault(
                    e => string.Equals(e.Identifier, AssociatedControlProjectIdentifier));
            if (parentProject != null)
            {
                // Any container that the target project currently supports in the tag's parent
                // project has its association cleared before this container is linked to the
                // project.
                var containerref =
                    tag.ParentProject.GetSupportedContainer(parentProject.Key);
                if (containerref != null) containerref.ClearAssocaiatedContainer();
                tag.AssociatedControlProject = parentProject;
            }
            // Container must be set here because the facet steps below, including
            // UpdateFacetsIfConstituentSelected, work on Container.ProjectFacets.
            Container = tag;

            // A new project gets all recorded facets; an existing one either reconciles facets
            // (facet child selected) or adds only facets whose generation state is not NotConform.
            if (IsNewProject)
            {
                CreateProjectFacets(ProjectFacets, true, importProjectReference, false);
            }
            else
            {
                // True only when the "Constituent File" child built in CreateImportHierarchy is
                // selected.
                bool isFacetsimported = nodeItem.Children.FirstOrDefault(s => s.IsSelected && s.Identifier == "Constituent File") != null;
                if (isFacetsimported)
                {
                    //Both the container and its facet are selected for the import.
                    UpdateFacetsIfConstituentSelected(importProjectReference);
                }
                else
                {
                    //Only the container is selected for the import.
                    CreateProjectFacets(ProjectFacets.Where(p => p.GenerationState != GenerationState.NotConform), false, importProjectReference, false);
                }
            }
        }

        /// <summary>
        /// Import TagContainer
        /// </summary>
        /// <param name="cluster">Parent Cluster</param>
        /// <param name="importProjectReference">VjcProjectImportReference</param>
        /// <param name="newProject">True if new container</param>
        internal void Import(Cluster cluster, VjcProjectImportReference importProjectReference, bool newProject)
        {
            Parent = cluster;
            ParentProject = cluster.Parent;
            IsNewProject = newProject;

            // Unlike the other overload, this one never creates a container or copies values, so
            // Container is null when no container with this identifier exists in the cluster.
            var tag = cluster.Tags.FirstOrDefault(s => s.Identifier == Identifier);
            Container = tag;

            CreateProjectFacets(ProjectFacets.Where(p => p.GenerationState != GenerationState.NotConform), true, importProjectReference, true);
        }

        /// <summary>
        /// Updates facets if constituent is selected
        /// </summary>
        /// <param name="importProjectReference">VjcProjectImportReference</param>
        private void UpdateFacetsIfConstituentSelected(VjcProjectImportReference importProjectReference)
        {
            // Existing facets are reconciled against the imported ones before new facets are
            // created: a facet absent from the import loses its member records, then is deleted if
            // it carries a warning, an error or a NotConform state, and otherwise is only marked
            // not generated.
            foreach (DataProjectFacet dataFacet in Container.ProjectFacets.Cast<DataProjectFacet>())
            {
                XAssignment dataProjectFacetInfo = IsFacetExistInExportData(dataFacet);
                if (dataProjectFacetInfo == null)
                {
                    //the selection does not contain the facet, needs Deletion
                    VjcContainerRecordBase.DeleteFacetMemberRecords(dataFacet, importProjectReference);
                    if (dataFacet.AssignmentState == AssignmentState.UsableWithWarning ||
                        dataFacet.AssignmentState == AssignmentState.UnusableWithError ||
                        dataFacet.GenerationState == GenerationState.NotConform)
                    {
                        //not exists on the source, and asociated container is not generated, delete
                        dataFacet.Parent.Delete(dataFacet);
                    }
                    else
                    {
                        dataFacet.MarkAsNotGenerated();
                    }
                }
                else
                {
                    // facet exists, set generation state from import data
                    dataFacet.GenerationState = dataProjectFacetInfo.GenerationState;
                }
            }
            // After reconciliation, facets from the import whose generation state is not
            // NotConform are created or applied.
            CreateProjectFacets(ProjectFacets.Where(p => p.GenerationState != GenerationState.NotConform), true, importProjectReference, false);
        }

        /// <summary>
        /// Verifies whether the facet exists in the import data
        /// </summary>
        /// <param name="existingFacet">Exsting DataProjectFacet </param>
        /// <returns></returns>
        private XAssignment IsFacetExistInExportData(ProjectFacet existingFacet)
        {
            // Matches an existing facet to an imported one by facet identifier and template
            // identifier, returning the first match or null rather than a boolean.
            return ProjectFacets.FirstOrDefault(p => p.InstanceFacetIdentifier == existingFacet.Identifier && p.TemplateIdentifier == existingFacet.TemplateIdentifier);
        }
    }
}
