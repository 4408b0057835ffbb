using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// Returns the usages of the entity held in Target. The cast throws if Target is not an Entity.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class FetchCrossDomainUsage : QueryInfo
    {
        /// <summary>
        /// Executes the query and gets the usage for resource cross domain
        /// </summary>
        /// <returns>Returns FetchUsage result</returns>
        public override Result Execute()
        {
            // The usages are copied into a new list, so the result does not depend on the sequence
            // returned by GetUsages.
            return new ResultObjectList<Entity>
            {
                Result = new List<Entity>(((Entity)this.Target).GetUsages()),
                IsSuccess = true,
            };
        }
    }
}
