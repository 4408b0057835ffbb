using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetTopologicalEntityForEdition", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public partial class GetTopologicalEntityForEdition : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }
}
