using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "CanOpenTopologyExplorer", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public partial class CanOpenTopologyExplorer : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }
}
