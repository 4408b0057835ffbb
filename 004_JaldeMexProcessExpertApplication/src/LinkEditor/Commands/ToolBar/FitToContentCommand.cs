/*
 * Right-click command that fits the link editor graph to its viewport.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands.ToolBar
{
    [CommandBinding(typeof(FrameViewModel), CommandTriggers.RightClickTrigger, CommandInvokingEnvironments.All, DisplayCategory = 30, DisplayOrder = 20)]
    public class FitToContentCommand : ToolBarCommandBase
    {
        public override void Initialize()
        {
            base.Initialize();
            IconResourceKey = "IxFitToContent";
            DisplayName = AdditionalInfo = CommonResources.Resources.TextResources.FitToContent;
        }

        /// <summary>
        /// The graph that the base Initialize sets must be a YBaseGraphEditor, or the cast throws.
        /// There is no key binding, so the command runs only from the right-click menu.
        /// </summary>
        public override Result Execute()
        {
            ((YBaseGraphEditor)Graph).FitGraphToViewPort(55.0);
            return new Result { IsSuccess = true };
        }
    }
}
