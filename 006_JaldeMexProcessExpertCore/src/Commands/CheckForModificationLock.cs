/*
 * A serializable command with no payload of its own: all it carries comes from
 * StaticTargetCommand, and Initialize does nothing.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "CheckForModificationLock", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public partial class CheckForModificationLock : StaticTargetCommand
    {
        public override void Initialize()
        {
        }
    }
}
