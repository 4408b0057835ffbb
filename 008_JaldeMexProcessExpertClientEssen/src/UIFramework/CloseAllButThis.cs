/*
 * Context menu command on a work frame that closes the other frames of its work area through
 * WorkArea.CloseAllButThis. It uses the same closeable-frame count test as CloseAll, but with no
 * content sharing group check.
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
    internal class CloseAllButThis : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            var workFrame = Target as WorkFrame;

            // A count of 1 enables the command only when the target is itself not closable; a
            // count of 2 or more always enables it.
            return 
                workFrame != null &&
                (((WorkArea) workFrame.Owner).CloseableFramesCount > 1 ||
                 (!workFrame.IsClosable && ((WorkArea) workFrame.Owner).CloseableFramesCount >= 1));
        }

        public override Result Execute()
        {
            var workFrame = Target as WorkFrame;

            if (workFrame != null)
            {
                ((WorkArea)workFrame.Owner).CloseAllButThis(workFrame);
            }

            // Reports success even when the target is not a WorkFrame and nothing was closed.
            return new Result{ IsSuccess = true };
        }

        public override void Initialize()
        {
            DisplayName = TextResources.LabelCloseOtherTabs;
            AdditionalInfo = TextResources.ToolTipCloseOtherTabs;
        }
    }
}
