using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// A command to save the Project Refinement
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class SaveRefinement : StaticTargetCommand
    {
        /// <summary>
        /// Test if the current command can be executed
        /// </summary>
        /// <returns>True, the command can always be executed</returns>
        public override bool CanExecute()
        {
            // Always enabled; the target itself decides what saving does.
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>Result of saving the project refinement.</returns>
        public override Result Execute()
        {
            // Throws when the target is not IRefinable, since CanExecute does not check the type.
            return ((IRefinable)this.Target).SaveRefinement();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // DisplayName and AdditionalInfo are the labels shown for this command.
            DisplayName = "Save";
            AdditionalInfo = "Save Project Refinement window.";
        }
    }
}
