using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// Command interface. Will be implemented by View Models which will have Re-Generation Command.
    /// </summary>
    public interface IReGeneratable : ICommandExecution
    {
        /// <summary>
        /// Gets a value indicating whether [automatic assign facets].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [automatic assign facets]; otherwise, <c>false</c>.
        /// </value>
        bool AutoAssignFacets { get; }

        /// <summary>
        /// Re-Generates using the specified inner command.
        /// </summary>
        /// <param name="innerCommand">The inner command.</param>
        /// <returns></returns>
        Result Regenerate(UserCommand innerCommand);
    }
}
