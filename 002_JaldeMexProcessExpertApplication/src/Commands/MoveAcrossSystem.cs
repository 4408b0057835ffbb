using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// MoveAcrossSystem command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class MoveAcrossSystem : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Checks whether the command can be execute or not.
        /// </summary>
        /// <returns>true if command can be executed otherwise false.</returns>
        public override System.Boolean CanExecute()
        {
            // Only the argument type is checked; the helper does all validation and produces the
            // result.
            return this.Arguments is MoveAcrossSystemArgs;
        }

        /// <summary>
        /// Executes the cation corresponding to the command.
        /// </summary>
        /// <returns>Returns the result</returns>
        public override Result Execute()
        {
            return MoveAcrossSystemHelper.PerformMoveAcrossSystem((MoveAcrossSystemArgs)this.Arguments);
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
