/*
 * Adds a duplicate action to base template list items that passes the item's base template to the
 * explorer context. While the template is locked for editing, execution is refused with a failed
 * result; otherwise the base execution path runs.
 */
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using TemplatizationResources = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.Click, DisplayCategory = 85, DisplayOrder = 20)]
    public class ListBaseTemplateDuplicateCommand : ExplorerServerCommand
    {
        public override void Initialize()
        {
            DisplayName = TemplatizationResources.Strings.Duplicate;
            IconResourceKey = "IxDuplicate";
        }

        protected override void Handle()
        {
            Context.Duplicate(((ListBaseTemplate)Target).BaseTemplate);
        }

        public override Boolean CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            var target = Target as ListBaseTemplate;
            // A target that is not a ListBaseTemplate skips this guard and goes straight to base
            // execution.
            if (target != null && target.IsTemplateLockedForEditing())
            {
                return new Result { IsSuccess = false };
            }
            return base.Execute();
        }
    }
}
