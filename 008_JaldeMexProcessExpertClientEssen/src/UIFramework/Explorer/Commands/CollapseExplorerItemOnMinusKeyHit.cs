/*
 * Handles the minus key on an explorer tree item by reusing the expand/collapse toggle of
 * ExpandExplorerItem, but only in the collapsing direction.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    [KeyInputGestureBinding(KeyData.MinusKey)]
    [CommandBinding(typeof(IExplorerTreeItemViewModel), CommandTriggers.Keyboard, CommandInvokingEnvironments.Client)]
    public class CollapseExplorerItemOnMinusKeyHit:ExpandExplorerItem
    {
        /// <summary>
        /// Collapse explorer item on '-' hit.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            // The base Execute flips IsExpanded, so it runs only for an expanded item; pressing
            // minus on a collapsed item leaves it collapsed.
            if (((IExplorerTreeItemViewModel)(Target)).IsExpanded)
            {
                base.Execute();
            }
            // Success is reported whether or not anything changed.
            return new Result() { IsSuccess = true };
        }
    }
}
