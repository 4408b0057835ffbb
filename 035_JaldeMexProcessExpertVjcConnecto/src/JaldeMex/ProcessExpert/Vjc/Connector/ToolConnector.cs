/*
 * Hosts the supervision tool's studio and graphics builder windows inside two panel windows
 * supplied by the host, and runs the tool's lifecycle during a VM session. PreparationStage stores
 * the panel handles and refuses to run if a CtDraw32 process already exists. Otherwise it writes
 * the updated IDE layout from an embedded resource, optionally prepares the session, reparents
 * both windows and subscribes to restarts so they are reparented again. StopConnector writes the
 * default layout back. The instanceAvailable flag is shared state read by CanExecute,
 * PrepareAfterCanExecute and Release, and the window handles found while reparenting feed
 * GetActiveParticipantWindowHandle.
 */
using ManagedWinapi.Windows;
using JaldeMex.ProcessExpert.GuestAgent.WindowManagement;
using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Connector;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Connector.Utilities;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.ServiceCommunication;
using System.Threading;
using System.IO;
using ConstructorInfo = JaldeMex.ProcessExpert.VmEssentials.Connector.ConstructorInfo;

namespace JaldeMex.ProcessExpert.Vjc.Connector
{
    /// <summary>
    /// Connector class responsible for configuring the tool during a Virtual Machine session.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    [ToolConnectorAttribute("AVEVA Plant Scada 2020R2")]
    [CallbackErrorHandlerBehaviorAttribute]
    public class ToolConnector: ToolConnectorBase
    {
        /// <summary>
        /// Restart handlers added through RegisterOnVjcRestart, kept alongside their subscription
        /// on the session's VjcRestarted event.
        /// </summary>
        private readonly List<EventHandler> resetHandlers = new List<EventHandler>();
        private readonly List<SystemWindow> handledWindows = new List<SystemWindow>();
        /// <summary>
        /// Last handle chosen by GetActiveParticipantWindowHandle; GetParticipantWindowHandle
        /// returns it unchanged, so it stays Zero until that method has run.
        /// </summary>
        private IntPtr activeWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Tool window handles found by SetParentWindow; they stay Zero if the window or its panel
        /// handle was not found.
        /// </summary>
        private IntPtr citectStudioWindowHandle = IntPtr.Zero;
        private IntPtr citectGraphicsBuilderWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Set true only after a successful PreparationStage; while false, CanExecute checks for a
        /// running process and PrepareAfterCanExecute retries preparation.
        /// </summary>
        private bool instanceAvailable = false;
        /// <summary>
        /// Panel handles from PreparationStage or SetWindowHandles, used as the new parents when
        /// reparenting.
        /// </summary>
        private IntPtr citectGraphicsBuilderPanelHandle = IntPtr.Zero;
        private IntPtr citectStudioPanelHandle = IntPtr.Zero;
        /// <summary>
        /// Win32 index of the window style value, passed to SetWindowLongA.
        /// </summary>
        public static int GWL_STYLE = -16;

        internal IList<SystemWindow> HandledWindows
        {
            get { return handledWindows; }
        }

        internal bool InstanceAvailable
        {
            get { return instanceAvailable; }
        }

        public ToolConnector(ConstructorInfo info) : base(info)
        {

        }
#region "Overriden methods"

        public override IntPtr GetActiveParticipantWindowHandle(int windowId, SystemWindow window = null)
        {
            // Id 1 picks the graphics builder and id 2 picks the passed window, or Zero when it is
            // null. Any other id picks the studio window, and the choice is stored for later
            // calls.
            switch (windowId)
            {
                case 1:
                    activeWindowHandle = citectGraphicsBuilderWindowHandle;
                    break;
                case 2:
                    activeWindowHandle = window == null ? IntPtr.Zero : window.HWnd;
                    break;
                default:
                    activeWindowHandle = citectStudioWindowHandle;
                    break;
            }
            return activeWindowHandle;
        } 

        public override IntPtr GetParticipantWindowHandle()
        {
            return activeWindowHandle;
        }

        public override bool StopConnector()
        {
            // Marks the instance unavailable and restores the default layout file; it always
            // reports success.
            instanceAvailable = false;
            ReplaceOrReinstateLayoutFile(CopyType.Default);
            return true;
        }

        /// <summary>
        /// Performs tool specific preparation.
        /// </summary>
        public override bool PreparationStage(bool inNormalMode, IntPtr handle1, IntPtr handle2)
        {
            citectStudioPanelHandle = handle1;
            citectGraphicsBuilderPanelHandle = handle2;

            // Checks every session, so a CtDraw32 process in any user session blocks preparation
            // before the layout file is touched.
            if (CitectProcessRunning(true))
            {
                instanceAvailable = false;
                return false;
            }

            ReplaceOrReinstateLayoutFile(CopyType.Updated);
            instanceAvailable = true;

            // Session preparation, reading of external projects and reset only happen outside
            // normal mode; in normal mode only the layout and window parents change.
            if (!inNormalMode)
            {
                VjcSession.Installed.PrepareCitect();
                VjcSession.Installed.GetExternalProjects();
                VjcSession.Installed.Reset(true);
            }

            // Windows are reparented first, then the restart handler is registered so a restarted
            // tool is put back into the same panels.
            SetCitectWindowParents();
            RegisterOnVjcRestart(OnVjcRestarted);

            return true;
        }

        internal void OnVjcRestarted(object sender, EventArgs e)
        {
            Logger.Warn("Aveva Plant Scada Restarted");
            SetCitectWindowParents();
        }

        public void SetCitectWindowParents()
        {
            // Each tool window is reparented before the window that belongs to it is hidden: the
            // "datent" window after the studio, the toolbars after the graphics builder.
            citectStudioWindowHandle = SetParentWindow(citectStudioPanelHandle, "CitectIDE");
            HideCitectProjectEditor();
            citectGraphicsBuilderWindowHandle = SetParentWindow(citectGraphicsBuilderPanelHandle, "CtDraw32");
            HideGraphicsEditorToolBars();
        }

        public void HideCitectProjectEditor()
        {
            SystemWindow projectEditorWindow = Display.GetSystemWindow("datent");
            if (projectEditorWindow != null)
            {
                projectEditorWindow.VisibilityFlag = false;
                // Clears the wrapper's visibility flag and also hides the native window with show
                // command 0.
                NativeMethods.ShowWindow(projectEditorWindow.HWnd, 0);
            }
        }

        public void HideGraphicsEditorToolBars()
        {
            // The graphics editor toolbars are top level windows of class "ctRollup"; hide them.
            List<SystemWindow> wins;
            int iAttempt;
            int windows = SystemWindow.AllToplevelWindows.Length;
            if (windows > 0)
            {
                // Wait up to about 5 seconds for the toolbar windows to appear.
                wins = SystemWindow.AllToplevelWindows.Where(w => w.ClassName == "ctRollup").ToList();
                // Polls every 10 ms until at least two "ctRollup" windows exist or about 501 tries
                // have passed. Whatever windows were found by then are hidden, even if there are
                // fewer than two.
                for (iAttempt = 0; wins.Count() < 2 && iAttempt++ <= 500; wins = SystemWindow.AllToplevelWindows.Where(w => w.ClassName == "ctRollup").ToList())
                  System.Threading.Thread.Sleep(10);

                foreach (SystemWindow win in wins)
                {
                    win.VisibilityFlag = false;
                    NativeMethods.ShowWindow(win.HWnd, 0);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch all exceptions")]
        [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public override void Release()
        {
            // Captured only if closing the setup editor succeeds; if Close throws, this stays
            // false and the final block leaves the instance unavailable.
            bool instanceWasAvailable = false;
            try
            {
                // The inner finally makes Reset run even when Close throws, passing the
                // availability held before release.
                try
                {
                    VjcSession.Installed.SetupEditor.Close();
                    instanceWasAvailable = instanceAvailable;
                }
                finally
                {
                    VjcSession.Installed.Reset(instanceAvailable);
                }
                // Availability is cleared while the windows are reparented. For example, with the
                // instance available and Close succeeding, Reset(true) runs and the flag drops to
                // false here, then the outer finally sets it back to true after base.Release.
                instanceAvailable = false;
                SetCitectWindowParents();
            }
            catch (Exception e)
            {
                Logger.Error("Exception in VJC Connector Release " + e.Message);
            }
            finally
            {
                base.Release();
                instanceAvailable = instanceWasAvailable;
            }
        }

        public override void CheckParticipantProcessMemoryAndRestart()
        {
            // A memory check is handled by a full Release, not by a separate restart path.
            Release();
        }

        public override void Close()
        {
            // Unsubscribes from the graphics automation exit event before the session is shut
            // down.
            VjcSession.Installed.UnSubscribeGraphicsAutomationExited();
            VjcSession.Installed.ShutdownSession();
        }

        /// <summary>
        /// Returns an error message when another instance of the tool is already running,
        /// otherwise an empty string.
        /// </summary>
        public override string CanExecute(bool checkallSessions = false)
        {
            // An empty string means the command may run; once the instance is available, no
            // process check is made.
            var canexecuteResult = string.Empty;
            if (!instanceAvailable)
            {
                if (CitectProcessRunning(checkallSessions))
                    canexecuteResult = "Only one instance of Supervision Software can be running. Please close the instance and retry.";
            }

            return canexecuteResult;
        }

        public override void PrepareAfterCanExecute()
        {
            if (!instanceAvailable)
            {
                // Runs preparation with the stored panel handles; availability follows the
                // preparation result.
                bool prepared = PreparationStage(false, citectStudioPanelHandle, citectGraphicsBuilderPanelHandle);
                instanceAvailable = prepared;
            }
        }

        private bool CitectProcessRunning(bool checkallSessions = false)
        {
            bool processRunning = false;
            Process citectProcess;

            // With checkallSessions true, any CtDraw32 process counts; otherwise only one in this
            // process's terminal session counts.
            if (checkallSessions)
            {
                citectProcess = Process.GetProcessesByName("CtDraw32").FirstOrDefault();
            }
            else
            {
                citectProcess = Process.GetProcessesByName("CtDraw32").FirstOrDefault(p => p.SessionId == Process.GetCurrentProcess().SessionId);
            }

            if (citectProcess != null)
                processRunning = true;

            return processRunning;
        }

        private void ReplaceOrReinstateLayoutFile(CopyType ct)
        {
            try
            {
                // The layout file sits under the tool's bin folder at CitectIDE\Layout\IDE.xml.
                // Its attributes are reset to Normal first so File.Create can overwrite a
                // read-only copy.
                var citectLayoutFilePath = Path.Combine(VjcRegistry.BinFolder, "CitectIDE", "Layout","IDE.xml");
                File.SetAttributes(citectLayoutFilePath, FileAttributes.Normal);

                var resource_name = string.Empty;
                if (ct == CopyType.Default)
                    resource_name = "Default";
                else
                    resource_name = "Updated";
                var band_mapNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
                // Takes the first embedded resource whose name contains "Default" or "Updated", so
                // the resource names must keep those words.
                var resourceName = band_mapNames.FirstOrDefault(a => a.Contains(resource_name));

                var bytes = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // File.Create truncates the existing layout before the resource bytes are copied
                // in.
                var destfile = File.Create(citectLayoutFilePath);
                bytes.Seek(0, SeekOrigin.Begin);
                bytes.CopyTo(destfile);
                File.SetAttributes(citectLayoutFilePath, FileAttributes.Normal);
                destfile.Close();


            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or resource, is only traced; preparation and
                // stopping carry on.
                Logger.Trace("Unable to copy the layout file." + ex);
            }
        }

        private IntPtr SetParentWindow(IntPtr hWndNewParent, String processName)
        {
            var previousHnd = IntPtr.Zero;

            // With no panel handle there is nothing to reparent into, and Zero is returned without
            // searching.
            if (hWndNewParent == IntPtr.Zero)
            {
                Logger.Trace("SetParent returning for " + processName);
                return previousHnd;
            }

            var titleName = string.Empty;
            if (String.Equals(processName, "CitectIDE"))
            { titleName = "Plant SCADA Studio";}
            else
            { titleName = "Graphics Builder"; }

            Win32Window citectWinWindow = Display.GetWin32Window(processName, false, TerminalSessionId);
            var currentClass = citectWinWindow?.Window?.ClassName;
            var currentTitle = citectWinWindow?.Window?.Title;

            int maxRetryAttempts = 50;
            int retrycounter = 0;

            //Check for the window class name and the window title name to confirm that the right
            //window has been identified. The sleep is to re-try if the window was not identified right away.
            while (String.IsNullOrWhiteSpace(currentClass)
                || String.IsNullOrWhiteSpace(currentTitle)
                || !currentClass.ToLower().Contains(processName.Replace("32",string.Empty).ToLower())
                || !currentTitle.ToLower().Contains(titleName.ToLower()))
            {
                Logger.Trace("SetParent waiting for: " + processName + " CurrentClassName: " + currentClass);
                if (retrycounter < maxRetryAttempts)
                {
                    retrycounter++;
                    System.Threading.Thread.Sleep(200);
                    citectWinWindow = Display.GetWin32Window(processName, false, TerminalSessionId);
                    currentClass = citectWinWindow?.Window?.ClassName;
                    currentTitle = citectWinWindow?.Window?.Title;
                }
                else
                {
                    break;
                }
            }

            // The handle is returned whenever a window was found, even if SetParent then fails;
            // that failure is only logged.
            if (citectWinWindow != null && citectWinWindow.Window != null && citectWinWindow.Window.HWnd != IntPtr.Zero)
            {
                previousHnd = citectWinWindow.Window.HWnd;

                //Apply the visible window style before moving the window into the panel.
                NativeMethods.SetWindowLongA(previousHnd, GWL_STYLE, NativeMethods.WinStyle.WS_VISIBLESTYLE);

                var hr = NativeMethods.SetParent(previousHnd, hWndNewParent);

                // SetParent returns Zero on failure, and the last Win32 error is logged with the
                // class name.
                if (hr == IntPtr.Zero)
                {
                    Logger.Trace("SetParent Failed for " + currentClass + " with error: " + Marshal.GetLastWin32Error());
                }
                else
                {
                    Logger.Trace("SetParent Successful for " + currentClass);
                }
            }
            else
            {
                Logger.Trace("SetParentWindow failed for processName: " + processName);
            }

            return previousHnd;
        }

        public override void ResetWindowParent()
        {
            // Detaches the graphics builder to the desktop and shows it with command 2, which
            // shows it minimized; the studio window keeps its parent.
            NativeMethods.SetParent(citectGraphicsBuilderWindowHandle, IntPtr.Zero);
            NativeMethods.ShowWindow(citectGraphicsBuilderWindowHandle, 2);
        }

        public override void PerformAutoTest()
        {
            base.PerformAutoTest();
            // The auto test refines the project named "AutoTestVjc" after the base test, then
            // resets the session with the instance treated as available.
            Execute(new RefineProject { ProjectName = "AutoTestVjc" });
            VjcSession.Installed.Reset(true);
        }
        internal void RegisterOnVjcRestart(EventHandler handler)
        {
            // Each call adds another subscription and records it, so calling this more than once
            // runs the handler that many times per restart.
            VjcSession.Installed.VjcRestarted += handler;
            resetHandlers.Add(handler);
        }

        public override void SetWindowHandles(IntPtr handle1, IntPtr handle2)
        {
            citectStudioPanelHandle = handle1;
            citectGraphicsBuilderPanelHandle = handle2;
        }

        public override bool PreparationCheckRequired()
        {
            return true;
        }

        public override bool CleanUpRequired()
        {
            // Cleanup is needed only when a CtDraw32 process is running in this process's own
            // session.
            return CitectProcessRunning(false);
        }

        public override void DoCleanUp()
        {
            VjcSession.Installed.ShutdownSession();
        }
    }
    #endregion
}
