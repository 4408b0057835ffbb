using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Project.Commands;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    /// Represents base project to be moved.
    /// </summary>
    public abstract class ProjectRecord : ProjectItemRecord
    {
        /// <summary>
        /// Gets the attributes related to project definition.
        /// </summary>
        /// <value>
        /// The xml attributes.
        /// </value>
        public string Attributes { get; set; }

        /// <summary>
        /// Gets the last generate timestamp.
        /// </summary>
        /// <value>
        /// The last generated.
        /// </value>
        public DateTime LastGenerated { get; protected set; }

        /// <summary>
        /// Gets the last refine time stamp.
        /// </summary>
        /// <value>
        /// The last refine.
        /// </value>
        public DateTime LastRefined { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether this instance has been modified.
        /// modified includes::
        ///    new facet assigned
        ///    facet deleted
        ///    output value changed
        ///    imported new facet (implicit as new id imported)
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsModified { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has compile errors.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is has compile errors; otherwise, <c>false</c>.
        /// </value>
        public bool CompileErrors { get; set; }

        /// <summary>
        /// Gets the deployment category. i.e.: MDV, Training, etc.
        /// </summary>
        /// <value>
        /// The deployment category.
        /// </value>
        public string Category { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether this instance has auto assign flag.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has auto assign flag; otherwise, <c>false</c>.
        /// </value>
        public bool AutoAssignFacets { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has auto generate flag set.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has auto generate flag; otherwise, <c>false</c>.
        /// </value>
        public bool AutoGenerateContainers { get; set; }

        #region [Constructors]

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectRecord"/> class.
        /// </summary>
        /// <param name="project">The project.</param>
        protected ProjectRecord(Project project)
            : base(project)
        {
            // Copies the state of the live project at the time of export. Category is not copied
            // here or in Read/Write, so derived records must set it.
            CompileErrors = project.CompileErrors;
            AutoAssignFacets = project.AutoAssignFacets;
            AutoGenerateContainers = project.AutoGenerate;
            IsModified = project.IsModified;
            Attributes = project.Attributes;
            LastGenerated = project.LastGenerated;
            LastRefined = project.LastRefined;
        }

        /// <summary>
        /// Field names written here must match those in Read. Note that CompileErrors is stored as
        /// "CompileError".
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Modified", IsModified);
            writer.Write("Attributes", Attributes);
            writer.Write("LastGenerated", LastGenerated);
            writer.Write("LastRefined", LastRefined);
            writer.Write("CompileError", CompileErrors);
            writer.Write("AutoAssignFacets", AutoAssignFacets);
            writer.Write("AutoGenerateContainers", AutoGenerateContainers);
        }

        /// <summary>
        /// Reads fields in the same order and under the same names that Write uses, after the base
        /// identifier fields.
        /// </summary>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            IsModified = reader.Read<bool>("Modified");
            Attributes = reader.Read<string>("Attributes");
            LastGenerated = reader.Read<DateTime>("LastGenerated");
            LastRefined = reader.Read<DateTime>("LastRefined");
            CompileErrors = reader.Read<bool>("CompileError");
            AutoAssignFacets = reader.Read<bool>("AutoAssignFacets");
            AutoGenerateContainers = reader.Read<bool>("AutoGenerateContainers");
        }


        #endregion

        #region[Abstract Methods]

        /// <summary>
        /// Each project kind builds its own import tree, runs its own import, and reports its
        /// invalid containers grouped by project type.
        /// </summary>
        public abstract NodeItem CreateImportHierarchy();
        public abstract ImportResult Import(ProjectItem projectItem, NodeItem projectNode);
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Reviewed. Suppression is OK here.")]
        public abstract Dictionary<ProjectType, List<string>> GetFlatListInvalidContainers(NodeItem projectNodeItem);

        #endregion


        #region[Virtual Methods]

        /// <summary>
        /// The default does nothing. Derived records may add backup-file nodes under the given
        /// project node.
        /// </summary>
        public virtual void CreateBackupFilesImportHierarchy(NodeItem projectNodeItem)
        {
        }

        /// <summary>
        /// The default reports no conflicts. Derived records override this to detect projects that
        /// clash with existing ones.
        /// </summary>
        public virtual List<ProjectConflict> FindImportConflicts()
        {
            return new List<ProjectConflict>();
        }

        public virtual List<PageTemplateConflict> FindPageTemplateImportConflicts(NodeItem root)
        {
            return new List<PageTemplateConflict>();
        }

        /// <summary>
        /// The default skips pre-import validation. Derived records return true when the selection
        /// needs checking first.
        /// </summary>
        public virtual bool PreImportValidationNeeded(NodeItem selectedProjectNodeItem)
        {
            return false;
        }

        public virtual void ValidateProjectNode(NodeItem nodeItem)
        {
        }

        #endregion
    }
}
