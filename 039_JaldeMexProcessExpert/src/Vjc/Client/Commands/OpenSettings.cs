using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Client.Source.Views;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command that opens the blocking settings dialog for a Vjc project and clears the
    /// auto-assignment modified flag once the dialog is confirmed.
    /// </summary>
    [CommandBinding(typeof(VjcProjectViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 5, DisplayOrder = 1)]
    public class OpenSettings : StaticTargetCommand
    {
        /// <summary>
        /// Executed command 
        /// </summary>
        /// <returns>The result of the operation</returns>
        public override Result Execute()
        {
            Result result = new Result() { IsSuccess = true };

            ContainerSettingsDialog containerSettingsDialog = new ContainerSettingsDialog();

            VjcProjectViewModel vjc = (VjcProjectViewModel)base.Target;

            // The dialog view model works on the project's model and frame, and it also receives
            // the project view model so that it can reach the project node.
            ContainerSettingsDialogViewModel vm = new ContainerSettingsDialogViewModel(vjc.Model, vjc.Frame);
            vm.PSProjectViewModel = vjc;

            containerSettingsDialog.DataContext = vm;
            // The dialog icon is looked up per frame under the "IxProject" resource key.
            containerSettingsDialog.IconPath = (UIElement)FrameViewRegistrationService.GetResource(vjc.Frame.FrameId, "IxProject");

            // The title is formatted with the invariant culture from the project identifier and a
            // fixed "Settings" label.
            containerSettingsDialog.Title = string.Format(CultureInfo.InvariantCulture, SystemsTextResources.DetailInformation, vjc.Identifier, "Settings");

            // This call blocks until the dialog closes, so the Result read next is the user's
            // final choice.
            ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(vjc.Frame, containerSettingsDialog, false);

            // If the result is ok, AutoAssignment is no more modified as it has just been saved
            if (containerSettingsDialog.Result.ToString() == "OK")
            {
                // The flag is cleared only on OK; any other result leaves pending auto-assignment
                // changes marked as modified.
                vjc.IsAutoAssignModified = false;
            }

            return result;
        }

        /// <summary>
        /// Tell if the command can execute
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // The command should be executable even in "Access Denied" mode
            return true;
        }

        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            DisplayName = VjcTextResources.Settings;
        }
    }
}
