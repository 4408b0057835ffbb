/*
 * Export-menu entry at category 0, order 50, that exports the current template in SBK format.
 */
using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, PeConstants.ExportMenuItem, DisplayCategory = 0, DisplayOrder = 50)]
    public class BaseTemplateExportToSbkCommand : EditorCommand
    {
        public override void Initialize()
        {
            DisplayName = Strings.LxMenuxExportxSbk;
        }

        protected override void Handle()
        {
            // All of the export work happens in the context's ExportCurrent; this command adds no
            // enablement check of its own.
            Context.ExportCurrent();
        }
    }
}
