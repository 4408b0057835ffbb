/*
 * Declares user32 window calls and style bit flags so a window can be shown, moved under a new
 * parent window, and given a replacement style.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.Utilities
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The native methods
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        /// The enum is backed by int, so a combined value passes directly as the 32-bit style
        /// argument of SetWindowLongA.
        /// </summary>
        public enum WinStyle : int
        {
            WS_VISIBLE = 0x10000000,
            WS_CHILD = 0x40000000,
            WS_BORDER = 0x00800000,
            WS_DLGFRAME = 0x00400000,
            WS_CLIPCHILDREN = 0x02000000,
            WS_MAXIMIZE = 0x01000000,
            WS_MAXIMIZEBOX = 0x00010000,
            WS_MINIMIZEBOX = 0x00020000,
            WS_THICKFRAME = 0x00040000,
            WS_SYSMENU = 0x00080000,
            WS_CAPTION = 0x00C00000,
            /// <summary>
            /// The three bits combine to 0x13000000: visible, maximized, and clipping of child
            /// windows.
            /// </summary>
            WS_VISIBLESTYLE = WS_VISIBLE | WS_MAXIMIZE | WS_CLIPCHILDREN,
            /// <summary>
            /// WS_CAPTION (0x00C00000) already holds the WS_BORDER and WS_DLGFRAME bits, so listing
            /// them again adds nothing.
            /// </summary>
            WS_VISIBLESTYLEWITHCAPTION = WS_VISIBLESTYLE | WS_MAXIMIZEBOX | WS_MINIMIZEBOX | WS_THICKFRAME | WS_SYSMENU | WS_CAPTION | WS_DLGFRAME | WS_BORDER,
        }

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// SetLastError keeps the Win32 error code, so after a zero handle is returned it can be
        /// read with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Sets the Window style.
        /// </summary>
        /// <param name="hWnd">The handle the Windows.</param>
        /// <param name="nIndex">An Index.</param>
        /// <param name="dwNewLong">The new long value.</param>
        /// <returns>The previous long value.</returns>
        [DllImport("user32.dll", SetLastError = false)]
        public static extern int SetWindowLongA(IntPtr hWnd, int nIndex, WinStyle dwNewLong);
    }
}
