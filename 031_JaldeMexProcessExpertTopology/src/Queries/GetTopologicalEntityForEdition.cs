using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Gets the target entity as a fresh only entity. No add or remove operations 
    /// are allowed on the fresh entity.
    /// </summary>
    /// <remarks>
    /// To ensure that the entity being returned is fresh copy from database, Ensure that entity pool has been refreshed.
    /// </remarks>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetTopologicalEntityForEdition : QueryInfo
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            var target = (object)Target;
			if (target == null)
			{
				// A missing target is reported as a failed result, not an exception; this result
				// is a list type while success returns a single object.
				return new ResultObjectList<object> { IsSuccess = false, ReasonForFailure = "Target object is expected" };
			}

			// The target is returned as it stands, so its freshness depends on the entity pool
			// having been refreshed.
			return new ResultObject<object> { IsSuccess = true, Result = target };
        }
    }
}
