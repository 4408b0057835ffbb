/*
 * Returns whatever DomainRoot.Instance holds at the time of the call, in a successful result.
 * Target and any other input are ignored.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Get the topology root object.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetTopologyRoot : QueryInfo
    {
        /// <summary>
        /// Execute
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            return new ResultObject<DomainRoot> { IsSuccess = true, Result = DomainRoot.Instance };
        }
    }
}
