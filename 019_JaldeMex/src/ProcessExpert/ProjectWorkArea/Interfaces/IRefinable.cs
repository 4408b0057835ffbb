using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// Interface for refinement
    /// </summary>
    public interface IRefinable : ICommandExecution
    {
        /// <summary>
        /// Checks the consistency using the specified inner command.
        /// </summary>
        /// <param name="innerCommand">The inner command.</param>
        /// <returns></returns>
        Result CheckConsistency(UserCommand innerCommand);
        /// <summary>
        /// Initializes the wrap.
        /// </summary>
        /// <param name="wrapParameters">The wrap parameters.</param>
        /// <returns></returns>
       Result InitializeWrap(WrapParameters wrapParameters);
    }
}
