/*
 * Builds a backslash-separated folder path, and runs an auto-generate command with its feedback
 * handling. HandleContainersForAutoGenerate queues the command on the UI dispatcher and subscribes
 * to its feedback. SubscribeFeedback answers each AutoGenerateFeedbackRequest with a Continue
 * reply and starts a new round for the containers it lists, so rounds repeat while such requests
 * keep arriving. Any other feedback goes to the first auto-generate extension, and an error
 * message is shown if there is no extension or it declines the feedback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using System.Windows.Threading;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces",
                                                     Justification = "To reduce the conflicts between namespace and type Helper.")]
    public static class Helper
    {
        public static string CalculatePath(ApplicationFolder folder)
        {
            // The leaf is pushed first and ancestors after it, so enumerating the stack yields
            // root-first order; for B under A under an unnamed folder the result is "Root\A\B".
            var path = new Stack<string>();
            path.Push(folder.Identifier != null ? folder.Identifier : "Root");
            // The walk ends at the first null parent; any folder with a null Identifier
            // contributes "Root".
            for (var parent = folder.Parent as Instantiation.Folder; parent != null; parent = parent.Parent)
            {
                path.Push(parent.Identifier != null ? parent.Identifier : "Root");
            }
            return string.Join("\\", path);
        }

        public static void HandleContainersForAutoGenerate(List<long> containers, IViewFrame viewFrame, bool hasInvalidInstances = false)
        {
            // The command is queued at ContextIdle and this method returns at once, before the
            // command runs.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
            {
                var command = viewFrame.DomainObjectService.ExecuteCommand(new Project.Commands.InstanceHandler.AutoGenerateAffectedContainers
                {
                    AffectedContainers = containers,
                    HasInvalidInstances = hasInvalidInstances

                });
                SubscribeToFeedback(viewFrame, command);
                return;
            }));
        }

        public static void SubscribeToFeedback(IViewFrame viewFrame, CommandInvocation command)
        {
            command.Subscribe((Action<FeedbackRequest>)(feedback =>
            {
                SubscribeFeedback(viewFrame, feedback);
        }));
        }

        public static void SubscribeFeedback(IViewFrame viewFrame, FeedbackRequest feedback)
        {
            var feedbackRequest = feedback as AutoGenerateFeedbackRequest;
            if (feedbackRequest != null)
            {
                // The reply carries the request's RequestGuid so it answers that request, and it
                // always sets Continue to true.
                viewFrame.DomainObjectService.PostFeedback(new AutoGenerateFeedbackReply()
                {
                    RequestGuid = feedback.RequestGuid,
                    Continue = true
                });
                // The next round subscribes again through this method, which is what keeps the
                // chain going.
                HandleContainersForAutoGenerate(feedbackRequest.ContainerList.ToList(), viewFrame);
            }
            else
            {
                // FirstOrDefault yields null when no extension implements the interface, which
                // leads to the error branch.
                var extensions = ClientContext.Instance.Host.AppExtension.GetExtensions(null).FirstOrDefault(ext => ext is IAutoGenerateManagerExtension);
                var autoGenerateExt = extensions as IAutoGenerateManagerExtension;
                if (autoGenerateExt != null)
                {
                    // A false result from ShowFeedback is treated as unhandled feedback.
                    if (!autoGenerateExt.ShowFeedback(viewFrame, feedback))
                        ShowError(viewFrame);
                }
                else
                {
                    ShowError(viewFrame);
                }
            }
        }

        private static void ShowError(IViewFrame viewFrame)
        {
            // Invoke runs the message on the application dispatcher and waits for it to finish
            // before returning.
            System.Windows.Application.Current.Dispatcher.Invoke(
                () => ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewFrame, ProjectTextResources.ErrorDuringAutoGenerateSections,
                BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK,MessageBoxImage.Hand,MessageBoxResult.OK,null,null,false,double.NaN,double.NaN,false));      
        }
    }
}
