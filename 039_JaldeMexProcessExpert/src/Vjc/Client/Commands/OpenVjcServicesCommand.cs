using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to open the Services
    /// </summary>
    [CommandBinding(typeof(ServicesViewModel), CommandTriggers.Menu | CommandTriggers.Shortcut, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 1, DisplayOrder = 2)]
    public class OpenVjcServicesCommand : StaticTargetCommand
    {
        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns>The result of the operation</returns>
        public override Result Execute()
        {
            ((ServicesViewModel)Target).openServiceFrame();
            // Opening the services frame always reports success. Unlike the sibling open commands,
            // this one has no double-click trigger and no F6 binding.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Tell if the command can execute
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // Always enabled, so the services frame can be opened in every state.
            return true;
        }

        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            // The shared "Open" label is used, so this entry matches the other open commands.
            DisplayName = TextResources.ActionOpen;
        }
    }
}
