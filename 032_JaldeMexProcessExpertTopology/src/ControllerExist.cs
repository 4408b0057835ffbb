namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Holds the enum to determine if the base controller is primary only or part of a redundancy pair
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ControllerExist", Namespace="JaldeMex.ProcessExpert.Topology")]
    public enum ControllerExist
    {
        
        /// <summary>
        /// Primary Controller
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Primary = 0,

        /// <summary>
        /// Primary and Standby Controller
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PrimaryAndStandby = 1,
    }
}
