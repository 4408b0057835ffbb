namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Win32;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.FileTransfer;
    using JaldeMex.ProcessExpert.ServiceCommunication;

    /// <summary>
    /// Convenient methods so a component can react to client's attempts to read a file from the file system.
    /// </summary>
    public class FilesHelper
    {
        /// <summary>
        /// Processes the select file.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="selectFile">The select file.</param>
        public static void ProcessSelectFile(IDomainObjectService service, SelectFile selectFile)
        {
            // The dialog and the upload run on a separate STA thread, so the caller returns before the
            // user picks a file.
            var thread = new Thread(() =>
            {
                var replyObject = new SelectFileReply();
                var openFileDialog = new OpenFileDialog
                {
                    Title = selectFile.Message,
                    DefaultExt = selectFile.DefaultExtension,
                    Filter = selectFile.Filter
                };

                // ShowDialog returns null or false on cancel; the reply is still posted, only
                // without a path or identifier.
                try
                {
                    bool? result = openFileDialog.ShowDialog();
                    if (result == true)
                    {
                        var fileTransferClient = ClientContext.Instance.Host.FileTransferClient;
                        replyObject.ServerFilepath = fileTransferClient.PutFile(openFileDialog.FileName, selectFile.KnownFolder, selectFile.RelativePath);
                        replyObject.Identifier = openFileDialog.SafeFileName;
                    }
                }
                catch (Exception ex)
                {
                    ClientContext.Instance.Logger.LogException(LogLevel.Error, ex.Message, ex);
                }

                // Feedback is always posted, so the service receives a reply even when nothing was
                // selected.
                service.PostFeedback(replyObject);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Creates a background worker used to get a file from the server. The client contains a copy of the file.
        /// </summary>
        /// <returns>A background worker to perform the download of the file from the server to the client.</returns>
        /// <param name="serverFileName">The file name, the server contains.</param>
        /// <param name="clientFilepath">The full file path with name on the client.</param>
        public static BackgroundWorker GetFileFromServerTemp(string serverFileName, string clientFilepath)
        {
            // Files are read from the "$Temp" known folder, with the server file name used as the
            // relative path.
            return GetFileFromServer("$Temp", serverFileName, clientFilepath);
        }

        /// <summary>
        /// Gets the file from server.
        /// </summary>
        /// <param name="knownFolder">The known folder where the file is located.</param>
        /// <param name="relativePath">The relative path to the file.</param>
        /// <param name="clientFilepath">The client file path to store the locally copy.</param>
        /// <returns>A background worker to perform the operation.</returns>
        public static BackgroundWorker GetFileFromServer(string knownFolder, string relativePath, string clientFilepath)
        {
            var worker = new BackgroundWorker();
            // The returned worker does nothing until the caller runs it with RunWorkerAsync.
            worker.DoWork += (sender, args) =>
            {
                var fileTransferClient = ClientContext.Instance.Host.FileTransferClient;
                fileTransferClient.GetFile(clientFilepath, knownFolder, relativePath);
            };
            return worker;
        }

        /// <summary>
        /// Creates a backgroundworker to work the put file on server temp function.
        /// </summary>
        /// <param name="clientFilepath">The client filepath.</param>
        /// <param name="fileExtension">The file extension.</param>
        /// <returns>The backgroundworker to work the put files with the file extension in a separate thread.</returns>
        public static BackgroundWorker PutFileOnServerTemp(string clientFilepath, string fileExtension)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, args) =>
                {
                    var fileTransferClient = ClientContext.Instance.Host.FileTransferClient;
                    try
                    {
                        // A new name is generated on the server, and it is returned through
                        // args.Result for the RunWorkerCompleted handler.
                        args.Result = fileTransferClient.PutFileNewName(clientFilepath, "$Temp", string.Empty, fileExtension);
                    }
                    catch (IOException ex)
                    {
                        worker = null;
                        throw ex;
                    }
                };
            return worker;
        }

        /// <summary>
        /// Deletes a temporary server file if existing.
        /// </summary>
        /// <param name="serverFileName">The full name of the server file.</param>
        public static void DeleteTempFileFromServer(string serverFileName)
        {
            var fileTransferClient = ClientContext.Instance.Host.FileTransferClient;
            // The existence check makes deleting an absent file a no-op.
            if (fileTransferClient.FileExists("$Temp", serverFileName))
            {
                fileTransferClient.DeleteFile("$Temp", serverFileName);
            }
        }

        /// <summary>
        /// Retrieves the path to the dialog box resulting from the last use.
        /// </summary>
        /// <returns>The hard coded My documents folder, if none is found</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required")]
        public static string GetLastUsedSavePath()
        {
            // The file name is appended to the temp path by string concatenation, so Combine
            // receives only one argument.
            string fileName = Path.Combine(Path.GetTempPath() + "LastUsedPath.txt");
            try
            {
                if (File.Exists(fileName))
                {
                    string path = File.ReadAllText(fileName);
                    // An empty file or a folder that no longer exists falls back to the Personal
                    // folder.
                    if (path.Length > 0 && Directory.Exists(path))
                    {
                        return path;
                    }
                }

                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            catch (Exception ex)
            {
                ClientContext.Instance.Logger.LogException(LogLevel.Error, ex.Message, ex);
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        /// <summary>
        /// Logs last used path to a specified location for future use.
        /// </summary>
        /// <param name="path">The path to store</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required")]
        public static void UpdateLastUsedSavePath(string path)
        {
            // Create a file to write to.
            string tempPath = Path.GetTempPath();
            string fileName = Path.Combine(tempPath + "LastUsedPath.txt");

            try
            {
                // The path is stored as plain text, overwriting the previous value; a null path
                // writes an empty file.
                File.WriteAllText(fileName, path);
            }
            catch (Exception ex)
            {
                ClientContext.Instance.Logger.LogException(LogLevel.Error, ex.Message, ex);
            }
        }
    }
}
