using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to attach user files to service
    /// </summary>
    [CommandBinding(typeof(VjcProjectViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 2, DisplayOrder = 3)]
    public class AttachUserFiles : StaticTargetCommand
    {
        /// <summary>
        /// Execute the command
        /// </summary>
        public override Result Execute()
        {
            var vjcProjectViewModel = (VjcProjectViewModel)Target;

            // Loading only while the dialog is collapsed keeps a second invocation from reloading
            // an expanded dialog and discarding what it shows.
            if (!vjcProjectViewModel.IsUserFilesDialogExpanded)
            {
                vjcProjectViewModel.LoadUserFilesDialog();
            }

            // Success is reported even when nothing was loaded because the dialog was already
            // expanded.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Tell if the command can execute
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // Always enabled; the expanded-state check in Execute is the only guard.
            return true;
        }

        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            DisplayName = VjcTextResources.AttachUserFiles;
        }
    }
}
