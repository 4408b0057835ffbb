namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using GuestAgent.WindowManagement;
    using FoundationUtils;
    using ManagedWinapi.Windows;
    using VmEssentials.Connector;
    using VmEssentials.Vm;
    using WindowsInput;
    using ManagedWinapiExt;

    internal static class Display
    {
        private const string Explorer = "explorer";
        private const string Compiler = "CtCmp32";
        private const string ProjectUpgrade = "WARNING: About to update";
        private const string UnknownFileError = "Unknown File Error";
        /// <summary>
        /// The canvas starts 48 pixels below the top of the display; a display point at Y 100 is
        /// canvas Y 52.
        /// </summary>
        private const int TopOffset = 48;

        /// <summary>
        /// Dialogs with these titles are closed or answered without logging their text.
        /// </summary>
        private static readonly string[] ModalDialogTitles = new string[]
        {
            "First dbf record", "CTPROJ", "Open Page", "Open Project"
        };

        /// <summary>
        /// Dialogs with these titles have their static text logged as a warning before they are
        /// handled.
        /// </summary>
        private static readonly string[] WarnDialogTitles = new string[]
        {
            "Citect Graphics Builder", "Error", "Adodc1", "Cancel Operation"
        };

        private static readonly string[] MonitorProcesses = new string[]
        {
            "CitectIDE", "RuntimeManager", "CtCmp32", "CtExplor", "CtSetup", "ExprWiz", "CtDraw32"
        };

        private static NLog.Logger logger = Loggers.Server;

        /// <summary>
        /// Map of functions to decide which windows are to be handled
        /// </summary>
        private static readonly Func<SystemWindow, bool>[] Monitor = new Func<SystemWindow, bool>[]
        {
            win => win.Process.ProcessName.EqualsI(Explorer),
            win => win.Process.IsDescendantOfAny(proc => MonitorProcesses.Contains(proc.ProcessName, StringComparer.OrdinalIgnoreCase))
        };

        /// <summary>
        /// Map of functions to decide which windows are to NOT be handled
        /// </summary>
        private static readonly Func<SystemWindow, bool>[] Exclusions = new Func<SystemWindow, bool>[]
        {
            win => win.Process.ProcessName.EqualsI(Explorer) && win.Title.EqualsI("Program Manager"),
            win => win.Process.ProcessName.EqualsI(Compiler) && win.Title.EqualsI("Citect Kernel (Compiler)")
        };

        /// <summary>
        /// Converts Display area point to canvas area point
        /// </summary>
        /// <param name="point">Display area point</param>
        /// <returns>Corresponding Canvas area point</returns>
        internal static Point ToCanvasAreaPoint(this Point point)
        {
            return new Point(point.X, point.Y - TopOffset);
        }

        /// <summary>
        /// Converts Canvas rectangle to Display rectangle
        /// </summary>
        /// <param name="rect">Canvas rectangle</param>
        /// <returns>Corresponding Display rectangle</returns>
        internal static Rect ToDisplayAreaRect(this Rect rect)
        {
            return new Rect(rect.X, rect.Y + TopOffset, rect.Width, rect.Height);
        }

        /// <summary>
        /// Gets Win32Window of specified process name
        /// </summary>
        /// <param name="processName">name of the process</param>
        /// <param name="floating">true for floating window</param>
        /// <returns>Win32Window</returns>
        [SecurityCritical]
        internal static Win32Window GetWin32Window(this string processName, bool floating, int terminalSessoinId)
        {
            Win32Window currentWindow = null;
            try
            {
                // First throws when no process of that name runs in the session; the catch then
                // logs and returns null.
                var proc = Process.GetProcessesByName(processName).First(p => p.SessionId == terminalSessoinId);
                try
                {
                    int counter = 0;
                    // Waits up to about 5 seconds, 501 checks of 10 ms, for the main window;
                    // Refresh is needed because the handle is cached.
                    while (proc.MainWindowHandle == IntPtr.Zero && counter++ <= 500)
                    {
                          Thread.Sleep(10);
                          proc.Refresh();
                    }
                }
                catch {}
                
                // If the wait ends without a window, the handle passed on is still zero.
                currentWindow = new Win32Window(proc, proc.MainWindowHandle, proc.ProcessName, floating, false);
                return currentWindow;
            }
            catch (Exception exc)
            {
                exc.Message.WriteToConsole(logger);
                return currentWindow;
            }
        }

        /// <summary>
        /// Gets Win32Window of specified process name
        /// </summary>
        /// <param name="processName">name of the process</param>
        /// <param name="floating">true for floating window</param>
        /// <returns>Win32Window</returns>
        [SecurityCritical]
        internal static Win32Window GetWin32Window(this string processName, IntPtr handle, bool floating, int terminalSessoinId)
        {
            Win32Window currentWindow = null;
            try
            {
                // Use FirstOrDefault instead of just getting First as we don't know ahead of time
                // whether or not we are even running on a terminal-based setup
                var proc = Process.GetProcessesByName(processName).FirstOrDefault(p => p.SessionId == terminalSessoinId);
                if (proc != null)
                {
                    currentWindow = new Win32Window(proc, handle, proc.ProcessName, floating, false);
                }

                return currentWindow;
            }
            catch (Exception exc)
            {
                exc.Message.WriteToConsole(logger);
                return currentWindow;
            }
        }

        /// <summary>
        /// Gets a SystemWindow whose class name matches the requested argument
        /// </summary>
        /// <param name="className">Class name for requested system window</param>
        /// <returns>A SystemWindow matching the search criteria otherwise null</returns>
        internal static SystemWindow GetSystemWindow(this string className)
        {
            SystemWindow window = null;
            try
            {
                // First throws when no window matches; the catch logs it and null is returned.
                window = SystemWindow.AllToplevelWindows.First(win => win.ClassNameOrEmpty() == className);
                return window;
            }
            catch (Exception exc)
            {
                exc.Message.WriteToConsole(logger);
                return window;
            }
        }

        /// <summary>
        /// Handles Sub Window
        /// </summary>
        /// <param name="connector">Server tool connector</param>
        /// <param name="sender">Sender of event</param>
        /// <param name="args">Sender arguments</param>
        internal static void SubWindowHandler(this ToolConnectorBase connector, object sender, SecondaryWindowEventArgs args)
        {
            // Compiling gets hung behind stacked user-defined compile errors
            // so we need to poll for Citect Graphics Builder Error dialogs to prevent deadlock

            var message = string.Empty;

            if (WarnDialogTitles.Contains(args.SystemWindow.Title, StringComparer.OrdinalIgnoreCase))
            {
                // Only non-blank static labels are kept; line breaks inside each become " - " so
                // the logged warning stays on one line.
                var allMsgText =
                    from win in args.SystemWindow.AllChildWindows
                    where win.ClassNameOrEmpty() == "Static"
                    where !String.IsNullOrWhiteSpace(win.Text)
                    let txt = win.Text.Replace("\n", " - ")
                    select txt;

                message = String.Join(" - ", allMsgText);
                connector.Logger.Warn("[{0}]{1}", args.SystemWindow.Title, message);
            }

            if ((ModalDialogTitles.Concat(WarnDialogTitles)).Contains(args.SystemWindow.Title, StringComparer.OrdinalIgnoreCase))
            {
                // message is only filled for warning titles, so the upgrade prompt is only
                // recognised in those dialogs.
                if (message.Contains(ProjectUpgrade))
                {
                    connector.Logger.Info("Upgrading the project..... ");
                    SendEnterKey(args);
                }
                else if (args.SystemWindow.Title.Equals("Open Page", StringComparison.OrdinalIgnoreCase) ||
                         args.SystemWindow.Title.Equals("Open Project", StringComparison.OrdinalIgnoreCase))
                {
                    // Skip resetting the page number to 1 from dialog prompt
                    InputSimulator.SimulateKeyPress(VirtualKeyCode.RETURN);
                    args.Handled = true;
                }
                else if (args.SystemWindow.Title.Equals("Cancel Operation", StringComparison.OrdinalIgnoreCase))
                {
                    // Cancel Operation ctEditor Dialog
                    InputSimulator.SimulateKeyPress(VirtualKeyCode.RETURN);
                    args.Handled = true;
                }
                else
                {
                    // Any other listed dialog is closed rather than answered.
                    args.SystemWindow.SendClose();
                    args.Handled = true;
                }
            }
        }

        private static void SendEnterKey(SecondaryWindowEventArgs args)
        {
            args.SystemWindow.SetFocus();
            // Left arrow moves focus to the leftmost button before Enter presses it.
            InputSimulator.SimulateKeyPress(VirtualKeyCode.LEFT);
            InputSimulator.SimulateKeyPress(VirtualKeyCode.RETURN);            
            args.Handled = true;
        }

        /// <summary>
        /// Handles Sub Window
        /// </summary>
        /// <param name="connector">Server tool connector</param>
        /// <param name="sender">Sender of event</param>
        /// <param name="args">Sender arguments</param>
        internal static void SubWindowChecker(this ToolConnectorBase connector, object sender, CheckSecondaryWindowEventArgs args)
        {
            ToolConnector toolConnector = (ToolConnector)connector;
            string title = args.SystemWindow.Title;
            Process proc = args.SystemWindow.Process;
            StringBuilder builder = (new StringBuilder(" Window [")).Append(title).Append("]").Append("(").Append(proc.ProcessName).Append(".exe)");
            try
            {
                // Exclusions win over everything, even windows already handled before.
                int n = Exclusions.FindIndex(predicate => predicate(args.SystemWindow));
                if (n >= 0)
                {
                    (builder.Append(" excluding with predicate:").Append(n).ToString()).WriteToConsole(toolConnector.Logger);
                    return;
                }

                // A window seen once stays handled on later checks without running the predicates
                // again.
                if (toolConnector.HandledWindows.Contains(args.SystemWindow))
                {
                    (builder.Append(" matched existing").ToString()).WriteToConsole(toolConnector.Logger);
                    args.ToHandle = true;
                    return;
                }

                n = Monitor.FindIndex(predicate => predicate(args.SystemWindow));
                if (n >= 0)
                {
                    (builder.Append(" matched with predicate:").Append(n).ToString()).WriteToConsole(toolConnector.Logger);
                    // The window is remembered so later checks match it through the handled list.
                    toolConnector.HandledWindows.Add(args.SystemWindow);
                    args.ToHandle = true;
                    return;
                }

                (builder.Append(" ignored").ToString()).WriteToConsole(toolConnector.Logger);
            }
            catch (Exception ex)
            {
                (builder.Append(" ignored").ToString()).WriteToConsole(toolConnector.Logger);
                (ex.Message + " ..... " + args.SystemWindow.Title).WriteToConsole(toolConnector.Logger);
            }
        }

        /// <summary>
        /// Ordinal ignoring case, so names and titles match regardless of letter case.
        /// </summary>
        private static bool EqualsI(this string str, string other)
        {
            return string.Equals(str, other, StringComparison.OrdinalIgnoreCase);
        }
    };
}
