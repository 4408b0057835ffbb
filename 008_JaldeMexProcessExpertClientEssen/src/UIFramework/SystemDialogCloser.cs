namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// Helper class to close all dialog boxes.
    /// </summary>
    public static class SystemDialogCloser
    {
        /// <summary>
        /// Represents the reference to the native method used to enumerate the windows of a thread.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "EnumThreadWindows")]
        private static extern bool EnumThreadWindows(int tid, EnumThreadWndProc callback, IntPtr lp);

        /// <summary>
        /// Represents the reference to the native method used to get the current thread id.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
        private static extern int GetCurrentThreadId();

        /// <summary>
        /// Represents the reference to the native method used to get the class name of a window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetClassName")]
        private static extern int GetClassName(IntPtr hwnd, StringBuilder buffer, int buflen);

        /// <summary>
        /// Represents the reference to the native method used to actually close the window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wp, IntPtr lp);

        /// <summary>
        /// Represents whether there is a dialog that is open.
        /// </summary>
        private static bool isDialogOpen;

        /// <summary>
        /// Callback for EnumThreadWindows; returning false stops the enumeration.
        /// </summary>
        private delegate bool EnumThreadWndProc(IntPtr hwnd, IntPtr lp);

        /// <summary>
        /// Executes the close.
        /// </summary>
        public static void ExecuteClose()
        {
            // Only top-level windows of the calling thread are enumerated, so this must run on the
            // UI thread that owns the dialogs.
            EnumThreadWndProc callback = new EnumThreadWndProc(CloseWindow);
            EnumThreadWindows(GetCurrentThreadId(), callback, IntPtr.Zero);
            // The delegate is kept alive until the native enumeration returns, so the garbage
            // collector cannot free it mid-call.
            GC.KeepAlive(callback);
        }

        /// <summary>
        /// Check function to see if any windows dialogs are open.
        /// </summary>
        /// <returns> Returns true if yes. False otherwise. </returns>
        public static bool IsAnyDialogOpen()
        {
            // The static flag is reset before each check; this is not safe for concurrent callers
            // from several threads.
            isDialogOpen = false;
            EnumThreadWndProc callback = new EnumThreadWndProc(CheckWindow);
            EnumThreadWindows(GetCurrentThreadId(), callback, IntPtr.Zero);
            GC.KeepAlive(callback);
            return isDialogOpen;
        }

        /// <summary>
        /// Helper function that checks whether any dialogs are open.
        /// </summary>
        /// <param name="hWnd"> window handle pointer. </param>
        /// <param name="lp"> window pointer. </param>
        /// <returns> True if enumeration should continue. False otherwise. </returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Scope = "member", Justification = "Ok. Native methods used.")]
        private static bool CheckWindow(IntPtr hWnd, IntPtr lp)
        {
            // A 260-character buffer easily holds any window class name.
            StringBuilder sb = new StringBuilder(260);
            GetClassName(hWnd, sb, sb.Capacity);
            // "#32770" is the window class of standard system dialog boxes, such as message boxes
            // and file dialogs.
            if (sb.ToString() == "#32770")
            {
                isDialogOpen = true;
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// This is the helper method which closes the windows.
        /// </summary>
        /// <param name="hWnd"> Window handle. </param>
        /// <param name="lp"> Win pointer. </param>
        /// <returns> True to continue the enumeration. </returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Scope = "member", Justification = "Ok. Native methods used.")]
        private static bool CloseWindow(IntPtr hWnd, IntPtr lp)
        {
            const int WM_CLOSE = 0x10;
            StringBuilder sb = new StringBuilder(260);
            GetClassName(hWnd, sb, sb.Capacity);
            if (sb.ToString() == "#32770")
            {
                // SendMessage waits until each dialog has handled WM_CLOSE before the enumeration
                // moves on.
                SendMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }

            return true;
        }
    }
}
