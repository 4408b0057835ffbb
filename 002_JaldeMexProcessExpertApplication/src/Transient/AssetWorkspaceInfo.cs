namespace JaldeMex.ProcessExpert.Application.Transient
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Asset Workspace info.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class AssetWorkspaceInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssetWorkspaceInfo" /> class.
        /// </summary>
        public AssetWorkspaceInfo()
        {
            // The setter is private, so this list is the only one the object ever holds; callers
            // add to it rather than replace it.
            this.InstanceRecords = new List<WorkspaceInstanceInfo>();
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid action.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid action; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsValidAction { get; set; }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        [DataMember]
        public string Action { get; set; }

        /// <summary>
        /// Gets or sets the instance records.
        /// </summary>
        /// <value>
        /// The instance records.
        /// </value>
        [DataMember]
        public IList<WorkspaceInstanceInfo> InstanceRecords { get; private set; }
    }
}
