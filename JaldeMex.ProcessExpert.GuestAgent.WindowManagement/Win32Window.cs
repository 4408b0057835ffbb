// A tool's native window as the guest agent's window manager tracks it: the window, its owning
// process, where it goes in the display area, and how it is trimmed (title bar, disabled menu
// items). The window manager reads this state when it lays the windows out.
namespace JaldeMex.ProcessExpert.GuestAgent.WindowManagement
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading;
    using JaldeMex.ProcessExpert.VmEssentials.Vm;
    using ManagedWinapi.Windows;

    public class Win32Window : ITrackedWindow
    {
        private const int MainWindowWaitMilliseconds = 5000;
        private readonly string name;
        private readonly HashSet<string> disabledMenuItems = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Win32Window(Process process, IntPtr handle, string identifier)
            : this(process, handle, identifier, false, false)
        {
        }

        public Win32Window(Process process, IntPtr handle, string identifier, bool floating, bool isMainWindow)
        {
            Process = process;
            Window = new SystemWindow(handle);
            name = identifier;
            Identifier = identifier;
            Floating = floating;
            IsMainWindow = isMainWindow;
            Position = new PercentagePosition(0, 0, 100, 100);
        }

        public string Identifier { get; private set; }

        public Process Process { get; private set; }

        public SystemWindow Window { get; private set; }

        public bool Floating { get; private set; }

        public bool IsMainWindow { get; private set; }

        public PercentagePosition Position { get; set; }

        public bool TitleBarHidden { get; private set; }

        public bool MarginsFromClientRect { get; private set; }

        public IEnumerable<string> DisabledMenuItems
        {
            get { return disabledMenuItems; }
        }

        /// <summary>
        /// Several windows of one kind (toolboxes) are told apart by their index.
        /// </summary>
        public void RenameIdentifier(int index)
        {
            Identifier = name + index.ToString(CultureInfo.InvariantCulture);
        }

        public void HideTitleBar()
        {
            TitleBarHidden = true;
        }

        /// <summary>
        /// Menu items by their path ("File/Close").
        /// </summary>
        public void DisableMenuItems(IEnumerable<string> menuItems)
        {
            foreach (var item in menuItems)
            {
                disabledMenuItems.Add(item);
            }
        }

        /// <summary>
        /// Waits up to five seconds for the process to show its main window, takes that window,
        /// and marks it as the process's main window.
        /// </summary>
        public void WaitAndSetAsMainWindow()
        {
            if (Process != null)
            {
                var watch = Stopwatch.StartNew();
                Process.Refresh();
                while (Process.MainWindowHandle == IntPtr.Zero && !Process.HasExited && watch.ElapsedMilliseconds < MainWindowWaitMilliseconds)
                {
                    Thread.Sleep(50);
                    Process.Refresh();
                }

                if (Process.MainWindowHandle != IntPtr.Zero)
                {
                    Window = new SystemWindow(Process.MainWindowHandle);
                }
            }

            IsMainWindow = true;
        }

        /// <summary>
        /// The window is laid out by its client area, so its frame falls outside the position.
        /// </summary>
        public void SetMarginsToClientRect()
        {
            MarginsFromClientRect = true;
        }
    }
}
