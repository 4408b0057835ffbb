/*
 * Exports the selected explorer or instance-browser items to a CSV or XML file chosen by the user.
 * Execute asks for the destination, warns before a CSV export, and checks that the file is not in
 * use (for CSV, also the companion "_PendingInterfaces.csv" file). It then builds an
 * ApplicationExport command and runs it through the target's domain object service. While the
 * command runs, ProcessCommandFeedback answers the server's path requests and may move the
 * destination if its folder has disappeared. On success, the completion callback fetches one or
 * two result files to the chosen paths and stores the folder in the registry; userSelectedPath and
 * isPathAvailable carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
#pragma warning disable SA1210 // Using directives must be ordered alphabetically
using System.Windows.Controls;
#pragma warning restore SA1210 // Using directives must be ordered alphabetically
using Microsoft.Win32;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Helper;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.Application.Commands.Feedbacks;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.CommonResources;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    /// <summary>
    /// This class exports selected items to a file for import into another server / cluster
    /// </summary>
    [SuppressMessage(
     "Microsoft.Naming",
     "CA1724:TypeNamesShouldNotMatchNamespaces",
     Justification = "To reduce the conflicts between namespace and type Export.")]
#pragma warning disable SA1402 // File may only contain a single class
    [CommandBinding(typeof(LazyInstanceViewModel), CommandTriggers.ContextMenu | CommandTriggers.InstanceBrowserInstance, CommandInvokingEnvironments.ContextMenu | CommandInvokingEnvironments.ContextMenuInstanceBrowser, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 1, SharedBehaviorGroup = "Export")]
    [CommandBinding(typeof(LazyApplicationFolderViewModel), CommandTriggers.ContextMenu | CommandTriggers.InstanceBrowserInstance, CommandInvokingEnvironments.ContextMenu | CommandInvokingEnvironments.ContextMenuInstanceBrowser, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 1, SharedBehaviorGroup = "Export")]
    [CommandBinding(typeof(InstanceViewModel), CommandTriggers.ContextMenu | CommandTriggers.InstanceBrowserInstance, CommandInvokingEnvironments.ContextMenu | CommandInvokingEnvironments.ContextMenuInstanceBrowser, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 1, SharedBehaviorGroup = "Export")]
    [CommandBinding(typeof(FolderViewModel), CommandTriggers.ContextMenu | CommandTriggers.InstanceBrowserInstance, CommandInvokingEnvironments.ContextMenu | CommandInvokingEnvironments.ContextMenuInstanceBrowser, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 1, SharedBehaviorGroup = "Export")]
    [CommandBinding(typeof(RootViewModel), CommandTriggers.ContextMenu | CommandTriggers.InstanceBrowserInstance, CommandInvokingEnvironments.ContextMenu | CommandInvokingEnvironments.ContextMenuInstanceBrowser, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 1, SharedBehaviorGroup = "Export")]
    [CommandBinding(typeof(LazyItemViewModel), CommandTriggers.ContextMenu | CommandTriggers.InstanceBrowserInstance, CommandInvokingEnvironments.ContextMenu | CommandInvokingEnvironments.ContextMenuInstanceBrowser, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 1, SharedBehaviorGroup = "Export")]
    [CommandBinding(typeof(WorkSpaceViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.ContextMenu, "", DisplayCategory = 101, DisplayOrder = 1, SharedBehaviorGroup = "Export")]
    [CommandBinding(typeof(LazyApplicationInstanceViewModel), CommandTriggers.ContextMenu | CommandTriggers.InstanceBrowserInstance, CommandInvokingEnvironments.ContextMenu | CommandInvokingEnvironments.ContextMenuInstanceBrowser, "ApplicationExplorer", false, DisplayCategory = 101, DisplayOrder = 1, SharedBehaviorGroup = "Export")]
#pragma warning restore SA1402 // File may only contain a single class
    public class Export : StaticMultitargetCommand, IWellKnownCommandHolder
    {
        // Set in Execute from the save dialog and possibly replaced in ProcessCommandFeedback; the
        // completion callback reads it later, so files go to whatever path the feedback handler
        // last left here.
        private string userSelectedPath;
        // Null when no checked file is in use; otherwise its value is shown as the detail text of
        // the error message and the export is not started.
        private string fileInUse;

        // Unwraps a LazyInstanceViewModel to its inner view model and otherwise casts Target
        // directly; yields null when neither is a ViewModelBase. Its Model becomes the export
        // target, and its Frame supplies the service used to run commands and post feedback
        // replies.
        private ViewModelBase CommandTarget
        {
            get
            {
                ViewModelBase commandTarget = null;
                LazyInstanceViewModel lazyInstVM = Target as LazyInstanceViewModel;
                if (lazyInstVM != null)
                {
                    commandTarget = lazyInstVM.ViewModel as ViewModelBase;
                }
                else
                {
                    commandTarget = Target as ViewModelBase;
                }

                return commandTarget;
            }
        }

        /// <summary>Gets or sets the pending interfaces file name.</summary>
        /// <value>The pending interfaces file name.</value>
        public string PendingInterfacesFileName { get; set; }

        // Sent to the server in every feedback reply; Execute resets it to true after each
        // confirmed dialog, and only cancelling the relocation dialog sets it to false.
        private bool isPathAvailable = true;

        /// <summary>
        /// Initializes the Export command from resources
        /// </summary>
        public override void Initialize()
        {
            // Display name and tooltip text share the same resource string.
            DisplayName = TextResources.Export;
            AdditionalInfo = TextResources.Export;
            IconResourceKey = "IxExport";
        }

        /// <summary>Determines whether this instance can execute.</summary>
        /// <returns>true if this instance can execute; otherwise, false.</returns>
        public override bool CanExecute()
        {
            bool result = true;
            // Only an asset workspace root has a condition: it needs at least one workspace. Every
            // other target can always execute.
            var target = Target as AssetWorkSpaceRootViewModel;
            if (target != null && target is AssetWorkSpaceRootViewModel)
            {
                result = ((AssetWorkSpaceRootViewModel)target).WorkSpaces.Any();
            }

            return result;
        }

        /// <summary>
        /// Execute the Export command
        /// </summary>
        /// <returns>feedback when the execute returns.</returns>
        public override Result Execute()
        {
            // Fallback name only; both branches below overwrite it before the dialog opens.
            string selectedFileName = "ExportedFile";
            // Holds a directory, not a file name; it is used as the dialog's initial directory.
            string defaultFileName = ExportImportHelper.GetExportFileDirectory();
            // Non-workspace targets may export as CSV or XML; the workspace branch narrows this to
            // CSV only.
            string[] supportedFileTypes = new string[] { TextResources.SupportedFileTypeSingleCsv, TextResources.SupportedFileTypeSingleXml };
            var target = Target as WorkSpaceViewModel;
            if (target != null && target is WorkSpaceViewModel)
            {
                // With several targets the file is named after the parent workspace. For example,
                // two workspaces selected under "Plant" give the default name "Plant".
                selectedFileName = AllTargets.Count > 1 ? (target.Parent as WorkSpaceViewModel).Identifier : target.Identifier;
                supportedFileTypes = new string[] { TextResources.SupportedFileTypeSingleCsv };
            }
            else
            {
                // This branch requires Target to be a LazyItemViewModel whose construction info is
                // InstanceBrowserLazyItemConstructionInfo with a Node as System; any other shape
                // fails the casts.
                selectedFileName = ((Node)((InstanceBrowserLazyItemConstructionInfo)((LazyItemViewModel)Target).LazyConstructionInfo).System).Identifier;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Filter = string.Join("|", supportedFileTypes),
                DefaultExt = ".csv",
                InitialDirectory = defaultFileName,
                FileName = selectedFileName,
                Title = "Export"
            };

            // ShowDialog returns a nullable bool, so both cancel and close skip the export, and
            // the method still returns a successful Result.
            if (saveFileDialog.ShowDialog() == true)
            {
                userSelectedPath = saveFileDialog.FileName;
                isPathAvailable = true;
                MessageBoxResult csvSelection = MessageBoxResult.OK;
                // EndsWith is case-sensitive here, so a name ending in ".CSV" gets no warning and
                // no pending-interfaces file check.
                if (userSelectedPath.EndsWith(".csv"))
                {
                    // GetTitle builds the caption; the user must press OK for the export to
                    // continue.
                    csvSelection = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, TextResources.ExportUserWarning, GetTitle(), "IxExport", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                }

                if (csvSelection == MessageBoxResult.OK)
                {
                    // The main file is checked first, and the pending-interfaces file only if the
                    // main file is free, so the message reports the first conflict found.
                    fileInUse = ExportImportHelper.CheckForFileInUse(new FileInfo(userSelectedPath));

                    if (userSelectedPath.EndsWith(".csv"))
                    {
                        // The companion file sits beside the chosen one. For example,
                        // C:\Exports\Plant.csv gives C:\Exports\Plant_PendingInterfaces.csv.
                        PendingInterfacesFileName = Path.GetDirectoryName(userSelectedPath) + @"\" + Path.GetFileNameWithoutExtension(userSelectedPath) + "_PendingInterfaces.csv";
                        if (fileInUse == null)
                        {
                            fileInUse = ExportImportHelper.CheckForFileInUse(new FileInfo(PendingInterfacesFileName));
                        }
                    }

                    // When a file is locked, nothing is sent to the server, and Execute still
                    // returns success after the message closes.
                    if (fileInUse != null)
                    {
                        ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                            null,
                            TextResources.UnableToCompleteError,
                            fileInUse,
                            BrandingResourceMapper.ProductName,
                            "StruxureWareGreenLogo16",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error,
                            MessageBoxResult.OK,
                            true);
                    }
                    else
                    {
                        // A workspace selected together with an asset workspace root exports the
                        // root's model alone, and no AllTargets list is passed.
                        if (Target is WorkSpaceViewModel && AllTargets.OfType<AssetWorkSpaceRootViewModel>().Any())
                        {
                            AssetWorkSpaceRootViewModel assetRoot = AllTargets.OfType<AssetWorkSpaceRootViewModel>().First();
                            this.InnerCommand = new ApplicationExport()
                            {
                                FileExtension = Path.GetExtension(userSelectedPath),
                                Target = assetRoot.Model
                            };
                        }
                        else
                        {
                            // Otherwise the primary model is the command target's, and AllTargets
                            // holds every other selected model with the primary one excluded; each
                            // selected item must implement IViewModel.
                            this.InnerCommand = new ApplicationExport()
                            {
                                FileExtension = Path.GetExtension(userSelectedPath),
                                Target = this.CommandTarget.Model,
                                AllTargets = this.AllTargets.Select(item => ((IViewModel)item).Model).Where(x => x != this.CommandTarget.Model).ToList()
                            };
                        }
                        
                        // Busy flags are raised before the command starts and cleared by the
                        // post-completion handler registered below.
                        this.AllTargets.OfType<IBusyIndicator>().ForEach(x => x.IsBusy = true);

                        var invocation = CommandTarget.Frame.DomainObjectService.ExecuteCommand(this.InnerCommand);
                        // Server feedback requests during the export are routed to
                        // ProcessCommandFeedback.
                        invocation.Subscribe(ProcessCommandFeedback);
                        invocation.PostInvocationCompleteHandleBusyStatus(
                            () => this.AllTargets.OfType<IBusyIndicator>().ForEach(x => x.IsBusy = false),
                            true);
                        // Only a successful result is handled. It must be a
                        // ResultObjectList<string> whose entry 0 names the main file and, for CSV,
                        // whose entry 1 names the pending-interfaces file.
                        invocation.OnInvocationCompleted(() =>
                        {
                            if (invocation.Result.IsSuccess)
                            {
                                // Passes the server file name and the local destination to
                                // FilesHelper and starts the returned worker asynchronously, so
                                // the callback does not wait for the copy.
                                FilesHelper.GetFileFromServerTemp(
                                    string.Format(
                                    CultureInfo.InvariantCulture,
                                    ((ResultObjectList<string>)invocation.Result)?.Result[0]),
                                    userSelectedPath).RunWorkerAsync();

                                // Recomputed here because ProcessCommandFeedback may have changed
                                // userSelectedPath after Execute first derived the companion name.
                                if (Path.GetExtension(userSelectedPath) == ".csv")
                                {
                                    PendingInterfacesFileName = Path.GetDirectoryName(userSelectedPath) + @"\" + Path.GetFileNameWithoutExtension(userSelectedPath) + "_PendingInterfaces.csv";
                                    FilesHelper.GetFileFromServerTemp(string.Format(
                                    CultureInfo.InvariantCulture,
                                    ((ResultObjectList<string>)invocation.Result)?.Result[1]),
                                    PendingInterfacesFileName).RunWorkerAsync();
                                }

                                // Stores the destination folder under the export/import path value
                                // for later use.
                                RegistryHelper.SetRegistryKeyValue(
                                    Constants.HWMappingFilePathKeyName,
                                    "ExportImportFilePath",
                                    Path.GetDirectoryName(userSelectedPath),
                                    true);
                            }
                        });
                    }
                }
                else
                {
                    // Cancelling the CSV warning is the only path that returns a failed Result.
                    return new Result() { IsSuccess = false };
                }
            }

            return new Result() { IsSuccess = true };
        }

        // Builds the CSV warning caption. With one target it uses the format "{1}{0}", so an
        // identifier "Pump01" gives "Pump01: Export"; with several targets it is just "Export".
        // Target must be an InteractiveViewModelBase whose Model is IIdentifiable, and a
        // LazyApplicationFolderViewModel uses its own Identifier instead.
        private string GetTitle()
        {
            IViewModel item = (IViewModel)this.Target;
            InteractiveViewModelBase target = (InteractiveViewModelBase)item;
            string exportConfirmation = ((IIdentifiable)target.Model).Identifier;
            if (item != null && item is LazyApplicationFolderViewModel)
            {
                exportConfirmation = ((LazyApplicationFolderViewModel)target).Identifier;
            }

            return AllTargets.Count > 1 ? "Export" : string.Format(CultureInfo.CurrentCulture, "{1}{0}", ": Export", exportConfirmation);
        }

        /// <summary>
        /// Get all the child item in selected folders
        /// </summary>
        /// <param name="applicationFolder">Application folder</param>
        /// <param name="childList">Child item list</param>
        public void GetAllChildren(Folder applicationFolder, List<Entity> childList)
        {
            // Walks depth-first: a folder's instances are appended before its subfolders, and each
            // subfolder is appended before its own contents. The caller's list is filled in place
            // and nothing is cleared first.
            foreach (Instance item in applicationFolder.Instances)
            {
                childList.Add(item);
            }

            foreach (Folder folder in applicationFolder.Folders)
            {
                childList.Add(folder);
                this.GetAllChildren(folder, childList);
            }
        }

        /// <summary>
        /// Gets or sets the command that is executed on the server.
        /// </summary>
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Delegate Feedbacks
        /// </summary>
        /// <param name="feedback">Feedback Result</param>      
        public void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // Starting directory for the relocation dialog: the common application data folder
            // joined with the mapping-path constant.
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + CommonResources.Constants.HWMappingDefaultFilePath;
            // XML is the default filter; it is replaced with CSV only when the current destination
            // is a CSV file.
            string[] supportedFileTypes = new string[] { TextResources.SupportedFileTypeSingleXml };
            // Other feedback types are ignored and receive no reply.
            if (feedback is ExportApplicationFeedback)
            {
                // Invoke runs synchronously on the application dispatcher, so the dialogs are
                // shown there and the reply is posted only after the user has answered.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    // The user is only asked again when the destination folder no longer exists;
                    // otherwise the reply goes out with the current isPathAvailable.
                    if (!Directory.Exists(System.IO.Path.GetDirectoryName(userSelectedPath)))
                    {
                        if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                            null,
                            "The specified location could not be found. Do you want to select another location?",
                            "Export", "IxExport", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, "\tClicking No will save to the 'Documents' folder.")
                        == MessageBoxResult.Yes)
                        {
                            if (System.IO.Path.GetExtension(userSelectedPath) == ".csv")
                            {
                                supportedFileTypes = new string[] { TextResources.SupportedFileTypeSingleCsv };
                            }

                            saveFileDialog.Filter = string.Join("|", supportedFileTypes);
                            // DefaultExt and FileName keep the earlier choice, so the dialog
                            // offers the same name and type in a new folder.
                            saveFileDialog.DefaultExt = Path.GetExtension(userSelectedPath);
                            saveFileDialog.InitialDirectory = path;
                            saveFileDialog.FileName = System.IO.Path.GetFileNameWithoutExtension(userSelectedPath);
                            saveFileDialog.Title = "Export";

                            if (saveFileDialog.ShowDialog() == true)
                            {
                                this.userSelectedPath = saveFileDialog.FileName;
                                // When the chosen name's extension, without its dot, differs from
                                // DefaultExt, "." plus DefaultExt is appended to the path.
                                if (System.IO.Path.GetExtension(saveFileDialog.FileName).TrimStart('.') != saveFileDialog.DefaultExt)
                                {
                                    this.userSelectedPath = saveFileDialog.FileName + "." + saveFileDialog.DefaultExt;
                                }
                            }
                            else
                            {
                                // Cancelling the second dialog sends IsPathAvailable = false to
                                // the server. Execute sets the field back to true when a new
                                // export run starts.
                                this.isPathAvailable = false;
                            }
                        }
                        else if (!File.Exists(userSelectedPath))
                        {
                            // Answering No moves the file to the Documents folder with the same
                            // name and extension. For example, D:\Gone\Plant.csv becomes
                            // <Documents>\Plant.csv.
                            userSelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + Path.GetFileNameWithoutExtension(userSelectedPath) + Path.GetExtension(userSelectedPath);
                        }
                    }

                    // The reply echoes the request's RequestGuid so that it is matched to the
                    // feedback it answers.
                    ExportApplicationFeedbackReply result = new ExportApplicationFeedbackReply()
                    {
                        RequestGuid = (feedback as ExportApplicationFeedback).RequestGuid,
                        IsPathAvailable = this.isPathAvailable
                    };

                    CommandTarget.Frame.DomainObjectService.PostFeedback(result);
                }));
            }
        }
    }
#pragma warning restore SA1210 // Using directives must be ordered alphabetically
#pragma warning restore SA1600 // Elements must be documented
}
