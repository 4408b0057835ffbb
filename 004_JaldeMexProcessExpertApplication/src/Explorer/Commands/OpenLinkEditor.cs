/*
 * Opens the link editor for an instance via Ctrl+L, double-click, toolbar or context menu, both in
 * the application explorer and inside the link editor itself. CanExecute blocks it for the link
 * editor's centre node and for asset workspace frames. ValidateVisibility reuses that check to
 * hide the command. Execute resolves the target to an ILinkEditorViewModel, unwrapping lazy items
 * first, and reports success only when one was found.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.L)]
    [CommandBinding(typeof(InstanceViewModel), CommandTriggers.DoubleClick | CommandTriggers.Toolbar | CommandTriggers.RightClick, CommandInvokingEnvironments.Normal | CommandInvokingEnvironments.SelectedItem, "ApplicationExplorer", false, DisplayCategory = 1, DisplayOrder = 2)]
    [CommandBinding(typeof(LazyApplicationInstanceViewModel), CommandTriggers.DoubleClick | CommandTriggers.Toolbar | CommandTriggers.RightClick, CommandInvokingEnvironments.Normal | CommandInvokingEnvironments.SelectedItem, "ApplicationExplorer", false, DisplayCategory = 1, DisplayOrder = 2)]
    [CommandBinding(typeof(LinkEditor.InstanceViewModel), CommandTriggers.Toolbar | CommandTriggers.RightClick, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 1, DisplayOrder = 2)]
    public class OpenLinkEditor : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            var executable = true;
            // Applies only to targets inside the link editor. Explorer targets always pass.
            if (Target is LinkEditor.InstanceViewModel viewModel && (viewModel.Frame.Content is AssetWorkSpaceFrameViewModel || viewModel.IsCenterNode))
            {
                executable = false;
            }
            return executable;
        }

        public override Result Execute()
        {
            var linkEditorViewmodel = Target as ILinkEditorViewModel;
            var success = false;
            // A lazy wrapper is replaced by its inner view model when that is an
            // InstanceViewModel. Any other inner model leaves linkEditorViewmodel null.
            if (linkEditorViewmodel is null && Target is LazyItemViewModel)
            {
                var invoked = ((LazyItemViewModel)Target).ViewModel;
                if (invoked is not null)
                {
                    linkEditorViewmodel = invoked as InstanceViewModel;
                }
            }
            // With no usable view model, nothing opens and the Result reports failure.
            if (linkEditorViewmodel is not null)
            {
                linkEditorViewmodel.OpenLinkEditor(0);
                success = true;
            }
            return new Result { IsSuccess = success };
        }

        public override void Initialize()
        {
            DisplayName = ApplicationTextResources.LinkEditorActionOpen;
            AdditionalInfo = ApplicationTextResources.LinkEditorTooltipOpen;
        }

        public override void ValidateVisibility()
        {
            // Visibility follows CanExecute, so a blocked command is hidden rather than shown
            // disabled.
            IsVisible = CanExecute();
        }
    }
}
