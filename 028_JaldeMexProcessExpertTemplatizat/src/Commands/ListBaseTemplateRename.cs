/*
 * Adds a rename entry to the context menu of base template list items. Both the enabled check and
 * the rename are delegated to the item, and a target of another type makes the casts throw.
 */
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.ContextMenu, DisplayOrder = 70, DisplayCategory=101)]
    public class ListBaseTemplateRename : ExplorerCommand
    {
        public override void Initialize()
        {
            DisplayName = TextResources.ActionRename;
            IconResourceKey = "IxRename";
        }

        public override bool CanExecute()
        {
            return ((ListBaseTemplate) Target).CanRename();
        }

        protected override void Handle()
        {
           ((ListBaseTemplate)Target).Rename();
        }
    }
}
