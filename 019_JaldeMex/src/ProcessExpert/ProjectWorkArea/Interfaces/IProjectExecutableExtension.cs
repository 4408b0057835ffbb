using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Source;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// An extension interface for loading executables
    /// </summary>
    public interface IProjectExecutableExtension
    {
        /// <summary>
        /// Loads the executables.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="frame">The frame.</param>
        void LoadExecutables(ExecutablesViewModel container, IViewFrame frame);
    }
}
