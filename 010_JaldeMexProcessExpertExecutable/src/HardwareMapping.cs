/*
 * Ties an assignment interface of a project facet to an exposed interface of a device, and stores
 * that link as identifiers rather than object references. Write records the device's root entity,
 * the device, its template and the interface path, then the facet, its container, the container's
 * project and the assignment interface path. Read takes the same keys back, finds the topology
 * root entity and the device through it, then walks project, container and facet through the data
 * provider, and picks each interface by full path. The four reference properties share one setter
 * pattern that raises OnModified only when the stored reference changes.
 */
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Executable
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Instantiation;

    using Project;

    using Topology;

    /// <summary>
    /// Correspondance between an assignment interface of a project facet and an interface of a device.
    /// Persistency is handled by the Read/Write methods.
    /// </summary>
    [Persistible]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type HardwareMapping.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class HardwareMapping : Mapping
    {
        /// <summary>
        /// Read rebuilds this from the facet's MappingInterfaces by full path.
        /// </summary>
        [DataMember(Name = "AssignmentInterface")]
        [Persistent]
        private Reference<AssignmentInterface> assignmentInterfaceReference;
        [DataMember(Name = "ProjectFacet")]
        [Persistent]
        private Reference<ProjectFacet> projectFacetReference;
        /// <summary>
        /// An interface from the device's reference instance; Read matches it on FullPath against
        /// ExposedInterfaces.
        /// </summary>
        [DataMember(Name = "MappingInterface")]
        [Persistent]
        private Reference<InstanceInterface> mappingInterfaceReference;
        /// <summary>
        /// Read sets this before MappingInterface, because that lookup goes through this device.
        /// </summary>
        [DataMember(Name = "Device")]
        [Persistent]
        private Reference<Device> deviceReference;

        /// <summary>
        /// Gets or sets the reference <see cref="AssignmentInterface"/>.
        /// </summary>
        [Persistent]
        [EagerLoad]
        public AssignmentInterface AssignmentInterface
        {
            get
            {
                return this.assignmentInterfaceReference;
            }

            set
            {
                // Equal values are skipped so OnModified does not fire, and the old value is
                // captured before the field is overwritten so the notification carries both.
                if (this.assignmentInterfaceReference != value)
                {
                    AssignmentInterface oldValue = this.assignmentInterfaceReference;
                    this.assignmentInterfaceReference = value;
                    this.OnModified("AssignmentInterface", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the reference <see cref="ProjectFacet"/>.
        /// </summary>
        [Persistent]
        [EagerLoad]
        public ProjectFacet ProjectFacet
        {
            get
            {
                return this.projectFacetReference;
            }

            set
            {
                if (this.projectFacetReference != value)
                {
                    ProjectFacet oldValue = this.projectFacetReference;
                    this.projectFacetReference = value;
                    this.OnModified("ProjectFacet", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the reference <see cref="InstanceInterface"/>.
        /// </summary>
        [Persistent]
        [EagerLoad]
        public InstanceInterface MappingInterface
        {
            get
            {
                return this.mappingInterfaceReference;
            }

            set
            {
                if (this.mappingInterfaceReference != value)
                {
                    InstanceInterface oldValue = this.mappingInterfaceReference;
                    this.mappingInterfaceReference = value;
                    this.OnModified("MappingInterface", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the reference <see cref="Device"/>.
        /// </summary>
        [Persistent]
        [EagerLoad]
        public Device Device
        {
            get
            {
                return this.deviceReference;
            }

            set
            {
                if (this.deviceReference != value)
                {
                    Device oldValue = this.deviceReference;
                    this.deviceReference = value;
                    this.OnModified("Device", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Reads the mapping and resolves the device and project facet it refers to.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(Data.Externalization.IReader reader)
        {
            base.Read(reader);

            string lDeviceRootEntityIdentifier = reader.Read<string>("DeviceRootEntityIdentifier");
            string lDeviceRootEntityType = reader.Read<string>("DeviceRootEntityType");
            string lDeviceIdentifier = reader.Read<string>("DeviceIdentifier");
            string lDeviceTemplateIdentifier = reader.Read<string>("DeviceTemplateIdentifier");
            string lMappingInterfaceFullPath = reader.Read<string>("MappingInterfaceFullPath");

            // The root entity type is the full type name that Write stored, so it selects which
            // kind of topology root to search, together with the root's identifier and the device
            // template identifier.
            TopologyRootEntity lRootEntity = Topology.DomainRoot.GetTopologyRootEntityBy(lDeviceRootEntityIdentifier, lDeviceRootEntityType, lDeviceTemplateIdentifier);
            // The cast throws InvalidCastException if the equipment found is not a Device; a null
            // result leaves Device null, and the next line then fails when it dereferences it.
            this.Device = (Device)lRootEntity.GetEquipment(lDeviceIdentifier);
            // Enumerable.First throws InvalidOperationException when no exposed interface has the
            // stored full path; when several match, the earliest in enumeration order is taken.
            this.MappingInterface = this.Device.ReferenceInstance.ExposedInterfaces.First(i => i.FullPath == lMappingInterfaceFullPath);

            string lProjectFacetIdentifier = reader.Read<string>("ProjectFacetIdentifier");
            string lProjectFacetTemplateIdentifier = reader.Read<string>("ProjectFacetTemplateIdentifier");
            string lProjectFacetContainerIdentifier = reader.Read<string>("ProjectFacetContainerIdentifier");
            string lProjectFacetParentProjectIdentifier = reader.Read<string>("ProjectFacetParentProjectIdentifier");
            string lAssignmentInterfaceIdentifier = reader.Read<string>("AssignmentInterfaceFullPath");

            // Each lookup feeds the next: the project narrows the container query and the
            // container narrows the facet query, so a facet identifier reused in another container
            // or project is not picked up.
            ProcessExpert.Project.Project lProject = FoundationEssentials.Services.SvcExecutionContext.Current.DataProvider.First<ProcessExpert.Project.Project>("Identifier = ?", new object[] { lProjectFacetParentProjectIdentifier });
            Container lContainer = FoundationEssentials.Services.SvcExecutionContext.Current.DataProvider.First<Container>("Identifier = ? AND ParentProject = ?", new object[] { lProjectFacetContainerIdentifier, lProject });
            // Identifier alone is not the key: the template identifier and the parent container
            // must also match.
            ProjectFacet lFacet = FoundationEssentials.Services.SvcExecutionContext.Current.DataProvider.First<ProjectFacet>("Identifier = ? AND TemplateIdentifier = ? AND Parent = ?", new object[] { lProjectFacetIdentifier, lProjectFacetTemplateIdentifier, lContainer });
            this.ProjectFacet = lFacet;
            // This is set after ProjectFacet, so the assignment interface always comes from the
            // facet just resolved; a missing path throws from Enumerable.First.
            this.AssignmentInterface = lFacet.MappingInterfaces.First(m => m.FullPath == lAssignmentInterfaceIdentifier);
        }

        /// <summary>
        /// Writes the identifiers needed to resolve the device and project facet again.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(Data.Externalization.IWriter writer)
        {
            base.Write(writer);
            // Every value written here is dereferenced, so Device with its RootEntity and
            // ReferenceInstance, MappingInterface, ProjectFacet with its Parent and ParentProject,
            // and AssignmentInterface must all be non-null before Write is called.
            writer.Write("DeviceRootEntityIdentifier", this.Device.RootEntity.Identifier);
            // The runtime type name lets Read ask for the same kind of root entity.
            writer.Write("DeviceRootEntityType", this.Device.RootEntity.GetType().FullName);
            writer.Write("DeviceIdentifier", this.Device.Identifier);
            writer.Write("DeviceTemplateIdentifier", this.Device.ReferenceInstance.TemplateIdentifier);
            writer.Write("MappingInterfaceFullPath", this.MappingInterface.FullPath);

            // The facet is keyed by its own identifier and template plus its container and that
            // container's project, the four values Read uses to walk from project to container to
            // facet.
            writer.Write("ProjectFacetIdentifier", this.ProjectFacet.Identifier);
            writer.Write("ProjectFacetTemplateIdentifier", this.ProjectFacet.TemplateIdentifier);
            writer.Write("ProjectFacetContainerIdentifier", this.ProjectFacet.Parent.Identifier);
            writer.Write("ProjectFacetParentProjectIdentifier", this.ProjectFacet.Parent.ParentProject.Identifier);
            writer.Write("AssignmentInterfaceFullPath", this.AssignmentInterface.FullPath);
        }
    }
}
