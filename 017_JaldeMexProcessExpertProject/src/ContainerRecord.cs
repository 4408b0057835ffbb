/*
 * Captures a container's state for export and import by extending the base record with its
 * modification flag, order, facet assignments and last generation time. The constructor copies
 * these values from the live container and turns each project facet into an XAssignment through
 * ExternalizeAssignment, so building a record fails when any facet is not in an exportable state.
 * Write and Read then move the fields through the externalization writer and reader, after the
 * base fields, under matching keys. On import, InternalizeAssignment turns one XAssignment back
 * into a project facet by finding the stored instance and assigning its facet to Container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    /// Implements functionality related to handling Containers.
    /// </summary>
    public abstract class ContainerRecord : ProjectItemRecord
    {
        /// <summary>
        /// Gets or sets the internal version of container
        /// </summary>
        public Container Container { get; set; }

        /// <summary>
        /// Gets or sets order of this container in the system.
        /// </summary>
        /// <value>
        /// The numerical value denoting the explicit order.
        /// </value>
        public int InternalOrder { get; set; }

        /// <summary>
        /// Gets or sets a value indicated whether the container is modified.
        /// </summary>
        /// <value>
        /// <c>true</c> if modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsModified { get; set; }

        /// <summary>
        /// Gets Project facets.
        /// </summary>
        public IList<XAssignment> ProjectFacets { get; private set; }

        /// <summary>
        /// Gets or sets the parent project to which this container is linked.
        /// </summary>
        public Project ParentProject { get; set; }

        /// <summary>
        /// Gets or sets the last generated
        /// </summary>
        public DateTime LastGenerated { get; set; }


        #region [Constructors]

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerRecord"/> class.
        /// </summary>
        protected ContainerRecord(Container container)
            : base(container)
        {
            Container = container;
            IsModified = container.IsModified;
            InternalOrder = container.InternalOrder;
            ParentProject = container.ParentProject;
            // Select calls the virtual ExternalizeAssignment for each facet, and an override runs
            // before any derived constructor body. The base constructor has already set
            // Identifier, which the error message uses. A single rejected facet throws here, so no
            // record is built.
            ProjectFacets = container.ProjectFacets.Select(ExternalizeAssignment).ToList();
            LastGenerated = container.LastGenerated;
        }

        /// <summary>
        /// Container and ParentProject are not written, so a record filled by Read carries only the
        /// scalar fields and the assignments.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // Each key here must match the key Read uses, or that value is not restored.
            writer.Write("Modified", IsModified);
            writer.Write("InternalOrder", InternalOrder);
            writer.WriteCollectionByType("Assignments", ProjectFacets);
            writer.Write("LastGenerated", LastGenerated);
        }

        public virtual XAssignment ExternalizeAssignment(ProjectFacet assignment)
        {
            // A facet that is deleted, unassigned, out of date or moved rejects the whole
            // container. For example, one OutOfDate facet among ten makes the export of this
            // container throw.
            if (assignment.AssignmentState == AssignmentState.Deleted || 
                assignment.AssignmentState == AssignmentState.Unassigned || 
                assignment.AssignmentState == AssignmentState.OutOfDate || 
                assignment.GenerationState == GenerationState.Moved)
            {
                throw new ExportImportException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} facets are in OutOfDate/Deleted/Unassigned/Moved state. Generate container to make system and constituents consistent.", Identifier));
            }

            return new XAssignment
            {
                ProjectFacet = assignment,
                TemplateIdentifier = assignment.TemplateIdentifier,
                TemplateVersion = new Version(assignment.TemplateVersion),
                InstanceFacetIdentifier = assignment.Identifier,
                InstanceIdentifier = assignment.InstanceIdentifier,
                InstanceTemplateIdentifier = assignment.Instance.TemplateIdentifier,
                InstanceTemplateVersion = assignment.Instance.Template.Version,
                InstanceFacet = assignment.InstanceFacet.FullPath,
                GenerationResult = assignment.GenerationResult,
                AssignmentState = assignment.AssignmentState,
                GenerationState = assignment.GenerationState,
                InstanceDataChecksum = assignment.Instance.InstanceDataChecksum,
                ParticipantElementRecords = assignment.GeneratedData.Select(s => new ParticipantElementRecord(s)).ToList()
            };
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            IsModified = reader.Read<bool>("Modified");
            InternalOrder = reader.Read<int>("InternalOrder");
            // A missing Assignments collection yields an empty list, so ProjectFacets is not null
            // after Read.
            ProjectFacets = reader.ReadCollectionByType<IList<XAssignment>>("Assignments") ?? new List<XAssignment>();
            LastGenerated = reader.Read<DateTime>("LastGenerated");
        }

        public virtual ProjectFacet InternalizeAssignment(XAssignment assignment)
        {
            // The instance is matched on both the template identifier and the identifier stored in
            // the record, and the first match is used.
            var instance = SvcExecutionContext.Current.DataProvider.First<Application.ApplicationInstance>("TemplateIdentifier = ? AND  Identifier = ?", assignment.InstanceTemplateIdentifier, assignment.InstanceIdentifier);

            if (instance == null)
            {
                throw new ExportImportException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} does not exist", assignment.InstanceIdentifier));
            }

            // The instance is locked before one of its facets is assigned to the container.
            instance.LockForModification(instance.Identifier);

            // With a stored facet path, the facet whose FullPath equals that path is taken;
            // without one, the first facet is taken. First throws when no facet matches.
            var facet = assignment.InstanceFacet != null
                ? instance.Facets.First(f => f.FullPath == assignment.InstanceFacet)
                : instance.Facets.First();

            // Assignment goes through Container, so Container must be set. The new facet's
            // progress state is then updated from the source facet.
            ProjectFacet prjFacet = Container.Assign(facet);
            prjFacet.ProgressableItem.UpdateProgressState(facet);

            return prjFacet;
        }

        #endregion
    }
}
