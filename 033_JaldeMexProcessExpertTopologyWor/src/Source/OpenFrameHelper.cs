using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Source
{
    /// <summary>
    /// OpenFrameHelper class.
    /// </summary>
    public static class OpenFrameHelper
    {
        /// <summary>
        /// Opens the topology explorer.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <param name="area">The area.</param>
        /// <returns>Created Frame.</returns>
        public static IViewFrame OpenTopologyExplorer(PeSystem system, IWorkArea area)
        {
            var frame = new FrameCreationParameters(system.Namespace, "Topology", "TopologyExplorer", typeof(FrameViewModel), system.Key, () => new FrameViewModel(system));
            // Naming the explorer as its own sibling frame groups repeated openings of it
            // together.
            frame.SiblingFrames = new List<string> { "TopologyExplorer" };
            IViewFrame viewFrame = area.OpenFrame(frame);
            if (viewFrame.Content == null || !viewFrame.IsLoaded)
            {
                // A frame that is not loaded yet or has no content is made non-closable.
                viewFrame.IsClosable = false;
            }

            // The title is set only when the frame already has content.
            if (viewFrame.Content != null)
            {
                viewFrame.Content.Title = system.Identifier;
            }
            viewFrame.IconResourceKey = "Topology";
            viewFrame.LoadData();
            return viewFrame;
        }
    }
}
