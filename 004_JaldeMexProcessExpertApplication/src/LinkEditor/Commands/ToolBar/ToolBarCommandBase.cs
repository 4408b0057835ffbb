/*
 * Base for the link editor toolbar commands. It resolves the graph from the FrameViewModel target
 * and always allows execution.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands.ToolBar
{
    public abstract class ToolBarCommandBase : StaticTargetCommand
    {
        public YBaseGraph Graph { get; protected set; }

        public override void Initialize()
        {
            // Derived Initialize overrides must call this first, or Graph stays null in Execute.
            Graph = (LinkEditor.Views.BaseLinkEditorGraph) ((FrameViewModel) Target).GraphBinder.BaseGraph;
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
