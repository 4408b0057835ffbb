using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// Execution interface which will be implemented by the view models of the project file types.
    /// </summary>
    public interface ICommandExecution
    {
        /// <summary>
        /// Executes the specified inner command.
        /// </summary>
        /// <param name="innerCommand">The inner command.</param>
        /// <returns></returns>
        Result Execute(UserCommand innerCommand);
    }
}
