// Stand-in for the ManagedWinapiExt helpers (window messages, window and process lookups) built on
// the ManagedWinapi library. Registered messages get numbers from the range the window system
// uses, the same number for the same name; a broadcast reaches the top-level windows, of which
// this machine has none.
namespace ManagedWinapiExt
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using ManagedWinapi.Windows;

    public static class WinApiExtension
    {
        private const int FirstRegisteredMessage = 0xC000;
        private static readonly Dictionary<string, int> Messages = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public static int RegisterWindowMessage(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A message name is required.", "name");
            }

            lock (Messages)
            {
                int message;
                if (!Messages.TryGetValue(name, out message))
                {
                    Messages[name] = message = FirstRegisteredMessage + Messages.Count;
                }

                return message;
            }
        }

        /// <summary>
        /// Sends the message to every top-level window.
        /// </summary>
        public static void BroadcastMessage(int message, IntPtr wParam, object lParam)
        {
            foreach (var window in SystemWindow.AllToplevelWindows)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "message {0} ({1}) to window {2}", message, wParam, window.HWnd));
            }
        }

        public static string ClassNameOrEmpty(this SystemWindow window)
        {
            return window.ClassName ?? string.Empty;
        }

        /// <summary>
        /// Whether the process or one of its ancestors matches; ancestors are found through the
        /// parent process ids the system reports (/proc), and the walk ends where none is known.
        /// </summary>
        public static bool IsDescendantOfAny(this Process process, Func<Process, bool> predicate)
        {
            var seen = new HashSet<int>();
            for (var current = process; current != null && seen.Add(current.Id); current = Parent(current))
            {
                if (predicate(current))
                {
                    return true;
                }
            }

            return false;
        }

        private static Process Parent(Process process)
        {
            try
            {
                // The stat line is "pid (name) state ppid ..."; the name may hold spaces.
                string stat = File.ReadAllText(string.Format(CultureInfo.InvariantCulture, "/proc/{0}/stat", process.Id));
                string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                int parentId = int.Parse(fields[1], CultureInfo.InvariantCulture);
                return parentId > 0 ? Process.GetProcessById(parentId) : null;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is FormatException || ex is InvalidOperationException)
            {
                return null;
            }
        }
    }
}
