/*
 * Keeps a bounded set of minidumps for the current process in a per-process subfolder. The shared
 * Instance must be initialized with a root folder, the number of files to keep and a default dump
 * type; without a usable folder, CreateMiniDump does nothing. After initialization and after each
 * dump, the oldest .dmp files by creation time are deleted until no more than the configured count
 * remain. Failures while creating the folder, deleting files or cleaning up are logged or
 * swallowed rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Permissions;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public class MiniDumpManager
    {
        private static readonly Lazy<MiniDumpManager> LazyInstance = new Lazy<MiniDumpManager>(() => new MiniDumpManager());
        private string dumpFolder;
        private volatile bool isInitialized;

        private int dumpCount;
        private uint miniDumpTypeValue;

        #region Constructor

        private MiniDumpManager()
        {
            
        }
        #endregion

        #region Public Properties

        public static MiniDumpManager Instance { get { return LazyInstance.Value; } }

        #endregion

        #region Public Methods

        [ SecurityPermission(SecurityAction.Demand, UnmanagedCode=true) ]
        public void Initialize(string dumpFolderPath, int dumpFilesCount, uint miniDumpType)
        {
            var processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            // Dumps go to root\processName, so processes sharing a root keep separate quotas.
            dumpFolder = Path.Combine(dumpFolderPath, processName);
            dumpCount = dumpFilesCount;
            miniDumpTypeValue = miniDumpType;
            EnsureDumpFolder();
            CleanupIfRequired();
        }

        public void CreateMiniDump(uint miniDumpType)
        {
            if(isInitialized)
            {
                // The success flag from Dump is ignored, and cleanup runs either way.
                MiniDump.Dump(dumpFolder, miniDumpType);
                CleanupIfRequired();
            }
        }

        public void CreateMiniDump()
        {
            CreateMiniDump(miniDumpTypeValue);
        }
        #endregion

        #region Private Methods
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="OK here")]
        private void EnsureDumpFolder()
        {
            // Set first and cleared only if creation fails, so an existing folder and a newly
            // created one both count as initialized.
            isInitialized = true;
            if(!Directory.Exists(dumpFolder))
            {
                try
                {
                    Directory.CreateDirectory(dumpFolder);
                }
                catch
                {
                    isInitialized = false;
                }
            }
            return;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="OK here")]
        private void CleanupIfRequired()
        {
            try
            {
                var files = Directory.GetFiles(dumpFolder, "*.dmp", SearchOption.TopDirectoryOnly).ToList();
                var fileCount = files.Count;
                if(fileCount > dumpCount )
                {
                    var items = files.Select(
                            p => new Tuple<string, DateTime>(p, File.GetCreationTime(p))).ToList();
                    // Sorts oldest first. The comparer never returns 0, so files with equal
                    // creation times end up in arbitrary order.
                    items.Sort((t1, t2) => t1.Item2 < t2.Item2 ? -1 : 1);
                    // Example: keeping 3 out of 5 files deletes the two oldest. A file that cannot
                    // be deleted stays counted and the loop moves to the next oldest. If the list
                    // runs out, ElementAt throws and the outer catch logs it.
                    while (files.Count > dumpCount)
                    {
                        var topItem = items.ElementAt(0);
                        items.RemoveAt(0); // let's remove it anyway
                        if(DeleteDumpFile(topItem.Item1))
                        {
                            files.Remove(topItem.Item1);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                ConsoleManager.WriteToConsole(ex, Loggers.Infrastructure);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="OK here")]
        private static bool DeleteDumpFile(string path)
        {
            // A file that is already gone counts as deleted.
            if(!File.Exists(path))
                return true;

            try
            {
                File.Delete(path);
                return true;
            }
            catch(Exception ex)
            {
                ConsoleManager.WriteToConsole(ex, Loggers.Infrastructure);
                return false;
            }
        }
        #endregion
    }

}
