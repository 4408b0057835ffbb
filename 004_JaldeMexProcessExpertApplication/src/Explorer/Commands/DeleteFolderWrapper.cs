/*
 * Deletes one or more folders from the explorer, bound to the context menu, double click and the
 * Delete key. Only the confirmation step is replaced: it shows a blocking yes/no question with No
 * as the default and returns true just when the user picks Yes.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{

    [CommandBinding(typeof(FolderViewModel), CommandTriggers.ContextMenu | CommandTriggers.DoubleClick, CommandInvokingEnvironments.Client, "",
        DisplayCategory = 102, DisplayOrder = 1, SharedBehaviorGroup = "Delete")]
    [KeyInputGestureBinding(KeyData.Delete)]
    public class DeleteFolderWrapper : MultiDeleteExplorerItem
    {
        /// <summary>
        /// Target is the clicked folder; AllTargets holds the whole selection and decides between a
        /// plain and a detailed prompt.
        /// </summary>
        protected override bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            var viewModel = (IExplorerTreeItemViewModel)Target;

            // With several folders a generic icon stands in for the single item's own icon.
            var iconResourceKey = AllTargets.Count > 1 ? "Application" : viewModel.IconResourceKey;

            bool result;

            if (AllTargets.Count > 1)
            {
                result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, confirmationMessage, confirmationTitle,
                                                             iconResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Question,
                                                             MessageBoxResult.No) == MessageBoxResult.Yes;
            }
            else
            {
                // For one folder the box also shows its identifier and description; Target must be
                // a FolderViewModel or this cast throws.
                var messageBoxDetail = ViewModelMessageServiceHelper.GetDetailMessageBox(viewModel.Identifier, ((FolderViewModel)viewModel).Description, iconResourceKey, viewModel.Frame);
                // Overrides the detail box colouring with a fixed named fill.
                messageBoxDetail.IconFill = "SE_Spruce_green";
                messageBoxDetail.OverrideContentFill = true;
                result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, confirmationMessage, confirmationTitle,
                                                                   iconResourceKey, MessageBoxButton.YesNo,
                                                                   MessageBoxImage.Question, MessageBoxResult.No,
                                                                   messageBoxDetail) == MessageBoxResult.Yes;
            }
            return result;
        }
    }
}
