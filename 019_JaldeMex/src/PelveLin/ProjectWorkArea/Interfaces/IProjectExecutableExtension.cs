using JaldeMex.PelveLin.ClientEssentials.UIFramework;
using JaldeMex.PelveLin.ProjectWorkArea.Explorer;
using JaldeMex.PelveLin.ProjectWorkArea.Source;
using JaldeMex.PelveLin.Utilities;

namespace JaldeMex.PelveLin.ProjectWorkArea.Interfaces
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
