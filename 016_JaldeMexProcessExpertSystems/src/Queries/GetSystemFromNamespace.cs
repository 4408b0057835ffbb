using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    /// <summary>
    /// Get system from namespace
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Queries")]
    public class GetSystemFromNamespace : QueryInfo
    {
        /// <summary>
        /// Performs the actual legwork of the query.
        /// </summary>
        /// <returns>
        /// ResultObject with the system.
        /// </returns>
        public override Result Execute()
        {
            // Succeeds even when no system matches; Result may then be whatever the helper
            // returns.
            return new ResultObject<PeSystem> { IsSuccess = true, Result = Helper.GetSystemFromNamespace(Target.ToString()) };
        }
    }
}
