/*
 * Static-target command without data members of its own, told apart on the wire only by its
 * contract name; Initialize is empty.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CreatePhysicalConnection", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreatePhysicalConnection : StaticTargetCommand
    {
        public override void Initialize()
        {
        }
    }
}
