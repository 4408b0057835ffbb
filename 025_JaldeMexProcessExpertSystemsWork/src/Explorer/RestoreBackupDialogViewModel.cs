/*
 * Restores a system from a password-protected zip backup through a modal dialog. The constructor
 * extracts three catalog XML files and the archive comment, reads the system identifier, backup
 * version and product name from that comment, and asks the server for the identifier the restored
 * system will get. The Restore command checks that the backup's major.minor.build matches the
 * running application and that its product is supported, then sends the catalogs for template and
 * include validation. StartFileTransfer uploads the backup on a BackgroundWorker and signals
 * WaitHandle when it ends. While IsLock is set, closing the dialog asks the user first and can
 * cancel the server restore or the upload.
 */
namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Ionic.Zip;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.ClientEssentials.Extensions;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.CommonResources;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.Collections;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.ServiceCommunication;
    using JaldeMex.ProcessExpert.Systems;
    using JaldeMex.ProcessExpert.Systems.Commands;
    using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Themes;
    using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FrameworkService;
    
    /// <summary>
    /// This class holds information about restore Backup dialog
    /// </summary>
    public partial class RestoreBackupDialogViewModel : BackupDialogViewModel, IContextualHelpProvider
    {
        #region Private Readonly Fields
    
        /// <summary>
        /// The file path
        /// </summary>
        private readonly string filepath;
     
        /// <summary>
        /// The restored identifier
        /// </summary>
        private string restoredIdentifier;
     
        /// <summary>
        /// The catalog
        /// </summary>
        private XElement catalog;
     
        /// <summary>
        /// The local ref catalog
        /// </summary>
        private XElement localRefCatalog;
    
        /// <summary>
        /// The instances catalog
        /// </summary>
        private XElement instancesCatalog;
     
        #endregion
     
        #region Private fields
     
        /// <summary>
        /// The restore command
        /// </summary>
        private RelayCommand<object> restoreCommand;
     
        /// <summary>
        /// The copy command
        /// </summary>
        private RelayCommand<object> copyCommand;
     
        /// <summary>
        /// The file description
        /// </summary>
        private string fileDescription;
     
        /// <summary>
        /// The description
        /// </summary>
        private string description;
     
        /// <summary>
        /// The user message
        /// </summary>
        private string userMessage;
     
        /// <summary>
        /// The is lock
        /// </summary>
        private bool isLock;
     
        /// <summary>
        /// The has conflicts
        /// </summary>
        private bool hasConflicts;
     
        /// <summary>
        /// The percent
        /// </summary>
        private int percent;
            
        /// <summary>
        /// The items
        /// </summary>
        private ObservableCollection<RestoreCatalogItemViewModel> items;
    
        /// <summary>
        /// The view model
        /// </summary>
        private GroupViewModel viewModel;
     
        /// <summary>
        /// The pes version
        /// </summary>
        private string pesVersion;
    
        /// <summary>
        /// The pes product name
        /// </summary>
        private string pesProductName;
     
        /// <summary>
        /// The has only include conflicts
        /// </summary>
        private bool hasOnlyIncludeConflicts;
     
        /// <summary>
        /// The ok command
        /// </summary>
        private RelayCommand<object> okCommand;
    
        #endregion
    
    
        #region Public Properties
        /// <summary>
        /// Gets or sets the restore command.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> RestoreCommand
        {
            get
            {
                return this.restoreCommand;
            }
     
            private set
            {
                // Every setter here raises a change notification only when the value actually
                // differs, so assigning the same command again does not refresh the binding.
                if (this.restoreCommand != value)
                {
                    this.restoreCommand = value;
                    this.RaiseViewModelPropertyChanged("RestoreCommand");
                }
            }
        }
     
        /// <summary>
        /// Gets the copy command.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> CopyCommand
        {
            get
            {
                return this.copyCommand;
            }
     
            private set
            {
                if (this.copyCommand != value)
                {
                    this.copyCommand = value;
                    this.RaiseViewModelPropertyChanged("CopyCommand");
                }
            }
        }
     
        /// <summary>
        /// Gets the file description.
        /// </summary>
        [RaisePropertyChanged]
        public string FileDescription
        {
            get
            {
                return this.fileDescription;
            }
    
            private set
            {
                if (this.fileDescription != value)
                {
                    this.fileDescription = value;
                    this.RaiseViewModelPropertyChanged("FileDescription");
                }
            }
     
        }
     
        /// <summary>
        /// Gets the description.
        /// </summary>
        [RaisePropertyChanged]
        public string Description
        {
            get
            {
                return this.description;
            }
    
            private set
            {
                if (this.description != value)
                {
                    this.description = value;
                    this.RaiseViewModelPropertyChanged("Description");
                }
            }
    
        }
    
        /// <summary>
        /// Gets or sets the user message.
        /// </summary>
        [RaisePropertyChanged]
        public string UserMessage
        {
            get
            {
                return this.userMessage;
            }
     
            set
            {
                if (this.userMessage != value)
                {
                    this.userMessage = value;
                    this.RaiseViewModelPropertyChanged("UserMessage");
                }
            }
     
        }
     
        /// <summary>
        /// Gets or sets a value indicating whether this instance is lock.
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
                // IsLock is set while a restore is being prepared or run. CloseDialog reads it to
                // choose between closing at once and asking the user to confirm cancelling the
                // restore.
                if (this.isLock != value)
                {
                    this.isLock = value;
                    this.RaiseViewModelPropertyChanged("IsLock");
                }
            }
     
        }
     
        /// <summary>
        /// Gets or sets a value indicating whether this instance has conflicts.
        /// </summary>
        [RaisePropertyChanged]
        public bool HasConflicts
        {
            get
            {
                return this.hasConflicts;
            }
     
            set
            {
                // HasConflicts is stored and announced here. Nothing in this class writes it, so
                // its value comes from outside these methods.
                if (this.hasConflicts != value)
                {
                    this.hasConflicts = value;
                    this.RaiseViewModelPropertyChanged("HasConflicts");
                }
            }
        }
     
        /// <summary>
        /// Gets or sets the percent.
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
                // Percent is a plain notifying value. No method in this class updates it, so any
                // progress shown through it must be set from outside.
                if (this.percent != value)
                {
                    this.percent = value;
                    this.RaiseViewModelPropertyChanged("Percent");
                }
            }
        }
     
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<RestoreCatalogItemViewModel> Items
        {
            get
            {
                return this.items;
            }
    
            set
            {
                // Replacing the whole collection raises Items, but adding to it does not.
                // CheckTemplatesAndIncludes adds to the instance created in the constructor, so
                // bindings rely on the collection's own change events.
                if (this.items != value)
                {
                    this.items = value;
                    this.RaiseViewModelPropertyChanged("Items");
                }
            }
        }
    
        /// <summary>
        /// Gets the server file.
        /// </summary>
        public string ServerFile
        {
            // Holds the name returned by the upload in StartFileTransfer. It stays null until a
            // transfer completes and takes its result.
            get;
            private set;
        }
           
        /// <summary>
        /// Gets the show grid.
        /// </summary>
        public bool ShowGrid
        {
            get
            {
                // The grid is hidden only when the installed product is the Lite variant. It is
                // shown in every other case.
                if (BrandingResourceMapper.IsInstalledProductLite)
                {
                    return false;
                }
                return true;
            }
        }
    
        /// <summary>
        /// Gets the conflict items.
        /// </summary>
        public IEnumerable<RestoreCatalogItemViewModel> ConflictItems
        {
            get
            {
                // The match against "OK" is ordinal and case-sensitive. An item whose status is
                // "ok" therefore counts as a conflict here, although
                // CheckAndValidateIncludeVersions ignores case.
                return this.Items.Where(i => i.Status != "OK");
            }
        }
     
        /// <summary>
        /// Gets a value indicating whether this instance has only include conflicts.
        /// </summary>
        [RaisePropertyChanged]
        public bool HasOnlyIncludeConflicts
        {
            get
            {
                return this.hasOnlyIncludeConflicts;
            }
    
            set
            {
                // Set from outside this class. ExecuteRestore reads it as the gate that lets the
                // OK command go ahead despite include-version conflicts.
                if (this.hasOnlyIncludeConflicts != value)
                {
                    this.hasOnlyIncludeConflicts = value;
                    this.RaiseViewModelPropertyChanged("HasOnlyIncludeConflicts");
                }
            }
        }
     
        /// <summary>
        /// Gets or sets the ok command.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> OkCommand
        {
            get
            {
                return this.okCommand;
            }
    
            private set
            {
                if (this.okCommand != value)
                {
                    this.okCommand = value;
                    this.RaiseViewModelPropertyChanged("OkCommand");
                }
            }
        }
        #endregion 
    
        #region Constructor 
    
        /// <summary>
        /// Initializes a new instance of the <see cref="RestoreBackupDialogViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="backupDialog">The Backup dialog class.</param>
        /// <param name="filepath">The file path</param>
        /// <param name="viewModel">The group view model.</param>
        public RestoreBackupDialogViewModel(object model, ModalDialogWithFeedback backupDialog, string filepath, GroupViewModel viewModel)
            : base(model, viewModel.Frame, backupDialog)
        {
            // The base class receives the group's frame. The dialog size is fixed here, and the
            // contextual help button is shown because this class supplies the help context itself.
            this.LockMessage = SystemsTextResources.LoadingRestoreWait;
            this.Dialog = backupDialog;
            this.Dialog.Width = 460d;
            this.Dialog.ContextualHelpButtonVisibility = Visibility.Visible; 
            this.Dialog.Height = 377d;
            // Items must exist before any validation result arrives. CheckTemplatesAndIncludes,
            // ConflictItems and Copy all read it without checking for null.
            this.Items = new ObservableCollection<RestoreCatalogItemViewModel>();
            this.viewModel = viewModel;
            this.RestoreCommand = new RelayCommand<object>(this.Restore);
            this.CopyCommand = new RelayCommand<object>(this.Copy);
            // OK runs ExecuteRestore, which continues past validation only when every remaining
            // conflict is an include-version conflict.
            this.OkCommand = new RelayCommand<object>(this.ExecuteRestore);
            this.filepath = filepath;
            this.UserMessage = SystemsTextResources.RestoreConfirmation;
            // The backup is opened and parsed during construction, so an unreadable archive or
            // comment fails here, before the dialog is shown.
            this.GetFileDescription(filepath);
            // IsSuccessful is set last. StartFileTransfer starts an upload only while it is true.
            this.IsSuccessful = true;
        }
        #endregion
    
        #region Public methods
    
        /// <summary>
        /// Starts the file transfer.
        /// </summary>
        public void StartFileTransfer()
        {
            // If an earlier step failed, there is nothing to upload. The worker is cleared and
            // WaitHandle is signalled so that code waiting on the transfer is released at once.
            if (!this.IsSuccessful)
            {
                this.FileTransferWorker = null;
                this.WaitHandle.Set();
                return;
            }
    
            // IsInFileTransferProcess tells CloseDialog that a confirmed cancel must stop the
            // worker, and not only cancel a server restore.
            this.IsInFileTransferProcess = true;
            this.FileTransferWorker = PutFileOnServerTemp(this.filepath, Path.GetExtension(this.filepath));
            // Cancellation support must be on before the run starts. Without it, CloseDialog's
            // CancelAsync would throw.
            this.FileTransferWorker.WorkerSupportsCancellation = true;
            this.FileTransferWorker.RunWorkerCompletedSafe(
                (sender, args) =>
                {
                    this.IsInFileTransferProcess = false;
                    // With this test, only a run that was cancelled and ended without an error
                    // goes to the else branch. Every other completion takes args.Result as the
                    // server file name.
                    if (args.Error != null || !args.Cancelled)
                    {
                        this.ServerFile = args.Result.ToString();
                        this.IsSuccessful = true;
                    }
                    else
                    {
                        this.IsSuccessful = false;
                        if (args.Cancelled)
                        {
                            this.IsAbort = true;
                        }
                    }
    
                    // Clearing the worker reference keeps CloseDialog from cancelling a finished
                    // transfer. The signal then releases whoever waits for the upload, whatever
                    // the outcome.
                    this.FileTransferWorker = null;
                    this.WaitHandle.Set();
                },
                x =>
                {
                    // Errors raised inside the worker are routed here with just the message, and
                    // the user sees them through HandleFileTransferException.
                    this.HandleFileTransferException(x.Message);
                });
    
            this.FileTransferWorker.RunWorkerAsync();
        }
        #endregion
        
        #region Private methods
    
        /// <summary>
        /// Gets the file description.
        /// </summary>
        /// <param name="file">The file.</param>
        private void GetFileDescription(string file)
        {
            // The three catalog files are extracted to fixed names in the temp folder. Deleting
            // leftovers first means a backup that lacks an entry makes the later load fail, rather
            // than loading a catalog from an earlier restore.
            string file1 = Path.GetTempPath() + "xrefs.xml";
            if (File.Exists(file1))
            {
                File.Delete(file1);
            }
     
            string file2 = Path.GetTempPath() + "localRefcatalog.xml";
            if (File.Exists(file2))
            {
                File.Delete(file2);
            }
            string file3 = Path.GetTempPath() + "instancecatalog.xml";
            if (File.Exists(file3))
            {
                File.Delete(file3);
            }
            string comment = string.Empty;
            using (var zip = ZipFile.Read(file))
            {
                // The password must be set before extraction, because the entries are encrypted
                // with it.
                zip.Password = "PES";
                zip.ExtractSelectedEntries("name = xrefs.xml", null, Path.GetTempPath());
                zip.ExtractSelectedEntries("name = localRefcatalog.xml", null, Path.GetTempPath());
                zip.ExtractSelectedEntries("name = instancecatalog.xml", null, Path.GetTempPath());
                string[] temp = zip.Comment.Split('\r');
                int count = temp.Count() - 4;
                this.FileDescription = string.Join("\r", temp, 0, 4);
                comment = string.Join("\r", temp);
                this.CalculateSystemDescription(temp, count);
            }
     
            // Loading runs after the using block, so the archive is already closed. If any of the
            // three files was not extracted, the load throws.
            this.catalog = XElement.Load(file1);
            this.localRefCatalog = XElement.Load(file2);
            this.instancesCatalog = XElement.Load(file3);
            // The first non-empty line of the header, with the "System: " prefix removed, is the
            // identifier of the backed-up system.
            string systemIdentifier = this.FileDescription.Replace("System: ", string.Empty).Split(new[] { '\r' }, StringSplitOptions.RemoveEmptyEntries).First();
            // The second header line holds the version. Splitting on CR leaves a leading LF, which
            // is stripped. For example, "\nPES Version: 4.8.0" becomes "4.8.0".
            this.pesVersion = this.FileDescription.Replace("PES Version: ", string.Empty).Split(new[] { '\r' }, StringSplitOptions.RemoveEmptyEntries)[1].Replace("\n", string.Empty);
            // Backups older than 4.7.0 carry no product line, so a fixed migration product name is
            // used for them. Newer ones read the sixth non-empty line of the full comment, with
            // "ProductName: " removed.
            if (new Version(this.pesVersion) < new Version("4.7.0"))
            {
                this.pesProductName = HDCSProductBrandingResource.ProductVariantNameforMigration;
            }
            else
            {
                this.pesProductName = comment.Replace("ProductName: ", string.Empty).Split(new[] { '\r' }, StringSplitOptions.RemoveEmptyEntries)[5].Replace("\n", string.Empty);
            }
     
            // The server proposes the identifier the restored system will use. It may differ from
            // the backup's identifier when that name is already taken.
            var invocation = this.viewModel.Frame.DomainObjectService.ExecuteCommand(new GenerateRestoreIdentifier { Target = systemIdentifier });
            invocation.HandleFaults(x => this.OnValidateRestoreSystemIdentifier(invocation, systemIdentifier));
            // On failure, restoredIdentifier stays null and ErrorState is raised. The fault
            // handler has already shown the reason and unlocked the dialog.
            if (invocation.Result.IsSuccess == false)
            {
                this.ErrorState = true;
                return;
            }

            this.restoredIdentifier = ((ResultObject<string>)invocation.Result).Result;
     
            // The comparison ignores case, so "Plant1" against "PLANT1" adds no notice. Any other
            // difference appends the already-exists text, naming both identifiers, to the
            // confirmation message.
            if (!this.restoredIdentifier.Equals(systemIdentifier, StringComparison.OrdinalIgnoreCase))
            {
                string restoreMesssage = string.Format(CultureInfo.CurrentCulture, SystemsTextResources.SystemAlreadyExist, systemIdentifier, this.restoredIdentifier);
                this.UserMessage = SystemsTextResources.RestoreConfirmation + "\n" + restoreMesssage;
            }
        }
    
        /// <summary>
        /// Calculates the system description.
        /// </summary>
        /// <param name="temp">The temp.</param>
        /// <param name="count">The count.</param>
        private void CalculateSystemDescription(string[] temp, int count)
        {
            // The branch checks the running application's version, not the backup's. From 4.7.0
            // on, the last comment line is left out of the description; it is the product-name
            // line. With count 3, that gives indexes 4–5 instead of 4–6.
            if (PesVersion.AssemblyVersion() >= new Version("4.7.0"))
            {
                this.Description = string.Join("\r", temp, 4, count - 1);
            }
            else
            {
                this.Description = string.Join("\r", temp, 4, count);
            }
        }
     
    
        /// <summary>
        /// Restores the specified identifier.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void Restore(object parameter)
        {
            // The lock is taken first, so closing during validation asks for confirmation.
            this.IsLock = true;
            if (this.IsPesVersionSupported())
            {
                Version fileVersion = new Version(this.pesVersion);
                Version currentVersion = PesVersion.AssemblyVersion();
                if (!CompareVersions(fileVersion, currentVersion))
                {   
                    string warningMessage = string.Format(CultureInfo.CurrentCulture, SystemsTextResources.DifferentVersionRestore);
                    string detailInformation = string.Format(CultureInfo.CurrentCulture, SystemsTextResources.DetailInformation, "Systems Explorer", SystemsTextResources.Restore);
                    ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, warningMessage, detailInformation, "IxSystem", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                }
                
                // Validation is passed the server-proposed identifier, not the one stored in the
                // backup.
                this.ValidateRestoreTemplates(this.restoredIdentifier);
            }
            else
            {
                // Unlocking before CloseDialog makes the dialog close straight away, without the
                // cancel confirmation that a locked dialog asks for.
                this.IsLock = false;
                string unSupportedVersionMessage = string.Format(CultureInfo.CurrentCulture, SystemsTextResources.DifferentVersionRestoreError);
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, unSupportedVersionMessage, TextResources.LabelError, "IxSystem", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
                this.CloseDialog(null);
            }
        }
     
        /// <summary>
        /// Compares the versions.
        /// </summary>
        /// <param name="fromVersion">From version.</param>
        /// <param name="toVersion">To version.</param>
        /// <returns>True if compared version are same.</returns>
        private static bool CompareVersions(Version fromVersion, Version toVersion)
        {
            // A missing version on either side counts as a mismatch.
            if (fromVersion == null || toVersion == null)
            {
                return false;
            }
            
            if (fromVersion.Major == toVersion.Major && fromVersion.Minor == toVersion.Minor && fromVersion.Build == toVersion.Build)
            {
                return true;
            }
    
            return false;
        }
    
        /// <summary>
        /// Determines whether [is pes version supported].
        /// </summary>
        /// <returns>True if PES version is supported.</returns>
        private bool IsPesVersionSupported()
        {
            Version fileVersion = new Version(this.pesVersion);
            Version currentVersion = PesVersion.AssemblyVersion();
            // Support needs both the same major, minor and build as the running assembly and a
            // product name that branding accepts. Either check alone is not enough.
            return fileVersion.Major == currentVersion.Major && fileVersion.Minor == currentVersion.Minor && fileVersion.Build == currentVersion.Build && BrandingResourceMapper.IsProductVersionSupported(this.pesProductName);
        }
     
        /// <summary>
        /// Copies the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void Copy(object parameter)
        {
            // Builds tab-separated text with a header row and one CRLF-terminated row per
            // conflicting item, sorted by identifier, then places it on the clipboard.
            StringBuilder sb = new StringBuilder();
            sb.Append("Identifier\t");
            sb.Append("Version\t");
            sb.Append("Status");
            sb.Append("\r\n");
            foreach (var item in this.ConflictItems.OrderBy(i => i.Identifier).ToList())
            {
                sb.Append(item.Identifier + "\t");
                sb.Append(item.Version + "\t");
                sb.Append(item.Status + "\r\n");
            }
     
            Clipboard.SetText(sb.ToString());
        }
     
        /// <summary>
        /// Puts the file server temp.
        /// </summary>
        /// <param name="clientFilepath">The client filepath.</param>
        /// <param name="fileExtension">The file extension.</param>
        /// <returns>Server file.</returns>
        private static BackgroundWorker PutFileOnServerTemp(string clientFilepath, string fileExtension)
        {
            var transferWorker = new BackgroundWorker();
            // DoWork runs on a pool thread. The worker is passed to the upload call, and its
            // cancellation flag is checked only after the upload returns.
            transferWorker.DoWork += (sender, args) =>
                {
                    var fileTransferClient = (FileTransferClient)ClientContext.Instance.Host.FileTransferClient;
                    var serverFile = fileTransferClient.PutFileNewName(clientFilepath, "$Temp", string.Empty, fileExtension, transferWorker);
                    args.Result = serverFile;
                    // If a cancel was requested during the upload, the file already stored on the
                    // server is deleted and the run is marked cancelled. Result is still set
                    // before this check.
                    if (transferWorker.CancellationPending == true)
                    {
                        FilesHelper.DeleteTempFileFromServer(serverFile);
                        args.Cancel = true;
                    }
                };
            return transferWorker;
        }
     
        /// <summary>
        /// Method to handle exception while file transaction is going on.
        /// </summary>
        /// <param name="message">The exception message.</param>
        private void HandleFileTransferException(string message) 
        {
            // The group's busy flag is cleared and the run is marked failed. This means a later
            // StartFileTransfer call only signals and returns.
            this.viewModel.IsBusy = false;
            this.IsSuccessful = false;
            string headerMessage = "System restore failed";
            // Dispatcher.Invoke runs the message on the UI thread and blocks this thread until the
            // user dismisses it. Only then is WaitHandle signalled.
            Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(null, headerMessage, message, SystemsTextResources.Restore, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, true));
            this.WaitHandle.Set();
        }   
    
        /// <summary>
        /// Called when [validate restore system identifier].
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Scope = "member", Justification = "Ok")]
        private void OnValidateRestoreSystemIdentifier(ServiceInvocation invocation, string systemIdentifier)
        {
            // Runs as the fault handler of the identifier request. It reports the server's reason
            // and releases the lock so the dialog can close without confirmation.
            if (invocation.Result.IsSuccess == false)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, invocation.Result.ReasonForFailure, TextResources.LabelError, "IxSystem", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
                this.IsLock = false;
                return;
            }
        }
     
        /// <summary>
        /// Validates the restore templates.
        /// </summary> 
        private void ValidateRestoreTemplates(string systemIdentifier)
        {
            // All three catalogs loaded in GetFileDescription are sent together for validation.
            var invocation = this.viewModel.Frame.DomainObjectService.ExecuteCommand(new ValidateRestoreTemplatesAndIncludes { Catalog = this.catalog, LocalRefCatalog = this.localRefCatalog, InstanceCatalog = this.instancesCatalog });
            // Success and fault both go to the same handler, which must tell them apart through
            // the invocation's result.
            invocation.ProceedWith(x => this.OnValidateRestoreTemplates(invocation, systemIdentifier));
            invocation.HandleFaults(x => this.OnValidateRestoreTemplates(invocation, systemIdentifier));
        }
     
        /// <summary>
        /// Called when [restore executed].
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="serverpath">The serverpath.</param>
        private void OnRestoreExecuted(ServiceInvocation invocation, string serverpath)
        {
            // A failed restore is reported with the node's identifier in the detail line and marks
            // the run unsuccessful. The cleanup below runs in either case.
            if (invocation.Result.IsSuccess == false)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, invocation.Result.ReasonForFailure, string.Format(CultureInfo.InvariantCulture, SystemsTextResources.DetailInformation, ((Node)this.Model).Identifier, SystemsTextResources.Restore), "IxSystem",  MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
                this.IsSuccessful = false;
            }
    
            // Clearing both flags lets CloseDialog close directly, and stops it from sending
            // CancelRestore for work that has already ended.
            this.IsInServerProcess = false;
            this.IsLock = false;
            // The uploaded temp file is removed from the server after the restore ends, whether it
            // succeeded or failed. An empty path skips the delete.
            if (!string.IsNullOrEmpty(serverpath))
            {
               FilesHelper.DeleteTempFileFromServer(serverpath); 
            }
        }
     
        /// <summary>
        /// Closes the dialog.
        /// </summary>
        /// <param name="parameter">Command parameter.</param>
        protected override void CloseDialog(object parameter)
        {
            if (!this.IsLock)
            {
                base.CloseDialog(parameter);
                return;
            }
    
            string message = string.Format(CultureInfo.CurrentCulture, SystemsTextResources.CancelBackupConfirmationMessage, SystemsTextResources.RestoreOperation);
            var result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, message, string.Format(CultureInfo.CurrentCulture, TextResources.DetailInformation, ((Node)this.Model).Identifier, SystemsTextResources.RestoreInProgress), "IxSystem", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            // Cancellations are sent only on Yes. The dialog still closes below whichever button
            // is chosen.
            if (result == MessageBoxResult.Yes)
            {
                if (this.IsInServerProcess)
                {
                    // CancelRestore goes to the server only while a server-side restore is
                    // running, and targets the node being restored.
                    this.viewModel.Frame.DomainObjectService.ExecuteCommand(new CancelRestore { Target = this.Model });
                }
    
                // The worker reference is checked as well, because it is cleared when a transfer
                // completes.
                if (this.IsInFileTransferProcess && this.FileTransferWorker != null)
                {
                    this.FileTransferWorker.CancelAsync();
                }
            } 
            base.CloseDialog(parameter);
        }
     
        /// <summary>
        /// Determines whether [is include conflicted] [the specified valid templates].
        /// </summary>
        /// <param name="validatedTemplates">The validated templates.</param>
        /// <param name="validatedIncludes">The validated Includes.</param>
        /// <returns>False if includes Conflicted.</returns> 
        private bool CheckTemplatesAndIncludes(XNode validatedTemplates, XNode validatedIncludes, XNode validatedInstances)
        {
            // The three result documents are read in order: Template elements of the templates,
            // Content elements of the includes, then Template elements of the instances. Each
            // becomes one row in Items.
            foreach (var element in validatedTemplates.XPathSelectElements("//Template"))
            {
                var item = new RestoreCatalogItemViewModel(this.Frame, element);
                this.Items.Add(item);
            }
     
            foreach (var element in validatedIncludes.XPathSelectElements("//Content"))
            {
                var item = new RestoreCatalogItemViewModel(this.Frame, element);
                this.Items.Add(item);
            }
     
            foreach (var element in validatedInstances.XPathSelectElements("//Template"))
            {
                var item = new RestoreCatalogItemViewModel(this.Frame, element);
                this.Items.Add(item);
            }
     
            // Every item, including any added by an earlier call, must be "OK" for this to return
            // true. An empty collection also returns true.
            return this.Items.All(i => i.Status == "OK");  
        }
     
        /// <summary>
        /// Gets the context help.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>Help content for restore wizard</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Every help request from this dialog opens the same restore-backup topic.
            return new HelpContext("SE.RestoreModelBackUp", false);
        }
     
        /// <summary>
        /// Determines whether the specified item can handle.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>True if can handle help content.</returns> 
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returning true makes this dialog answer help requests for every item and context.
            return true;
        }
     
        /// <summary>
        /// Executes the restore.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ExecuteRestore(object parameter)
        {
            // Without this flag, OK does nothing. When it is set, the dialog closes with OK before
            // the restore command is issued.
            if (this.HasOnlyIncludeConflicts)
            {
                this.CloseDialog(MessageBoxResult.OK);
                this.InvokeRestoreCommand();
            }
        }
     
        /// <summary>
        /// Determines whether [is include version conflicted] [the specified with conflicts].
        /// </summary>
        /// <param name="validateIncludes">The validate includes.</param>
        /// <returns>Returns true if all conflics are include version.</returns>
        private bool CheckAndValidateIncludeVersions(XNode validateIncludes)
        {
            bool withConflicts = false;
            var conflicts = new List<RestoreCatalogItemViewModel>();
            foreach (var item in this.Items)
            {
                // Any item whose status is neither OK nor an include-version conflict (ignoring
                // case) is a blocking conflict, and the method then returns false.
                if (!(string.Equals(item.Status, "OK", StringComparison.OrdinalIgnoreCase) || string.Equals(item.Status, SystemsTextResources.IncludeVersionConflict, StringComparison.OrdinalIgnoreCase)))
                {
                    conflicts.Add(item);
                }
            }
            // Only when nothing is blocking are the include results read from their Status
            // children. Collected statuses are those not exactly "OK", compared case-sensitively.
            if (!conflicts.Any())
            {
                List<string> statusList = new List<string>();
                foreach (var includeElement in validateIncludes.XPathSelectElements("//Content"))
                {
                    var status = includeElement.XPathSelectElement("Status").Value;
                    if (!string.Equals(status, "OK"))
                    {
                        statusList.Add(status);
                    }
                }
                // All over an empty list gives true. So includes with no conflicts, or only
                // include-version conflicts, both return true. Any other include status returns
                // false.
                withConflicts = statusList.All(i => string.Equals(i, SystemsTextResources.IncludeVersionConflict, StringComparison.OrdinalIgnoreCase));
            }
            return withConflicts;
        }
        #endregion
    }
}
