using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// A command to Refine Project
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class StartRefinement : StaticTargetCommand
    {
        /// <summary>
        /// Test if the current command can be executed
        /// </summary>
        /// <returns>True if the command can be executed  False if in Edit Mode</returns>
        public override bool CanExecute()
        {
            // Non-refinable targets make the command disabled with no reason set.
            IRefinable refinable = Target as IRefinable;
            if (refinable != null)
            {
                string reason;
                var result = refinable.CanRefine(out reason);
                // The refusal text is exposed so the client can show why the command is disabled.
                ReasonIfDisabled = reason;
                return result;
            }
            return false;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>Result of project refinement.</returns>
        public override Result Execute()
        {
            // CanExecute is not rechecked here; a target that is not IRefinable throws on the
            // cast.
            return ((IRefinable)this.Target).StartRefinement();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            DisplayName = "Refine";
        }
    }
}
