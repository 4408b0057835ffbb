using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to include projects to service
    /// </summary>
    [CommandBinding(typeof(VjcProjectViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 2, DisplayOrder = 2)]
    public class IncludeProjects : StaticTargetCommand
    {
        /// <summary>
        /// Execute the command
        /// </summary>
        public override Result Execute()
        {
            var vjcProjectViewModel = (VjcProjectViewModel)Target;

            // Loading only while the dialog is collapsed keeps a repeated invocation from
            // reloading a dialog that is already open.
            if (!vjcProjectViewModel.IsIncludeProjectsDialogExpanded)
            {
                vjcProjectViewModel.LoadIncludeProjectsDialog();
            }

            // Success is reported even when the dialog was already expanded and nothing happened.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Tell if the command can execute
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // Always enabled; Execute itself decides whether any loading is needed.
            return true;
        }

        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            DisplayName = VjcTextResources.IncludeProjects;
        }
    }
}
