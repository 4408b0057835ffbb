/*
 * Creation command that specialises CreateExBase with NodeEntity and TopologyFolder as type
 * arguments and adds no members.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CreateFolder", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateFolder : CreateExBase<NodeEntity, TopologyFolder>
    {
    }
}
