using JaldeMex.PelveLin.ClientEssentials.UIFramework;
using JaldeMex.PelveLin.FoundationEssentials.Commands;
using JaldeMex.PelveLin.FoundationEssentials.DataContracts;

namespace JaldeMex.PelveLin.ProjectWorkArea.Interfaces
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
