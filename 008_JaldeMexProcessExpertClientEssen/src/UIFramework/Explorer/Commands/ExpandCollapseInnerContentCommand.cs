/*
 * A tree-item command, bound to double-click, the context menu and Enter, that opens or closes an
 * item's inner content. Its execution is inherited from OpenAndCloseExplorerItem, and only its
 * visibility and enablement are set here.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    [CommandBindingAttribute(typeof(IInnerContentContainerTreeItemViewModel), CommandTriggers.Double | CommandTriggers.Menu, CommandInvokingEnvironments.Context,
        DisplayOrder = 1, DisplayCategory = 1)]
    [KeyInputGestureBinding(KeyData.Enter)]
    public class ExpandCollapseInnerContentCommand : OpenAndCloseExplorerItem
    {
        public override void ValidateVisibility()
        {
            IInnerContentContainerTreeItemViewModel item = (IInnerContentContainerTreeItemViewModel)Target;
            // It is offered only for items that have inner content and no child items.
            IsVisible = item.HasInnerContentToExpand && !item.HasItems;
            // The label reads Close while the inner content is expanded and Open otherwise.
            AdditionalInfo = item.IsInnerContentExpanded ? CommonResources.Resources.TextResources.ActionClose : CommonResources.Resources.TextResources.ActionOpen;
        }

        public override bool CanExecute()
        {
            // The context-menu check comes first and disables the command whatever the item's
            // state.
            if (!ContextMenuHelper.EnableContextMenuOption(Target)) 
            {
                return false;
            }

            IInnerContentContainerTreeItemViewModel item = (IInnerContentContainerTreeItemViewModel)Target;
            // It is also blocked while the item is being edited or is busy.
            return item.HasInnerContentToExpand && !item.IsEditing && !item.IsBusy;
        }
    }
}
