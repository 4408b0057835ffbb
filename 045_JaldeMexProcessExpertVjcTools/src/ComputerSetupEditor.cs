/*
 * Runs ComputerSetupEditor.exe from the configured bin folder on one file and tells whether that
 * file has changes. Open starts the process with the path as an -i argument and records the start
 * time. IsDirty then looks for an asterisk in the process's main window title, or for a file write
 * newer than that time. Close kills a process that is still running. Open must run before IsDirty,
 * because IsDirty reads SetupProcess and the stored path.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using ManagedWinapi.Windows;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public partial class ComputerSetupEditor
    {
        private const string SetupEditorExecutableName = "ComputerSetupEditor.exe";
        private const string SaveModalWindowTitle = "Computer Setup Editor";

        private readonly string setupEditorPath;
        private string citectFilePath;
        /// <summary>
        /// Set only by Open, so IsDirty compares file writes against the launch time, not a later
        /// save.
        /// </summary>
        private DateTime lastSavedTimestamp;

        public Process SetupProcess { get; private set; }

        public ComputerSetupEditor(VjcConfiguration config)
        {
            setupEditorPath = Path.Combine(config.BinFolder, SetupEditorExecutableName);
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public void Close()
        {
            if (SetupProcess != null && !SetupProcess.HasExited)
            {
                SetupProcess.Kill();
                SetupProcess = null;
            }
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public void Open(string path)
        {
            citectFilePath = path;
            // Example: the path C:\Data\setup.ini gives -i"C:\Data\setup.ini"; the quotes keep a
            // path with spaces as one argument.
            string commandLineArgs = string.Format(CultureInfo.InvariantCulture, "-i\"{0}\"", citectFilePath);

            SetupProcess = Process.Start(setupEditorPath, commandLineArgs);
            lastSavedTimestamp = DateTime.Now;
        }

        public bool IsDirty
        {
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            get
            {
                var setupEditor = new SystemWindow(SetupProcess.MainWindowHandle);
                return setupEditor.Title.Contains("*") || File.GetLastWriteTime(citectFilePath) > lastSavedTimestamp;
            }
        }
    }
}
