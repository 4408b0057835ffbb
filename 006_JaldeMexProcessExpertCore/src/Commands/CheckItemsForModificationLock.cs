/*
 * A payload-free serializable command built on StaticMultitargetCommand rather than
 * StaticTargetCommand, so its targets come from that base; Initialize is empty.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "CheckItemsForModificationLock", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public partial class CheckItemsForModificationLock : StaticMultitargetCommand
    {
        public override void Initialize()
        {
        }
    }
}
