/*
 * Offers a clear-password action for a system in the systems explorer, shown inside the
 * ControlGroupCommand group. CanExecute asks the frame's domain object service for the offline
 * security query result and checks the system's stored access phrase hash. Execute hands control
 * to the view model's lock acquisition with the clear flag set.
 */
using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Queries;
using JaldeMex.ProcessExpert.Project.Queries;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(PeSystemViewModel), 
                  CommandTriggers.Button, CommandInvokingEnvironments.ProgramAction, 
                  "SystemsExplorer", DisplayCategory = 1, DisplayOrder = 3, GroupType = typeof(ControlGroupCommand))]
    public class ClearPassword : StaticTargetCommand
    {
        // Returns the command availability.
        public override bool CanExecute()
        {
            bool canClear = false;
            var peSystemTarget = Target as PeSystemViewModel;

            if (peSystemTarget != null)
            {
                // Blocks on the query's Result; a reply that is not a ResultValue<bool> leaves
                // result null, which falls into the disabled branch.
                var result = peSystemTarget.Frame.DomainObjectService.ExecuteQuery(new IsOfflineSecurityEnabled()).Result as ResultValue<bool>;

                // Example: the query returns false and AccessPhraseHash holds a non-blank value,
                // so the command is enabled; a true reply or a blank hash disables it.
                if (result != null && (result.Result == false && String.IsNullOrWhiteSpace(peSystemTarget.Model.AccessPhraseHash) == false))
                {
                    canClear = true;
                }
                else
                {

                    // Only reached for a PeSystemViewModel target; any other target returns false
                    // with no reason set.
                    ReasonIfDisabled = TextResources.ClearPasswordDisabledMessage;
                }
            }

            return canClear;
        }

        // Executes command.
        public override Result Execute()
        {
            var peSystemTarget = Target as PeSystemViewModel;
            if (peSystemTarget != null)
            {
                // Passing true selects clearing; ManagePassword calls the same method with false.
                peSystemTarget.AcquireLockForPasswordSetting(true);
            }

            return new Result
            {
                IsSuccess = true
            };
        }

        // Initialize the command properties
        public override void Initialize()
        {
            this.DisplayName = TextResources.ClearPassword;
        }
    }
}
