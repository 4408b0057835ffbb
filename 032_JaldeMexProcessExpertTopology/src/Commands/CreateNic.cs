/*
 * Creation command that specialises CreateExBase with NetworkInterfaceCard and StationNode as type
 * arguments; it adds no members.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CreateNic", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateNic : CreateExBase<NetworkInterfaceCard, StationNode>
    {
    }
}
