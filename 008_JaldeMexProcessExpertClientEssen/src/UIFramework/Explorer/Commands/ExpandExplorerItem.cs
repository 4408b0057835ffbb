/*
 * Toggles a tree item's expanded state from the menu, the right key or a double click. CanExecute
 * and ValidateVisibility require the item to have children, and Initialize picks the Collapse or
 * Expand label from the current state. Execute flips IsExpanded and then runs the item's own
 * expanded or closed command. The plus and minus key commands derive from it and call its Execute
 * in one direction only.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    /// <summary>
    /// Expands/Collapses a <see cref="IExplorerTreeItemViewModel"/>.
    /// </summary>
    [KeyInputGestureBinding(KeyData.RightKeyPressed)]
    [CommandBinding(typeof(IInnerContentContainerTreeItemViewModel), CommandTriggers.Menu | CommandTriggers.Keyboard | CommandTriggers.DoubleClick, CommandInvokingEnvironments.Client, DisplayOrder = 0, DisplayCategory = 1)]
    public class ExpandExplorerItem : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            // Any target the context menu helper rejects is disabled before its children or busy
            // state are looked at.
            if (!ContextMenuHelper.EnableContextMenuOption(Target))
            {
                return false; 
            }
            IInnerContentContainerTreeItemViewModel viewModel = (IInnerContentContainerTreeItemViewModel)Target;
            // An item without children, or one that is still busy, cannot be toggled.
            return viewModel.HasItems && !viewModel.IsBusy;
        }

        public override Result Execute()
        {
            IInnerContentContainerTreeItemViewModel viewModel = (IInnerContentContainerTreeItemViewModel)Target;
            // The flag is flipped first, so the branch below tests the new state: an item that was
            // collapsed becomes expanded and runs ExpandedCommand.
            viewModel.IsExpanded = !viewModel.IsExpanded;
            // Handle the expanded state of the children only when there are items
            if (viewModel.HasItems)
            {
                if (viewModel.IsExpanded)
                {
                    viewModel.ExpandedCommand.Execute(null);
                }
                else
                {
                    viewModel.ClosedCommand.Execute(null);
                }
            }

            return new Result() { IsSuccess = true };
        }

        public override void Initialize()
        {
            IInnerContentContainerTreeItemViewModel viewModel = (IInnerContentContainerTreeItemViewModel)Target;
            // The label is read once at initialization: an expanded item shows Collapse, and a
            // collapsed one shows Expand.
            DisplayName = viewModel.IsExpanded ? TextResources.LabelCollapse : TextResources.LabelExpand;
            AdditionalInfo = viewModel.IsExpanded ? TextResources.LabelCollapse : TextResources.LabelExpand;
        }

        public override void ValidateVisibility()
        {
            IInnerContentContainerTreeItemViewModel viewModel = (IInnerContentContainerTreeItemViewModel)Target;
            // The entry is hidden entirely for items without children.
            IsVisible = viewModel.HasItems;
        }

    }
}
