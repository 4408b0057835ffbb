using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// Command interface. Will be implemented by View Models which will have facet state commands.
    /// </summary>
    public interface IFacetState : ICommandExecution
    {
        /// <summary>
        /// Relinks the specified inner command.
        /// </summary>
        /// <param name="innerCommand">The inner command.</param>
        /// <returns></returns>
        Result Relink(UserCommand innerCommand);
        /// <summary>
        /// Reassigns the specified inner command.
        /// </summary>
        /// <param name="innerCommand">The inner command.</param>
        /// <returns></returns>
        Result Reassign(UserCommand innerCommand);
        /// <summary>
        /// Unlinks the specified inner command.
        /// </summary>
        /// <param name="innerCommand">The inner command.</param>
        /// <returns></returns>
        Result Unlink(UserCommand innerCommand);

        /// <summary>
        /// Unassigns the specified inner command.
        /// </summary>
        /// <param name="innerCommand">The inner command.</param>
        /// <returns></returns>
        Result Unassign(UserCommand innerCommand);
    }
}
