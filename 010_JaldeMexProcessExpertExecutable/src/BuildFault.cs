namespace JaldeMex.ProcessExpert.Executable
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

    /// <summary>
    /// Build Fault contract. 
    /// </summary>
    /// <remarks>This object (or copies of it) is thrown to the client when a build error occurs.</remarks>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class BuildFault : ServerInternalFault
    {
        /// <summary>
        /// Gets or sets the summary record.
        /// </summary>
        /// <value>The summary record.</value>
        [DataMember]
        public Summary Summary { get; set; }
    }
}
