/*
 * Static-target command with no payload of its own, recognised by its contract name alone; its
 * Initialize override is empty.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CreateEthernetNetwork", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateEthernetNetwork : StaticTargetCommand
    {
        public override void Initialize()
        {
        }
    }
}
