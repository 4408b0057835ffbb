using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    /// <summary>
    /// Determines whether the offline security setting is enabled
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Queries")]
    public class IsSystemGlobalTemplateSecured : QueryInfo
    {
        /// <summary>
        /// Performs the actual legwork of the query
        /// </summary>
        /// <returns>
        /// True if system is secured
        /// </returns>
        public override Result Execute()
        {
            // Reads a global setting; the query target is not used, so it always succeeds.
            return new ResultValue<bool> { Result = OfflinePasswordHelper.IsOfflineSecuritySettingEnabled(), IsSuccess = true };
        }
    }
}
