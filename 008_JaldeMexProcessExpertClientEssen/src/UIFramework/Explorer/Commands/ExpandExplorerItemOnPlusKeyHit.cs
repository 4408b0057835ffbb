/*
 * Handles the plus key on an explorer tree item by reusing the toggle of ExpandExplorerItem,
 * limited to expanding.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    [KeyInputGestureBinding(KeyData.PlusKey)]
    [CommandBinding(typeof(IExplorerTreeItemViewModel), CommandTriggers.Keyboard, CommandInvokingEnvironments.Client)]
    public class ExpandExplorerItemOnPlusKeyHit:ExpandExplorerItem
    {
        /// <summary>
        /// Expand explorer item on '+' hit.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            // The toggle runs only for a collapsed item, so plus on an expanded item does not
            // collapse it.
            if (!((IExplorerTreeItemViewModel)(Target)).IsExpanded)
            {
                base.Execute();
            }
            // Success is returned even when nothing was done.
            return new Result() { IsSuccess = true };
        }
    }
}
