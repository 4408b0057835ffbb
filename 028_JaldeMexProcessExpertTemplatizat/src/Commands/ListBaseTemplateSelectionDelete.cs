/*
 * Deletes base template list items through the Delete key or a click, sharing the
 * DeleteTemplateCommand behavior group. Before the inherited delete runs, a template locked for
 * editing makes execution return a failed result instead.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.KeyInputGesture | CommandTriggers.Click, CommandInvokingEnvironments.Desktop, SharedBehaviorGroup = "DeleteTemplateCommand",
        DisplayCategory = 101, DisplayOrder = 2)]
    [KeyInputGestureBinding(new KeyData[] { KeyData.Delete })]
    public class ListBaseTemplateSelectionDelete : ListBaseTemplateSelectionDeleteBase
    {
        public override Result Execute()
        {
            var target = Target as ListBaseTemplate;
            if (target != null && target.IsTemplateLockedForEditing())
            {
                return new Result { IsSuccess = false };
            }
            return base.Execute();
        }
    }
}
