using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;


namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Gets the devices connected to the target logical ethernet network
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetNetworkConnectedMbtcpDevices : QueryInfo
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            // The target must be a LogicalEthernetNetwork; any other type throws
            // InvalidCastException.
            var logicalEthernetNetwork = (LogicalEthernetNetwork)Target;
            // The network's connected device list is returned as it stands.
            return new ResultObjectList<Device> { IsSuccess = true, Result = new System.Collections.Generic.List<Device>(logicalEthernetNetwork.ConnectedDevices) };
        }
    }
}
