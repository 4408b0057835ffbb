/*
 * Runs the Import command from the context menu of application explorer folders, lazy folders and
 * the root. Execute asks the user for a file, uploads it to a server temp location on a background
 * worker, and when the upload completes calls ImportFile with four callbacks: one for faults, one
 * that clears busy state, one that saves the folder on success, and one that handles the result.
 * Target's busy indicator is turned on before the upload. The cleanup callback or the worker's
 * exception handler turns it off. The result handler deletes the temp file, shows any import
 * message, and passes changed, deleted or linked items to the project manager extension.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.FaultContracts;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Helper;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.ClientEssentials.Extensions;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Import.")]
    [CommandBinding(typeof(LazyApplicationFolderViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.Normal, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 2)]
    [CommandBinding(typeof(FolderViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.Normal, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 2)]
    [CommandBinding(typeof(RootViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.Normal, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 2)]
    public partial class Import : StaticTargetCommand, IWellKnownCommandHolder
    {
        /// <summary>
        /// Unwraps a LazyApplicationFolderViewModel to its inner ViewModel. Any other
        /// IExplorerTreeItemViewModel target is used as is. Any other target gives null.
        /// </summary>
        private IExplorerTreeItemViewModel CommandTarget
        {
            get
            {
                return Target switch
                {
                    LazyApplicationFolderViewModel viewModel => viewModel.ViewModel as IExplorerTreeItemViewModel,
                    IExplorerTreeItemViewModel => Target as IExplorerTreeItemViewModel,
                    _ => default(IExplorerTreeItemViewModel)
                };
            }
        }

        /// <summary>
        /// Always true: where the command appears is set only by the CommandBinding attributes
        /// above.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            var exportDirectory = ExportImportHelper.GetExportFileDirectory();
            // OpenFileDialog separates filter entries with "|", so the CSV filter and the other
            // import filter become two selectable types.
            var filter = string.Join("|", TextResources.SupportedFileTypeCsvImport, TextResources.SupportedFileTypeImport);
            var fileDialog = new OpenFileDialog
            {
                Filter = filter,
                DefaultExt = ".csv",
                InitialDirectory = exportDirectory,
                Title = "Import"
            };
            // ShowDialog returns bool?, so Cancel or null does nothing, yet Execute still reports
            // success.
            if (fileDialog.ShowDialog() == true)
            {
                ((IBusyIndicator)Target).IsBusy = true;
                // A WorkSpaceViewModel target supplies its own frame. Any other target takes the
                // frame from CommandTarget, which must not be null here.
                var workspaceTarget = Target as WorkSpaceViewModel;
                IViewFrame frame;
                if (workspaceTarget != null)
                {
                    frame = workspaceTarget.Frame;
                }
                else
                {
                    frame = CommandTarget.Frame;
                }
                // Declared outside the handlers so the exception handler can clear its busy flag.
                // It stays null if the worker fails before the completion handler assigns it, and
                // ActionOnException then skips it.
                BaseItemViewModel baseItemViewModel = null;
                // The worker's completion args.Result holds the server-side temp file name. It is
                // read below with ToString for both the import and the later delete.
                var worker = FilesHelper.PutFileOnServerTemp(fileDialog.FileName, Path.GetExtension(fileDialog.FileName));
                worker.RunWorkerCompletedSafe((sender, args) =>
                {
                    var lazyParentFolder = Target as ILazyParentViewModel;
                    baseItemViewModel = CommandTarget as BaseItemViewModel;
                    // Set to null first so the success callback can capture the variable and read
                    // invocation.Result after ImportFile has returned it.
                    CommandInvocation invocation = null;
                    invocation = ImportFile(args.Result.ToString(), (x) =>
                    {
                        // A size or instance limit fault shows a licence error. The invalid-XML
                        // check still runs afterwards for every fault.
                        if (x.Fault is ApplicationSizeInstanceLimitReachedFault)
                        {
                            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, x.Fault.Message, TextResources.LicenseManagement, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                        }
                        HandleInvalidXmlFault(x, baseItemViewModel);
                    }, () =>
                    {
                        ((IBusyIndicator)Target).IsBusy = false;
                        if (lazyParentFolder != null)
                        {
                            lazyParentFolder.OperationInProgress = false;
                        }
                    }, () =>
                    {
                        if (invocation.Result.IsSuccess)
                        {
                            // Stores the chosen file's directory under the ExportImportFilePath
                            // registry value, only when the import succeeded.
                            RegistryHelper.SetRegistryKeyValue(Constants.HWMappingFilePathKeyName, "ExportImportFilePath", Path.GetDirectoryName(fileDialog.FileName), true);
                        }
                    }, (res) =>
                    {
                        // The temp file is removed before any result dialog is shown, so a
                        // blocking message does not delay cleanup.
                        FilesHelper.DeleteTempFileFromServer(args.Result.ToString());
                        ShowImportResult(res, baseItemViewModel, frame);
                        if (res is ResultObject<ImportResult> importResult && importResult.Result is not null)
                        {
                            // Distinct drops duplicate entries. A null list stays null, and
                            // "?.Any() ?? false" treats it as empty, so the extension is called
                            // only when at least one list has an entry.
                            var modifiedItems = importResult.Result.ModifiedItems?.Distinct().ToList();
                            var deletedItems = importResult.Result.DeletedItems?.Distinct().ToList();
                            var linkedItems = importResult.Result.LinkedItems?.Distinct().ToList();
                            if ((modifiedItems?.Any() ?? false) || (deletedItems?.Any() ?? false) || (linkedItems?.Any() ?? false))
                            {
                                // Takes the first host extension that is an
                                // IProjectManagerExtension. If none exists, the update is skipped.
                                var projectManager = ClientContext.Instance.Host.AppExtension.GetExtensions(null)
                                    .FirstOrDefault(ext => ext is IProjectManagerExtension) as IProjectManagerExtension;
                                projectManager?.HandleInstanceDeletionOrUpdate(frame, deletedItems, linkedItems, modifiedItems);
                            }
                        }
                    });
                }, (e) =>
                {
                    // If the upload worker fails, both the item's and Target's busy flags are
                    // cleared, so the tree does not stay locked.
                    ActionOnException(baseItemViewModel, (IBusyIndicator)Target);
                }, true);

                // Started only after both handlers are attached.
                worker.RunWorkerAsync();
            }
            // Returns success at once, before the upload and import finish. The real outcome
            // reaches the user only through the dialogs above.
            return new Result { IsSuccess = true };
        }

        private void ShowImportResult(Result res, BaseItemViewModel baseItemViewModel, IViewFrame frame)
        {
            // A dialog appears only for an ImportResult with a non-empty Message. Its icon is
            // Warning when CompletedWithWarnings is set, otherwise Error.
            if (res is ResultObject<ImportResult> result && result.Result is not null && !string.IsNullOrEmpty(result.Result.Message))
            {
                string hierarchy = null;
                var isRootViewModel = false;
                // The title prefix is the root's System, an item's Identifier when it has a
                // Parent, or else a FolderViewModel's DisplayName. For example, a root whose
                // System is "X" gives "X: " followed by the Import text.
                if (baseItemViewModel is RootViewModel rootViewModel)
                {
                    hierarchy = rootViewModel.System;
                    isRootViewModel = true;
                }
                else if (baseItemViewModel.Parent is not null)
                {
                    hierarchy = baseItemViewModel.Identifier;
                }
                else
                {
                    hierarchy = ((FolderViewModel)baseItemViewModel).DisplayName;
                }
                var icon = isRootViewModel ? "Application" : baseItemViewModel.IconResourceKey;
                var title = $"{hierarchy}: {TextResources.Import}";
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(frame, result.Result.Message, title, icon, MessageBoxButton.OK,
                    result.Result.CompletedWithWarnings ? MessageBoxImage.Warning : MessageBoxImage.Error, MessageBoxResult.OK);
            }
            else
            {
                // With no message to show, a failed ImportResult with a null Result still needs
                // its busy flag cleared here.
                if (res is ResultObject<ImportResult> _ && ((ResultObject<ImportResult>)res).Result is null && ((ResultObject<ImportResult>)res).ExecutionStatus == ExecutionStatus.Failed)
                {
                    ((IBusyIndicator)Target).IsBusy = false;
                }
            }

        }

        /// <summary>
        /// Clears the busy flag on the item when there is one, and always on the command target.
        /// </summary>
        private static void ActionOnException(BaseItemViewModel baseItemViewModel, IBusyIndicator target)
        {
            if (baseItemViewModel is not null)
            {
                baseItemViewModel.IsBusy = false;
            }
            target.IsBusy = false;
        }

        /// <summary>
        /// Acts only on an InvalidXmlFileFault. Any non-root item is cast to FolderViewModel, so
        /// another item type would throw here.
        /// </summary>
        private static void HandleInvalidXmlFault(Result result, BaseItemViewModel baseItemViewModel)
        {
            if (result.Fault is InvalidXmlFileFault)
            {
                string hierarchy;
                bool isRootViewModel;
                if (baseItemViewModel is RootViewModel rootViewModel)
                {
                    hierarchy = rootViewModel.System;
                    isRootViewModel = true;
                }
                else
                {
                    hierarchy = ((FolderViewModel)baseItemViewModel).DisplayName;
                    isRootViewModel = false;
                }
                var icon = isRootViewModel ? "Application" : baseItemViewModel.IconResourceKey;
                var title = $"{hierarchy}: {TextResources.Import}";
                // A non-blank fault message is shown as details under the generic invalid-XML
                // text. Otherwise only the generic text appears.
                if (!string.IsNullOrWhiteSpace(result.Fault.Message))
                {
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(null,
                        TextResources.InvalidXmlFileMessage, result.Fault.Message, title, icon,
                            MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }
                else
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, TextResources.InvalidXmlFileMessage, title, icon, MessageBoxButton.OK,
                        MessageBoxImage.Error, MessageBoxResult.OK);
                }
            }
        }
        /// <summary>
        /// Sets the menu label, tooltip and icon key shown for the command.
        /// </summary>
        public override void Initialize()
        {
            DisplayName = TextResources.Import;
            AdditionalInfo = TextResources.Import;
            IconResourceKey = "IxImport";
        }

        public UserCommand InnerCommand { get; set; }
    }
}
