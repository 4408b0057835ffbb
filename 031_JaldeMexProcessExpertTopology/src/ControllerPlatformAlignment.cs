using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Memory alignment of the controller platform.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public enum ControllerPlatformAlignment
    {
        /// <summary>
        /// 16 bit alignment.
        /// </summary>
        [EnumMember]
        Alignment16Bit = 0,

        /// <summary>
        /// 32 bit alignment.
        /// </summary>
        [EnumMember]
        Alignment32Bit = 1,
    }
}
