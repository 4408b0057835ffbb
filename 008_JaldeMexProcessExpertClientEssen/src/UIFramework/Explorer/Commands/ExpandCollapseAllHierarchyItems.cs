/*
 * A context-menu command for an expandable tree item that expands or collapses its whole
 * hierarchy, choosing the direction from the item's current IsExpanded state. Initialize sets the
 * label from that state, CanExecute gates on the same state, and ValidateVisibility reuses
 * CanExecute.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using CommonResources = JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    /// <summary>
    /// Class ExpandCollapseAllHierarchyItems.
    /// </summary>
    [CommandBindingAttribute(typeof(IExpandable), CommandTriggers.Menu, CommandInvokingEnvironments.Context,
                             DisplayCategory = 1, DisplayOrder = 1)]
    public class ExpandCollapseAllHierarchyItems : StaticTargetCommand
    {
        public override Result Execute()
        {
            var s = Target as IExpandable;

            // An expanded item collapses all levels, while a collapsed one expands all levels.
            if (s.IsExpanded)
            {
                s.CollapseAllHierarchyItems();
            }
            else
            {
                s.ExpandAllHierarchyItems();
            }

            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            var s = Target as IExpandable;

            // Collapsing needs only child items, but expanding also needs DisableExpandAll to be
            // false. For example, a collapsed item with children and DisableExpandAll set gets
            // false.
            return s.HasItems &&
                   (s.IsExpanded || !s.DisableExpandAll);
        }

        public override void ValidateVisibility()
        {
            // Visibility mirrors enablement, so a command that cannot run is hidden instead of
            // shown disabled.
            IsVisible = CanExecute();
        }

        public override void Initialize()
        {
            var s = Target as IExpandable;
            // The label is fixed when Initialize runs, so it shows the state at that moment.
            DisplayName = s.IsExpanded ? CommonResources.Resources.TextResources.ActionCollapseAll : CommonResources.Resources.TextResources.ActionExpandAll;
            AdditionalInfo = s.IsExpanded ? CommonResources.Resources.TextResources.ActionCollapseAll : CommonResources.Resources.TextResources.ActionExpandAll;
        }
    }
}
