/*
 * Applies UpdateArgs to a target that implements IUpdatable, first asking CanUpdate and storing
 * its reason for the disabled state.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// Binds the command to IUpdatable objects for the context menu, property-change, async-update
    /// and editor triggers combined in this flag value.
    /// </summary>
    [CommandBinding(typeof(IUpdatable), CommandTriggers.ContextMenu | CommandTriggers.PropertyChanged | CommandTriggers.OnUpdateAsync | CommandTriggers.Editor)]
    [DataContract(Name = "Update", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class Update : StaticTargetCommandWithArgs
    {
        public override Result Execute()
        {
            var updatable = (IUpdatable)this.Target;
            // Arguments must be UpdateArgs or the cast throws; a null Arguments passes the cast
            // and reaches Update as null.
            UpdateArgs arguments = (UpdateArgs)this.Arguments;
            updatable.Update(arguments);
            // IsSuccess is true whenever Update returns without throwing.
            return new Result
            {
                IsSuccess = true
            };
        }

        public override bool CanExecute()
        {
            string reason;
            
            UpdateArgs arguments = (UpdateArgs)this.Arguments;
            bool canExecute = ((IUpdatable)this.Target).CanUpdate(arguments, out reason);
            ReasonIfDisabled = reason;
            return canExecute;
        }

        public override void Initialize()
        {
            this.DisplayName = "Update";
        }
    }
}
