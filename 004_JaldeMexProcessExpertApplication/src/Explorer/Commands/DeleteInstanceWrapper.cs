/*
 * Deletes one or more application instances from the explorer through the context menu, double
 * click or Delete key, replacing only the confirmation prompt of the multi-target delete. The
 * prompt blocks all windows, defaults to No and yields true only on Yes; a single target gets a
 * detail box with its name and description.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    
    [CommandBinding(typeof(InstanceViewModel), CommandTriggers.ContextMenu | CommandTriggers.DoubleClick, CommandInvokingEnvironments.Client, "ApplicationExplorer",
       DisplayCategory = 102, DisplayOrder = 1, SharedBehaviorGroup = "Delete")]
    [KeyInputGestureBinding(KeyData.Delete)]
    public class DeleteInstanceWrapper : MultitargetDeleteCommand
    {
    
        protected override bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            var viewModel = (InteractiveViewModelBase)Target;
            // Only exactly one target keeps its own icon; an empty selection also falls into the
            // single-item branch below, but with the generic icon.
            var iconResourceKey = AllTargets.Count == 1 ? viewModel.IconResourceKey : "Application";

            bool result;
            // With more than one target no detail is shown, since no single name applies.
            if (AllTargets.Count > 1)
            {
                result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, confirmationMessage, confirmationTitle,
                                                             iconResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Question,
                                                             MessageBoxResult.No) == MessageBoxResult.Yes;
            }
            else
            {
 
                // Empty defaults keep the detail box usable when the target is not an
                // InstanceViewModel.
                string name = string.Empty;
                string description = string.Empty;

                var instance = viewModel as InstanceViewModel;
                if (instance != null)
                {
                    name = instance.Identifier;
                    description = instance.Description;
                }

                // Built as in the folder delete: identifier, description, icon and frame, then a
                // fixed icon fill that overrides the content colouring.
                var messageBoxDetail = ViewModelMessageServiceHelper.GetDetailMessageBox(name, description, iconResourceKey, viewModel.Frame);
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
