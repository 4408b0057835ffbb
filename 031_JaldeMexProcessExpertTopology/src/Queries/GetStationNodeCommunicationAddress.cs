/*
 * Collects the address of each communication module of the station node given as Target and
 * returns them in a successful result.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Return the communcation module address for a station
    /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetStationNodeCommunicationAddress : QueryInfo
    {
        /// <summary>
        /// Holds the Target of the last Execute call and is set only there.
        /// </summary>
        private StationNode stationNode;

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <returns>The query result.</returns>
        public override Result Execute()
        {
            this.stationNode = (StationNode)this.Target;
            List<string> communicationModuleAddress = new List<string>();
            
            foreach (var item in this.stationNode.CommunicationModules)
            {
               // CommunicationModules is enumerated as key/value pairs, and the address is read
               // from the key. An empty collection yields an empty list that is still reported as
               // a success.
               communicationModuleAddress.Add(item.Key.Address);  
            }

            return new ResultObject<List<string>> { IsSuccess = true, Result = communicationModuleAddress };
        }
    }
}
