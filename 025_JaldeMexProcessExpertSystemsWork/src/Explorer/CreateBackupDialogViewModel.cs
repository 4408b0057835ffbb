/*
 * View model for the create-backup dialog: it builds a default .sbf target path, lets the user
 * pick another one, and, once the server-side backup stage reports back, downloads the produced
 * file to that path. ProcessResult records the server outcome in IsSuccessful, and
 * StartFileTransfer reads it to decide whether to download, signalling WaitHandle whether it skips
 * or finishes. IsLock, IsInServerProcess and IsInFileTransferProcess steer CloseDialog: release
 * the model lock and close at once, or first confirm and cancel whichever stage is running.
 * Progress text comes from the shared file transfer client's event, subscribed only while a
 * download runs.
 */
namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using Microsoft.Win32;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.ServiceCommunication;
    using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Themes;
    using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;
    using JaldeMex.ProcessExpert.Systems;
    using JaldeMex.ProcessExpert.Systems.Commands;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using DataContractExtensions = JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.DataContractExtensions;
    using Resources = JaldeMex.ProcessExpert.CommonResources.Resources;

    /// <summary>
    /// Create Backup Dialog View Model.
    /// </summary>
    public partial class CreateBackupDialogViewModel : BackupDialogViewModel, IContextualHelpProvider
    {
        private RelayCommand<object> saveCommand;

        private RelayCommand<object> locationCommand;

        private string changeDescription;

        private string pathLocation;

        /// <summary>
        /// Backing field for IsLock; CloseDialog asks for confirmation while it is true, and it is
        /// cleared when the server stage fails or when the download ends.
        /// </summary>
        private bool isLock;

        private int percent;

        /// <summary>
        /// Owning system view model; its Frame is passed to the base class, and the timeout helpers
        /// release its model's lock and dispose the dialog view model it holds.
        /// </summary>
        private PeSystemViewModel viewModel;

        #region Properties

        /// <summary>
        /// Gets or sets SaveCommand.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> SaveCommand
        {
            get
            {
                return this.saveCommand;
            }

            private set
            {
                // Notification is raised only when the reference actually changes, so reassigning
                // the same command does not refresh bindings.
                if (this.saveCommand != value)
                {
                    this.saveCommand = value;
                    this.RaiseViewModelPropertyChanged(() => this.SaveCommand);
                }
            }
        }

        /// <summary>
        /// Gets or sets LocationCommand.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> LocationCommand
        {
            get
            {
                return this.locationCommand;
            }

            private set
            {
                if (this.locationCommand != value)
                {
                    this.locationCommand = value;
                    this.RaiseViewModelPropertyChanged(() => this.LocationCommand);
                }
            }
        }

        /// <summary>
        /// Gets or sets ChangeDescription.
        /// </summary>
        [RaisePropertyChanged]
        public string ChangeDescription
        {
            get
            {
                return this.changeDescription;
            }

            set
            {
                if (this.changeDescription != value)
                {
                    this.changeDescription = value;
                    this.RaiseViewModelPropertyChanged(() => this.ChangeDescription);
                }
            }
        }

        /// <summary>
        /// Gets or sets PathLocation.
        /// </summary>
        [RaisePropertyChanged]
        public string PathLocation
        {
            get
            {
                return this.pathLocation;
            }

            set
            {
                if (this.pathLocation != value)
                {
                    this.pathLocation = value;
                    this.RaiseViewModelPropertyChanged(() => this.PathLocation);
                }
            }
        }

        /// <summary>
        /// Gets or sets IsLock.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsLock
        {
            get
            {
                return this.isLock;
            }

            set
            {
                if (this.isLock != value)
                {
                    this.isLock = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsLock);
                }
            }
        }

        /// <summary>
        /// Gets or sets Percent.
        /// </summary>
        [RaisePropertyChanged]
        public int Percent
        {
            get
            {
                return this.percent;
            }

            set
            {
                if (this.percent != value)
                {
                    this.percent = value;
                    this.RaiseViewModelPropertyChanged(() => this.Percent);
                }
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateBackupDialogViewModel"/> class.
        /// </summary>
        /// <param name="model">Model instance.</param>
        /// <param name="backupDialog">BackupDialog instance.</param>
        /// <param name="viewModel">PeSystemViewModel instance.</param>
        public CreateBackupDialogViewModel(object model, ModalDialogWithFeedback backupDialog, PeSystemViewModel viewModel)
            : base(model, viewModel.Frame, backupDialog)
        {
            // Initial busy text; OnFileTransferEvent later overwrites it with transfer progress.
            this.LockMessage = SystemsTextResources.LoadingPleaseWait;
            this.DialogDescription = SystemsTextResources.MsgxCreateBackupDialog;
            this.Dialog = backupDialog;
            this.Dialog.ContextualHelpButtonVisibility = Visibility.Visible;
            this.viewModel = viewModel;
            this.SaveCommand = new RelayCommand<object>(this.Save);
            this.LocationCommand = new RelayCommand<object>(this.Location);
            // Needs Model to be a PeSystem, because SetPathLocation casts it; any other model type
            // throws InvalidCastException here.
            this.SetPathLocation();
            // Starting as true means StartFileTransfer proceeds unless ProcessResult has since
            // reported a server failure.
            this.IsSuccessful = true;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Sets the default path of the backup file.
        /// </summary>
        private void SetPathLocation()
        {
            // Fourteen digits from year down to seconds, formatted with the invariant culture so
            // no locale separators or calendar changes appear in the file name.
            string timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo);
            // Produces "<Identifier> (<timestamp>).sbf", so repeated backups of one system get
            // distinct names down to the second.
            string fileName = string.Format(CultureInfo.InvariantCulture, "{0} ({1}){2}", ((PeSystem)this.Model).Identifier, timeStamp, ".sbf");
            // The folder comes from the last used save location, so the default follows wherever
            // the user saved before.
            this.PathLocation = Path.Combine(FilesHelper.GetLastUsedSavePath(), fileName);
        }

        /// <summary>
        /// Lets the user choose where the backup file will be saved.
        /// </summary>
        /// <param name="parameter">Method parameter.</param>
        private void Location(object parameter)
        {
            // The dialog is pre-filled by splitting the current PathLocation into folder and file
            // name, so the user starts from the default or previous choice.
            var saveFileDialog = new SaveFileDialog
            {
                Title = SystemsTextResources.SaveAs,
                FileName = Path.GetFileName(this.PathLocation),
                InitialDirectory = Path.GetDirectoryName(this.PathLocation),
                RestoreDirectory = true,
                DefaultExt = "sbf",
                Filter = "System Back File (*.sbf)|*.sbf"
            };

            // ShowDialog returns a nullable bool; false or null (the user cancelled) leaves
            // PathLocation unchanged.
            if (saveFileDialog.ShowDialog() == true)
            {
                this.PathLocation = saveFileDialog.FileName;
            }
        }

        /// <summary>
        /// Process the querry's result.
        /// </summary>
        /// <param name="invocation">Server's reply of querry.</param>
        protected void ProcessResult(ServiceInvocation invocation)
        {
            // The server stage is over whatever the result, so CloseDialog will no longer send
            // CancelBackup.
            this.IsInServerProcess = false;

            if (!invocation.Result.IsSuccess)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                    this,
                    invocation.Result.ReasonForFailure,
                    Resources.TextResources.LabelError,
                    "IxSystem",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);

                // On failure the lock flag is cleared so closing needs no confirmation, and
                // IsSuccessful false makes StartFileTransfer skip the download.
                this.IsLock = false;
                this.IsSuccessful = false;
            }
            else
            {
                this.IsSuccessful = true;
            }
        }

        /// <summary>
        /// Starts File Transfer after the querry's was done.
        /// </summary>
        /// <param name="serverFileName">Server's File Name.</param>
        public void StartFileTransfer(string serverFileName)
        {
            // When the server stage failed there is nothing to download, but WaitHandle is still
            // set so whoever waits on it is released.
            if (!this.IsSuccessful)
            {
                this.FileTransferWorker = null;
                this.WaitHandle.Set();
                return;
            }

            this.IsInFileTransferProcess = true;
            // The server file is read from the "$Temp" known folder and written straight to
            // PathLocation; the returned worker is not started yet.
            this.FileTransferWorker = GetFileFromServer("$Temp", serverFileName, this.PathLocation);
            this.FileTransferWorker.WorkerSupportsCancellation = true;
            // This handler runs for every outcome (success, error, cancel) and restores the dialog
            // state before signalling completion.
            this.FileTransferWorker.RunWorkerCompleted += (sender, args) =>
            {
                // The server temp file is removed whether or not the download succeeded.
                FilesHelper.DeleteTempFileFromServer(serverFileName);
                this.IsLock = false;
                this.IsInFileTransferProcess = false;
                // Pairs with the subscription made just before the worker starts, so progress
                // events stop reaching this instance.
                ClientContext.Instance.Host.FileTransferClient.FileTransferEvent -= this.OnFileTransferEvent;

                if (args.Error != null || args.Cancelled)
                {
                    // A failed or cancelled download may have left a partial file at the target
                    // path, so it is removed.
                    if (File.Exists(this.PathLocation))
                    {
                        File.Delete(this.PathLocation);
                    }

                    if (args.Cancelled)
                    {
                        this.IsAbort = true;
                    }

                    string headerMessage = "System backup failed";
                    // A cancellation without an exception gives an empty detail text under the
                    // fixed header.
                    string detailMessage = args.Error != null ? args.Error.Message : string.Empty;
                    // The message box is invoked through the application dispatcher so it is shown
                    // on the UI thread.
                    Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(null, headerMessage, detailMessage, SystemsTextResources.Backup, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, true));

                    this.IsSuccessful = false;
                }
                else
                {
                    this.IsSuccessful = true;
                }

                // The worker reference is cleared before WaitHandle is set, so code woken by the
                // handle already sees no transfer worker.
                this.FileTransferWorker = null;
                this.WaitHandle.Set();
            };
            // Subscribing before RunWorkerAsync ensures the earliest progress events are not
            // missed.
            ClientContext.Instance.Host.FileTransferClient.FileTransferEvent += this.OnFileTransferEvent;
            this.FileTransferWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Gets a file from server.
        /// </summary>
        /// <param name="knownFolder">Directory Information.</param>
        /// <param name="relativePath">File's Relative Path.</param>
        /// <param name="clientFilepath">Client's File Path.</param>
        /// <returns>The worker.</returns>
        public static BackgroundWorker GetFileFromServer(string knownFolder, string relativePath, string clientFilepath)
        {
            // Returns an unstarted worker; the caller attaches completion handlers and calls
            // RunWorkerAsync.
            var worker = new BackgroundWorker();

            worker.DoWork += (sender, args) =>
            {
                ((FileTransferClient)ClientContext.Instance.Host.FileTransferClient).GetFile(clientFilepath, knownFolder, relativePath, worker);

                // GetFile receives the worker itself; cancellation is checked only after it
                // returns, so a CancelAsync request reports the run as Cancelled even if the
                // download finished, which then makes the completion handler delete the file.
                if (worker.CancellationPending)
                {
                    args.Cancel = true;
                }
            };
            return worker;
        }

        /// <summary>
        /// Called when [file transfer event].
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="fileTransferEventArgs">FileTransferEventArgs instance.</param>
        private void OnFileTransferEvent(object sender, FileTransferEventArgs fileTransferEventArgs)
        {
            // The transfer client is shared, so only events whose file equals this dialog's target
            // path update the text.
            if (fileTransferEventArgs.File == this.PathLocation)
            {
                // The percentage is inserted into the TransferringFile format string; the Percent
                // property is not updated here.
                this.LockMessage = string.Format(CultureInfo.CurrentCulture, SystemsTextResources.TransferringFile, fileTransferEventArgs.Percent);
            }
        }

        /// <summary>
        /// Close the Dialog.
        /// </summary>
        /// <param name="parameter">Method parameter.</param>
        protected override void CloseDialog(object parameter)
        {
            // With no backup in progress the model lock is released and the dialog closes without
            // asking.
            if (!this.IsLock)
            {
                this.ParentFrame.DomainObjectService.ExecuteCommand(new ReleaseLock { Target = this.Model });
                base.CloseDialog(parameter);
            }
            else
            {
                string mensaje = string.Format(CultureInfo.CurrentCulture, SystemsTextResources.CancelBackupConfirmationMessage, SystemsTextResources.Backup);
                // The question defaults to No; only an explicit Yes cancels the running stage.
                if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, mensaje, string.Format(CultureInfo.CurrentCulture, Resources.TextResources.DetailInformation, ((Node)this.Model).Identifier, SystemsTextResources.BackupInProgress), "IxSystem", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // While the server is still producing the backup, a CancelBackup command is
                    // sent for the model.
                    if (this.IsInServerProcess)
                    {
                        this.ParentFrame.DomainObjectService.ExecuteCommand(new CancelBackup() { Target = this.Model });
                    }

                    if (this.IsInFileTransferProcess)
                    {
                        if (this.FileTransferWorker != null)
                        {
                            // Cancelling the worker leads to its completion handler deleting the
                            // partial file and marking the backup aborted.
                            this.FileTransferWorker.CancelAsync();
                        }
                    }
                }

                // The lock is released and the dialog closed whether the user answered Yes or No.
                this.ParentFrame.DomainObjectService.ExecuteCommand(new ReleaseLock { Target = this.Model });
                base.CloseDialog(parameter);
            }
        }

        /// <summary>
        /// Verify the path in which the file will be saved.
        /// </summary>
        /// <param name="file">File's path</param>
        /// <returns>Path state.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Generic catch is required")]
        private bool VerifyPathLocation(string file)
        {
            // Checks run in order: empty path gives EmptyPath, a missing folder gives InvalidPath,
            // a wrong extension gives InvalidPath, and any exception (for example a null argument
            // or invalid path characters) gives ErrorProcessingFilePath; each failure shows a
            // message and returns false.
            try
            {
                if (file.Length > 0)
                {
                    if (Directory.Exists(Path.GetDirectoryName(file)))
                    {
                        // The comparison is case-sensitive: "C:\Backups\a.sbf" in an existing
                        // folder returns true, while "a.SBF" or "a.txt" is rejected.
                        if (Path.GetExtension(file) != ".sbf")
                        {
                            ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                                this,
                                SystemsTextResources.InvalidPath,
                                string.Format(CultureInfo.InvariantCulture, SystemsTextResources.DetailInformation, ((Node)this.Model).Identifier, SystemsTextResources.Backup),
                                "IxSystem",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error,
                                MessageBoxResult.OK);
                            return false;
                        }

                        return true;
                    }

                    ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                        this,
                        SystemsTextResources.InvalidPath,
                        string.Format(CultureInfo.InvariantCulture, SystemsTextResources.DetailInformation, ((Node)this.Model).Identifier, SystemsTextResources.Backup),
                        "IxSystem",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error,
                        MessageBoxResult.OK);
                    return false;
                }

                ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                    this,
                    SystemsTextResources.EmptyPath,
                    string.Format(CultureInfo.InvariantCulture, SystemsTextResources.DetailInformation, ((Node)this.Model).Identifier, SystemsTextResources.Backup),
                    "IxSystem",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);
                return false;
            }
            catch (Exception)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                    this,
                    SystemsTextResources.ErrorProcessingFilePath,
                    string.Format(CultureInfo.InvariantCulture, SystemsTextResources.DetailInformation, ((Node)this.Model).Identifier, SystemsTextResources.Backup),
                    "IxSystem",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);
                return false;
            }
        }
        #endregion Methods

        #region IContextualHelpProvider Members

        /// <summary>
        /// Get help context for contextual help.
        /// </summary>
        /// <param name="item">context help data item.</param>
        /// <param name="invokeContext">contextual help invoke context.</param>
        /// <returns>Context help data.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The same help topic is returned regardless of the item or invoke context.
            return new HelpContext("SE.SystemModelBackUp", false, string.Empty);
        }

        /// <summary>
        /// Can handle help contextual help item.
        /// </summary>
        /// <param name="item">Contextual help data item.</param>
        /// <param name="invokeContext">Contextual help invoke context.</param>
        /// <returns>true, if contextual help item can be handled</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every contextual help request, so GetHelpContext is used for any item in
            // this dialog.
            return true;
        }
        #endregion

        #region TimeOut Configuration

        /// <summary>
        /// Release the Lock.
        /// </summary>
        private void ParentFrameExecuteReleaseLock()
        {
            // Releases the lock on the owning view model's model rather than this.Model, and
            // clears both server and lock flags so closing no longer prompts.
            this.IsInServerProcess = false;
            this.ParentFrame.DomainObjectService.ExecuteCommand(new ReleaseLock { Target = this.viewModel.Model });
            this.IsLock = false;

            // When the owner still holds a dialog view model, the owner is unsubscribed from
            // notifications and that instance is disposed and detached.
            if (this.viewModel.CreateBackupDialogViewModel != null)
            {
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this.viewModel);
                this.viewModel.CreateBackupDialogViewModel.Dispose();
                this.viewModel.CreateBackupDialogViewModel = null;
            }
        }

        /// <summary>
        /// Release the Busy state.
        /// </summary>
        private void ParentFrameExecuteBusyState()
        {
            // Clears the owner's busy flag, leaving this dialog's own lock state untouched.
            this.viewModel.IsBusy = false;
        }
        #endregion
    }
}
