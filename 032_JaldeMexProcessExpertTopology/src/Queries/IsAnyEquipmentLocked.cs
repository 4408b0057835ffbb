using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "IsAnyEquipmentLocked", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public partial class IsAnyEquipmentLocked : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }
}
