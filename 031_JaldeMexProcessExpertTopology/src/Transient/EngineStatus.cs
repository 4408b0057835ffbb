namespace JaldeMex.ProcessExpert.Topology.Transient
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines Enum for Engine Status Information.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public enum EngineStatus
    {
        /// <summary>
        /// acknowledgement which means execution has stopped
        /// </summary>
        [EnumMember]
        Stop,

        /// <summary>
        /// The start command has been received at this point, the engine should be in this state until it goes out of its iteration
        /// </summary>
        [EnumMember]
        Start,

        /// <summary>
        /// The initialization phase of the engine
        /// </summary>
        [EnumMember]
        Init,

        /// <summary>
        /// No configuration available
        /// </summary>
        [EnumMember]
        NoConfiguration,

        /// <summary>
        /// Idle State
        /// </summary>
        [EnumMember]
        Idle,

        /// <summary>
        /// Halt State
        /// </summary>
        [EnumMember]
        Halt,

        /// <summary>
        /// Not reachable.
        /// </summary>
        [EnumMember]
        NotReachable,

        /// <summary>
        /// Not detected
        /// </summary>
        [EnumMember]
        NotDetected,

        /// <summary>
        /// Reachable.
        /// </summary>
        [EnumMember]
        Reachable
    }
}
