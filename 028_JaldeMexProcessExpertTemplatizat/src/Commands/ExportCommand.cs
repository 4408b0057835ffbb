/*
 * Explorer command that calls the context's Export with no arguments; it is always enabled and
 * shows the export icon and text.
 */
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    public class ExportCommand : ExplorerCommand
    {
        public override void Initialize()
        {
            IconResourceKey = "IxExport";
            DisplayName = AdditionalInfo = TextResources.Export;
        }

        protected override void Handle()
        {
            Context.Export();
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
