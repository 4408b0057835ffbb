/*
 * Lets the user pick a CSV file, uploads it to a temporary server location on a background worker,
 * and then runs an application import command against the target workspace's model. The target's
 * busy flag is set before the upload and cleared by the invocation's completion handler or by the
 * exception handler. When the import returns, the temporary file is deleted, any message in the
 * import result is shown, and the modified, deleted and linked instance lists go to a loaded
 * project manager extension. On success, the chosen file's folder is written through
 * RegistryHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.Application.FaultContracts;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Helper;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ClientEssentials.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using IProjectManagerExtension = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions.IProjectManagerExtension;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    /// <summary>
    /// The Import command of the application.
    /// </summary>
    [CommandBinding(typeof(AssetWorkSpaceRootViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.WorkArea, DisplayOrder = 2, DisplayCategory = 101)]
#pragma warning disable CA1724 // Type names should not match namespaces
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Import.")]
    public class Import : StaticTargetCommand, IWellKnownCommandHolder
#pragma warning restore CA1724 // Type names should not match namespaces
    {
        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// true if this instance can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            // Import is offered wherever the command is bound; the target's state is not checked.
            return true;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>return the result.</returns>
        public override Result Execute()
        {
            // The file dialog opens in the directory that this helper returns.
            string exportImportPath = ExportImportHelper.GetExportFileDirectory();
            var supportedFileTypeImport = new string[] { TextResources.SupportedFileTypeCsvImport };
            // The filter is the resource entries joined with '|', which is the separator
            // OpenFileDialog expects between description and pattern; with a single entry the join
            // returns it unchanged.
            var fileDialog = new OpenFileDialog() { Filter = string.Join("|", supportedFileTypeImport), DefaultExt = ".csv", InitialDirectory = exportImportPath, Title = "Import" };
            // ShowDialog returns bool?, so a cancel (false) and a null both skip the import, and
            // the command still reports success.
            if (fileDialog.ShowDialog() == true)
            {
                ((IBusyIndicator)Target).IsBusy = true;
                // The frame is captured here, before the worker starts, so the callbacks use this
                // frame to run the domain command and to show the result message.
                var baseItemViewModel = Target as WorkSpaceViewModel;
                IViewFrame frame;
                if (baseItemViewModel != null)
                {
                    frame = baseItemViewModel.Frame;
                }
                else
                {
                    frame = ((Target as WorkSpaceViewModel)).Frame;
                }

                // This variable is captured by both the completion callback and the exception
                // handler. Clearing it means the exception handler sees null unless the completion
                // callback has already reassigned it.
                baseItemViewModel = null;

                // The worker copies the local file to a server temporary location. In the
                // completion callback, args.Result holds the server path, which becomes the
                // import's Filepath and is deleted once the import finishes.
                var task = FilesHelper.PutFileOnServerTemp(fileDialog.FileName, Path.GetExtension(fileDialog.FileName));

                // The first delegate builds and runs the import; the second runs on an exception
                // and clears the busy flags.
                task.RunWorkerCompletedSafe((sender, args) =>
                {
                    // Filepath is the server temporary path, while ActualFilepath keeps the local
                    // file name the user selected.
                    InnerCommand = new JaldeMex.ProcessExpert.Application.Commands.ApplicationImport { Target = ((ViewModelBase)Target).Model };
                    ((JaldeMex.ProcessExpert.Core.Commands.Import)InnerCommand).Filepath = args.Result.ToString();
                    ((JaldeMex.ProcessExpert.Application.Commands.ApplicationImport)InnerCommand).ActualFilepath = fileDialog.FileName;
                    baseItemViewModel = Target as WorkSpaceViewModel;

                    // Only a WorkSpaceViewModel target runs the import; for any other target the
                    // callback does nothing further.
                    if (baseItemViewModel != null)
                    {
                        // ExecuteCommand returns an invocation. The handlers attached below cover
                        // the busy state, feedback, faults, completion and the continuation that
                        // uses the result.
                        var invocation = frame.DomainObjectService.ExecuteCommand(InnerCommand);
                        invocation.PostInvocationCompleteHandleBusyStatus(() =>
                        {
                            ((IBusyIndicator)Target).IsBusy = false;
                        }, false);
                        // Progress and feedback messages from the command are routed to the
                        // workspace's handler.
                        invocation.Subscribe(baseItemViewModel.ProcessCommandFeedback);
                        invocation.HandleFaults(x =>
                        {
                            // A licence-limit fault gets its own blocking error box using the
                            // fault's message. Every fault, this one included, is then passed to
                            // the invalid-XML check.
                            if (x.Fault is ApplicationSizeInstanceLimitReachedFault)
                            {
                                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, x.Fault.Message, TextResources.LicenseManagement, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                            }

                            HandleInvalidXmlFault(x, baseItemViewModel);
                        });

                        invocation.OnInvocationCompleted(() =>
                        {
                            // The folder is stored only on success, so a failed import leaves the
                            // stored import path unchanged.
                            if (invocation.Result.IsSuccess)
                            {
                                RegistryHelper.SetRegistryKeyValue(Constants.HWMappingFilePathKeyName, "ExportImportFilePath", Path.GetDirectoryName(fileDialog.FileName), true);
                            }
                        });

                        // The continuation deletes the server temporary file before it shows any
                        // message or notifies the project manager.
                        invocation.ProceedWith(res =>
                        {
                            FilesHelper.DeleteTempFileFromServer(args.Result.ToString());
                            ShowImportResult(res, baseItemViewModel, frame);
                            // Only a typed ImportResult carries the item lists; any other result
                            // type skips the project manager notification.
                            var result = res as ResultObject<JaldeMex.ProcessExpert.Instantiation.Transient.ImportResult>;
                            if (result != null && result.Result != null)
                            {
                                // Duplicates are removed before the lists go to the project
                                // manager. A null list is treated as empty.
                                var modifiedApplicationInstances = DistinctOrEmpty(result.Result.ModifiedItems);
                                var deletedApplicationInstances = DistinctOrEmpty(result.Result.DeletedItems);
                                var applicationInstancesInModifiedLinks = DistinctOrEmpty(result.Result.LinkedItems);
                                // The project manager is called only when at least one list is
                                // non-empty. For example, ModifiedItems {A, A}, DeletedItems null
                                // and LinkedItems empty become [A], [] and [], so it is called
                                // with A as modified.
                                if (modifiedApplicationInstances.Any() || deletedApplicationInstances.Any() || applicationInstancesInModifiedLinks.Any())
                                {
                                    // The first loaded extension that implements
                                    // IProjectManagerExtension is used; if there is none, the ?.
                                    // call below is skipped.
                                    var module = ClientContext.Instance.Host.AppExtension.GetExtensions().FirstOrDefault(ext => ext is IProjectManagerExtension) as IProjectManagerExtension;
                                    // The arguments go in the order deleted, linked, modified,
                                    // which differs from the order in which the lists are built
                                    // above.
                                    module?.HandleInstanceDeletionOrUpdate(frame, deletedApplicationInstances, applicationInstancesInModifiedLinks, modifiedApplicationInstances);
                                }
                            }
                        });
                    }
                }, e => ActionOnException(baseItemViewModel, (IBusyIndicator)Target), true);
                // The worker starts only after both handlers are attached. Execute then returns at
                // once with success, whatever the outcome of the upload or the import.
                task.RunWorkerAsync();
            }

            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Distinct uses the default equality for T and keeps first occurrences, so [a, b, a] gives
        /// [a, b]. A null input gives a new empty list, so callers can call Any without a null
        /// check.
        /// </summary>
        private static List<T> DistinctOrEmpty<T>(IEnumerable<T> items)
        {
            return items?.Distinct().ToList() ?? new List<T>();
        }

        /// <summary>
        /// The message box appears only when the ImportResult has a non-empty Message. It uses a
        /// warning icon when the result completed with warnings and an error icon otherwise. A
        /// failed result with no ImportResult only clears the busy flag.
        /// </summary>
        private void ShowImportResult(Result res, WorkSpaceViewModel baseItemViewModel, IViewFrame frame)
        {
            var result = res as ResultObject<JaldeMex.ProcessExpert.Instantiation.Transient.ImportResult>;
            if (result != null && result.Result != null && !string.IsNullOrEmpty(result.Result.Message))
            {
                var commandTarget = baseItemViewModel;
                var header = commandTarget != null ? commandTarget.Identifier : (baseItemViewModel.Parent != null ? baseItemViewModel.Identifier : baseItemViewModel.DisplayTypeName);
                var icon = commandTarget != null ? "Application" : baseItemViewModel.IconResourceKey;
                // The caption is built as "<header>: <import label>".
                var caption = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", header, TextResources.Import);
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(frame, result.Result.Message, caption, icon, MessageBoxButton.OK, result.Result.CompletedWithWarnings ? MessageBoxImage.Warning : MessageBoxImage.Error, MessageBoxResult.OK);
            }
            else if (result != null && result.Result == null && result.ExecutionStatus == ExecutionStatus.Failure)
            {
                ((IBusyIndicator)Target).IsBusy = false;
            }
        }

        /// <summary>
        /// Clears the workspace's busy flag when it is known, and always clears the command
        /// target's flag.
        /// </summary>
        private static void ActionOnException(WorkSpaceViewModel baseItemViewModel, IBusyIndicator target)
        {
            if (baseItemViewModel != null)
            {
                baseItemViewModel.IsBusy = false;
            }

            target.IsBusy = false;
        }

        /// <summary>
        /// Acts only on an InvalidXmlFileFault. The caption header prefers the root view model's
        /// System; if that is blank, it uses the workspace root's Identifier or the folder's
        /// DisplayName.
        /// </summary>
        private static void HandleInvalidXmlFault(Result result, InteractiveViewModelBase baseItemViewModel)
        {
            var rootVm = baseItemViewModel as Explorer.RootViewModel;
            if (result.Fault is InvalidXmlFileFault)
            {
                var header = rootVm?.System;
                if (string.IsNullOrWhiteSpace(header))
                {
                    var workSpaceRoot = baseItemViewModel as AssetWorkSpaceRootViewModel;
                    header = workSpaceRoot != null ? workSpaceRoot.Identifier : ((Explorer.FolderViewModel)baseItemViewModel).DisplayName;
                }

                var iconResourceKey = rootVm != null ? "Application" : baseItemViewModel.IconResourceKey;
                var caption = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", header, TextResources.Import);

                // When the fault has a message, a detailed dialog shows the generic invalid-XML
                // text with the fault message as its details; otherwise only the generic text is
                // shown.
                if (!string.IsNullOrWhiteSpace(result.Fault.Message))
                {
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(null, TextResources.InvalidXmlFileMessage, result.Fault.Message, caption, iconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }
                else
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, TextResources.InvalidXmlFileMessage, caption, iconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }
            }
        }

        /// <summary>
        /// Method called for initializing the command.
        /// </summary>
        public override void Initialize()
        {
            // The display name, the additional info and the icon key are set once, when the
            // command is initialized.
            base.DisplayName = TextResources.Import;
            base.AdditionalInfo = TextResources.Import;
            base.IconResourceKey = "IxImport";
        }

        /// <summary>
        /// Gets or sets Inner Command.
        /// </summary>
        public UserCommand InnerCommand { get; set; }
    }
}
