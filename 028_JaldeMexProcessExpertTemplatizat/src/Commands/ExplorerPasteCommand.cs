/*
 * Pastes into the logic parent of a selected list template in the explorer, from a control, the
 * toolbar or Ctrl+V. It shares its behavior group with ExplorerCopyCommand and is both hidden and
 * disabled whenever any selected target is a GraphRoot. Execute returns a failed result when the
 * primary target's template is locked for editing, and otherwise returns whatever the MultiCommand
 * base Execute returns.
 */
using System.Linq;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.V)]
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.Control | CommandTriggers.Toolbar, CommandInvokingEnvironments.Explorer, SharedBehaviorGroup = "ExplorerCopyCommand", DisplayOrder = 20, DisplayCategory = 85)]
    public class ExplorerPasteCommand : MultiCommand
    {
        public override void Initialize()
        {
            IconResourceKey = "IxPaste";
            DisplayName = AdditionalInfo = TextResources.ActionPaste;
        }

        protected override void Handle()
        {
            // The paste goes to the LogicParent of the target, not to the target itself; the
            // direct cast throws if Target is not a ListBaseTemplate.
            Context.Paste(((ListBaseTemplate)Target).LogicParent);
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns><c>true</c> if this instance can execute; otherwise, <c>false</c>.</returns>
        public override bool CanExecute()
        {
            return !AllTargets.OfType<GraphRoot>().Any();
        }

        protected override bool IsVisibleCommand()
        {
            return !AllTargets.OfType<GraphRoot>().Any();
        }

        public override Result Execute()
        {
            ListBaseTemplate target = this.Target as ListBaseTemplate;

            // The lock check applies to Target alone; a target that is not a ListBaseTemplate
            // skips it and falls through to the base.
            if (target != null && target.IsTemplateLockedForEditing())
            {
                return new Result { IsSuccess = false };
            }

            return base.Execute();
        }
    }
}
