/*
 * Models one TCP table row as its endpoints, state and owning process id, filled from either an
 * IPv4 or an IPv6 owner-pid row, plus an equality comparer over all four values. SocketHelper
 * builds these objects from native table rows; the public parameterless constructor leaves the
 * endpoints null and the state and id at their defaults.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    #region Classes

    public class TcpConnection
    {
        #region Constructors

        public TcpConnection()
        {
        }

        /// <summary>
        /// Copies state and owning pid from an IPv4 row and pairs each address with its port to
        /// form the two endpoints.
        /// </summary>
        internal TcpConnection(IpHelper.TcpRowOwnerId tcpRow)
        {
            State = tcpRow.State;
            ProcessId = tcpRow.OwningPid;

            var localPort = tcpRow.LocalPort;
            var localAddr = tcpRow.LocalAddr;
            LocalEndPoint = new IPEndPoint(localAddr, localPort);

            var remotePort = tcpRow.RemotePort;
            var remoteAddr = tcpRow.RemoteAddr;
            RemoteEndPoint = new IPEndPoint(remoteAddr, remotePort);
        }
        /// <summary>
        /// Same mapping for an IPv6 row, whose addresses go through the IPAddress constructor
        /// first.
        /// </summary>
        internal TcpConnection(IpHelper.Tcp6RowOwnerId tcp6Row)
        {
            State = tcp6Row.State;
            ProcessId = tcp6Row.OwningPid;

            var localPort = tcp6Row.LocalPort;
            var localAddr = tcp6Row.LocalAddr;
            LocalEndPoint = new IPEndPoint(new IPAddress(localAddr), localPort);

            var remotePort = tcp6Row.RemotePort;
            var remoteAddr = tcp6Row.RemoteAddr;
            RemoteEndPoint = new IPEndPoint(new IPAddress(remoteAddr), remotePort);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Represents the local endpoint of a TCP connection.
        /// </summary>
        public IPEndPoint LocalEndPoint { get; internal set; }

        /// <summary>
        /// Represents the remote endpoint of a TCP connection.
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; internal set; }

        /// <summary>
        /// Gets the TCP state.
        /// </summary>
        /// <value>The TCP state.</value>
        public TcpState State { get; internal set; }

        /// <summary>
        /// Gets the process id.
        /// </summary>
        /// <value>The process id.</value>
        public int ProcessId { get; internal set; }

        #endregion
    }

    #endregion

    #region Comparers

    public class TcpConnectionRemoteEndPointComparer : IEqualityComparer<TcpConnection>
    {
        /// <summary>
        /// Two connections are equal only when local endpoint, remote endpoint, process id and
        /// state all match; a null on either side gives false, even when both are null.
        /// </summary>
        public bool Equals(TcpConnection x, TcpConnection y)
        {
            if (x == null || y == null)
            {
                return false;
            }

            if (x.RemoteEndPoint.Equals(y.RemoteEndPoint) && x.LocalEndPoint.Equals(y.LocalEndPoint))
            {
                return x.ProcessId.Equals(y.ProcessId) && x.State.Equals(y.State);
            }
            return false;
        }

        /// <summary>
        /// Hashes only the remote endpoint, which equal connections always share, so the hash
        /// agrees with Equals; null or endpoint-less objects all hash to 0.
        /// </summary>
        public int GetHashCode(TcpConnection obj)
        {
            if (obj == null || obj.RemoteEndPoint == null)
            {
                return 0;
            }
            return obj.RemoteEndPoint.GetHashCode();
        }
    }

    #endregion
}
