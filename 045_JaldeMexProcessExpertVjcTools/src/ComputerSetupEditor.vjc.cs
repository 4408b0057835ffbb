using System;
using System.Security.Permissions;
using ManagedWinapi.Windows;
using WindowsInput;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public partial class ComputerSetupEditor
    {
        /// <summary>
        /// Has the running editor write its changes to the file it was opened on: its window is
        /// closed, and the editor's save prompt (titled SaveModalWindowTitle) is confirmed.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public void Save()
        {
            if (SetupProcess == null || SetupProcess.HasExited)
            {
                return;
            }

            var editorWindow = new SystemWindow(SetupProcess.MainWindowHandle);
            editorWindow.SendClose();
            foreach (var window in SystemWindow.AllToplevelWindows)
            {
                if (window.Title == SaveModalWindowTitle && window.Process != null && window.Process.Id == SetupProcess.Id)
                {
                    window.SetFocus();
                    InputSimulator.SimulateKeyPress(VirtualKeyCode.RETURN);
                }
            }

            SetupProcess.WaitForExit(10000);
            lastSavedTimestamp = DateTime.Now;
        }
    }
}
