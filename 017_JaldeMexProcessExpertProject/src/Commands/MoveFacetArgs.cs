namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using FoundationEssentials.Commands;

    /// <summary>
    /// Arguuments to move facet to target container
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class MoveFacetArgs : CommandTriggerArgs
    {
        #region Public Members

        /// <summary>
        /// Gets or sets the source facets list.
        /// </summary>
        /// <value>The source facets.</value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<ProjectFacet> SourceFacets { get; set; }

        /// <summary>
        /// Gets or sets the target facet.
        /// </summary>
        /// <value>The target facet.</value>
        [DataMember]
        public ProjectFacet TargetFacet { get; set; }

        /// <summary>
        /// Gets or sets the target container.
        /// </summary>
        [DataMember]
        public Container TargetContainer { get; set; }  

        /// <summary>
        /// Gets or sets the target container key.
        /// </summary>
        [DataMember]
        public long TargetContainerKey { get; set; }   
         
        /// <summary>
        /// Gets or sets the source container key.
        /// </summary>
        [DataMember]
        public long SourceContainerKey { get; set; }

        /// <summary>
        /// Gets or sets the project key.
        /// </summary>
        [DataMember]
        public long ProjectKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is drop after.
        /// </summary>
        /// <value><c>true</c> if this instance is drop after; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsDropAfter { get; set; }
        #endregion
    }
}
