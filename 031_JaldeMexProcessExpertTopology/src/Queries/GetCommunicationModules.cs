/*
 * Returns the target engine's OrderedCommunicationModules dictionary, keyed and valued by
 * CommunicationModuleInfo, in a result marked successful. Target must implement IEngine, or the
 * cast throws before any result is built.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Get the list of communication modules.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetCommunicationModules : QueryInfo
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            return new ResultObject<IDictionary<CommunicationModuleInfo, CommunicationModuleInfo>> { IsSuccess = true, Result = ((IEngine)Target).OrderedCommunicationModules };
        }
    }
}
