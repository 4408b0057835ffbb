/*
 * Drives the client side of project export and import. Each entry point builds a dialog view model
 * and shows a blocking dialog. Only after the user confirms does it send an ExportProjects or
 * ImportProjects command through the frame's DomainObjectService, then attach completion, fault
 * and busy-status callbacks to the returned invocation. Messages raised from those callbacks are
 * posted to the WPF dispatcher before being shown. While an import runs, server feedback objects
 * are answered by the ImportFeedbackProcessing overloads and UserPasswordFeedbackProcessing, and
 * string helpers compose the multi-line texts for confirmation and summary boxes. A separate entry
 * point shows or directly runs the assignment viewer for a containers pane.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using CommonResources.Resources;
    using Controls.PasswordBox;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;
    using ClientEssentials.UIFramework.MessageBox;
    using Core.Exceptions;
    using Core.Feedbacks;
    using FoundationEssentials;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.FaultContracts;
    using Project;
    using Project.Commands;
    using Project.Commands.Feedbacks;
    using Project.Source.Feedback;
    using ProjectWorkArea.AssignmentEditor;
    using ProjectWorkArea.AssignmentViewer.ViewModels;
    using ProjectWorkArea.Explorer;
    using ProjectWorkArea.Explorer.ExportImport;
    using ProjectWorkArea.Explorer.ExportImport.Views;
    using ProjectWorkArea.Resources;
    using ProjectWorkArea.Source.AssignmentEditor.Views;

    using ProjectType = Project.ProjectType;

    #endregion

    /// <summary>
    /// Class to manage the export and import command processing.
    /// </summary>
    internal class CommandProcessing
    {
        /// <summary>
        /// Export command processing.
        /// </summary>
        /// <param name="baseItemViewModel">Project View Model</param>
        /// <param name="nodeItem">Node Item</param>
        /// <returns>Boolean Value</returns>
        public static bool ExportCommandProcessing(ProjectItemViewModel baseItemViewModel, NodeItem nodeItem)
        {
            // Stays false unless the dialog is confirmed, a file name is obtained and the export
            // command is sent, so the caller can tell a started export from a cancelled one.
            bool isCommandExecuted = false;
            // The third argument is true here and false in ImportCommandProcessing; it is the only
            // difference between how the two paths create this shared dialog view model.
            DialogViewModel exportViewModel = new DialogViewModel(baseItemViewModel, nodeItem, true);
            // Busy is raised before the dialog opens. Every branch below either clears it directly
            // or leaves that to the invocation's busy-status callback, OnCommandCompleted.
            baseItemViewModel.IsBusy = true;

            var exportDialog = new ExportImportDialog
            {
                DataContext = exportViewModel,
                Title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", baseItemViewModel.Identifier, TextResources.Export),
                AllowDrop = false,
                IconPath = (UIElement)Application.Current.FindResource("IxExport")
            };

            // The password warning is requested only when the view model reports no error message
            // and is not already showing a warning, so at most one of these is in front of the
            // user when the dialog opens.
            if (string.IsNullOrWhiteSpace(exportViewModel.ErrorMessage) && !exportViewModel.ShowWarningMessage)
            {
                exportViewModel.ShowWarningMessageForPassword(nodeItem);
            }

            // Blocks until the dialog closes; ExecuteCommand is read only after that.
            baseItemViewModel.ShowDialogBlockingAll(exportDialog);

            if (exportViewModel.ExecuteCommand)
            {
                // A null file name ends the export without sending a command. The non-null name is
                // captured by the completion lambda below.
                string fileName = Sbk.Save();
                if (fileName != null)
                {
                    isCommandExecuted = true;

                    // Only the first entry of the dialog's Items becomes the export root; First
                    // throws if Items is empty.
                    var exportCommand = new ExportProjects
                    {
                        RootNodeItem = exportViewModel.Items.First().NodeItem,
                        Target = baseItemViewModel.Model
                    };

                    // The command runs asynchronously. The handlers below are attached to the
                    // returned invocation instead of waiting here.
                    var invocation = baseItemViewModel.Frame.DomainObjectService.ExecuteCommand(exportCommand);

                    // On success the result is cast to ResultObject<string>, and its string is
                    // passed together with the local file name to OnExportCommandCompleted.
                    invocation.ProceedWith(() => OnExportCommandCompleted(fileName, ((ResultObject<string>)invocation.Result).Result));
                    // Clears IsBusy once the invocation completes, balancing the flag set at the
                    // top of this method.
                    invocation.PostInvocationCompleteHandleBusyStatus(() => OnCommandCompleted(baseItemViewModel));
                    // HandleFault reports only ExportImportFault; faults of any other type produce
                    // no message on the export path.
                    invocation.HandleFaults(res => HandleFault(res, baseItemViewModel));
                }
                else
                {
                    // No command was sent, so no completion callback will run; the busy flag must
                    // be reset here or the view model stays busy.
                    baseItemViewModel.IsBusy = false;
                }
            }
            else
            {
                // Same reset for the case where the dialog was closed without confirming.
                baseItemViewModel.IsBusy = false;
            }

            return isCommandExecuted;
        }

        /// <summary>
        /// Handle faults notification on the import command
        /// </summary>
        /// <param name="commandResult">Command result</param>
        /// <param name="projectItemViewModel">Project view model</param>
        private static void OnImportHandleFault(Result commandResult, ProjectItemViewModel projectItemViewModel)
        {
            // BeginInvoke queues the message box on the UI thread and returns without waiting, so
            // the fault callback does not block.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // An AbortFault shows nothing. Every other fault, including a null Fault, reaches
                // one of the two message boxes below.
                if (!(commandResult.Fault is AbortFault))
                {
                    // Safety password verification failures get their own headline text, with the
                    // fault's message shown as the detail.
                    if (commandResult.Fault is VerifySafetyPasswordsFault)
                    {
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                                projectItemViewModel.Frame,
                                                string.Format(CultureInfo.CurrentCulture, TextResources.ProjectImportFailureMessage, projectItemViewModel.Identifier),
                                                commandResult.Fault.Message,
                                                string.Format(CultureInfo.CurrentCulture, "{0}: {1}", projectItemViewModel.Identifier, TextResources.Import),
                                                projectItemViewModel.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error);

                        // The return keeps the generic import failure box from also being shown
                        // for this fault.
                        return;
                    }

                    // For all other faults, the detail falls back to ImportProjectError when the
                    // fault is null or its message is empty.
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                            projectItemViewModel.Frame,
                                            string.Format(CultureInfo.CurrentCulture, TextResources.ImportFailMessage, projectItemViewModel.Identifier),
                                            ((commandResult.Fault != null) && (!string.IsNullOrEmpty(commandResult.Fault.Message))) ? commandResult.Fault.Message : ProjectTextResources.ImportProjectError,
                                            string.Format(CultureInfo.CurrentCulture, "{0}: {1}", projectItemViewModel.Identifier, TextResources.Import),
                                            projectItemViewModel.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }));
        }

        /// <summary>
        /// Handle faults notification on the command provided
        /// </summary>
        /// <param name="commandResult">Command result</param>
        /// <param name="projectItemViewModel">Project View Model</param>
        private static void HandleFault(Result commandResult, ProjectItemViewModel projectItemViewModel)
        {
            // Like the import fault handler, the message is queued asynchronously on the
            // dispatcher.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Faults that are not ExportImportFault are dropped here without a message.
                if (commandResult.Fault is ExportImportFault)
                {
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                                projectItemViewModel.Frame,
                                                string.Format(CultureInfo.CurrentCulture, TextResources.ExportFailMessage, projectItemViewModel.Identifier),
                                                commandResult.Fault.Message,
                                                string.Format(CultureInfo.CurrentCulture, "{0}: {1}", projectItemViewModel.Identifier, TextResources.Export),
                                                projectItemViewModel.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error);
                }

            }));
        }

        /// <summary>
        /// The string returned by the export command is passed first and the local file name
        /// second, the reverse of this method's parameter order.
        /// </summary>
        private static void OnExportCommandCompleted(string clientFileName, string exportedFile)
        {
            Sbk.Download(exportedFile, clientFileName);
        }

        /// <summary>
        /// Handles the post action on command complread
        /// </summary>
        /// <param name="baseItemViewModel">Base Item View Model</param>
        private static void OnCommandCompleted(ProjectItemViewModel baseItemViewModel)
        {
            // Shared post-completion callback for both the export and import invocations; it only
            // resets the busy flag.
            baseItemViewModel.IsBusy = false;
        }

        /// <summary>
        /// Import command processing
        /// </summary>
        /// <param name="projectRootViewModel">Project Root View Model</param>
        /// <param name="clientFilePath">Client File Path</param>
        /// <param name="serverFilePath">Server File Path</param>
        /// <param name="nodeItem">Node Item</param>
        internal static bool ImportCommandProcessing(ProjectRootViewModel projectRootViewModel, string clientFilePath, string serverFilePath, NodeItem nodeItem)
        {
            // False on every early return; it becomes true only when the user confirms and
            // StartImport is called.
            bool importCommandProcessed = false;
            // Filepath is set in the initializer so that CheckForError below inspects the chosen
            // client file.
            DialogViewModel exportImportViewModel = new DialogViewModel(projectRootViewModel, nodeItem, false)
                { Filepath = clientFilePath };

            var importDialog = new ExportImportDialog
            {
                DataContext = exportImportViewModel,
                Title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", projectRootViewModel.Identifier, TextResources.Import),
                AllowDrop = false,
                IconPath = (UIElement)Application.Current.FindResource("IxImport")
            };

            // The file is checked before the dialog is shown. A FileFormatException or IOException
            // ends the import with an error box and the dialog never opens; other exception types
            // propagate to the caller.
            try
            {
                exportImportViewModel.CheckForError();
            }
            catch (FileFormatException ex)
            {
                projectRootViewModel.ShowMessageBlockingAll(
                       ex.Message,
                       string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", ProjectTextResources.PETitleImport, TextResources.Import),
                       projectRootViewModel.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.No, false);

                // Both catch blocks show the same title and return false, so the caller treats the
                // import as not processed.
                return false;
            }
            catch (IOException ex)
            {
                projectRootViewModel.ShowMessageBlockingAll(
                      ex.Message,
                      string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", ProjectTextResources.PETitleImport, TextResources.Import),
                      projectRootViewModel.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.No, false);

                return false;
            }

            projectRootViewModel.ShowDialogBlockingAll(importDialog);

            // On confirmation StartImport takes over the server temp file, and
            // OnImportCommandCompleted deletes it after success. On cancellation it is deleted
            // right away.
            if (exportImportViewModel.ExecuteCommand)
            {
                importCommandProcessed = true;
                StartImport(projectRootViewModel, serverFilePath, exportImportViewModel);
            }
            else
            {
                FilesHelper.DeleteTempFileFromServer(serverFilePath);
            }

            return importCommandProcessed;
        }

        /// <summary>
        /// Actions to start the import
        /// </summary>
        /// <param name="projectRootViewModel">Project Root View Model</param>
        /// <param name="serverFilePath">Server File path</param>
        /// <param name="exportViewModel">Import Export Dialog View Model</param>
        private static void StartImport(ProjectRootViewModel projectRootViewModel, string serverFilePath, DialogViewModel exportViewModel)
        {
            // Busy is raised only here, once a command is actually about to be sent;
            // OnCommandCompleted clears it when the invocation finishes.
            projectRootViewModel.IsBusy = true;

            // As in export, the first dialog item supplies the root node. ImportFile carries the
            // server path of the file to import.
            var importCommand = new ImportProjects
            {
                RootNodeItem = exportViewModel.Items.First().NodeItem,
                Target = projectRootViewModel.Model,
                ImportFile = serverFilePath
            };

            var invocation = projectRootViewModel.Frame.DomainObjectService.ExecuteCommand(importCommand);
            // Feedback raised while the command runs is routed to the root view model's
            // ProcessCommandFeedback.
            invocation.Subscribe(projectRootViewModel.ProcessCommandFeedback);

            // The result is cast to ImportResult. The server path is passed along so the
            // completion handler can delete the temp file.
            invocation.ProceedWith(() => OnImportCommandCompleted(projectRootViewModel, serverFilePath, (ImportResult)invocation.Result));
            invocation.HandleFaults(res => OnImportHandleFault(res, projectRootViewModel));
            invocation.PostInvocationCompleteHandleBusyStatus(() => OnCommandCompleted(projectRootViewModel));
        }

        /// <summary>
        /// Gets the invalid containers as string
        /// </summary>
        /// <param name="invalidProjects">List of invalid projects</param>
        /// <returns>Invalid containers names</returns>
        private static string GetInvalidcontainers(IList<NodeItem> invalidProjects)
        {
            // Control projects and all other categories are collected in separate builders, so
            // each group appears once under its own heading, with the Control group first.
            StringBuilder containers = new StringBuilder();
            StringBuilder controlProjCategoryContainers = new StringBuilder();
            StringBuilder superVisionCategoryContainers = new StringBuilder();
            string invalidContainer = string.Empty;

            foreach (NodeItem nodeItem in invalidProjects)
            {
                invalidContainer = string.Empty;

                // Any category other than Control, not only Supervision, goes to the second group.
                // Both branches call the same helper; only the target builder differs.
                if (nodeItem.ProjectCategory == ProjectType.Control)
                {
                    invalidContainer = GetInvalidContainers(nodeItem);

                    if (!string.IsNullOrEmpty(invalidContainer))
                    {
                        controlProjCategoryContainers.Append(invalidContainer);
                    }
                }
                else
                {
                    invalidContainer = GetInvalidContainers(nodeItem);

                    if (!string.IsNullOrEmpty(invalidContainer))
                    {
                        superVisionCategoryContainers.Append(invalidContainer);
                    }
                }
            }

            // A heading is written only for a non-empty group. Example: one Control project P1
            // with invalid containers A and B yields the Control heading, then "P1:", "A" and "B"
            // on separate lines, then an extra blank line, because AppendLine is applied to text
            // that already ends in a newline.
            if (controlProjCategoryContainers.Length > 0)
            {
                containers.AppendLine(ProjectTextResources.ControlProjectCategory);
                containers.AppendLine(controlProjCategoryContainers.ToString());
            }

            if (superVisionCategoryContainers.Length > 0)
            {
                containers.AppendLine(ProjectTextResources.SupervisionprojectCategory);
                // The last group is appended without AppendLine, so the result ends with only the
                // helper's own trailing newline.
                containers.Append(superVisionCategoryContainers.ToString());
            }

            return containers.ToString();
        }

        /// <summary>
        /// Gets the invalid containers of a nodeitem as string
        /// </summary>
        /// <param name="nodeItem">Node Item to process</param>
        /// <returns>Invalid child containers names</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "External object from the project/frameowrk.")]
        private static string GetInvalidContainers(NodeItem nodeItem)
        {
            StringBuilder containers = new StringBuilder();

            // A node with no invalid containers returns an empty string, which the caller skips.
            if (nodeItem.InvalidContainers.Count > 0)
            {
                // The identifier line ends with a colon and is followed by one container name per
                // line.
                containers.AppendLine(nodeItem.Identifier + ":");

                foreach (string invalidContainer in nodeItem.InvalidContainers)
                {
                    containers.AppendLine(invalidContainer);
                }
            }

            return containers.ToString();
        }

        /// <summary>
        /// Import command complete processing
        /// </summary>
        /// <param name="projectRootViewModel">Project Root View model base object</param>
        /// <param name="importFile">Server Full File Path</param>
        /// <param name="result">Import result object</param>
        private static void OnImportCommandCompleted(ProjectRootViewModel projectRootViewModel, string importFile, ImportResult result)
        {
            // The summary box is queued on the dispatcher only when validation results exist; an
            // import without any results shows nothing here.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (result.ValidationResults.Any())
                {
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                                  projectRootViewModel.Frame,
                                                  TextResources.ImportSummary,
                                                  GetDetailedMessage(result.ValidationResults).ToString(),
                                                  string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", projectRootViewModel.Identifier, TextResources.Import),
                                                  projectRootViewModel.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }));

            // Runs right away on the calling thread without waiting for the queued message, so the
            // temp file is deleted whether or not the user has closed the summary.
            FilesHelper.DeleteTempFileFromServer(importFile);
        }

        /// <summary>
        /// For each validation result, appends a summary line, then one section each for errors,
        /// warnings and information messages. A section is written only when it has messages.
        /// </summary>
        private static StringBuilder GetDetailedMessage(IEnumerable<ValidationResult> importResults)
        {
            var importMessages = new StringBuilder();
            foreach (ValidationResult import in importResults)
            {
                // The section headers are rebuilt for every result because Aggregate below starts
                // from them and produces a new string per group.
                string errors = TextResources.Errors + "\n";
                string warnings = TextResources.Warnings + "\n";
                string informations = TextResources.Informations + "\n";

                // ToList materialises each message sequence once, so the Count and Any calls below
                // do not enumerate the source again.
                var errorCount = import.ValidationErrorMessages.ToList();
                var warningCount = import.ValidationWarningMessages.ToList();
                var informationCount = import.InformationMessage.ToList();

                // The resource format receives the group name as {0} and the error, warning and
                // information counts as {1} to {3}. Example: 2 errors, 0 warnings and 1
                // information give a summary line, an Errors section, no Warnings section and an
                // Informations section.
                string summary = string.Format(CultureInfo.CurrentCulture, TextResources.SummaryErrorsWarningsAndInformation + "\n", import.GroupName, errorCount.Count(), warningCount.Count(), informationCount.Count());
                importMessages.Append(summary);

                if (errorCount.Any())
                {
                    // Aggregate starts from the header and adds each message followed by a blank
                    // line.
                    errors = errorCount.Aggregate(errors, (current, error) => current + error + "\n\n");
                    importMessages.Append(errors);
                }

                if (warningCount.Any())
                {
                    warnings = warningCount.Aggregate(warnings, (current, warning) => current + warning + "\n\n");
                    importMessages.Append(warnings);
                }

                if (informationCount.Any())
                {
                    informations = informationCount.Aggregate(informations, (current, information) => current + information + "\n\n");
                    importMessages.Append(informations);
                }
            }

            return importMessages;
        }

        /// <summary>
        /// Executes the conflict resolution dialog confirmation for project
        /// </summary>
        /// <param name="rootViewModel">Project Root View Model</param>
        /// <param name="projectConflicts">List of Project Conflicts</param>
        /// <returns>Returns whether errors needs to be resolved</returns>
        public static bool ExecuteProjectConflict(IViewModel rootViewModel, List<ProjectConflict> projectConflicts)
        {
            // The conflict list is handed to the dialog's view model, and the user's choice is
            // read back from it after the dialog closes.
            ConflictDialogViewModel conflictDialogViewModel = new ConflictDialogViewModel(projectConflicts);
            bool resolveErrors = false;

            // The title casts rootViewModel to ProjectRootViewModel, so passing any other
            // IViewModel throws InvalidCastException.
            var importConflictDialog = new ImportConflict()
            {
                DataContext = conflictDialogViewModel,
                Title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", ((ProjectRootViewModel)rootViewModel).Identifier, ProjectTextResources.ResolveContentConflict),
                AllowDrop = false,
            };

            rootViewModel.ShowDialogBlockingAll(importConflictDialog);

            // Returns true only if the dialog view model's ExecuteImportCommand is set when the
            // blocking dialog returns.
            if (conflictDialogViewModel.ExecuteImportCommand)
            {
                resolveErrors = true;
            }

            return resolveErrors;
        }

        /// <summary>
        /// Executes the import confirmation for project
        /// </summary>
        /// <param name="projectRootViewModel">Project Root View Model</param>
        /// <param name="nodeItem">Node Item</param>
        /// <returns>Returns boolean value whether to execute the import.</returns>
        public static bool ExecuteProjectImportConfirmation(IViewModel projectRootViewModel, NodeItem nodeItem)
        {
            // Defaults to true, so the import proceeds when there is nothing to warn about.
            bool isImport = true;

            // Only direct children of nodeItem are checked, and only those that are selected and
            // marked Invalid or PartialValid.
            List<NodeItem> invalidNodeItems = nodeItem.Children.Where(s => s.IsSelected && (s.Validity == Validity.Invalid || s.Validity == Validity.PartialValid)).ToList();

            if (invalidNodeItems.Count > 0)
            {
                string nodeItemNames = GetInvalidcontainers(invalidNodeItems);

                // If the invalid nodes list no invalid container names, the import proceeds
                // without asking. Otherwise the default button is No, and any answer other than
                // Yes cancels the import.
                if (!string.IsNullOrEmpty(nodeItemNames) &&
                     projectRootViewModel.ShowDetailedMessageBlockingAll(ProjectTextResources.ProjectImportconfirmation + "\n\n" + ProjectTextResources.ProjectImportconfirmation1, nodeItemNames,
                                            string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", ((ProjectRootViewModel)projectRootViewModel).Identifier, TextResources.Import), "IxImport",
                                            MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) != MessageBoxResult.Yes)
                {
                    isImport = false;
                }
            }

            return isImport;
        }

        public static void ImportFeedbackProcessing(ProjectRootViewModel viewModel, ProjectImportFeedback feedback)
        {
            // Dispatcher.Invoke is synchronous, so the calling thread waits until the user answers
            // and the reply has been posted.
            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The RequestGuid is copied from the request so the reply is tied to the
                    // feedback it answers.
                    var reply = new ProjectImportFeedbackReply
                        {
                            RequestGuid = feedback.RequestGuid
                        };

                    var result = ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                        null,
                        ProjectTextResources.ImportWarningMessageMid + "\n\n" +
                        ProjectTextResources.ImportWarningMessageEnd + "\n" +
                        ProjectTextResources.ImportWarningMessageFinish,
                        ComposeImportFeedbackMessage(feedback.ErrorList),
                        string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", viewModel.Identifier, TextResources.Import),
                        viewModel.IconResourceKey,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Warning,
                        MessageBoxResult.No,
                        true);

                    // Only an explicit Yes confirms; any other result is posted as not confirmed.
                    reply.Confirmed = result == MessageBoxResult.Yes;

                    viewModel.Frame.DomainObjectService.PostFeedback(reply);
                }));
        }

        public static void ImportFeedbackProcessing(ProjectRootViewModel projectRootViewModel, ImportConflictPageTemplateFeedbackRequest feedback)
        {
            // The client-side command is looked up among ContextMenu commands by its exact
            // DisplayName. If none matches, the feedback is ignored and nothing is posted back.
            var getPageTemplateResolvedConflictsCommand = projectRootViewModel.Frame.DomainObjectService.GetClientSideCommandInfos(projectRootViewModel, CommandTriggers.ContextMenu, null).OfType<UserCommand>().FirstOrDefault(c => c.DisplayName == "GetPageTemplateResolvedConflicts");

            if (getPageTemplateResolvedConflictsCommand != null)
            {
                // The request is stored on the view model before the command executes.
                projectRootViewModel.FeedbackRequest = feedback;
                getPageTemplateResolvedConflictsCommand.Execute();
            }
        }

        public static void UserPasswordFeedbackProcessing(ProjectRootViewModel projectRootViewModel, GetUserPasswordFeedback serverFeedback)
        {
            // When the safety password is not flagged as wrong, the verification dialog is shown.
            // When it is flagged, WrongPassword is called with the project identifier instead, and
            // no dialog is opened here.
            if (!serverFeedback.IsSafetyPasswordWrong)
            {
                // Because Dispatcher.Invoke waits for its delegate, the view model is disposed
                // only after ShowDialogBlockingAll has returned.
                using (var verifyPasswordViewModelViewModel = CreateVerifyPasswordViewModelViewModel(serverFeedback, projectRootViewModel))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var verifyPasswordDialog = new VerifyApplicationAndSafetyPassword
                                {
                                    Title = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.ConfirmationTitleFormat, projectRootViewModel.Identifier,
                                            TextResources.VerifyPassword, string.Empty),
                                    DataContext = verifyPasswordViewModelViewModel,
                                    IconPath = new System.Windows.Shapes.Path
                                    {
                                        Data =
                                            ClientEssentials.UIFramework.Helpers.ExtensionMethods.GetNamedResource(projectRootViewModel.Frame,
                                                                                                                   projectRootViewModel.IconResourceKey
                                                                                                                  ) as Geometry
                                    },
                                };

                            projectRootViewModel.ShowDialogBlockingAll(verifyPasswordDialog);
                        }));
                }
            }
            else
            {
                CreateVerifyPasswordViewModelViewModel(serverFeedback, projectRootViewModel).WrongPassword(projectRootViewModel.Identifier);
            }
        }

        private static VerifySafetyPasswordViewModel CreateVerifyPasswordViewModelViewModel(GetUserPasswordFeedback serverFeedback, ProjectRootViewModel projectRootViewModel)
        {
            // FeedbackRequestContext pairs the frame with the feedback's RequestGuid. The feedback
            // object itself is also stored on the view model.
            return new VerifySafetyPasswordViewModel(projectRootViewModel.Model, new FeedbackRequestContext(projectRootViewModel.Frame, serverFeedback.RequestGuid))
                                               {
                                                   FrameSession = projectRootViewModel.Frame.FrameSession,
                                                   ServerFeedback = serverFeedback
                                               };
        }

        /// <summary>
        /// Composes the multiline string message about import errors
        /// </summary>
        /// <param name="errorList">List of import errors</param>
        private static string ComposeImportFeedbackMessage(IEnumerable<string> errorList)
        {
            var builder = new StringBuilder();

            // The heading is followed by a blank line. An empty error list therefore yields only
            // the heading and that blank line.
            builder.Append(ProjectTextResources.ImportDetailedMessageStart + "\n\n");

            foreach (var error in errorList)
            {
                // Each error is followed by its own newline plus an extra blank line, which
                // separates multi-line errors visually.
                builder.Append(error + "\n");
                builder.Append("\n");
            }

            return builder.ToString();
        }

        public static void ProcessAssignmentViewer(ContainersPaneViewModel containerPaneViewmodel, CalculateContainerNameResult containerNameResult, bool hasOnlyFacets)
        {
            // When HideAssignmentViewer is set, the assignment runs without any dialog on the
            // calling thread: the container list is filled, copied into a new list, prepared, and
            // executed.
            if (containerNameResult.HideAssignmentViewer)
            {
                AssignmentViewerViewModel viewModel = containerPaneViewmodel.GetDataContext(containerNameResult);
                viewModel.FillContainerList();
                // The containers are copied into a fresh list before PrepareContainerInformation
                // receives them.
                List<AssignmentViewerContainerViewModel> containersViewModelList = new List<AssignmentViewerContainerViewModel>();
                containersViewModelList.AddRange(viewModel.ContainersList);
                viewModel.PrepareContainerInformation(containersViewModelList);
                viewModel.ExecuteAssignment(viewModel.ContainerInformationList);
            }
            else
            {
                // The dialog path runs synchronously on the dispatcher, so this method returns
                // only after the dialog has closed.
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        // An empty container list shows no dialog and leaves nothing to dispose.
                        if (containerNameResult.ContainerList.Count == 0)
                        {
                            return;
                        }

                        // The view model is disposed when the dialog returns, or immediately if
                        // nothing is shown.
                        using (AssignmentViewerViewModel viewModel = containerPaneViewmodel.GetDataContext(containerNameResult))
                        {
                            viewModel.HasOnlyFacets = hasOnlyFacets;
                            var assignmentViewer = new AssignmentViewerDialog
                            {
                                DataContext = viewModel,
                                Title = string.Format(CultureInfo.CurrentUICulture, "{0} : {1}", ((ProjectItem)containerPaneViewmodel.Project).Identifier, "Assignment Viewer"),
                                AllowDrop = false,
                                IconPath = null
                            };

                            // The dialog is shown only when ContainerInformationList is non-null.
                            // The title uses the literal text "Assignment Viewer" rather than a
                            // resource.
                            if (viewModel.ContainerInformationList != null)
                            {
                                viewModel.ShowDialogBlockingAll(assignmentViewer);
                                var isConfirmed = viewModel.IsConfirmed;
                            }
                        }
                    }));
            }
        }
    }
}
