/*
 * Toggles the target WrapContainerViewModel between extracted and restored. Initialize labels the
 * command for restoring to the client and sets the view model's two button-disable flags from the
 * current Extracted value.
 */
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class ExtractWindow : StaticTargetCommand
    {
        public ExtractWindow(WrapContainerViewModel target)
            : base()
        {
            Target = target;
        }

        public override Result Execute()
        {
            WrapContainerViewModel vm = (WrapContainerViewModel)Target;
            // The flag is flipped before InitExtractCommand runs, so that call sees the new state.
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
            DisplayName = AdditionalInfo = TextResources.RestoreToClient;
            IconResourceKey = "IxRestoreExtractedWindow";

            // For example, when Extracted is true the extract button is disabled and the restore
            // button is enabled.
            vm.DisableExtractedButton = vm.Extracted;
            vm.DisableRestoredButton = !vm.Extracted;
        }
    }
}
