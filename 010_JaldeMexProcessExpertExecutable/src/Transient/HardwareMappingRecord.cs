using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Executable.Transient
{
    /// <summary>
    /// A record for Hardware Mapping
    /// </summary>
    public class HardwareMappingRecord : IExternalizable
    {
        /// <summary>
        /// Fixed at construction from the mapping key, because the referenced entities are replaced
        /// during import.
        /// </summary>
        private readonly int hashCode;

        /// <summary>
        /// Gets or sets the container identifier.
        /// </summary>
        /// <value>
        /// The container identifier.
        /// </value>
        public string ContainerIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the project identifier.
        /// </summary>
        /// <value>
        /// The project identifier.
        /// </value>
        public string ProjectIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the mapping interface fullpath.
        /// </summary>
        /// <value>
        /// The mapping interface fullpath.
        /// </value>
        public string MappingInterfaceFullPath { get; set; }

        /// <summary>
        /// Gets or sets the project facet identifier.
        /// </summary>
        /// <value>
        /// The project facet identifier.
        /// </value>
        public string ProjectFacetIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>
        /// The device identifier.
        /// </value>
        public string DeviceIdentifier { get; set; }
        
        /// <summary>
        /// Gets or sets the device template identifier.
        /// </summary>
        /// <value>
        /// The device template identifier.
        /// </value>
        public string DeviceTemplateIdentifier { get; set; }
        
        /// <summary>
        /// Gets or sets the assignment interface identifier.
        /// </summary>
        /// <value>
        /// The assignment interface identifier.
        /// </value>
        public string AssignmentInterfaceIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the type of the device root entity to support exported equipments.
        /// </summary>
        public string DeviceRootEntityType { get; set; }

        /// <summary>
        /// Gets or sets the device root entity to support exported equipments.
        /// </summary>
        public string DeviceRootEntity { get; set; }

        /// <summary>
        /// Gets or sets the assignment interface.
        /// </summary>
        /// <value>
        /// The assignment interface.
        /// </value>
        public AssignmentInterface AssignmentInterface { get; set; }

        /// <summary>
        /// Gets or sets the project facet.
        /// </summary>
        /// <value>
        /// The project facet.
        /// </value>
        public ProjectFacet ProjectFacet { get; set; }

        /// <summary>
        /// Gets or sets the project facet template identifier.
        /// </summary>
        /// <value>
        /// The project facet template identifier.
        /// </value>
        public string ProjectFacetTemplateIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the mapping interface.
        /// </summary>
        /// <value>
        /// The mapping interface.
        /// </value>
        public InstanceInterface MappingInterface { get; set; }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>
        /// The device.
        /// </value>
        public Device Device { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareMappingRecord"/> class.
        /// </summary>
        /// <param name="hardwareMapping">The hardware mapping.</param>
        public HardwareMappingRecord(HardwareMapping hardwareMapping)
        {
            // The constructor dereferences Device.ReferenceInstance, so the mapping must already
            // have a device with a reference instance.
            this.hashCode = (int)hardwareMapping.Key;
            this.ProjectFacet = hardwareMapping.ProjectFacet;
            this.AssignmentInterface = hardwareMapping.AssignmentInterface;
            this.Device = hardwareMapping.Device;
            this.DeviceTemplateIdentifier = this.Device.ReferenceInstance.TemplateIdentifier;
            this.MappingInterface = hardwareMapping.MappingInterface;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            return this.hashCode;
        }

        /// <summary>
        /// Read the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Read(IReader reader)
        {
            // The keys must match the ones in Write. Read stores identifiers only, and Import
            // turns them back into entities.
            this.DeviceRootEntity = reader.Read<string>("DeviceRootEntityIdentifier");
            this.DeviceRootEntityType = reader.Read<string>("DeviceRootEntityType");
            this.DeviceIdentifier = reader.Read<string>("DeviceIdentifier");
            this.DeviceTemplateIdentifier = reader.Read<string>("DeviceTemplateIdentifier");
            this.MappingInterfaceFullPath = reader.Read<string>("MappingInterfaceFullPath");
            this.ProjectFacetIdentifier = reader.Read<string>("ProjectFacetIdentifier");
            this.ProjectFacetTemplateIdentifier = reader.Read<string>("ProjectFacetTemplateIdentifier");
            this.ContainerIdentifier = reader.Read<string>("ProjectFacetContainerIdentifier");
            this.ProjectIdentifier = reader.Read<string>("ProjectFacetParentProjectIdentifier");
            this.AssignmentInterfaceIdentifier = reader.Read<string>("AssignmentInterfaceFullPath");
        }

        /// <summary>
        /// Write the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(IWriter writer)
        {
            // Write uses the live entities, so a record made by Read alone cannot be written
            // before Import has resolved them.
            writer.Write("DeviceRootEntityIdentifier", this.Device.RootEntity.Identifier);
            writer.Write("DeviceRootEntityType", this.Device.RootEntity.GetType().FullName);
            writer.Write("DeviceIdentifier", this.Device.Identifier);
            writer.Write("DeviceTemplateIdentifier", this.Device.ReferenceInstance.TemplateIdentifier);
            writer.Write("MappingInterfaceFullPath", this.MappingInterface.FullPath);
            writer.Write("ProjectFacetIdentifier", this.ProjectFacet.Identifier);
            writer.Write("ProjectFacetTemplateIdentifier", this.ProjectFacet.TemplateIdentifier);
            // The container and its project are saved, because a facet identifier is looked up
            // only within its container, and the container only within its project.
            writer.Write("ProjectFacetContainerIdentifier", this.ProjectFacet.Parent.Identifier);
            writer.Write("ProjectFacetParentProjectIdentifier", this.ProjectFacet.Parent.ParentProject.Identifier);
            writer.Write("AssignmentInterfaceFullPath", this.AssignmentInterface.FullPath);
        }

        /// <summary>
        /// Imports the specified executable.
        /// </summary>
        /// <param name="executable">The executable.</param>
        /// <returns>The error if any</returns>
        internal string Import(Executable executable)
        {
            // The type name is checked again, so a root entity of another type with the same
            // identifier is not used.
            var topo = Topology.DomainRoot.GetTopologyRootEntityBy(this.DeviceRootEntity, this.DeviceRootEntityType, this.DeviceTemplateIdentifier);
            var topoName = topo?.GetType().FullName;
            if (topo is object && topoName == this.DeviceRootEntityType)
            {
                // Device and MappingInterface are set only when the topology is found. Otherwise
                // they keep their earlier values, which are null after Read.
                this.Device = (Topology.Device)topo.GetEquipment(this.DeviceIdentifier);
                if (this.Device is object)
                {
                    this.MappingInterface = this.Device.ReferenceInstance.ExposedInterfaces.FirstOrDefault(i => i.FullPath == this.MappingInterfaceFullPath);
                }
            }

            // FirstOrDefault is used so that a missing project, container or facet becomes an
            // error message below instead of an exception.
            var project = SvcExecutionContext.Current.DataProvider.Where<Project.Project>(@"Identifier = ?", this.ProjectIdentifier).FirstOrDefault();
            if (project is object)
            {
                var container = SvcExecutionContext.Current.DataProvider.Where<Container>(@"Identifier = ? AND ParentProject = ?", this.ContainerIdentifier, project).FirstOrDefault();
                if (container is object)
                {
                    var projectFacet = SvcExecutionContext.Current.DataProvider.Where<ProjectFacet>(@"Identifier = ? AND TemplateIdentifier = ? AND Parent = ?", this.ProjectFacetIdentifier, this.ProjectFacetTemplateIdentifier, container).FirstOrDefault();
                    if (projectFacet is object)
                    {
                        this.ProjectFacet = projectFacet;
                        this.AssignmentInterface = projectFacet.MappingInterfaces.FirstOrDefault(m => m.FullPath == this.AssignmentInterfaceIdentifier);
                    }
                }
            }

            // Check if project facet and assignment interface are not null but the interface is different if exist hardware mapping does not throw exceptions
            var error = string.Format(CultureInfo.InvariantCulture, "Hardware mapping is not done for {0}{1} - {2}/{3}/{4}", this.DeviceIdentifier, this.MappingInterfaceFullPath, this.ProjectIdentifier, this.ContainerIdentifier, this.ProjectFacetIdentifier);
            // Device problems are reported before facet problems, so only the first missing side
            // is named in the message.
            if (this.Device is null || this.MappingInterface is null)
            {
                return error + " " + string.Format(CultureInfo.InvariantCulture, "due to unavailability of {0}/{1}", this.DeviceIdentifier, this.MappingInterfaceFullPath);
            }

            if (this.AssignmentInterface is null || this.ProjectFacet is null)
            {
                return error + " " + string.Format(CultureInfo.InvariantCulture, "due to unavailability of {0}/{1}", this.ContainerIdentifier, this.ProjectFacetIdentifier);
            }

            // The lookup is limited to this executable, so the same facet and interface may still
            // be mapped under another executable.
            var existingHardwareMapping = SvcExecutionContext.Current.DataProvider.Where<HardwareMapping>(@"ProjectFacet = ? AND AssignmentInterface = ? AND Parent = ?", this.ProjectFacet, this.AssignmentInterface, executable).FirstOrDefault();
            if (existingHardwareMapping is object)
            {
                // An existing mapping to another hardware interface is reported and kept, and
                // never overwritten.
                if (existingHardwareMapping.MappingInterface.Key != this.MappingInterface.Key)
                {
                    return string.Format(CultureInfo.InvariantCulture, "Skipped Hardware mapping for {0}{1} - {2}/{3}, {4} for {5}{6}", this.DeviceIdentifier, this.MappingInterfaceFullPath, this.ContainerIdentifier, this.ProjectFacetIdentifier, "Mapping already exist", this.DeviceIdentifier, this.MappingInterfaceFullPath);
                }

                // An identical mapping already exists, so this counts as success with nothing
                // created.
                return string.Empty;
            }

            // An empty string means success; callers treat any other text as an error.
            executable.CreateHardwareMapping(new System.Collections.Generic.List<MappingItem>() { new MappingItem() { AssignmentInterface = this.AssignmentInterface, Device = this.Device, ProjectFacet = this.ProjectFacet, MappingInterface = this.MappingInterface } }, false);
            return string.Empty;
        }
    }
}
