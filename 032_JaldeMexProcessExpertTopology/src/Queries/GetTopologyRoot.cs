using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetTopologyRoot", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public partial class GetTopologyRoot : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }
}
