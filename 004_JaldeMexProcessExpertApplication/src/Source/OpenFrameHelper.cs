using System.Collections.Generic;
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Source
{
    public static class OpenFrameHelper
    {
        /// <summary>
        /// Opens an instance of the application explorer in the specified work area
        /// </summary>
        /// <param name="system">System which the application explorer works on</param>
        /// <param name="area">Work area to open the frame in</param>
        /// <returns>The frame opened.</returns>
        public static IViewFrame OpenApplicationExplorer(PeSystem system, IWorkArea area)
        {
            // The frame is keyed by the system key, and the factory builds a new FrameViewModel
            // for that system when the area has none open.
            FrameCreationParameters creationParameters = new FrameCreationParameters(system.Namespace, "Application", "ApplicationExplorer", typeof(FrameViewModel), system.Key, () => new FrameViewModel(system));
            // Lists the frame names this explorer is docked alongside when it opens.
            creationParameters.SiblingFrames = new List<string>() { "TopologyExplorer", "ApplicationExplorer" };
            IViewFrame frame = area.OpenFrame(creationParameters);
            if (frame.Content == null || frame.IsLoaded == false)
            {
                frame.IsClosable = false;
            }

            // Content is dereferenced here only when it has been set.
            if (frame.Content != null)
            {
                frame.Content.Title = system.Identifier;
            }
            frame.IconResourceKey = "Application";
            frame.LoadData();
            // Only when the frame ended up owned elsewhere and the area already holds a frame to
            // compare window owners with.
            if (frame.Owner != area && area.Frames.Count > 0)
            {
                Window newFrameOwner = ClientContext.Instance.Host.UiManager.GetFrameOwnerWindow(area.Frames[0].FrameId);
                Window currentFrameOwner = ClientContext.Instance.Host.UiManager.GetFrameOwnerWindow(frame.FrameId);
                // Attaching happens only when both frames share one window, so a frame in another
                // window is not pulled across.
                if (newFrameOwner == currentFrameOwner) // attach new frame to the owner of the frame which will also own the new frame
                {
                    area.AttachFrame(frame);
                }
            }

            return frame;
        }
    }
}
