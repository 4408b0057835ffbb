using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Object holding a deploy file location and its metadata for a single engine
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public class DeployContainer
    {
        /// <summary>
        /// Identifier of the engine to which the deploy file container should be output.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Date on which the engine was last generated. Set as metadata on the deployed file.
        /// </summary>
        [DataMember]
        public DateTime LastGenerated { get; set; }
                
        /// <summary>
        /// Not marked as a data member, so this value is not carried when the container is
        /// serialized through its data contract; only Identifier, LastGenerated and LastRefined
        /// are.
        /// </summary>
        public DateTime LastDeployed { get; set; }

        /// <summary>
        /// Date on which the engine was last refined. Set as metadata on the deployed file.
        /// </summary>
        [DataMember]
        public DateTime LastRefined { get; set; }

        /// <summary>
        /// Filepath, Order and TaskType also lack the data member attribute and are therefore
        /// dropped by data contract serialization.
        /// </summary>
        public string Filepath { get; set; }

        public int Order { get; set; }

        public string TaskType { get; set; }
    }
}
