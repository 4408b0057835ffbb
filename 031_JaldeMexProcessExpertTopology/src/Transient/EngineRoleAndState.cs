using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Transient class holding M580 controller role and control engine details
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public class EngineRoleAndState
    {
        /// <summary>
        /// Gets or sets the engine role
        /// </summary>
        [DataMember]
        public string EngineRole { get; set; }

        /// <summary>
        /// Gets or sets the engine state
        /// </summary>
        [DataMember]
        public string EngineState { get; set; }
    }
}
