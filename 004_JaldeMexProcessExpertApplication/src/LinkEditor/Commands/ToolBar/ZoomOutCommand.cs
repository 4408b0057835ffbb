/*
 * Zooms the link editor graph out by one step, from the Subtract key or the right-click menu.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands.ToolBar
{
    [KeyInputGestureBinding(KeyData.Subtract)]
    [CommandBinding(typeof(FrameViewModel), CommandTriggers.VisibleKeyboardTrigger | CommandTriggers.RightClickTrigger, CommandInvokingEnvironments.All, DisplayCategory = 30, DisplayOrder = 21)]
    public class ZoomOutCommand : ToolBarCommandBase
    {
        public override void Initialize()
        {
            base.Initialize();
            IconResourceKey = "IxZoomOut";
            DisplayName = AdditionalInfo =  CommonResources.Resources.TextResources.ZoomOut;
        }

        public override Result Execute()
        {
            // Dividing by the factor is the inverse of ZoomIn and zooms out when the factor is
            // above 1. With a factor of 1.2, zoom 1.44 becomes 1.2 and then 1.0.
            Graph.Zoom = Graph.Zoom /Graph.MouseWheelZoomFactor;

            return new Result {IsSuccess = true};
        }
    }
}
