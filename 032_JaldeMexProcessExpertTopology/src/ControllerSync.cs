namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Holds the enum to determine if the Controller pair wrt data is in sync or not 
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ControllerSync", Namespace="JaldeMex.ProcessExpert.Topology")]
    public enum ControllerSync
    {
        
        /// <summary>
        /// Controllers are in sync
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Sync = 0,

        /// <summary>
        /// Controllers are not in sync
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotSync = 1,
    }
}
