using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Synchronization state of the controller.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public enum ControllerSync
    {
        /// <summary>
        /// The controller is in sync.
        /// </summary>
        [EnumMember]
        Sync = 0,

        /// <summary>
        /// The controller is not in sync.
        /// </summary>
        [EnumMember]
        NotSync = 1,
    }
}
