/*
 * Collects the configurable IO devices on every logical ethernet network reachable from the
 * target's communication resources. It reuses GetCommunicationResources with the same Target and
 * follows each resource's socket to its connection point's network. Duplicate networks are
 * dropped, and each remaining network's devices are appended in turn.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Gets all the configurable Io Devices of the logical ethernet networks
    /// to which passed socket is connected
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetNetworkConnectedConfigurableIoDevices : QueryInfo
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            IList<TopologyRootEntity> allConnectedializableDevices = new List<TopologyRootEntity>();
            var getResourcesQuery = new GetCommunicationResources { Target = Target };
            var getResourcesResult = (ResultObjectList<CommunicationResource>)getResourcesQuery.Execute();
            var communicationResources = getResourcesResult.Result;
            // Resources with no socket, or with a socket that has no connection point, are
            // skipped. Every other socket is cast to EthernetSocket, which throws for any other
            // type. Distinct stops a network reached through two sockets from adding its devices
            // twice. Devices shared between networks are not deduplicated.
            var logicalEthernetNetworks =  communicationResources.Select(
                                                        r => r.CommunicationSocket)
                                                     .Where(socket => socket != null && ((EthernetSocket)socket).ConnectionPoint != null)
                                                     .Select(socket => ((EthernetSocket)socket).ConnectionPoint.Network).Distinct().ToList();
            foreach(var logicalEthernetNetwork in logicalEthernetNetworks)
            {
                allConnectedializableDevices.AddRange(logicalEthernetNetwork.ConnectedConfigurableIoDevices);
            }
            return new ResultObjectList<TopologyRootEntity> { IsSuccess = true, Result = allConnectedializableDevices.ToList() };
        }
    }
}
