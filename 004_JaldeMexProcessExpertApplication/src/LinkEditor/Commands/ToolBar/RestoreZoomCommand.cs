/*
 * Right-click command that sets the link editor graph's zoom back to 1.0.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands.ToolBar
{
    [CommandBinding(typeof(FrameViewModel), CommandTriggers.RightClickTrigger, CommandInvokingEnvironments.All, DisplayCategory = 30, DisplayOrder = 15)]
    public class RestoreZoomCommand : ToolBarCommandBase
    {

        public override void Initialize()
        {
            base.Initialize();
            IconResourceKey = "IxRestoreZoom";
            DisplayName = AdditionalInfo =  CommonResources.Resources.TextResources.RestoreZoom;
        }

        public override Result Execute()
        {
            // Sets an absolute value instead of undoing steps one by one. For example, after two
            // ZoomIn steps with a factor of 1.2 (zoom 1.44), it goes straight back to 1.0.
            Graph.Zoom = 1.0;
            return new Result { IsSuccess = true };
        }
    }
}
