using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "RetrieveMappableDevices", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public partial class RetrieveMappableDevices : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }
}
