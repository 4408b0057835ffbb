using System.Net;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    #region Classes

    /// <summary>
    /// A snapshot of one UDP table row: the local endpoint and the owning process id; UDP rows have
    /// no remote endpoint.
    /// </summary>
    public class UdpInformation
    {
        #region Constructors

        public UdpInformation()
        {
        }

        internal UdpInformation(IpHelper.UdpRowOwnerId udpRow)
        {
            ProcessId = udpRow.OwningPid;

            var localPort = udpRow.LocalPort;
            var localAddr = udpRow.LocalAddr;
            LocalEndPoint = new IPEndPoint(localAddr, localPort);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Represents the local endpoint of a UDP connection.
        /// </summary>
        public IPEndPoint LocalEndPoint { get; internal set; }

        /// <summary>
        /// Gets the process id.
        /// </summary>
        /// <value>The process id.</value>
        public int ProcessId { get; internal set; }

        #endregion
    }

    #endregion
}
