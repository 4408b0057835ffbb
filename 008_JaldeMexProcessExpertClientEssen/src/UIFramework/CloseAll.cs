/*
 * Context menu command on a work frame that closes every frame in the frame's work area through
 * WorkArea.CloseAll. It is offered only outside the "Global" content sharing group.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
// using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Telerik; (no such namespace; it would hide Telerik inside UIFramework)
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    [DataContract]
    [CommandBinding(typeof(WorkFrame), CommandTriggers.UserInvoke, CommandInvokingEnvironments.ContextMenu, "", DisplayOrder = 30)]
    internal class CloseAll : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            var workFrame = Target as WorkFrame;
            if (workFrame == null)
            {
                return false;
            }

            var ws = workFrame.Owner.Owner as Workspace;
            // Enabled when the area has more than one closeable frame, or when the target itself
            // is not closable and there is at least one. With a count of 1, a closable target
            // gives false and a non-closable target gives true.
            return ws.ContentSharingGroup != "Global" &&
                (((WorkArea)workFrame.Owner).CloseableFramesCount > 1 || (!workFrame.IsClosable && ((WorkArea)workFrame.Owner).CloseableFramesCount >= 1));
        }

        public override Result Execute()
        {
            var workFrame = Target as WorkFrame;
            if (workFrame != null)
            {
                ((WorkArea)workFrame.Owner).CloseAll();
            }

            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        {
            DisplayName = TextResources.LabelCloseAllTabs;
            AdditionalInfo = TextResources.ToolTipCloseAllTabs;
        }

    }
}
