namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using JaldeMex.ProcessExpert.FoundationUtils.Resource;

    /// <summary>
    /// Provider class for Windows Job Objects.
    /// Window job objects use unmanaged API calls to register a process to be part of a windows job. 
    /// Since the process is part of a job, OS takes over the ownership of terminating the processes in the job when the job is 
    /// terminated subsequently. Terminating attached process in this model is useful while terminating a parent process leaving 
    /// child processes un managed. This model simplifies parent process termination by focusing on terminating the children processes 
    /// which then kills the parent.
    /// </summary>
    public class Job : IDisposable
    {
        private bool disposed;
        private IntPtr handle;

        /// <summary>
        /// Job object info type
        /// <see cref="http://msdn.microsoft.com/en-us/library/windows/desktop/ms684925(v=vs.85).aspx"/>
        /// </summary>
        internal enum JobObjectInfoType
        {
            AssociateCompletionPortInformation = 7,
            BasicLimitInformation = 2,
            BasicUiRestrictions = 4,
            EndOfJobTimeInformation = 6,
            ExtendedLimitInformation = 9,
            SecurityLimitInformation = 5,
            GroupInformation = 11
        }

        /// <summary>
        /// Represents the limits that can be placed on the job object with the set information call.
        /// <see cref="http://msdn.microsoft.com/en-us/library/windows/desktop/ms684147(v=vs.85).aspx"/>
        /// </summary>
        internal enum JobObjectLimit
        {
            ActiveProcess = 8,
            AFFINITY = 16,
            BreakawayOk = 0x00000800,
            DieOnUnhandledException = 0x00000400,
            JobMemory = 512,
            JobTime = 4,
            KillOnJobClose = 0x00002000,
            PreserveJobTime = 0x00000040,
            PriorityClass = 32,
            ProcessMemory = 256,
            ProcessTime = 2,
            SchedulingClass = 128,
            SilentBreakawayOk = 0x00001000,
            SubsetAffinity = 0x00004000,
            WorkingSet = 1,
        }

        /// <summary>
        /// IO counters structure
        /// </summary>
        internal struct IoCounters
        {
            public ulong ReadOperationCount;
            public ulong WriteOperationCount;
            public ulong OtherOperationCount;
            public ulong ReadTransferCount;
            public ulong WriteTransferCount;
            public ulong OtherTransferCount;
        }

        /// <summary>
        /// The layout must match the native limit structure exactly, because
        /// SetInformationJobObject receives the raw bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 16)]
        internal struct JobObjectBasicLimitInformation
        {
            public Int64 PerProcessUserTimeLimit;
            public Int64 PerJobUserTimeLimit;
            public UInt32 LimitFlags;
            public UIntPtr MinimumWorkingSetSize;
            public UIntPtr MaximumWorkingSetSize;
            public UInt32 ActiveProcessLimit;
            public UIntPtr Affinity;
            public UInt32 PriorityClass;
            public UInt32 SchedulingClass;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 16)]
        internal struct JobObjectExtendedLimitInformation
        {
            /// <summary>
            /// The basic limits must stay the first field, since the native extended structure
            /// begins with them.
            /// </summary>
            public JobObjectBasicLimitInformation BasicLimitInformation;
            public IoCounters IoInfo;
            public UIntPtr ProcessMemoryLimit;
            public UIntPtr JobMemoryLimit;
            public UIntPtr PeakProcessMemoryUsed;
            public UIntPtr PeakJobMemoryUsed;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct SecurityAttributes
        {
            public uint Length;
            public IntPtr SecurityDescriptor;
            public Int32 InheritHandle;
        }

        /// <summary>
        /// Initializes a new instance of the Job class.
        /// Creates job object with provided name
        /// </summary>
        /// <param name="name">Name of job object</param>
        public Job(string name)
        {
            var sa = new SecurityAttributes();
            // The security attributes are all zero, so the job gets the default descriptor and its
            // handle is not inheritable. A failed create leaves the handle zero, and the set call
            // below then fails.
            this.handle = CreateJobObjectW(ref sa, name); // Create job object with provided name

            var basicLimits = new JobObjectBasicLimitInformation();
            // This is the same value as JobObjectLimit.KillOnJobClose. Once the last job handle
            // closes, every process assigned to the job is terminated, which ties child processes
            // to this object's lifetime.
            basicLimits.LimitFlags = 0x2000; // Set operating system kill flag job as soon as job handle is closed

            var info = new JobObjectExtendedLimitInformation();
            info.BasicLimitInformation = basicLimits;

            // The buffer size comes from the managed layout, so it must match the native structure
            // size, or the call fails.
            int length = Marshal.SizeOf(typeof(JobObjectExtendedLimitInformation));
            var extendedInfoPtr = Marshal.AllocHGlobal(length);
            try
            {
                // The false argument is used because the buffer is freshly allocated and holds no
                // earlier structure to release.
                Marshal.StructureToPtr(info, extendedInfoPtr, false);

                if (!SetInformationJobObject(this.handle, JobObjectInfoType.ExtendedLimitInformation, extendedInfoPtr, (uint)length))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Unable to set information.  Error: {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                // The unmanaged buffer is freed whether or not the set call succeeded. The native
                // side copies the data during the call.
                Marshal.FreeHGlobal(extendedInfoPtr);
            }
        }

        /// <summary>
        /// Dispose object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close object handle
        /// </summary>
        public void Close()
        {
            // Closing the last handle triggers the kill-on-close limit, ending the assigned
            // processes. Zeroing the field marks the job as closed.
            CloseHandle(this.handle);
            this.handle = IntPtr.Zero;
        }

        /// <summary>
        /// Adds process to job object.
        /// </summary>
        /// <param name="processHandle">process handle to be added as part of job.</param>
        /// <returns>True if process is added to job object successfully, otherwise False.</returns>
        public bool AddProcess(IntPtr processHandle)
        {
            // A failure throws rather than returning false, so this method returns only true.
            if (!AssignProcessToJobObject(this.handle, processHandle))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, GlobalResources.ErrorWhileAttachingProcessToJob, Marshal.GetLastWin32Error()));
            }

            return true;
        }

        [DllImport("kernel32.dll", EntryPoint = "CreateJobObjectW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateJobObjectW([In] ref SecurityAttributes attributes, string name);

        [DllImport("kernel32.dll", EntryPoint = "SetInformationJobObject", SetLastError = true)]
        private static extern bool SetInformationJobObject(IntPtr job, JobObjectInfoType infoType, IntPtr jobObjectInfo, uint jobObjectInfoLength);

        [DllImport("kernel32.dll", EntryPoint = "AssignProcessToJobObject", SetLastError = true)]
        private static extern bool AssignProcessToJobObject(IntPtr job, IntPtr process);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handleObject);

        private void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            // The same close runs whether disposing is true or false. The flag makes a second
            // Dispose a no-op.
            this.Close();
            this.disposed = true;
        }
    }
}
