/*
 * Multi-target export: Handle collects the Model of every target that is an IViewModel, in
 * AllTargets order, and passes that list to the context's Export. The command is always enabled.
 */
using System.Linq;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    public class MultiExportCommand : MultiCommand
    {
        public override void Initialize()
        {
            IconResourceKey = "IxExport";
            DisplayName = AdditionalInfo = TextResources.Export;
        }

        protected override void Handle()
        {
            Context.Export(AllTargets.OfType<ClientEssentials.UIFramework.IViewModel>().Select(t => t.Model).ToList());
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
