using System.Linq;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(LazyApplicationFolderViewModel), CommandTriggers.SecondaryMenu, CommandInvokingEnvironments.UiThread, "ApplicationExplorer", false,
       DisplayCategory = 102, DisplayOrder = 4, SharedBehaviorGroup = "Clean up")]
    public class CleanupFolderCommand : StaticTargetCommand
    {
        private IViewModel CommandTarget => Target as LazyApplicationFolderViewModel;
        /// <summary>
        /// Determines if this instance allow client side processing.
        /// </summary>
        /// <returns>Result Whether action is to be completed client-side, or dispatched to a backend CommandService</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Cleans up the target 'Folder' and reloads its hierarchy
        /// </summary>
        /// <returns>Result of the actiion</returns>
        public override Result Execute()
        {
            Application.ApplicationFolder targetFolder = CommandTarget.Model as Application.ApplicationFolder;
            CommandInvocation command = CommandTarget.Frame.DomainObjectService.ExecuteCommand(new CleanupFolder { Target = targetFolder });
            // The tree reloads only on a successful cleanup, yet Execute always reports success.
            if (command.Result != null && command.Result.IsSuccess)
            {
                LoadFolderHierarchy(CommandTarget as LazyApplicationFolderViewModel);
            } 

            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Loads children recursively so the whole folder tree is refreshed after cleanup.
        /// </summary>
        void LoadFolderHierarchy(LazyApplicationFolderViewModel targetFolderViewModel)
        {
           targetFolderViewModel.ForceLoadChildren();
            // Only lazy application folder children are descended into; other lazy parents
            // are skipped.
            foreach(var item in targetFolderViewModel.AllChildren.Where(item => item is LazyApplicationFolderViewModel))
            {
                LoadFolderHierarchy(item as LazyApplicationFolderViewModel);
            }
        }
        /// <summary>
        /// Method to initialize the command properties
        /// </summary>
        public override void Initialize()
        {
            DisplayName = "Clean Up";
            AdditionalInfo = "Clean Up";
        }
    }
}
