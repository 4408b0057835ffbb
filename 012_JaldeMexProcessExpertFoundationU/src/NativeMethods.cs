/*
 * Declares the native calls used for writing crash dumps and for reading the system's TCP and UDP
 * tables. The structs mirror the native memory layouts field for field, so their field order and
 * sizes must not change. Each table struct declares a row count followed by the first row only;
 * callers read the following rows from the same buffer one row size apart. The row structs turn
 * their raw fields into IPAddress values and host-order ports through properties.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// The operating system's crash dump calls used by <see cref="MiniDump"/>.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Pack = 4 places the pointer directly after the 4-byte ThreadId even in 64-bit processes,
        /// giving offsets 0, 4 and 12 and a size of 16 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct MiniDumpExceptionInformation
        {
            public uint ThreadId;
            public IntPtr ExceptionPointers;
            /// <summary>
            /// The bool is marshalled as a 4-byte Win32 BOOL rather than a 1-byte value, which
            /// keeps the struct at its native size.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool ClientPointers;
        }

        [DllImport("dbghelp.dll", SetLastError = true)]
        internal static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeFileHandle hFile, uint dumpType, ref MiniDumpExceptionInformation expParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>
        /// This overload takes the exception information as a raw pointer, so IntPtr.Zero can be
        /// passed when there is no exception to record.
        /// </summary>
        [DllImport("dbghelp.dll", SetLastError = true)]
        internal static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeFileHandle hFile, uint dumpType, IntPtr expParam, IntPtr userStreamParam, IntPtr callbackParam);

        [DllImport("kernel32.dll")]
        internal static extern uint GetCurrentThreadId();
    }

    /// <summary>
    /// The operating system's TCP and UDP table calls used by <see cref="SocketHelper"/>.
    /// </summary>
    internal static class IpHelper
    {
        /// <summary>
        /// The values 0 to 5, in declared order, go straight to the native call as the table class,
        /// so reordering these members changes which table comes back.
        /// </summary>
        internal enum TcpTableType
        {
            BasicListener,
            BasicConnections,
            BasicAll,
            OwnerPidListener,
            OwnerPidConnections,
            OwnerPidAll
        }

        internal enum UdpTableType
        {
            Basic,
            Owner,
            OwnerModule
        }

        /// <summary>
        /// Length is the number of rows. Only the first row is declared, and rows beyond it follow
        /// in the buffer at sizeof(TcpRow) steps.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct TcpTable
        {
            public uint Length;
            public TcpRow Row;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct TcpRow
        {
            /// <summary>
            /// In IPv4 rows the state comes first; in IPv6 rows it comes after the addresses.
            /// </summary>
            public TcpState State;
            public uint localAddr;
            public uint localPort;
            public uint remoteAddr;
            public uint remotePort;

            public IPAddress RemoteAddr => new IPAddress(remoteAddr);
            public ushort RemotePort => Port(remotePort);
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct TcpTableOwnerId
        {
            public uint Length;
            public TcpRowOwnerId Row;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct TcpRowOwnerId
        {
            public TcpState State;
            public uint localAddr;
            public uint localPort;
            public uint remoteAddr;
            public uint remotePort;
            public int OwningPid;

            public IPAddress LocalAddr => new IPAddress(localAddr);
            public ushort LocalPort => Port(localPort);
            public IPAddress RemoteAddr => new IPAddress(remoteAddr);
            public ushort RemotePort => Port(remotePort);
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct TcpTable6OwnerId
        {
            public uint Length;
            public Tcp6RowOwnerId Row;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct Tcp6RowOwnerId
        {
            /// <summary>
            /// IPv6 rows hold their 16-byte addresses inline, so the arrays are marshalled by value
            /// with a fixed length of 16.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] LocalAddr;
            public uint LocalScopeId;
            public uint localPort;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] RemoteAddr;
            public uint RemoteScopeId;
            public uint remotePort;
            public TcpState State;
            public int OwningPid;

            public ushort LocalPort => Port(localPort);
            public ushort RemotePort => Port(remotePort);
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct UdpTableOwnerId
        {
            public uint Length;
            public UdpRowOwnerId Row;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct UdpRowOwnerId
        {
            public uint localAddr;
            public uint localPort;
            public int OwningPid;

            public IPAddress LocalAddr => new IPAddress(localAddr);
            public ushort LocalPort => Port(localPort);
        }

        /// <summary>
        /// The tables hold ports in network byte order in the low two bytes.
        /// </summary>
        private static ushort Port(uint port)
        {
            // For example, port 80 is stored as bytes 00 50 and reads as 0x5000; the low byte 0x00
            // shifted left by 8 is 0, and the next byte is 0x50, so the result is 80. The upper
            // two bytes are ignored.
            return (ushort)(((port & 0xFF) << 8) | ((port >> 8) & 0xFF));
        }

        /// <summary>
        /// When the buffer is too small, the call writes the required length into tcpTableLength,
        /// so callers call it once to learn the size and again to fill the buffer.
        /// </summary>
        [DllImport("iphlpapi.dll", SetLastError = true)]
        internal static extern uint GetExtendedTcpTable(IntPtr tcpTable, ref int tcpTableLength, bool sort, int ipVersion, TcpTableType tcpTableType, int reserved);

        [DllImport("iphlpapi.dll", SetLastError = true)]
        internal static extern uint GetExtendedUdpTable(IntPtr udpTable, ref int udpTableLength, bool sort, int ipVersion, UdpTableType udpTableType, int reserved);

        /// <summary>
        /// The caller passes a pointer to a row that it has marshalled into unmanaged memory. The
        /// result comes back as the return value, with 0 meaning success.
        /// </summary>
        [DllImport("iphlpapi.dll")]
        internal static extern int SetTcpEntry(IntPtr tcpRow);
    }
}
