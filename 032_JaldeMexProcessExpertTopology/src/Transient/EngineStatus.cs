namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Status of the M1 Controller
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="EngineStatus", Namespace="JaldeMex.ProcessExpert.Topology.Transient")]
    public enum EngineStatus
    {
        /// <summary>
        /// Controller is in Stop Mode
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Stop = 0,
        /// <summary>
        /// Controller is in Start Mode
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Start = 1,
        /// <summary>
        /// Controller is in Init Mode
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Init = 2,
        /// <summary>
        /// Controller is in NoConfiguration Mode
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoConfiguration = 3,
        /// <summary>
        /// Controller is in Idle Mode
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Idle = 4,
        /// <summary>
        /// Controller is in Halt Mode
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Halt = 5,
        /// <summary>
        /// Controller is Not Reachable
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotReachable = 6,
        /// <summary>
        /// Controller project is not downloaded to the controller  
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotDetected = 7,
        /// <summary>
        /// Controller is Reachable
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Reachable = 8,
    }
}
