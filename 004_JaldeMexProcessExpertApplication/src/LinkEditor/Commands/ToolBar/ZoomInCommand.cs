/*
 * Zooms the link editor graph in by one step, from the Add key or the right-click menu.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands.ToolBar
{
    [KeyInputGestureBinding(KeyData.Add)]
    [CommandBinding(typeof(FrameViewModel), CommandTriggers.VisibleKeyboardTrigger | CommandTriggers.RightClickTrigger, CommandInvokingEnvironments.All, DisplayCategory = 30, DisplayOrder = 22)]
    public class ZoomInCommand : ToolBarCommandBase
    {

        public override void Initialize()
        {
            base.Initialize();
            IconResourceKey = "IxZoomIn";
            DisplayName = AdditionalInfo = CommonResources.Resources.TextResources.ZoomIn;
        }

        public override Result Execute()
        {
            // One step multiplies by the graph's MouseWheelZoomFactor. With a factor of 1.2, zoom
            // 1.0 becomes 1.2 and then 1.44, and ZoomOut divides by the same factor to undo it.
            Graph.Zoom = Graph.Zoom * Graph.MouseWheelZoomFactor;

            return new Result {IsSuccess = true};
        }
    }
}
