/*
 * Switches IsClosable on a view frame and, when asked, on every view frame above it in the owner
 * chain.
 */
using Telerik.Windows.Controls;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.PresentationElements;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.PresentationElements.Shell;
// using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Telerik; (no such namespace; it would hide Telerik inside UIFramework)

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class CloseFrameHandler
    {
        public static void EnableFrames(IViewFrame frame, bool enable, bool recursive = false)
        {
            frame.IsClosable = enable;

            if (recursive)
            {
                object owner = frame.Owner;
                // Walks upward through the owners. View frames are updated and followed, work
                // areas and workspaces are only passed through, and any other owner type ends the
                // walk. For a frame, then a work area, then a workspace, then an outer frame, both
                // frames change.
                while (owner != null)
                {
                    if (owner is IViewFrame)
                    {
                        ((IViewFrame)owner).IsClosable = enable;
                        owner = ((IViewFrame)owner).Owner;
                    }
                    else if(owner is IWorkArea)
                    {
                        owner = ((IWorkArea)owner).Owner;
                    }
                    else if (owner is IWorkspace)
                    {
                        owner = ((IWorkspace)owner).Owner;
                    }
                    else
                    {
                        owner = null;
                    }
                }
            }
        }
    }
}
