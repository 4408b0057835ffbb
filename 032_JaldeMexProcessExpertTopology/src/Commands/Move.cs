/*
 * Static-target command whose arguments are inherited from StaticTargetCommandWithArgs; it
 * declares no members and has an empty Initialize.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "Move", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class Move : StaticTargetCommandWithArgs
    {
        public override void Initialize()
        {
        }
    }
}
