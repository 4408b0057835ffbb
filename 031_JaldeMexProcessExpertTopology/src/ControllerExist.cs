using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Tells which controllers exist for an engine.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public enum ControllerExist
    {
        /// <summary>
        /// Only the primary controller.
        /// </summary>
        [EnumMember]
        Primary = 0,

        /// <summary>
        /// Primary and standby controllers.
        /// </summary>
        [EnumMember]
        PrimaryAndStandby = 1,
    }
}
