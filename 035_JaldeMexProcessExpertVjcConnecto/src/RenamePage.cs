/*
 * Renames a page in the local content folder in two stages. BeforeExecution downloads the server
 * files listed in LoadFilesFromServer to temporary files. Execute first moves those into
 * LocalPath, replacing existing files, and then renames each old page file, one per page file
 * extension, to the new name. The per-extension loop runs after the moves, so a file that has just
 * been downloaded is already present under the new name and is kept, and the old file is deleted
 * instead.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;

    using FoundationUtils;
    using RepositoryCache;
    using Tools;
    using Repository.VmCommands;
    using VmEssentials.Commands;

    /// <summary>
    /// Command Class for Renaming page
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class RenamePage : AccessContent
    {
        /// <summary>
        /// Maps a file name relative to LocalPath to the temporary path that DownloadFileToTemp
        /// returned. It stays null when LoadFilesFromServer is null, and Execute then skips the
        /// move stage.
        /// </summary>
        private Dictionary<string, string>? filesDownloadedToVm { get; set; }

        /// <summary>
        /// Gets or sets the old name of the page
        /// </summary>
        /// <value>
        /// The name of the old page.
        /// </value>
        [DataMember]
        public string? OldPageName { get; set; }

        /// <summary>
        /// Gets or sets the new name for page.
        /// </summary>
        /// <value>
        /// The name of the new page.
        /// </value>
        [DataMember]
        public string? NewPageName { get; set; }

        /// <summary>
        /// Key is the destination file name within LocalPath; value is what is passed to the
        /// connector's DownloadFileToTemp.
        /// </summary>
        [DataMember]
        public Dictionary<string, string>? LoadFilesFromServer { get; set; }

        /// <summary>
        /// Pre Processing work before execute()
        /// </summary>
        protected override void BeforeExecution()
        {
            if (LoadFilesFromServer != null)
            {
                filesDownloadedToVm = new Dictionary<string, string>();
                // The value is null when Connector is null; such entries are skipped later because
                // their temporary path is empty.
                LoadFilesFromServer.ForEach(filesInfo => filesDownloadedToVm.Add(filesInfo.Key, Connector?.DownloadFileToTemp(filesInfo.Value)));
            }

            // The base pre-processing runs only after all downloads have finished.
            base.BeforeExecution();
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>ToolCommandResultBase</returns>
        protected override ToolCommandResultBase Execute()
        {
            if (LocalPath != null)
            {
                if (filesDownloadedToVm != null)
                {
                    // Move downloaded Temp Files to Final file and remove Old File
                    filesDownloadedToVm.ForEach(filesInfo =>
                    {
                        if (!string.IsNullOrWhiteSpace(filesInfo.Value) && File.Exists(filesInfo.Value))
                        {
                            string finalPageFilesPath = Path.Combine(LocalPath!, filesInfo.Key);
                            if (!IsInsideFolder(LocalPath!, finalPageFilesPath))
                            {
                                // Returning here skips only this entry; the remaining downloaded
                                // files are still moved.
                                return;
                            }

                            // The existing destination is deleted first because File.Move throws
                            // when its target already exists.
                            if (File.Exists(finalPageFilesPath))
                            {
                                Connector!.Logger.Trace("RenamePage Delete old file:" + finalPageFilesPath);

                                File.Delete(finalPageFilesPath);
                            }

                            File.Move(filesInfo.Value, finalPageFilesPath);
                            Connector!.Logger.Trace("RenamePage Move temp file to dest file:" + finalPageFilesPath);
                        }
                    });
                }

                // Now rename the OldPageFiles to NewPageFile
                foreach (var fileExtension in FileTypes.PageFileExtensions)
                {
                    var oldPageFilePath = (Path.Combine(LocalPath, OldPageName + fileExtension));
                    var newPageFilePath = (Path.Combine(LocalPath, NewPageName + fileExtension));
                    if (!IsInsideFolder(LocalPath, oldPageFilePath) || !IsInsideFolder(LocalPath, newPageFilePath))
                    {
                        continue;
                    }

                    // Old present and new absent: move. Both present with different full paths:
                    // the new file wins and the old one is deleted. A rename that differs only in
                    // case, such as "Pump" to "pump", resolves to the same path under the
                    // case-insensitive comparison, so neither branch runs.
                    if (!File.Exists(newPageFilePath) && File.Exists(oldPageFilePath))
                    {
                        File.Move(oldPageFilePath, newPageFilePath);
                        Connector!.Logger.Trace("RenamePage Move File:" + oldPageFilePath);
                    }
                    else if(File.Exists(oldPageFilePath)
                        && !string.Equals(Path.GetFullPath(oldPageFilePath), Path.GetFullPath(newPageFilePath), StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(oldPageFilePath);
                        Connector!.Logger.Trace("RenamePage Delete File:" + oldPageFilePath);
                    }
                }
            }

            Behavior = Behavior.CacheOnly;

            ToolCommandResultBase result = new AccessContentResult
            {
                HasSucceeded = true
            };

            return result;
        }

        /// <summary>
        /// Same containment test as in DeletePage: with folder "C:\\w", "C:\\w\\p" passes and
        /// "C:\\w2\\p" fails, and the comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            var baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
