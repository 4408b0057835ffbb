namespace JaldeMex.ProcessExpert.Project
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using JaldeMex.ProcessExpert.Data.Externalization;

    /// <summary>
    ///     Extended project assignment class.
    ///     Represents a binding between a template based element and a project based element.
    /// </summary>
    public class XAssignment : IExternalizable
    {
        /// <summary>
        ///     Gets or sets the Project Facet.
        /// </summary>
        public ProjectFacet ProjectFacet { get; set; }

        /// <summary>
        ///     Gets or sets the template identifier for the project facet.
        /// </summary>
        public string TemplateIdentifier { get; set; }

        /// <summary>
        ///     Gets or sets the template version for the project facet.
        /// </summary>
        public System.Version TemplateVersion { get; set; }

        /// <summary>
        ///     Gets or sets the template identifier for the instance.
        /// </summary>
        public string InstanceTemplateIdentifier { get; set; }

        /// <summary>
        ///     Gets or sets the template version for the instance.
        /// </summary>
        public System.Version InstanceTemplateVersion { get; set; }

        /// <summary>
        ///     Gets or sets the Instance  Identifier.
        /// </summary>
        public string InstanceIdentifier { get; set; }

        /// <summary>
        ///     Gets or sets the Facet Identifier.
        /// </summary>
        public string InstanceFacetIdentifier { get; set; }


        /// <summary>
        ///     Gets or sets the Instance Full path.
        /// </summary>
        public string InstanceFacet { get; set; }

        /// <summary>
        ///     Gets or sets the last result of the code generation for that project facet (used for reporting).
        /// </summary>
        public string GenerationResult { get; set; }

        /// <summary>
        ///     Gets or sets the properties for the binding
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Suppression is OK")]
        public IList<XProperty> Properties { get; set; }

        /// <summary>
        ///     Gets or sets the state of the Assignment.
        /// </summary>
        public AssignmentState AssignmentState { get; set; }

        /// <summary>
        ///     Gets or sets the state of the code generation.
        /// </summary>
        public GenerationState GenerationState { get; set; }

        /// <summary>
        ///     Gets or sets the InstanceDataChecksum.
        /// </summary>
        public string InstanceDataChecksum { get; set; }

        /// <summary>
        ///     Gets or sets the ParticipantElementRecord.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Suppression is OK")]
        public IList<ParticipantElementRecord> ParticipantElementRecords { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="XAssignment" /> class.
        /// </summary>
        public XAssignment()
        {
            // Both collections start empty so that Write and callers can enumerate them without a
            // null check on a freshly built assignment.
            this.Properties = new List<XProperty>();
            this.ParticipantElementRecords = new List<ParticipantElementRecord>();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="XAssignment" /> class.
        /// </summary>
        /// <param name="projectFacet">
        ///     The project facet.
        /// </param>
        public XAssignment(ProjectFacet projectFacet)
            : this()
        {
            // The project facet is kept for GetHashCode, which reads its Key; an assignment built
            // by the default constructor and then Read has no facet until one is set.
            this.ProjectFacet = projectFacet;
            this.TemplateIdentifier = projectFacet.TemplateIdentifier;
            // TemplateVersion is held as a string on the facet and parsed here, so a null or
            // malformed version string throws from this constructor.
            this.TemplateVersion = new System.Version(projectFacet.TemplateVersion);
            this.InstanceFacetIdentifier = projectFacet.Identifier;
            this.InstanceIdentifier = projectFacet.InstanceIdentifier;
            this.InstanceTemplateIdentifier = projectFacet.InstanceTemplateIdentifier;
            // Unlike the other values, the instance template version and checksum come through the
            // facet's Instance, so the facet must have a loaded Instance and Template.
            this.InstanceTemplateVersion =
                projectFacet.Instance.Template.Version;
            // InstanceFacet holds the full path of the facet, not an object, and is persisted
            // under the element name "FullPath".
            this.InstanceFacet = projectFacet.InstanceFacet.FullPath;
            this.GenerationResult = projectFacet.GenerationResult;
            this.AssignmentState = projectFacet.AssignmentState;
            this.GenerationState = projectFacet.GenerationState;
            this.InstanceDataChecksum = projectFacet.Instance.InstanceDataChecksum;
        }

        /// <summary>
        ///     Writes model to xml document.
        /// </summary>
        /// <param name="writer">
        ///     The writer.
        /// </param>
        public virtual void Write(IWriter writer)
        {
            // Element names here must match those in Read exactly; renaming one loses that value
            // from previously saved documents. ProjectFacet itself is not written.
            writer.Write("TemplateIdentifier", this.TemplateIdentifier);
            writer.Write("TemplateVersion", this.TemplateVersion);
            writer.Write("InstanceFacetIdentifier", this.InstanceFacetIdentifier);
            writer.Write("InstanceIdentifier", this.InstanceIdentifier);
            writer.Write("InstanceTemplateIdentifier", this.InstanceTemplateIdentifier);
            writer.Write("InstanceTemplateVersion", this.InstanceTemplateVersion);
            writer.Write("FullPath", this.InstanceFacet);
            writer.Write("GenerationResult", this.GenerationResult);
            writer.Write("AssignmentState", this.AssignmentState);
            writer.Write("GenerationState", this.GenerationState);
            writer.Write("InstanceDataChecksum", this.InstanceDataChecksum);
            writer.Write("Properties", this.Properties);
            writer.Write("ParticipantElementRecords", this.ParticipantElementRecords);
        }

        /// <summary>
        ///     Reads the model from xml document.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        public virtual void Read(IReader reader)
        {
            // Read restores only what Write stored; ProjectFacet stays as it was and must be
            // attached separately before GetHashCode is used.
            this.TemplateIdentifier = reader.Read<string>("TemplateIdentifier");
            this.TemplateVersion = reader.Read<System.Version>("TemplateVersion");
            this.InstanceFacetIdentifier = reader.Read<string>("InstanceFacetIdentifier");
            this.InstanceIdentifier = reader.Read<string>("InstanceIdentifier");
            this.InstanceTemplateIdentifier = reader.Read<string>("InstanceTemplateIdentifier");
            this.InstanceTemplateVersion = reader.Read<System.Version>("InstanceTemplateVersion");
            this.InstanceFacet = reader.Read<string>("FullPath");
            this.GenerationResult = reader.Read<string>("GenerationResult");
            this.AssignmentState = reader.Read<AssignmentState>("AssignmentState");
            this.GenerationState = reader.Read<GenerationState>("GenerationState");
            this.InstanceDataChecksum = reader.Read<string>("InstanceDataChecksum");
            // A missing or empty collection element falls back to an empty list, keeping the
            // non-null rule the constructor sets up.
            this.Properties = reader.Read<IList<XProperty>>("Properties") ?? new List<XProperty>();
            this.ParticipantElementRecords = reader.Read<IList<ParticipantElementRecord>>("ParticipantElementRecords")
                                              ?? new List<ParticipantElementRecord>();
        }

        /// <summary>
        ///     Returns the hash.
        /// </summary>
        /// <returns>
        ///     Hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is the facet key narrowed to int, so keys above int range wrap; Equals is
            // not overridden, so equal hashes do not make two assignments equal.
            return (int)this.ProjectFacet.Key;
        }
    }
}
