/*
 * Double-click handler for groups in the systems explorer that opens a group in its own explorer
 * frame. Its overrides give the base logic a root id taken from the model key, a frame view model
 * built around the same Model, and the frame's title, closability and icon.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// Open Systems Explorer Item Command
    /// </summary>
    [CommandBinding(typeof(GroupViewModel), CommandTriggers.DoubleClick, CommandInvokingEnvironments.Context, Constants.SystemsExplorerContext)]
    public class OpenSystemExplorerItem : OpenExplorerItem<ExplorerFrameViewModel, GroupViewModel>
    {
        /// <summary>
        /// Overrides RootId method
        /// </summary>
        protected override object RootId()
        {
            // The key is formatted with the invariant culture, so the id text does not vary with
            // the user's locale.
            return Model.Key.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Overrides FrameContent method
        /// </summary>
        protected override ExplorerFrameViewModel FrameContent()
        {
            return new ExplorerFrameViewModel(Model);
        }

        /// <summary>
        /// Overrides InitializeFrame method
        /// </summary>
        protected override void InitializeFrame(IViewFrame workFrame)
        {
            // The frame title is the target's identifier, not a fixed label.
            workFrame.ViewTitle = Target.Identifier;
            workFrame.IsClosable = true;
            workFrame.IconResourceKey = "System";
        }
    }
}
