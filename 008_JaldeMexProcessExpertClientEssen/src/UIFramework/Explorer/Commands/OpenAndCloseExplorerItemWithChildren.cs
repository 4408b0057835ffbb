using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    /// <summary>
    /// Same as <see cref="OpenAndCloseExplorerItem"/> except it is applicable only for nodes with children.
    /// </summary>
    [CommandBinding(typeof(IInnerContentContainerTreeItemViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.Client, DisplayOrder = 1, DisplayCategory = 1)]
    public class OpenAndCloseExplorerItemWithChildren : OpenAndCloseExplorerItem
    {
        /// <summary>
        /// Validate command for visibility.
        /// </summary>
        public override void ValidateVisibility()
        {
            // The target is cast directly, so a target of any other type throws here rather than
            // hiding the entry.
            IInnerContentContainerTreeItemViewModel viewModel = (IInnerContentContainerTreeItemViewModel)Target;
            // Shown only when the item has inner content and also has child items; either false
            // hides it.
            IsVisible = viewModel.HasInnerContentToExpand && viewModel.HasItems;    
            // The label follows the current state: Close when the inner content is open, Open when
            // it is shut.
            AdditionalInfo = viewModel.IsInnerContentExpanded ? TextResources.ActionClose : TextResources.ActionOpen;
        }

        /// <summary>
        /// Checks whether the command can be executed.
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // Unlike the base class, this does not require inner content, because visibility
            // already checks for it.
            if (!ContextMenuHelper.EnableContextMenuOption(Target))
            {
                return false; 
            }
            return true;
        }
    }
}
