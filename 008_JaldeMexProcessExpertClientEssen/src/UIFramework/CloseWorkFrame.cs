/*
 * Context menu Close command, with display order 20, that asks a single work frame to close
 * through TryClose.
 */
using System.Runtime.Serialization;
// using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Telerik; (no such namespace; it would hide Telerik inside UIFramework)
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    [DataContract]
    [CommandBinding(typeof(WorkFrame), CommandTriggers.UserInvoke, CommandInvokingEnvironments.ContextMenu, "", DisplayOrder = 20)]
    internal class CloseWorkFrame : StaticTargetCommand
    {
        public override Result Execute()
        {
            var workFrame = Target as WorkFrame;
            if (workFrame != null)
            {
                workFrame.TryClose();
            }
            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            var workFrame = Target as WorkFrame;
            // Requires a work area and a closable frame, then defers to the workspace's
            // CanCloseWorkFrameNow. The WorkArea null check comes first, so the Workspace lookup
            // is never reached for a frame without a work area.
            return workFrame != null && workFrame.WorkArea != null && (workFrame.IsClosable && workFrame.WorkArea.Workspace.CanCloseWorkFrameNow());
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ActionClose;
            AdditionalInfo = null;
        }
    }
}
