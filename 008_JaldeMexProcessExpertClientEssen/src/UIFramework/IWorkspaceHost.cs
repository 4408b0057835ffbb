using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Represents an workspace host.
    /// </summary>
    public interface IWorkspaceHost
    {
        /// <summary>
        /// Gets the host.
        /// </summary>
        IClientHost Host { get; }

        /// <summary>
        /// Creates a frame that is owned by this host.
        /// </summary>
        IViewFrame CreateViewFrame();
        /// <summary>
        /// Enumerates the frames currently owned by this host.
        /// </summary>
        IEnumerable<IViewFrame> ViewFrames(); 
    }
}
