namespace JaldeMex.ProcessExpert.Project
{
    using System.Runtime.Serialization;

    /// <summary>
    ///   Holds the supported project information.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class SupportedProjectInfo
    {
        /// <summary>
        ///   Gets or sets the Project DisplayName.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        ///   Gets or sets the Project key.
        /// </summary>
        [DataMember]
        public long ProjectKey { get; set; }

        /// <summary>
        ///   Gets or sets the Project Facet key.
        /// </summary>
        [DataMember]
        public long ProjectFacetKey { get; set; }
    }
}
