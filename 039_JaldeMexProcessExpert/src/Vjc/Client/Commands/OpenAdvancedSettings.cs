using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to show the settings screen
    /// </summary>
    [CommandBinding(typeof(VjcProjectViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 2, DisplayOrder = 1)]
    public class OpenAdvancedSettings : StaticTargetCommand
    {
        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns>The result of the operation</returns>
        public override Result Execute()
        {
            ((VjcProjectViewModel)Target).InitializeAdvancedSettingsWrap();
            // Opening the advanced settings always reports success; the view model call gives no
            // result to check.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Tell if the command can execute
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // Always enabled, so the menu entry never greys out whatever the project's state.
            return true;
        }

        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            // The label comes from the Vjc resources so that it is localized.
            DisplayName = VjcTextResources.AdvancedSettings;
        }
    }
}
