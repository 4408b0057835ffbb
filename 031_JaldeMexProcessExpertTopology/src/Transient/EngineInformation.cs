using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Transient class holding M580 controller role and control engine details
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public class EngineInformation
    {
        /// <summary>
        /// Gets or sets the primary control engine status.
        /// </summary>
        [DataMember]
        public EngineStatus PrimaryEngineStatus { get; set; }

        /// <summary>
        /// Gets or sets the standby control engine status.
        /// </summary>
        [DataMember]
        public EngineStatus StandbyEngineStatus { get; set; }

        /// <summary>
        /// Gets or sets the primary M580 controller role.
        /// </summary>
        [DataMember]
        public string PrimaryEngineRole { get; set; }

        /// <summary>
        /// Gets or sets the primary M580 controller role and state returned from the loader
        /// </summary>
        [DataMember]
        public EngineRoleAndState PrimaryEngineRoleAndState { get; set; }

        /// <summary>
        /// Gets or sets the standby M580 controller role and state returned from the loader
        /// </summary>
        [DataMember]
        public EngineRoleAndState StandbyEngineRoleAndState { get; set; }

        /// <summary>
        /// Gets or sets the standby M580 controller role.
        /// </summary>
        [DataMember]
        public string StandbyEngineRole { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        [DataMember]
        public string TargetSignature { get; set; }

        /// <summary>
        /// Gets or sets the hotstandby status.
        /// </summary>
        [DataMember]
        public bool? HotStandbyExist { get; set; } = null;

        /// <summary>
        /// Gets or sets the IP Address of the currently connected engine
        /// </summary>
        [DataMember]
        public string ConnectionIpAddress { get; set; }
    }
}
