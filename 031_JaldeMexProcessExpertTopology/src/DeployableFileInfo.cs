namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the deployable file data contract
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class DeployableFileInfo
    {
        /// <summary>
        /// Gets or sets the full path of file
        /// </summary>
        [DataMember]
        public string FullPath { get; set; }

        /// <summary>
        /// Gets or sets the file identifier
        /// </summary>
        [DataMember]
        public string FileIdentifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the file is selected for deployment
        /// </summary>
        [DataMember]
        public bool IsFileSelectedForDeployment { get; set; }
    }
}
