/*
 * Asks the user to confirm deleting service items selected in the project explorer, from the menu
 * or the Delete key. GetUserConfirmation is the hook the multi-target delete base calls before
 * deleting. With several targets it shows a plain Yes/No question. With one target it adds a
 * detail box showing the item's identifier and description. It returns true only when the user
 * answers Yes, and No is the preselected answer.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    [CommandBinding(typeof(ServiceBaseViewModel), CommandTriggers.Menu | CommandTriggers.Shortcut, CommandInvokingEnvironments.ProjectExplorer,
    IsAlwaysEnabled = true, DisplayOrder = 1, DisplayCategory = 101, SharedBehaviorGroup = "Delete")]
    [KeyInputGestureBinding(KeyData.Delete)]

    public class DeleteServiceGridItem : MultitargetDeleteCommand
    {
        /// <summary>
        /// Gets the user confirmation message for the command.
        /// </summary>
        /// <param name="confirmationTitle">confirmation title</param>
        /// <param name="confirmationMessage">confirmation message</param>
        /// <returns>True, if the user wants to continue the command execution; otherwise false.</returns>
        protected override bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            var viewModel = (IViewModel)Target;

            // With several targets the frame's icon key is used. With one target the key comes
            // from the graphic design registered for the model's runtime type, and it is shown
            // inside the detail box.
            string iconPath = AllTargets.Count > 1 ? viewModel.Frame.IconResourceKey : viewModel.Frame.Content.Graphics.GetGraphicDesign(viewModel.Model.GetType()).GraphicResourceKey;

            if (AllTargets.Count > 1)
            {
                // No detail box is passed here, so a multi-selection gets only the title, message
                // and icon.
                return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, confirmationMessage, confirmationTitle, iconPath, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, null) == MessageBoxResult.Yes;
            }
            else
            {
                ProjectItem projectItem = viewModel.Model as ProjectItem;

                // Both fields start as empty strings, so a model that is not a ProjectItem still
                // gets a detail box, with blank fields instead of nulls.
                string identifier = string.Empty;
                string description = string.Empty;
                if (projectItem != null)
                {
                    identifier = projectItem.Identifier;
                    description = projectItem.Description;
                }

                MessageBoxDetail messageEditorDialog = ViewModelMessageServiceHelper.GetDetailMessageBox(identifier, description, iconPath, viewModel.Frame);
                messageEditorDialog.OverrideContentFill = true;
                // The cast holds for targets reached through the binding above, which registers
                // this command only for ServiceBaseViewModel.
                return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, confirmationMessage, confirmationTitle, ((ServiceBaseViewModel)viewModel).IconResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, messageEditorDialog) == MessageBoxResult.Yes;
            }
        }
    }
}
