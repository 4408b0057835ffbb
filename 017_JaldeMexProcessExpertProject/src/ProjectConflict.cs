namespace JaldeMex.ProcessExpert.Project
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Specifies the project conflict
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class ProjectConflict
    {
        /// <summary>
        ///   Gets or sets the Identifier.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        ///   Gets or sets the Projects.
        /// </summary>
        [DataMember]
        public string Projects { get; set; }

        /// <summary>
        ///   Gets or sets the ImportVersion.
        /// </summary>
        [DataMember]
        public string ImportVersion { get; set; }

        /// <summary>
        ///   Gets or sets the FileVersion.
        /// </summary>
        [DataMember]
        public string FileVersion { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether IsSelected.
        /// </summary>
        [DataMember]
        public bool IsSelected { get; set; }
    }
}
