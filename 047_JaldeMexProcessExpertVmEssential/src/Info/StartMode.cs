#region Directives
using System.Runtime.Serialization;
#endregion

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    /// <summary>
    /// Holds the methods to start up a Vm.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    public enum StartMode
    {
        /// <summary>
        /// Start with a resumed state.
        /// </summary>
        [EnumMember]
        Resume,

        /// <summary>
        /// Clean start.
        /// </summary>
        [EnumMember]
        PowerOn,

        /// <summary>
        /// Update to run installers using TOT service.
        /// </summary>
        [EnumMember]
        Update,
    }
}
