using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to open the ports
    /// </summary>
    [CommandBinding(typeof(BoardViewModel), CommandTriggers.Menu | CommandTriggers.Shortcut | CommandTriggers.DoubleClick, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 1, DisplayOrder = 0)]
    [KeyInputGestureBinding(KeyData.F6)]
    public class OpenVjcPortsCommand : StaticTargetCommand
    {
        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns>The result of the operation</returns>
        public override Result Execute()
        {
            ((BoardViewModel)Target).openPortsFrame();
            // Opening the ports frame always reports success; the view model call gives no result
            // to check.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Tell if the command can execute
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // Always enabled, so double-click and F6 open the ports frame in every state.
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
