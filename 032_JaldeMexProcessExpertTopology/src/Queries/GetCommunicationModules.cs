using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetCommunicationModules", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public partial class GetCommunicationModules : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }
}
