#region Directives
using System.Runtime.Serialization;
#endregion

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    /// <summary>
    /// Holds the update modes for the TotService.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    public enum UpdateMode
    {
        /// <summary>
        /// No update mode will not run any installers.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Full update mode will meant the TOT service will run the 
        /// installers that are allowed to run within Updates than does not
        /// require the check for version existence.
        /// </summary>
        [EnumMember]
        Full,

        /// <summary>
        /// Only new mode will cause the TOT service to only run the 
        /// installers that are allowed to run within Updates and only if the 
        /// version does not exists.  This means if the installers are run on a clean
        /// environment its will operate as if it was a  full update.
        /// </summary>
        [EnumMember]
        OnlyNewer,
    }
}
