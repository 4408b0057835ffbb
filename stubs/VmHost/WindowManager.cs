// Stand-in for the window manager of a tool's virtual machine: no windows exist here; it keeps the
// windows, process and sizes it is given and reports them as the display.
using System;
using System.Collections.Generic;
using ManagedWinapi.Windows;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Vm;

namespace JaldeMex.VmHost
{
    public class WindowManager : IWindowManager
    {
        private readonly WrapInfo display = new WrapInfo();

        public event EventHandler<SecondaryWindowEventArgs> SecondaryWindowOpened;

        public event EventHandler<CheckSecondaryWindowEventArgs> CheckSecondaryWindow;

        public List<ITrackedWindow> Windows { get; } = new List<ITrackedWindow>();

        public int ProcessId { get; private set; }

        public bool HotkeysDisabled { get; private set; }

        public void SetWindows(params ITrackedWindow[] trackedWindows) => Windows.AddRange(trackedWindows);

        public void SetProcess(int processId) => ProcessId = processId;

        public void ClearWindows() => Windows.Clear();

        public void MinimumSize(int minWidth, int minHeight)
        {
            display.MinWidth = minWidth;
            display.MinHeight = minHeight;
        }

        public DisplayInfo RequestNewSize(int width, int height)
        {
            MinimumSize(width, height);
            return display;
        }

        public DisplayInfo DisplayInfo => display;

        public bool CanHandle(SystemWindow window, HookMessage message) => false;

        public void HandleSecondary(SystemWindow window, HookMessage message)
        {
        }

        public bool HandleTracked(SystemWindow window, HookMessage message) => false;

        public void DisableKeyboardHotkeys() => HotkeysDisabled = true;

        public bool IsMockupMode { get; set; }
    }
}
