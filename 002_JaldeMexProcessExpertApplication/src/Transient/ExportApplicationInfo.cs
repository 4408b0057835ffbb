using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Asset Conflict Workspace Record Info
    /// </summary>
    public class ConflictWorkSpaceRecordInfo
    {           
        /// <summary>
        /// Gets or sets the work space record.
        /// </summary>
        /// <value>
        /// The work space record.
        /// </value>
        public AssetWorkSpaceRecord WorkSpaceRecord { get; set; }

        /// <summary>
        /// Gets or sets the import conflict work space information.
        /// </summary>
        /// <value>
        /// The import conflict work space information.
        /// </value>
        public ConflictInfo ImportConflictWorkSpaceInfo { get; set; }
    }

    /// <summary>
    /// Workspace instance info
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class WorkspaceInstanceInfo
    {
        /// <summary>
        /// Gets or sets the workspace identifier.
        /// </summary>
        /// <value>
        /// The workspace identifier.
        /// </value>
        [DataMember]
        public string WorkspaceIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the template identifier.
        /// </summary>
        /// <value>
        /// The template identifier.
        /// </value>
        [DataMember]
        public string TemplateIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        [DataMember]
        public string Position { get; set; }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        [DataMember]
        public string Action { get; set; }

        /// <summary>
        /// Instance Name
        /// </summary>
        [DataMember]
        public string InstanceName { get; set; }

        /// <summary>
        /// Instance Location
        /// </summary>
        [DataMember]
        public string InstanceLocation { get; set; }

        /// <summary>
        /// Instance Disable Filter
        /// </summary>
        public bool IsDisabledFiltered { get; set; }
        
        /// <summary>
        /// Instance Unlinked Filter
        /// </summary>
        public bool IsUnlinkedFiltered { get; set; }
    }

    /// <summary>
    /// Application instance info
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ApplicationInstanceInfo
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public String Identifier { get; set; }

        /// <summary>
        /// Gets or sets the template identifier.
        /// </summary>
        /// <value>
        /// The template identifier.
        /// </value>
        [DataMember]
        public String TemplateIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the template version.
        /// </summary>
        /// <value>
        /// The template version.
        /// </value>
        [DataMember]
        public String TemplateVersion { get; set; }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        [DataMember]
        public String Action { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid action.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid action; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsValidAction { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public String Description { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        [DataMember]
        public String Location { get; set; }

        /// <summary>
        /// Unlike the other DataMember properties here, this one has no documentation comment, and
        /// its value travels with the serialized contract.
        /// </summary>
        [DataMember]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        [DataMember]
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        /// <value>
        /// The template.
        /// </value>
        [DataMember]
        public Template Template { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is row item not matching.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is row item not matching; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsRowItemNotMatching { get; set; }

        /// <summary>
        /// Gets or sets the row item count.
        /// </summary>
        /// <value>
        /// The row item count.
        /// </value>
        [DataMember]
        public int RowItemCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is parent folder not exists.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is parent folder not exists; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ParentFolderNotExists { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is parent folder not exists in the system.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is parent folder not exists in the system; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ParentFolderNotExistsInSystem { get; set; }

        /// <summary>
        /// Gets or sets the state of the template.
        /// </summary>
        /// <value>
        /// The state of the template.
        /// </value>
        [DataMember]
        public string TemplateState { get; set; }
    }
}
