/*
 * Reads the Windows TCP and UDP tables through IpHelper and turns raw rows into TcpConnection or
 * UdpInformation objects, filtered by process, port, state or remote endpoint. Every table reader
 * follows one sequence: a call with a zero pointer to learn the needed size, an unmanaged
 * allocation of that size, a second call that fills it, then a walk over rows at a fixed stride
 * after the leading count field, freeing the buffer in finally. The methods share no state and
 * each call takes a fresh snapshot. CloseTcpConnection writes a row back to drop a connection, and
 * IsSocketConnected probes a managed Socket instead of a table.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class SocketHelper
    {
        /// <summary>
        /// Closes the TCP connection.
        /// </summary>
        /// <param name="remoteEndPoint">The IP endpoint, which is the remote endpoint of the connection.</param>
        public static bool CloseTcpConnection(IPEndPoint remoteEndPoint)
        {
            var buffer = IntPtr.Zero;
            var bufferSize = 0;

            // Size probe: with a zero pointer the call reports the needed byte count in
            // bufferSize, and a zero result here is taken as nothing to read, so the method gives
            // up.
            if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 2/*IPv4*/, IpHelper.TcpTableType.BasicConnections, 0 /*RESERVED*/) == 0)
            {
                return false;
            }

            try
            {
                // If AllocHGlobal throws, buffer stays zero and finally skips the free.
                buffer = Marshal.AllocHGlobal(bufferSize);

                // Any nonzero result from the filling call, for example when the table grew after
                // the probe, skips the scan and the method returns false.
                if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 2/*IPv4*/, IpHelper.TcpTableType.BasicConnections, 0 /*RESERVED*/) == 0)
                {
                    var tcpTable = (IpHelper.TcpTable)Marshal.PtrToStructure(buffer, typeof(IpHelper.TcpTable));
                    for (var i = 0; i < tcpTable.Length; i++)
                    {
                        // Rows follow the count field: row i starts at buffer plus the size of
                        // Length plus i times the row size, so with a 4-byte count and a 20-byte
                        // row, row 2 starts at byte 4 + 40 = 44.
                        var rowPtr = (IntPtr)((long)buffer + Marshal.SizeOf(tcpTable.Length) + i * Marshal.SizeOf(typeof(IpHelper.TcpRow)));
                        var tcpRow = (IpHelper.TcpRow)Marshal.PtrToStructure(rowPtr, typeof(IpHelper.TcpRow));
                        // Only the remote endpoint is compared, so the row closed is the first one
                        // whose remote address and port match and that SetTcpEntry accepts,
                        // whatever its local side.
                        var endPoint = new IPEndPoint(tcpRow.RemoteAddr, tcpRow.RemotePort);

                        if (endPoint.Equals(remoteEndPoint))
                        {
                            // DeleteTcb is the state written back to have SetTcpEntry tear the
                            // connection down; the row is copied into the buffer so the pointer
                            // passed on carries the new state.
                            tcpRow.State = TcpState.DeleteTcb;

                            Marshal.StructureToPtr(tcpRow, rowPtr, true);
                            // On a nonzero result the loop moves on to later matching rows instead
                            // of failing at once.
                            if (IpHelper.SetTcpEntry(rowPtr) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the TCP connections of a process.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="remoteEndPoint">The <see cref="IPEndPoint"/>, which is the remote endpoint of the connection.</param>
        public static List<TcpConnection> GetTcpConnections(int processId, IPEndPoint remoteEndPoint)
        {
            // A null remote endpoint is rejected up front because the match below reads its
            // Address.
            if (remoteEndPoint == null)
            {
                throw new ArgumentNullException(nameof(remoteEndPoint));
            }

            var connections = new List<TcpConnection>();
            var buffer = IntPtr.Zero;
            var bufferSize = 0;

            // Same size probe as in CloseTcpConnection; a zero result returns the empty list.
            if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 2 /*IPv4*/, IpHelper.TcpTableType.OwnerPidConnections, 0 /*RESERVED*/) == 0U)
            {
                return connections;
            }

            try
            {
                buffer = Marshal.AllocHGlobal(bufferSize);

                if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 2 /*IPv4*/, IpHelper.TcpTableType.OwnerPidConnections, 0 /*RESERVED*/) == 0U)  
                {
                    var table = (IpHelper.TcpTableOwnerId)Marshal.PtrToStructure(buffer, typeof(IpHelper.TcpTableOwnerId));

                    for (var i = 0; i < table.Length; i++)
                    {
                        // The (int) cast fixes the count offset at 4 bytes, and rows are read at
                        // the owner-pid row stride.
                        var connection = new TcpConnection((IpHelper.TcpRowOwnerId)Marshal.PtrToStructure((IntPtr)((long)buffer + Marshal.SizeOf((int)table.Length) + i * Marshal.SizeOf(typeof(IpHelper.TcpRowOwnerId))), typeof(IpHelper.TcpRowOwnerId)));
                        // A processId of 0 disables the process filter; rows in any state other
                        // than Established are always dropped.
                        if ((processId != 0 && connection.ProcessId != processId) || connection.State != TcpState.Established)
                        {
                            continue;
                        }
                        var found =
                            (remoteEndPoint.Address.Equals(IPAddress.Any) && remoteEndPoint.Port == connection.RemoteEndPoint.Port) ||
                            (remoteEndPoint.Equals(connection.RemoteEndPoint));
                        if (found)
                        {
                            connections.Add(connection);
                        }
                    }
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }

            return connections;
        }

        /// <summary>
        /// Gets the TCP listeners.
        /// </summary>
        /// <param name="listeningPort">The listening port.</param>
        public static List<TcpConnection> GetTcpListeners(int listeningPort)
        {
            var connections = new List<TcpConnection>();
            var buffer = IntPtr.Zero;
            var bufferSize = 0;

            // Asks for the listener table and filters only on the local port, with no process or
            // state check. Rows bound to different local addresses can share a port, so the list
            // may hold several entries.
            if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 2 /*IPv4*/, IpHelper.TcpTableType.OwnerPidListener, 0 /*RESERVED*/) == 0U)
            {
                return connections;
            }

            try
            {
                buffer = Marshal.AllocHGlobal(bufferSize);

                if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 2 /*IPv4*/, IpHelper.TcpTableType.OwnerPidListener, 0 /*RESERVED*/) == 0U)
                {
                    var table = (IpHelper.TcpTableOwnerId)Marshal.PtrToStructure(buffer, typeof(IpHelper.TcpTableOwnerId));
                    

                    for (var i = 0; i < table.Length; i++)
                    {
                        var connection = new TcpConnection((IpHelper.TcpRowOwnerId)Marshal.PtrToStructure((IntPtr)((long)buffer + Marshal.SizeOf((int)table.Length) + i * Marshal.SizeOf(typeof(IpHelper.TcpRowOwnerId))), typeof(IpHelper.TcpRowOwnerId)));
                        if (listeningPort == connection.LocalEndPoint.Port)
                        {
                            connections.Add(connection);
                        }
                    }
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }

            return connections;
        }

        /// <summary>
        /// Returns the IPv4 connection-table row with the given local port, with no state or
        /// process filter, or null. The scan has no break, so when several rows share the port the
        /// last one read wins.
        /// </summary>
        public static TcpConnection GetTcpConnection(int localPort)
        {
            TcpConnection result = null;
            var buffer = IntPtr.Zero;
            var bufferSize = 0;

            if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 2 /*IPv4*/, IpHelper.TcpTableType.OwnerPidConnections, 0 /*RESERVED*/) == 0U)
            {
                return null;
            }

            try
            {
                buffer = Marshal.AllocHGlobal(bufferSize);

                if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 2 /*IPv4*/, IpHelper.TcpTableType.OwnerPidConnections, 0 /*RESERVED*/) == 0U)
                {
                    var table = (IpHelper.TcpTableOwnerId)Marshal.PtrToStructure(buffer, typeof(IpHelper.TcpTableOwnerId));


                    for (var i = 0; i < table.Length; i++)
                    {
                        var connection = new TcpConnection((IpHelper.TcpRowOwnerId)Marshal.PtrToStructure((IntPtr)((long)buffer + Marshal.SizeOf((int)table.Length) + i * Marshal.SizeOf(typeof(IpHelper.TcpRowOwnerId))), typeof(IpHelper.TcpRowOwnerId)));
                        if (connection.LocalEndPoint.Port == localPort)
                        {
                            result = connection;
                        }
                    }
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
            return result;
        }

        /// <summary>
        /// IPv6 twin of GetTcpConnection: family 23 selects the IPv6 table, whose rows use the
        /// Tcp6RowOwnerId layout and stride; the last match on the local port wins.
        /// </summary>
        public static TcpConnection GetTcp6Connection(int localPort)
        {
            TcpConnection result = null;
            var buffer = IntPtr.Zero;
            var bufferSize = 0;

            if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 23 /*IPv6*/, IpHelper.TcpTableType.OwnerPidConnections, 0 /*RESERVED*/) == 0U)
            {
                return null;
            }

            try
            {
                buffer = Marshal.AllocHGlobal(bufferSize);

                if (IpHelper.GetExtendedTcpTable(buffer, ref bufferSize, false, 23 /*IPv6*/, IpHelper.TcpTableType.OwnerPidConnections, 0 /*RESERVED*/) == 0U)
                {
                    var table = (IpHelper.TcpTable6OwnerId)Marshal.PtrToStructure(buffer, typeof(IpHelper.TcpTable6OwnerId));


                    for (var i = 0; i < table.Length; i++)
                    {
                        var connection = new TcpConnection((IpHelper.Tcp6RowOwnerId)Marshal.PtrToStructure((IntPtr)((long)buffer + Marshal.SizeOf((int)table.Length) + i * Marshal.SizeOf(typeof(IpHelper.Tcp6RowOwnerId))), typeof(IpHelper.Tcp6RowOwnerId)));
                        if (connection.LocalEndPoint.Port == localPort)
                        {
                            result = connection;
                        }
                    }
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the UDP information of a process.
        /// </summary>
        /// <param name="processId">The process id.</param>
        public static List<UdpInformation> GetUdpInformation(int processId)
        {
            var connections = new List<UdpInformation>();
            var buffer = IntPtr.Zero;
            var bufferSize = 0;

            if (IpHelper.GetExtendedUdpTable(buffer, ref bufferSize, false, 2 /*IPv4*/, IpHelper.UdpTableType.Owner, 0 /*RESERVED*/) == 0U)
            {
                return connections;
            }

            try
            {
                buffer = Marshal.AllocHGlobal(bufferSize);

                if (IpHelper.GetExtendedUdpTable(buffer, ref bufferSize, false, 2 /*IPv4*/, IpHelper.UdpTableType.Owner, 0 /*RESERVED*/) == 0U)
                {
                    var table = (IpHelper.UdpTableOwnerId)Marshal.PtrToStructure(buffer, typeof(IpHelper.UdpTableOwnerId));

                    for (var i = 0; i < table.Length; i++)
                    {
                        var information = new UdpInformation((IpHelper.UdpRowOwnerId)Marshal.PtrToStructure((IntPtr)((long)buffer + Marshal.SizeOf((int)table.Length) + i * Marshal.SizeOf(typeof (IpHelper.UdpRowOwnerId))), typeof (IpHelper.UdpRowOwnerId)));
                        // UDP rows carry no remote side or state, so the only filter is the owner
                        // pid, with 0 meaning all processes.
                        if (processId == 0 || information.ProcessId == processId)
                        { 
                            connections.Add(information);
                        }
                    }
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }

            return connections;
        }

        /// <summary>
        /// Probes liveness with a zero-length, non-blocking send: success or a would-block error
        /// counts as connected, and any other SocketException gives false. Exceptions of other
        /// types, such as on a disposed socket, propagate.
        /// </summary>
        public static bool IsSocketConnected(Socket client)
        {
            // The caller's blocking mode is saved here and restored in finally, so the probe
            // leaves the socket as it found it even when an exception occurs.
            var blocking = client.Blocking;
            try
            {
                var buffer = new byte[1];
                client.Blocking = false;
                // Zero bytes are sent, so no payload is added to the stream.
                client.Send(buffer, 0, SocketFlags.None);
                return true;
            }
            catch (SocketException e)
            {
                // 10035 == WSAEWOULDBLOCK
                return e.NativeErrorCode.Equals(10035);
            }
            finally
            {
                client.Blocking = blocking;
            }

        }
    }
}
