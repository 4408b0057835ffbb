// Stand-in for the ManagedWinapi library's SystemWindow (a wrapper around a native window handle).
// This machine has no native window system: the desktop lists no windows, a handle names no class,
// title or process, and has no child windows. What callers set on a handle (visibility, focus,
// close) is kept in a table shared by every wrapper of that handle and read back from it.
namespace ManagedWinapi.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows.Forms;

    public class SystemWindow
    {
        private static readonly Dictionary<IntPtr, bool> VisibilityFlags = new Dictionary<IntPtr, bool>();
        private static readonly HashSet<IntPtr> Closed = new HashSet<IntPtr>();
        private static readonly Dictionary<IntPtr, FormWindowState> States = new Dictionary<IntPtr, FormWindowState>();
        private static IntPtr focused;

        public SystemWindow(IntPtr hWnd)
        {
            HWnd = hWnd;
        }

        public static SystemWindow[] AllToplevelWindows
        {
            get { return new SystemWindow[0]; }
        }

        public IntPtr HWnd { get; private set; }

        public string ClassName
        {
            get { return string.Empty; }
        }

        public string Title
        {
            get { return string.Empty; }
        }

        public string Text
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The owning process; null, since no process owns a native window here.
        /// </summary>
        public Process Process
        {
            get { return null; }
        }

        public bool VisibilityFlag
        {
            get
            {
                lock (VisibilityFlags)
                {
                    bool visible;
                    return VisibilityFlags.TryGetValue(HWnd, out visible) && visible;
                }
            }

            set
            {
                lock (VisibilityFlags)
                {
                    VisibilityFlags[HWnd] = value;
                }
            }
        }

        /// <summary>
        /// Visible when the visibility flag is set and the window was not closed.
        /// </summary>
        public bool Visible
        {
            get
            {
                lock (VisibilityFlags)
                {
                    return VisibilityFlag && !Closed.Contains(HWnd);
                }
            }
        }

        public FormWindowState WindowState
        {
            get
            {
                lock (VisibilityFlags)
                {
                    FormWindowState state;
                    return States.TryGetValue(HWnd, out state) ? state : FormWindowState.Normal;
                }
            }

            set
            {
                lock (VisibilityFlags)
                {
                    States[HWnd] = value;
                }
            }
        }

        public SystemWindow[] AllChildWindows
        {
            get { return new SystemWindow[0]; }
        }

        public void SendClose()
        {
            lock (VisibilityFlags)
            {
                Closed.Add(HWnd);
                if (focused == HWnd)
                {
                    focused = IntPtr.Zero;
                }
            }
        }

        public void SetFocus()
        {
            lock (VisibilityFlags)
            {
                if (!Closed.Contains(HWnd))
                {
                    focused = HWnd;
                }
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as SystemWindow;
            return other != null && other.HWnd == HWnd;
        }

        public override int GetHashCode()
        {
            return HWnd.GetHashCode();
        }
    }
}
