/*
 * Runs the same toggle as ExtractWindow, but is labelled with the extract-participant text and
 * icon.
 */
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class RestoreWindow : StaticTargetCommand
    {
        public RestoreWindow(WrapContainerViewModel target)
        {
            Target = target;
        }

        public override Result Execute()
        {
            WrapContainerViewModel vm = (WrapContainerViewModel)Target;
            vm.Extracted = !vm.Extracted;
            vm.InitExtractCommand();
            return null;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            WrapContainerViewModel vm = (WrapContainerViewModel)Target;
            DisplayName = AdditionalInfo = TextResources.ExtractParticipant;
            IconResourceKey = "IxExtract";

            // Only the restore flag is synced here. DisableExtractedButton keeps whatever value it
            // had before, so Extracted being false enables restore and leaves extract untouched.
            vm.DisableRestoredButton = !vm.Extracted;
        }
    }
}
