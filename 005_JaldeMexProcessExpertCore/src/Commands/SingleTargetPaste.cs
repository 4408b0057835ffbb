/*
 * Pastes copied items into one target. CanExecute checks the arguments and asks the target, as
 * IPastable, whether it accepts them; Execute passes the items to its Paste.
 */
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class SingleTargetPaste : StaticTargetCommandWithArgs
    {
        public override Result Execute()
        {
            SingleTargetPasteArgs arguments = this.Arguments as SingleTargetPasteArgs;
            if (arguments != null)
            {
                return ((IPastable)this.Target).Paste(arguments.PasteDataItems);
            }
            // Arguments of any other type, or none, give a failed Result without touching the
            // target.
            return new Result
            {
                IsSuccess = false
            };
        }

        public override bool CanExecute()
        {
            SingleTargetPasteArgs arguments = this.Arguments as SingleTargetPasteArgs;
            // Null arguments, a null or empty item list, or a target that isn't IPastable disable
            // the command with no reason set.
            if (
                arguments != null
                && arguments.PasteDataItems != null
                && (arguments.PasteDataItems.Count > 0)
                && this.Target is IPastable)
            {
                var result = ((IPastable)this.Target).CanPaste(arguments.PasteDataItems);
                // The reason is copied even when CanPaste allows the paste.
                this.ReasonIfDisabled = result.Item2;
                return result.Item1;
            }

            return false;
        }

        public override void Initialize()
        {
        }
    }
}
