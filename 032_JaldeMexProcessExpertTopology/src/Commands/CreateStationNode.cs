/*
 * Same base and type arguments as CreateFolder, NodeEntity under TopologyFolder, so only its
 * contract name distinguishes it.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CreateStationNode", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateStationNode : CreateExBase<NodeEntity, TopologyFolder>
    {
    }
}
