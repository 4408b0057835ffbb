using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    /// <summary>
    /// Determines if the system is secured with offline mode.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Queries")]
    public class IsSystemOfflineSecurityEnabled : QueryInfo
    {
        /// <summary>
        /// Performs the actual legwork of the query
        /// </summary>
        /// <returns>
        /// True if offline mode security is enabled
        /// </returns>
        public override Result Execute()
        {
            var result = new ResultValue<bool>();
            var peSystem = this.Target as PeSystem;
            // A non-system target yields IsSuccess false rather than a false Result.
            if (peSystem != null)
            {
                result.Result = peSystem.IsSystemOfflineSecurityEnabled();

                result.IsSuccess = true;
            }

            return result;
        }
    }
}
