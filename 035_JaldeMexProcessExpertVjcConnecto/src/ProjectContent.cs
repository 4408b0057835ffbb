namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Microsoft.Win32;
    using ProcessExpert.FoundationUtils;
    using ProcessExpert.Repository.VmCommands;
    using ProcessExpert.Vjc.Tools;
    using ProcessExpert.VmEssentials.Connector;

    /// <summary>
    /// Holds methods for extracting project content.
    /// </summary>
    internal static partial class ProjectContent
    {
        #region Fields
        /// <summary>
        /// Holds the local directory where the data is stored.
        /// </summary>
        private static readonly string LocalPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JaldeMex", GetProductNameWithVersionFromRegistry(), "VjcRepository");
        #endregion Fields

        #region Methods
        /// <summary>
        /// Extract a exported project in the local Vjc Repository
        /// </summary>
        /// <param name="ctzFile">File name of the exported project</param>
        /// <param name="name">Name of the project</param>
        /// <returns>New project</returns>
        internal static VjcProject ExtractLocally(string ctzFile, string name)
        {
            string projectLocation = CombineWithinFolder(LocalPath, name);
            // An earlier restore under the same name is cleared first so the restore starts from
            // an empty location.
            DeleteExisting(name, projectLocation);
            // The restore runs on a dedicated thread, and any exception it throws is rethrown
            // here.
            VjcProject newProject = RunSynchronously(
                () => VjcSession.Installed.RestoreProject(ctzFile, name, projectLocation));
            return newProject;
        }

        /// <summary>
        /// Extract include project in the local Vjc Repository
        /// </summary>
        /// <param name="connector">Tool connector used</param>
        /// <param name="include">Include infos</param>
        /// <returns>New project</returns>
        private static VjcProject ExtractLocally(this ToolConnectorBase connector, IncludeInfo include)
        {
            VjcProject proj = connector.CheckGetInclude(include);
            VjcSession.Installed.LinkProject(proj);
            return proj;
        }

        /// <summary>
        /// Extract include project in the User directory (Documents)
        /// </summary>
        /// <param name="connector">Tool connector used</param>
        /// <param name="include">Include infos</param>
        /// <returns>New project</returns>
        private static VjcProject ExtractToUser(this ToolConnectorBase connector, IncludeInfo include)
        {
            VjcProject proj = connector.CheckGetInclude(include);

            // The project stays in the local cache; only its content is linked into the user area.
            VjcSession.Installed.LinkContentToUser(proj.Location, proj.Name, false);

            return proj;
        }

        /// <summary>
        /// Check if the include is in the local repository, else extract it.
        /// </summary>
        /// <param name="connector">Tool connector used</param>
        /// <param name="include">Include infos</param>
        /// <returns>The project</returns>
        private static VjcProject CheckGetInclude(this ToolConnectorBase connector, IncludeInfo include)
        {
            string nameAndSignature = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", include.Name, include.Signature);
            // When NameWithSignature is set, Name already carries the signature and is used
            // unchanged as the cache folder name.
            if (include.NameWithSignature)
            {
                nameAndSignature = include.Name;
            }

            // The name comes from include data, so it goes through the containment check before
            // anything is created or deleted under it.
            string intermediateProjLocation = CombineWithinFolder(LocalPath, nameAndSignature);
            // An existing folder is taken as a complete cache hit and reused without comparing its
            // content; a failed fetch below leaves no folder behind.
            if (Directory.Exists(intermediateProjLocation))
            {
                return new VjcProject(include.Name, intermediateProjLocation);
            }

            // Removes older copies of the same include whose suffix has the GUID shape, so only
            // the signature about to be fetched stays cached.
            DeleteCached(include);

            // Path.GetTempFileName returns a full path and creates an empty file, so Path.Combine
            // yields that path and the Temporary folder is ignored.
            string temporaryFilePath = Path.Combine(FoundationUtils.Configuration.Folders.Temporary, Path.GetTempFileName());
            try
            {
                VjcProject proj;
                if (!include.IsCtzExtracted)
                {
                    connector.FileTransferClient.GetFile(temporaryFilePath, "$ContentRepository", include.ContentPath);
                    proj = new VjcProject(include.Name, intermediateProjLocation);
                    RunSynchronously(() => proj.CreateExtracted(temporaryFilePath));
                }
                else
                {
                    // Extracted files are fetched one by one from the folder that holds
                    // ContentPath, keeping their relative names.
                    string ctzExtractedDir = Path.GetDirectoryName(include.ContentPath);

                    proj = new VjcProject(include.Name, intermediateProjLocation);
                    if (!Directory.Exists(intermediateProjLocation))
                    {
                        Directory.CreateDirectory(intermediateProjLocation);
                    }

                    foreach (string fileName in include.CtzExtractedFiles)
                    {
                        // Each target passes through CombineWithinFolder, so a file name with ".."
                        // cannot be written outside the project folder.
                        connector.FileTransferClient.GetFile(
                            CombineWithinFolder(intermediateProjLocation, fileName),
                            "$ContentRepository",
                            Path.Combine(ctzExtractedDir, fileName));
                    }
                }

                return proj;
            }
            catch
            {
                // A failed fetch removes its partly written folder, so it is not taken as a cache
                // hit later.
                if (Directory.Exists(intermediateProjLocation))
                {
                    Directory.Delete(intermediateProjLocation, true);
                }

                throw;
            }
            finally
            {
                if (File.Exists(temporaryFilePath))
                {
                    File.Delete(temporaryFilePath);
                }
            }
        }

        /// <summary>
        /// Combines a folder with a relative path and ensures the result lies inside that folder.
        /// </summary>
        /// <param name="folder">The containing folder.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <returns>The combined full path.</returns>
        private static string CombineWithinFolder(string folder, string relativePath)
        {
            string folderFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Path.GetFullPath resolves any ".." segments, so a name such as "..\x" is rejected
            // here rather than escaping LocalPath. The trailing separator on folderFull makes a
            // sibling folder like "VjcRepositoryX" fail the prefix test.
            string combined = Path.GetFullPath(Path.Combine(folder, relativePath));
            if (!combined.StartsWith(folderFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The path '{0}' is outside of '{1}'.", relativePath, folder), "relativePath");
            }

            return combined;
        }

        /// <summary>
        /// Delete the Cached copies of VjcProject.
        /// </summary>
        /// <param name="include">Include infos</param>
        private static void DeleteCached(IncludeInfo include)
        {
            if (!Directory.Exists(LocalPath))
            {
                return;
            }

            // Each "?" matches one character, so only folders named "<name>_" plus an 8-4-4-4-12
            // suffix match. Folders with other suffixes are left alone.
            string nameGenericPattern = string.Format(CultureInfo.InvariantCulture, "{0}_????????-????-????-????-????????????", include.Name);
            foreach (string subdirectoryPath in Directory.EnumerateDirectories(LocalPath, nameGenericPattern))
            {
                DeleteExisting(include.Name, subdirectoryPath);
            }
        }

        /// <summary>
        /// Delete an existing directory.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="projectLocation">The project location.</param>
        private static void DeleteExisting(string name, string projectLocation)
        {
            VjcProject proj = new VjcProject(name, projectLocation);
            // Clear is only called when the project reports some state, so a missing folder is a
            // no-op.
            if (proj.State != ProjectState.NotCreated)
            {
                proj.Clear();
            }
        }

        /// <summary>
        /// Verify that the list does not contain duplicated name
        /// </summary>
        /// <param name="includes">includes list</param>
        /// <returns>Return true if include name is dublicated</returns>
        private static bool VerfyNoDuplicates(IList<IncludeInfo> includes)
        {
            // Names are compared case-insensitively, so "A" and "a" count as duplicates. Despite
            // the name, this returns true when duplicates exist.
            var dups = includes.GroupBy(inc => inc.Name, StringComparer.OrdinalIgnoreCase).Where(group => group.Count() > 1).ToList();

            if (dups.Any())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Perform IO operation on the synchronization folder.
        /// </summary>
        /// <param name="contentCommand">Access to remote content.</param>
        /// <param name="includeRdb">Flag to include the RDB object.</param>
        /// <returns>Number of synchronized object</returns>
        internal static int SynchronizeFiles(this AccessContent contentCommand, bool includeRdb)
        {
            int synchroCounter = 0;
            // This walks every file under LocalPath; it throws if the folder is missing, which
            // CheckForDirectory lets callers test first.
            var files = Directory.EnumerateFiles(contentCommand.LocalPath, "*.*", SearchOption.AllDirectories);

            // Get the relative names
            var nativeNames = files.Select(f => f.Substring(contentCommand.LocalPath.Length + 1)).ToList();

            // Write files
            var synch =
                nativeNames.Where(f => (includeRdb || !f.EndsWith(".rdb", StringComparison.OrdinalIgnoreCase)) && !contentCommand.Exists(f));
            foreach (var f in synch)
            {
                contentCommand.Add(f);
                Trace.WriteLine("Synchronize: " + f);
                synchroCounter++;
            }

            // Delete Files
            var filesToDelete = contentCommand.FilesStatus.Keys.Except(nativeNames, StringComparer.OrdinalIgnoreCase);
            foreach (var f in filesToDelete)
            {
                contentCommand.Remove(f);
            }

            return synchroCounter;
        }

        /// <summary>
        /// Checks for directory.
        /// </summary>
        /// <param name="contentCommand">The content command.</param>
        /// <returns>True if the directory exists.</returns>
        internal static bool CheckForDirectory(this AccessContent contentCommand)
        {
            return Directory.Exists(contentCommand.LocalPath);
        }

        /// <summary>
        /// Run action synchronously and propagate exceptions
        /// </summary>
        /// <param name="action">Action to run.</param>
        private static void RunSynchronously(Action action)
        {
            RunSynchronously<object>(() =>
            {
                action();
                return null;
            });
        }

        /// <summary>
        /// Run function synchronously and propagate exceptions
        /// </summary>
        /// <typeparam name="T">Return type of the function to run.</typeparam>
        /// <param name="action">Function to run.</param>
        /// <returns>Returns the function return value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic exception propagation mechanism.")]
        private static T RunSynchronously<T>(Func<T> action)
        {
            ThreadInfo<T> info = new ThreadInfo<T>();
            // A new thread is started and joined at once, so the caller blocks until the work ends
            // but the work runs on a fresh thread.
            Thread worker = new Thread(threadInfo =>
            {
                ThreadInfo<T> inf = (ThreadInfo<T>)threadInfo;
                try
                {
                    inf.Result = action();
                }
                catch (Exception ex)
                {
                    inf.Exception = ex;
                }
            });

            worker.Start(info);
            worker.Join();

            if (info.Exception != null)
            {
                // Rethrowing the captured exception resets its stack trace to this line.
                throw info.Exception;
            }

            return info.Result;
        }

        /// <summary>
        /// Retrieve the ProductNameWithVersion from the registry.
        /// </summary>
        /// <returns>ProductNameWithVersion from the registry.</returns>
        public static string GetProductNameWithVersionFromRegistry()
        {
            string productNameWithVersion = string.Empty;
            // This always reads the 64-bit view of HKCU. If the key or value is absent, the result
            // is an empty string, which makes LocalPath end in "JaldeMex\VjcRepository".
            RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
            // The key is opened with read-write permission even though it is only read here.
            RegistryKey protocolKey = baseKey.OpenSubKey(@"SOFTWARE\JaldeMex\Common", RegistryKeyPermissionCheck.ReadWriteSubTree);

            if (protocolKey != null)
            {
                productNameWithVersion = protocolKey.GetValue("ProductNameWithVersion", string.Empty).ToString();
            }

            Trace.WriteLine("citect Product version Path: " + productNameWithVersion);
            return productNameWithVersion;
        }

        #endregion Methods

        /// <summary>
        /// Holds information about execution thread.
        /// </summary>
        /// <typeparam name="T">Return type of execution thread.</typeparam>
        private class ThreadInfo<T>
        {
            /// <summary>
            /// Gets or sets the result.
            /// </summary>
            /// <value>The result.</value>
            public T Result { get; set; }

            /// <summary>
            /// Gets or sets the exception.
            /// </summary>
            /// <value>The exception.</value>
            public Exception Exception { get; set; }
        }
    }
}
