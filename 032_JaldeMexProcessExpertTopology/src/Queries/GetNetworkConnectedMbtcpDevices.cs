using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetNetworkConnectedMbtcpDevices", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public partial class GetNetworkConnectedMbtcpDevices : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }
}
