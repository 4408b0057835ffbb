using System.Collections.Generic;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Workspace holding the work areas of an application window.
    /// </summary>
    public interface IWorkspace
    {
        /// <summary>
        /// Gets the unique id.
        /// </summary>
        /// <value>The unique id.</value>
        System.Guid UniqueID
        {
            // Identifies this workspace.
            get;
        }

        /// <summary>
        /// Gets the work area list (maps grid to associated TabSplitter).
        /// </summary>
        /// <value>The work area list.</value>
        IList<IWorkArea> WorkAreaList
        {
            // Holds the work areas of this window.
            get;
        }

        /// <summary>
        /// Gets or sets the system type.
        /// </summary>
        /// <value>The system type.</value>
        KnownSystem SystemType
        {
            // System type the workspace is bound to.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the client.
        /// </summary>
        /// <value>The type of the client.</value>
        ClientType Clienttype
        {
            // Client type; IStartPageProvider uses a client type to pick the start page.
            get;
            set;
        }
    }
}
