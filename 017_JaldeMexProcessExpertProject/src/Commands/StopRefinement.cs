using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// A command to close the Project Refinement
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class StopRefinement : StaticTargetCommand
    {
        /// <summary>
        /// Test if the current command can be executed
        /// </summary>
        /// <returns>True, the command can always be executed</returns>
        public override bool CanExecute()
        {
            // Always enabled, even when no refinement is open; the target handles that case.
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>Result of closing the project refinement.</returns>
        public override Result Execute()
        {
            // The target must be IRefinable, or the cast throws.
            return ((IRefinable)this.Target).StopRefinement();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // DisplayName and AdditionalInfo are the labels shown for this command.
            DisplayName = "Close";
            AdditionalInfo = "Close Project Refinement window";
        }
    }
}
