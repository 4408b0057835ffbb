/*
 * Offers a forgot-password action for a system inside the ControlGroupCommand group of the systems
 * explorer. It is available only when the system already has a stored access phrase hash. Execute
 * delegates the whole flow to the view model's ForgotOfflineSecurityPassword.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Queries;
using JaldeMex.ProcessExpert.Project.Queries;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(PeSystemViewModel), 
                  CommandTriggers.Button, CommandInvokingEnvironments.ProgramAction, 
                  "SystemsExplorer", DisplayCategory = 1, DisplayOrder = 3, GroupType = typeof(ControlGroupCommand))]
    public class ForgotPassword : StaticTargetCommand
    {
        /// <summary>
        /// Returns the command availability.
        /// </summary>
        public override bool CanExecute()
        {
            var peSystemTarget = Target as PeSystemViewModel;
            if (peSystemTarget != null)
                return string.IsNullOrWhiteSpace(peSystemTarget.Model.AccessPhraseHash) ==
                       false;

            return false;
        }

        /// <summary>
        /// Executes command.
        /// </summary>
        /// <returns>
        /// Operation result.
        /// </returns>
        public override Result Execute()
        {
            var peSystemTarget = Target as PeSystemViewModel;

            if (peSystemTarget != null)
            {
                // Targets that are not a PeSystemViewModel are skipped, and success is still
                // returned.
                peSystemTarget.ForgotOfflineSecurityPassword();
            }
            return new Result
            {
                IsSuccess = true
            };
        }

        /// <summary>
        /// Initialize the command properties
        /// </summary>
        public override void Initialize()
        {
           this.DisplayName = TextResources.ForgotPassword;
        }
    }
}
