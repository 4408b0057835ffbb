/*
 * Sets FindUsagesViewModel as the TypeTool of the base open-tool command. When handled, it asks
 * the context for the usages of the editor's Original object rather than of the command Target.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public class FindUsagesShortcutCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
            DisplayName = Strings.UsedFrom;
            AdditionalInfo = Strings.MsgxUsedBy;
            IconResourceKey = "IxTwsxUsedBy";
            TypeTool = typeof(FindUsagesViewModel);
        }
        protected override void Handle()
        {
            Context.Usages(Context.Editor.Original);
        }
    }
}
