/*
 * Shows the multiple-password dialog for a safety-password request on the application's UI thread.
 * It builds a VerifyMultiplePasswordViewModel from the caller's model and request context, hands
 * it the entity password list and the server feedback, and binds it to a
 * VerifyMultipleSafetyPassword window that is shown blocking all other windows.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Feedbacks;

namespace JaldeMex.ProcessExpert.Controls.PasswordBox
{
    /// <summary>
    /// Asks for the safety passwords a server command requests (GetSafetyPasswordsFeedback): the
    /// multiple password dialog over a VerifyMultiplePasswordViewModel that answers the request.
    /// </summary>
    public static class VerifyMultiplePasswordsHelper
    {
        public static void ShowVerifyMultiplePasswordDialog(IViewModel viewModel, FeedbackRequestContext feedbackRequestContext, List<EntityPasswordInfo> entityPasswordInfos, GetSafetyPasswordsFeedback serverFeedback, string identifier)
        {
            // Dispatcher.Invoke runs the body on the UI thread and waits for it, so this method
            // can be called from any thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                var dialogViewModel = new VerifyMultiplePasswordViewModel(viewModel.Model, feedbackRequestContext)
                {
                    EntityPasswordInfoList = entityPasswordInfos,
                    ServerFeedback = serverFeedback,
                    IsFromProject = serverFeedback.IsFromProject
                };
                var dialog = new VerifyMultipleSafetyPassword
                {
                    DataContext = dialogViewModel,
                    Title = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", identifier, TextResources.VerifyPassword)
                };
                viewModel.ShowDialogBlockingAll(dialog);
            });
        }
    }
}
