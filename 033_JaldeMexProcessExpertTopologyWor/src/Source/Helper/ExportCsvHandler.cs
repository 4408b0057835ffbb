/*
 * Exports topology devices to a CSV file. Export asks for a target file and runs an ExportDevices
 * command through the view frame's TopologyContext, then subscribes to the command's feedback.
 * ProcessCommandFeedback answers each ExportTopologyCsvFeedback on the UI dispatcher: it rechecks
 * the path, may ask for a new one, and posts a reply saying whether the path can be used. When the
 * command completes, OnExportDevicesExecuted writes the returned CSV text to the path.
 * userSelectedPath and isPathAvailable are shared across these steps, so the write uses whatever
 * path the feedback handling left.
 */
using System.IO;

using System;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using Catalog = JaldeMex.ProcessExpert.TopologyWorkArea.Source.Explorer.Catalog;
using JaldeMex.ProcessExpert.Topology.Commands.ExportImport;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;
using JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Source.Helper
{
    using Application = System.Windows.Application;

    /// <summary>
    /// Represents the Export Import Helper
    /// </summary>
    public class ExportCsvHandler
    {
        /// <summary>
        /// View frame
        /// </summary>
        private readonly IViewFrame viewFrame;

        /// <summary>
        /// Selected path
        /// </summary>
        private string userSelectedPath;

        /// <summary>
        /// Msg Title
        /// </summary>
        private string msgTitle;

        /// <summary>
        /// To check if the path is available.
        /// </summary>
        private bool isPathAvailable = true;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportCsvHandler"/> class.
        /// </summary>
        /// <param name="viewFrame">View frame</param>
        public ExportCsvHandler(IViewFrame viewFrame)
        {
            this.viewFrame = viewFrame;
        }     

        /// <summary>
        /// Export selected items
        /// </summary>
        /// <param name="deviceName">Device name</param>
        public void Export(string deviceName)
        {
            // Kept so the save dialog can be reopened with the same title during feedback.
            msgTitle = deviceName;
            userSelectedPath = Catalog.Csv.Save(deviceName);

            // IsFileInUse already shows the in-use dialog when the file is locked, so nothing more
            // is reported here.
            if (userSelectedPath != null && !ExportImportHelper.IsFileInUse(userSelectedPath))
            {
                // ContextInfo must be a TopologyContext; any other type throws
                // InvalidCastException here.
                var invocation = ((TopologyContext)viewFrame.ContextInfo)
                    .Execute(new ExportDevices(), this.OnExportDevicesExecuted);

                // Feedback requests raised while the command runs are routed to
                // ProcessCommandFeedback.
                invocation.Subscribe(ProcessCommandFeedback);  
            }
        }

        /// <summary>
        /// Process command feedback.
        /// </summary>
        /// <param name="feedback">Feedback request parameter.</param>
        public void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // Other feedback types are ignored and get no reply.
            if (feedback is ExportTopologyCsvFeedback)
            {
                // Invoke runs the body synchronously on the UI thread, where the message box and
                // save dialog are shown.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Only a missing folder leads to the prompt. An existing folder goes straight
                    // to the lock check below.
                    if (!Directory.Exists(Path.GetDirectoryName(userSelectedPath)))
                    {
                        // Yes reopens the save dialog. No falls back to the user's Personal
                        // folder.
                        if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null,
                                TextResources.PathNotFound,
                                TopologyTextResources.Export,
                                "IxExport",
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Question,
                                MessageBoxResult.Yes,
                                "\t" + TextResources.PathMyDocuments) == MessageBoxResult.Yes)
                        {
                            userSelectedPath = Catalog.Csv.Save(msgTitle);
                            if (userSelectedPath == null)
                            {
                                // With no path chosen, the reply reports the path as unavailable.
                                isPathAvailable = false;
                            }
                        }
                        else if (!File.Exists(userSelectedPath))
                        {
                            // Keeps the file name and extension. For example, a choice of
                            // X:\Missing\devices.csv becomes devices.csv in the Personal folder.
                            userSelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + System.IO.Path.GetFileNameWithoutExtension(userSelectedPath) + System.IO.Path.GetExtension(userSelectedPath);
                        }
                    }

                    // The lock check is skipped once the path is already unavailable. A locked
                    // file also shows the in-use dialog.
                    if (isPathAvailable && ExportImportHelper.IsFileInUse(userSelectedPath))
                    {
                        isPathAvailable = false;
                    }

                    // RequestGuid ties this reply to the request it answers.
                    var feedbackReply = new ExportTopologyCsvFeedbackReply
                    {
                        RequestGuid = feedback.RequestGuid,
                        IsPathAvailable = isPathAvailable
                    };

                    viewFrame.DomainObjectService.PostFeedback(feedbackReply);
                });
            }
        }

        /// <summary>
        /// Method that checks the command execution result and act, giving appropriate feedback to the operator.
        /// </summary>
        /// <param name="invocation">Command invocation info</param>
        /// <param name="args">1 or 2 arguments. Arguments:
        ///     1. Parameter passed in the ExtraData for button command.
        ///     2. Instance object for which the command was executed.
        /// </param>
        private void OnExportDevicesExecuted(CommandInvocation invocation, object[] args)
        {
            // An aborted command ends with no message.
            if (invocation.Result != null && invocation.Result.Fault is AbortFault)
                return;

            // Concurrent usage is reported through the client exception handler instead of the
            // export path.
            if (invocation.Result != null && invocation.Result.Fault is ConcurrentUsageFault)
            {
                ClientExceptionHandler.ShowConcurrentUsageFault((ConcurrentUsageFault)invocation.Result.Fault);
                return;
            }

            // Any other failure, or a missing result, ends here with no message from this handler.
            if (invocation.Result == null || !invocation.Result.IsSuccess)
                return;

            try
            {
                // The outer cast is direct, while the inner one uses as. An inner result that is
                // not text is skipped quietly.
                var response = ((ResultObject<Result>)invocation.Result).Result as ResultObject<string>;

                if (response != null)
                {
                    // Writes to the path left by the last feedback, which may differ from the one
                    // chosen in Export.
                    Catalog.Csv.Download(response.Result, userSelectedPath);
                }
            }
            catch (IOException ex)
            {
                // An IOException during the write is shown with the same in-use dialog as the
                // earlier lock checks.
                ExportImportHelper.ShowFileInUseDialog(ex.Message);
            }
        }
    }
}
