namespace JaldeMex.ProcessExpert.Topology
{
    using System.Collections.Generic;

    using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

    /// <summary>
    /// A message sent to subscribers that allows them to influence the IP address change and/or leave it up to the connection
    /// analyzer to decide.
    /// </summary>
    public class EthernetSocketAddressChangingMessage : IMessage
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetSocketAddressChangingMessage" /> class.
        /// </summary>
        public EthernetSocketAddressChangingMessage()
        {
            // Both lists start empty so subscribers can add to them directly.
            this.CommunicationResources = new List<CommunicationResource>();
            this.DisconnectedDevices = new List<Device>();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the communication resources.
        /// </summary>
        /// <value>The communication resources.</value>
        public IList<CommunicationResource> CommunicationResources { get; private set; }

        /// <summary>
        /// Gets or sets a new IP address.
        /// </summary>
        /// <value>A new IP address.</value>
        public string NewIpAddress { get; set; }

        /// <summary>
        /// Gets or sets a new subnet mask.
        /// </summary>
        /// <value>A new subnet mask.</value>
        public string NewSubnetMask { get; set; }

        /// <summary>
        /// Gets the disconnected devices.
        /// </summary>
        /// <value>The disconnected devices.</value>
        public IList<Device> DisconnectedDevices { get; private set; }

        #endregion Public Properties
    }
}
