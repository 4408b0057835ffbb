using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    /// <summary>
    /// Determines if the system offline password is available to retrieve
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Queries")]
    public class CanRequestSystemOfflinePassword : QueryInfo
    {
        /// <summary>
        /// Performs the actual legwork of the query
        /// </summary>
        /// <returns>
        /// Result with can password be retrieved value
        /// </returns>
        public override Result Execute()
        {
            var result = new ResultValue<bool>();
            var peSystem = this.Target as PeSystem;
            // A non-system target leaves IsSuccess false and Result false, so the caller can tell
            // "unknown target" from "cannot request".
            if (peSystem != null)
            {
                result.Result = peSystem.CanRequestSystemOfflinePassword();
                
                result.IsSuccess = true;
            }

            return result;
        }
    }
}
