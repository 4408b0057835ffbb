using System;
using System.Runtime.InteropServices;
using System.Text;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// The operating system's window calls a wrap uses to host a tool's window.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int GWL_STYLE = -16;

        [DllImport("user32.dll")]
        internal static extern int SetWindowLongA(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// The window styles set on a hosted window.
        /// </summary>
        internal static class WinStyle
        {
            /// <summary>WS_VISIBLE.</summary>
            internal const int WS_VISIBLESTYLE = 0x10000000;
        }
    }
}
