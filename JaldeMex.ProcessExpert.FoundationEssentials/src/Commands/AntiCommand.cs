using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    /// <summary>
    /// Bound to a target like a command, it is never shown or run: it takes the commands of
    /// CommandsToBeVoided away from that target, or, when that list is empty, leaves only the
    /// commands of CommandsAllowed.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Commands")]
    public abstract class AntiCommand : UserCommand
    {
        public abstract ReadOnlyCollection<Type> CommandsToBeVoided { get; }

        public abstract ReadOnlyCollection<Type> CommandsAllowed { get; }

        /// <summary>
        /// Whether the anti command takes the command of that type away.
        /// </summary>
        public bool Voids(Type commandType)
        {
            var voided = this.CommandsToBeVoided;
            if (voided != null && voided.Count > 0)
            {
                return voided.Contains(commandType);
            }

            var allowed = this.CommandsAllowed;
            return allowed != null && !allowed.Contains(commandType);
        }

        public override Result Execute()
        {
            return new Result { IsSuccess = true };
        }
    }
}
