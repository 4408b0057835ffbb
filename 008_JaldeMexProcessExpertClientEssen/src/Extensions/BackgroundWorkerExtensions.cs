using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System;
using System.ComponentModel;
using System.Windows;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.ClientEssentials.Extensions
{
    /// <summary>
    /// Utility class to wrap or extend <seealso cref="BackgroundWorker"/> class
    /// </summary>
    public static class BackgroundWorkerExtensions
    {
        /// <summary>
        /// Adjusts the handler registration to RunWorkerCompleted event to wrap all exception related methods in the handler
        /// </summary>
        /// <param name="backgroundWorker">background worker to subscribe</param>
        /// <param name="handler">runworker handler method</param>
        /// <param name="postActionOnException">an additional action which needs to be taken when exception occurs</param>
        /// <param name="showErrorMessage">true, to show error screen</param>
        public static void RunWorkerCompletedSafe(this BackgroundWorker backgroundWorker, RunWorkerCompletedEventHandler handler, Action<Exception> postActionOnException = null, bool showErrorMessage = true)
        {
            // Adds a new handler on every call, so calling this twice runs both the handler and
            // the error path twice.
            backgroundWorker.RunWorkerCompleted += (sender, args) =>
            {
                if (args.Error == null)
                {
                    // The handler is called only on success. Cancellation with no error still
                    // reaches it.
                    handler(sender, args);
                }
                else
                {
                    // The message box is shown before postActionOnException runs.
                    if (showErrorMessage)
                    {
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(null,
                            TextResources.UnableToCompleteError,
                            args.Error.Message,
                            BrandingResourceMapper.ProductName,
                            "StruxureWareGreenLogo16",
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand,
                            MessageBoxResult.OK,
                            true);
                    }
                    if (postActionOnException != null)
                    {
                        postActionOnException(args.Error);
                    }
                }
            };
        }
    }
}
