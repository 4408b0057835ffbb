/*
 * Delete command for explorer nodes, offered in the context menu and on the Delete key, that
 * confirms before running InnerCommand. Execute starts with folder wording, then extends the
 * message and detail list when the target is a system. It then shows a blocking Yes/No box. Only
 * on Yes, and only if the node was not disposed meanwhile, it marks the node busy and sends the
 * command through the frame's domain object service.
 */
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Windows;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// Common command to delete folders and systems.
    /// </summary>
    [CommandBinding(typeof(NodeViewModel), CommandTriggers.Context, CommandInvokingEnvironments.App, "",
        DisplayOrder = 1, DisplayCategory = 102)]
    [KeyInputGestureBinding(new KeyData[] { KeyData.Delete })]
    public class DeleteWrapper : SingleTargetDeleteCommand
    {
        /// <summary>
        /// Overrides Execute method
        /// </summary>
        public override Result Execute()
        {
            // The folder message, detail icon and detail list built here are the defaults; they
            // are replaced below when the target is also a PeSystemViewModel.
            var targetNode = (NodeViewModel)Target;
            var message = string.Format(CultureInfo.CurrentCulture, TextResources.DeleteConfirmationMessage, SystemsTextResources.ThisFolder);
            var detail = new List<string> { targetNode.Identifier };
            MessageBoxDetail messageBoxDetail = new MessageBoxDetail(detail, "IxFolder", targetNode.Frame);
            var systemViewModel = Target as PeSystemViewModel;
            if (systemViewModel != null)
            {
                // For a system, the detail list gains creation date and creator lines after the
                // identifier, and the system detail icon is used.
                message = string.Format(CultureInfo.CurrentCulture, TextResources.DeleteConfirmationMessage, SystemsTextResources.System);
                detail.Add(string.Format(CultureInfo.CurrentCulture, TextResources.DetailInformation, TextResources.DateCreated, systemViewModel.CreationDateTime));
                detail.Add(string.Format(CultureInfo.CurrentCulture, TextResources.DetailInformation, TextResources.CreatedBy, systemViewModel.CreatedBy));
                messageBoxDetail = new MessageBoxDetail(detail, "IxSystemsxMainBar", targetNode.Frame);
            }
            // No is passed as the default result, so only an explicit Yes leads to deletion.
            var result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                targetNode.Frame,
                message,
                string.Format(CultureInfo.CurrentCulture, TextResources.DetailInformation, targetNode.Identifier,TextResources.ActionDelete),
                systemViewModel != null ? "GxSystem" : "IxFolder",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No, messageBoxDetail,
                FrameViewRegistrationService.GetResources(targetNode.Frame.FrameId),
                false);
            // The node may have been disposed while the blocking dialog was open; in that case the
            // delete is skipped.
            if (result == MessageBoxResult.Yes && !targetNode.IsDisposed)
            {
                targetNode.IsBusy = true;
                // IsBusy is cleared in the completion callback, not here, so the node stays busy
                // until the command finishes.
                targetNode.Frame.DomainObjectService.ExecuteCommand(InnerCommand).PostInvocationCompleteHandleBusyStatus(
                    () =>
                    {
                        targetNode.IsBusy = false;
                    }, true);
            }
            // Success is returned even when the user answers No.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Overrides CanExecute method
        /// </summary>
        public override bool CanExecute()
        {
            // Users without this role are refused before the base class check runs.
            if (!ClientContext.Instance.Host.LogonService.LoggedInUser.Roles.Contains("ESX HDCS Engineer"))
            {
                return false;
            }
            
            return base.CanExecute();
        }
    }
}
