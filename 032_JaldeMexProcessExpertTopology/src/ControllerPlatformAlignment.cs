namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Holds the platform to determine whether controller platform is 16bit or 32bit
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ControllerPlatformAlignment", Namespace="JaldeMex.ProcessExpert.Topology")]
    public enum ControllerPlatformAlignment
    {
        
        /// <summary>
        /// 16Bit Controller
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Alignment16Bit = 0,

        /// <summary>
        /// 32Bit Controller
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Alignment32Bit = 1,
    }
}
