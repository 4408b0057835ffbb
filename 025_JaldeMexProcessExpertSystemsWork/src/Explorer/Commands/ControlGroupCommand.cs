/*
 * Defines the button group in the systems explorer that ClearPassword, ForgotPassword and
 * ManagePassword name as their GroupType. The group is available exactly when the target system
 * enforces offline security. It keeps no inner commands of its own, and its Execute only reports
 * success.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.FoundationEssentials.ViewModels;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(PeSystemViewModel),
    CommandTriggers.Button, CommandInvokingEnvironments.ProgramAction,
   "SystemsExplorer", DisplayCategory = 3, DisplayOrder = 1)]
    public class ControlGroupCommand : CommandGroup
    {
        // Returns the command availability.
        public override bool CanExecute()
        {
            var peSystemTarget = Target as PeSystemViewModel;
            if (peSystemTarget != null)
            {
                // Mirrors the model's EnforceOfflineSecurity flag; non-system targets make the
                // group unavailable.
                return peSystemTarget.Model.EnforceOfflineSecurity;
            }
            return false;
        }

        // Populates the command group with inner commands.
        public override void PopulateGroup()
        {
            // Emptied on every populate call, so no entries from an earlier call remain.
            InnerCommands.Clear();
        }


        // Executes command.
        public override Result Execute()
        {
            return new Result
            {
                IsSuccess = true
            };
        }

        // Initialize the command properties
        public override void Initialize()
        {
            this.DisplayName = TextResources.ControlApplicationPasswordCommand;
            // Explode, IsVisible and IsEnabled are assigned first, and base.Initialize is called
            // last.
            base.Explode = false;
            base.IsVisible = true;
            base.IsEnabled = true;
            base.Initialize();
        }
    }
}
