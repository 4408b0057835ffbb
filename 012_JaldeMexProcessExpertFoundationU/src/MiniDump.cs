/*
 * Writes a minidump of the current process into a folder through the native MiniDumpWriteDump
 * call. It returns false instead of throwing when the folder cannot be created or the dump fails.
 * If called while an exception is being handled, the exception pointers are included so the dump
 * records that exception and the current thread; otherwise a plain process snapshot is written.
 * The file name comes from the process name and the local time to the second.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class MiniDump
    {
        //this method could be heavy especially after a crash so better we can safely ignore the exception thrown if it happens
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="OK here")]
        [SecurityPermission(SecurityAction.Demand, ControlAppDomain = true)]
        public static bool Dump(string dumpFolder, uint dumpType)
        {
            bool dumpSuccess = false;

            // If the folder cannot be created, the dump is skipped and false is returned.
            if(EnsureDumpFolder(dumpFolder))
            {
                // Two dumps in the same second get the same name, and File.Create truncates the
                // earlier file.
                var filename = Path.Combine(dumpFolder, GetDumpFileName());
                try
                {
                    using (var fileStream = File.Create(filename))
                    {
                        var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                        var processHandle = currentProcess.Handle;
                        var processId = (uint) currentProcess.Id;
                        var exceptionInformation = GetExceptionInformation();
                        // Marshal.GetExceptionPointers returns zero outside exception handling,
                        // and in that case the overload without exception information is used.
                        if (exceptionInformation.ExceptionPointers == System.IntPtr.Zero)
                        {
                            dumpSuccess = NativeMethods.MiniDumpWriteDump(processHandle, processId,
                                fileStream.SafeFileHandle, dumpType, System.IntPtr.Zero, System.IntPtr.Zero, System.IntPtr.Zero);
                        }
                        else
                        {
                            dumpSuccess = NativeMethods.MiniDumpWriteDump(processHandle, processId,
                                fileStream.SafeFileHandle, dumpType, ref exceptionInformation, System.IntPtr.Zero, System.IntPtr.Zero);
                        }
                    }
                }
                catch
                {
                    // Any exception, whether from file creation, the process handle or the native
                    // call, is reported as false.
                    dumpSuccess = false;
                }
            }
            return dumpSuccess;
        }

        /// <summary>
        /// ClientPointers set to false tells MiniDumpWriteDump that the pointers refer to this
        /// process's own memory.
        /// </summary>
        private static NativeMethods.MiniDumpExceptionInformation GetExceptionInformation()
        {
            return new NativeMethods.MiniDumpExceptionInformation
                    {
                        ThreadId = NativeMethods.GetCurrentThreadId(),
                        ClientPointers = false,
                        ExceptionPointers = Marshal.GetExceptionPointers()
                    };
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="OK here")]
        private static bool EnsureDumpFolder(string dumpFolder)
        {
            bool success = true;
            if(!Directory.Exists(dumpFolder))
            {
                try
                {
                    Directory.CreateDirectory(dumpFolder);
                }
                catch
                {
                    success = false;
                }
            }
            return success;
        }
        private static string GetDumpFileName()
        {
            var processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            // Yields names of the form processName_MMddyyyy_HHmm_ss.dmp, month first and on a
            // 24-hour clock.
            return string.Format(CultureInfo.InvariantCulture,
                                    "{0}_{1}.dmp",
                                    processName,
                                    System.DateTime.Now.ToString("MMddyyyy'_'HHmm'_'ss", CultureInfo.InvariantCulture));
        }
    }

}
