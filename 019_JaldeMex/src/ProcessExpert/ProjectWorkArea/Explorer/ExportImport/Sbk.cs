/*
 * Static helpers for .sbk export and import files. Save and Load show file dialogs and return a
 * client path, or null when the user picks nothing. Download and Upload take such client paths.
 * Download copies a server temp file to the client on a background worker and then deletes the
 * server copy. Upload checks that a client file exists, puts it in server temp storage on a
 * background worker, and hands the worker's result string to a callback. Both transfer methods
 * return as soon as the worker starts, before the transfer finishes.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ExportImport
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using ClientEssentials.Extensions;
    using ClientEssentials.UIFramework.Helpers;
    using CommonResources;
    using Resources = CommonResources.Resources;
    using Microsoft.Win32;

    /// <summary>
    /// Class that supports saving/opening .sbk files
    /// </summary>
    public static class Sbk
    {
        /// <summary>
        /// Memorizes the .sbk extension.
        /// </summary>
        public const string Extension = "*.sbk";

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>the save file path</returns>
        public static string Save()
        {
            // The filter expands to "Export Files (*.sbk)|*.sbk", the display-text and pattern
            // pair that the dialog filter expects. FilterIndex is 1-based, so it selects that
            // single entry.
            SaveFileDialog saveFileDialog = new SaveFileDialog
                                {
                                    Title = Resources.TextResources.Export,
                                    Filter = string.Format(CultureInfo.InvariantCulture, "{0}|{1}", "Export Files (*.sbk)", Extension),
                                    FilterIndex = 1
                                };

            // ShowDialog returns a nullable bool. Cancel or closing the dialog gives a value other
            // than true, so callers must handle a null return.
            if (saveFileDialog.ShowDialog() != true || string.IsNullOrEmpty(saveFileDialog.FileName))
            {
                return null;
            }

            return saveFileDialog.FileName;
        }

        /// <summary>
        /// Downloads the specified server file.
        /// </summary>
        /// <param name="serverFile">The server file.</param>
        /// <param name="clientFile">The client file.</param>
        public static void Download(string serverFile, string clientFile)
        {
            // The returned worker does not run until RunWorkerAsync, which lets the completion
            // handler be attached first.
            BackgroundWorker bw = FilesHelper.GetFileFromServerTemp(serverFile, clientFile);

            bw.RunWorkerCompleted += (c, d) =>
                {
                    // RunWorkerCompleted fires after both success and error, so the server temp
                    // file is removed either way.
                    FilesHelper.DeleteTempFileFromServer(serverFile);
                };
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Uploads the specified client file.
        /// </summary>
        /// <param name="clientFile">The client file.</param>
        /// <param name="postAction">The post action.</param>
        /// <exception cref="System.IO.FileNotFoundException">exception</exception>
        public static void Upload(string clientFile, Action<string> postAction)
        {
            // A missing file fails here synchronously in the caller, instead of later inside the
            // worker.
            if (!File.Exists(clientFile))
            {
                throw new FileNotFoundException();
            }

            // The server temp file receives the client file's extension, for example ".sbk".
            BackgroundWorker backgroundWorker = FilesHelper.PutFileOnServerTemp(clientFile, Path.GetExtension(clientFile));
            backgroundWorker.RunWorkerCompletedSafe(
              (sender, args) =>
              {
                  // postAction runs only on completion, after Upload has already returned, and
                  // receives args.Result converted to a string.
                  postAction(args.Result.ToString());
              });

            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        /// <returns>the path of the sbk file</returns>
        public static string Load()
        {
            // With Multiselect off, FileName holds the single chosen path.
            OpenFileDialog openFileDialog = new OpenFileDialog
                          {
                              Title = Resources.TextResources.Import,
                              Filter = string.Format(CultureInfo.InvariantCulture, "{0}|{1}", "Import Files (*.sbk)", Extension),
                              FilterIndex = 1,
                              Multiselect = false
                          };

            // Uses the same null-on-cancel contract as Save.
            if (openFileDialog.ShowDialog() != true || string.IsNullOrEmpty(openFileDialog.FileName))
            {
                return null;
            }

            return openFileDialog.FileName;
        }
    }
}
