/*
 * Creates, tests and removes directory links. Create first makes the target absolute and checks
 * that it exists. It then clears whatever occupies the link path, using Delete for an existing
 * link and plain Directory.Delete otherwise. Finally it makes the link, with cmd's mklink /J on
 * Windows and with libc symlink elsewhere. Exists decides by the ReparsePoint attribute, and
 * Delete uses Exists to refuse any path that is an ordinary folder or file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Directory junctions: a folder that points at another folder. Windows makes them with the
    /// shell's mklink /J; elsewhere they are symbolic links.
    /// </summary>
    public static class JunctionPoint
    {
        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        public static void Create(string junctionPoint, string targetDir, bool overwrite)
        {
            // The path is resolved against the current directory so that the link records an
            // absolute path; a relative symlink target would be read relative to the link's own
            // folder.
            targetDir = Path.GetFullPath(targetDir);
            if (!Directory.Exists(targetDir))
            {
                throw new IOException("Target path does not exist or is not a directory: " + targetDir);
            }
            if (Directory.Exists(junctionPoint) || File.Exists(junctionPoint))
            {
                if (!overwrite)
                {
                    throw new IOException("Directory already exists and overwrite parameter is false: " + junctionPoint);
                }
                if (Exists(junctionPoint))
                {
                    Delete(junctionPoint);
                }
                else
                {
                    // Directory.Delete without recursion throws if the existing folder is not
                    // empty, and it also throws on a plain file. As a result, overwrite replaces
                    // only links and empty folders.
                    Directory.Delete(junctionPoint);
                }
            }
            if (IsWindows)
            {
                // Both paths are wrapped in quotes so that spaces in them survive cmd's parsing.
                // UseShellExecute false is required for CreateNoWindow to take effect.
                var start = new ProcessStartInfo("cmd.exe", "/c mklink /J \"" + junctionPoint + "\" \"" + targetDir + "\"") { CreateNoWindow = true, UseShellExecute = false };
                using (var process = Process.Start(start))
                {
                    process.WaitForExit();
                    // mklink reports failure only through its exit code, so any non-zero code is
                    // turned into an IOException.
                    if (process.ExitCode != 0)
                    {
                        throw new IOException("Unable to create junction point " + junctionPoint);
                    }
                }
            }
            else if (symlink(targetDir, junctionPoint) != 0)
            {
                // SetLastError on the import makes GetLastWin32Error return the errno that symlink
                // left behind.
                throw new IOException("Unable to create junction point " + junctionPoint + " (error " + Marshal.GetLastWin32Error() + ")");
            }
        }

        public static bool Exists(string path)
        {
            // A missing path gives false before any attributes are read. A path that exists but
            // has no ReparsePoint flag, such as a plain folder, also gives false.
            return (Directory.Exists(path) || File.Exists(path)) && new DirectoryInfo(path).Attributes.HasFlag(FileAttributes.ReparsePoint);
        }

        public static void Delete(string junctionPoint)
        {
            if (!Exists(junctionPoint))
            {
                if (Directory.Exists(junctionPoint) || File.Exists(junctionPoint))
                {
                    throw new IOException("Path is not a junction point: " + junctionPoint);
                }
                // A path that does not exist at all is a no-op, so calling Delete twice is
                // harmless.
                return;
            }
            if (IsWindows)
            {
                Directory.Delete(junctionPoint);
            }
            else if (unlink(junctionPoint) != 0)
            {
                throw new IOException("Unable to delete junction point " + junctionPoint + " (error " + Marshal.GetLastWin32Error() + ")");
            }
        }

        /// <summary>
        /// The argument order follows POSIX: the existing target comes first and the new link path
        /// second.
        /// </summary>
        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string linkPath);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlink(string path);
    }
}
