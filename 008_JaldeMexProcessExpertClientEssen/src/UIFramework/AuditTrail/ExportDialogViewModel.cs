/*
 * Lets the user pick a CSV destination and a date range, then asks the server to produce an audit
 * export and downloads the result to that path. The constructor and the reset command fill in
 * defaults: the last used save folder plus a fixed file name, and a range from yesterday to
 * tomorrow. Export first asks before overwriting, then checks that the target folder exists, and
 * then sends an AuditExport command. If the command succeeds, a background worker copies the
 * server's temporary file to Destination. When the copy completes, the server copy is deleted and
 * the local folder is opened.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Input;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.AuditTrail
{
    public class ExportDialogViewModel : ObservableViewModelBase, IContextualHelpProvider
    {
        private RelayCommand destinationCommand;
        private RelayCommand resetCommand;
        private RelayCommand exportCommand;

        /// <summary>
        /// Default file name, joined to the last used save folder; the destination picker can
        /// replace the whole path.
        /// </summary>
        private const string OutputFilename = "Notifications.csv";

        /// <summary>
        ///     Gets or sets the destination file path.
        /// </summary>
        [RaisePropertyChanged]
        public string Destination { get; set; }

        [RaisePropertyChanged]
        public DateTime StartDateTime { get; set; }

        [RaisePropertyChanged]
        public DateTime EndDateTime { get; set; }

        [RaisePropertyChanged]
        public bool CloseDialog { get; set; }

        /// <summary>
        /// Each command is created on the first read and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand DestinationCommand => destinationCommand ?? (destinationCommand = new RelayCommand(DestinationCommandExecute));

        public ICommand ResetCommand => resetCommand ?? (resetCommand = new RelayCommand(ResetCommandExecute));

        public ICommand ExportCommand => exportCommand ?? (exportCommand = new RelayCommand(ExportCommandExecute));

        public ExportDialogViewModel()
        {
            CloseDialog = false;
            ResetToDefaultValues();
        }

        private void ResetToDefaultValues()
        {
            Destination = Path.Combine(FilesHelper.GetLastUsedSavePath(), OutputFilename);
            // Example: opened on day D, the range runs from D-1 00:00 to D+1 00:00, so it covers
            // all of yesterday and all of today.
            StartDateTime = DateTime.Today.AddDays(-1);
            EndDateTime = DateTime.Today.AddDays(1);
        }

        private void DestinationCommandExecute()
        {
            // The picker opens in the folder of the current Destination; the filter and extension
            // limit it to CSV files.
            var dialog = new SaveFileDialog
            {
                Filter = TextResources.SupportedFileTypeSingleCsv,
                DefaultExt = ".csv",
                InitialDirectory = Path.GetDirectoryName(Destination)
            };

            // ShowDialog returns a bool?, and only an explicit true replaces Destination;
            // cancelling keeps the previous path.
            if (dialog.ShowDialog() == true)
                Destination = dialog.FileName;
        }

        private void ResetCommandExecute()
        {
            ResetToDefaultValues();
        }

        private void ExportCommandExecute()
        {
            // Check if file already exists
            if (File.Exists(Destination) &&
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, string.Format(CultureInfo.CurrentCulture, TextResources.FileAlreadyExists, Destination),
                    BrandingResourceMapper.ProductName, null, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question,
                    System.Windows.MessageBoxResult.No) != System.Windows.MessageBoxResult.Yes)
                return;

            // GetDirectoryName gives null for a root path, which is reported through the same
            // message as a missing folder.
            var filePath = Path.GetDirectoryName(Destination);
            if (filePath is null || !Directory.Exists(filePath))
            {
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null,
                    string.Format(CultureInfo.CurrentCulture, TextResources.DirectoryDoesntExists, filePath),
                    BrandingResourceMapper.ProductName, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation,
                    System.Windows.MessageBoxResult.OK);
                return;
            }

            // The command carries only the date range; the server writes the file and returns its
            // server-side name as a ResultObject<string>.
            var service = new DomainObjectService();
            var invocation =
                service.ExecuteCommand(
                    new AuditExport
                    {
                        StartDateTime = StartDateTime,
                        EndDateTime = EndDateTime
                    });

            // execute command
            invocation.ProceedWith(res =>
                                   {
                                       // On failure nothing is downloaded and no message is shown
                                       // from this callback.
                                       if (res.IsSuccess)
                                       {
                                           // get file
                                           var serverFilename = ((ResultObject<string>)invocation.Result).Result;
                                           var getFileBackgroundWorker = FilesHelper.GetFileFromServerTemp(serverFilename, Destination);
                                           // The handler is attached before RunWorkerAsync, so the
                                           // cleanup runs only after the transfer has finished.
                                           getFileBackgroundWorker.RunWorkerCompleted += (a, b) => HandleFileTransferCompleted(serverFilename);
                                           getFileBackgroundWorker.RunWorkerAsync();
                                       }
                                   });

            // Runs right after the command is dispatched, before its result arrives, so the folder
            // is remembered even if the export later fails.
            FilesHelper.UpdateLastUsedSavePath(Path.GetDirectoryName(Destination));
            
            // Signals the dialog to close while the server command and the download may still be
            // running.
            CloseDialog = true;
        }

        private void HandleFileTransferCompleted(string serverFilename)
        {
            // The server's temporary copy is deleted first; then the destination folder is opened
            // in the shell if it still exists.
            FilesHelper.DeleteTempFileFromServer(serverFilename);

            var path = Path.GetDirectoryName(Destination);
            if (path != null && Directory.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
            }
        }

        /// <summary>
        /// Returns the same help key for every item and invoke context.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // currently one UI form is mapped to different help contexts, hence need to use this way of filling help context
            return new HelpContext(@"Notificationpanel");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
