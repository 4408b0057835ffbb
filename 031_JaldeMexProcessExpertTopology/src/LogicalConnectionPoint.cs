/*
 * Persisted, serializable entity that ties a logical Ethernet network to an Ethernet socket. Both
 * links are stored as Reference fields and exposed through typed properties that cast between the
 * reference and the entity. The setters are internal. Each setter compares references first and,
 * only on a change, stores the new one and calls OnModified with the property name and the new and
 * old values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Topology
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class LogicalConnectionPoint : JaldeMex.ProcessExpert.Data.Entity
    {
        [Persistent]
        [DataMember(Name = "CommunicationSocket")]
        private Reference<EthernetSocket> communicationSocket;

        /// <summary>
        /// The serialized name "Network" follows the property rather than the field name.
        /// </summary>
        [DataMember(Name = "Network")]
        [Persistent]
        private Reference<LogicalEthernetNetwork> logicalEthernetNetwork;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalConnectionPoint"/> class.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="communicationChannel">The communication channel.</param>
        public LogicalConnectionPoint(LogicalEthernetNetwork network, EthernetSocket communicationChannel)
        {
            // Assigns through the setters rather than the fields, so the initial values also go
            // through the change check and OnModified.
            Network = network;
            CommunicationSocket = communicationChannel;
        }

        /// <summary>
        /// Gets or sets the communication socket.
        /// </summary>
        /// <value>
        /// The communication socket.
        /// </value>
        [Persistent]
        public EthernetSocket CommunicationSocket
        {
            get
            {
                return (EthernetSocket)this.communicationSocket;
            }
            internal set
            {
                // Comparing as references means reassigning the same target neither stores nor
                // reports a modification.
                if (!(this.communicationSocket == (Reference<EthernetSocket>)value))
                {
                    // The old entity must be read before the field is overwritten so the
                    // notification can carry both values.
                    EthernetSocket oldValue = (EthernetSocket)this.communicationSocket;
                    this.communicationSocket = (Reference<EthernetSocket>)value;
                    OnModified("CommunicationSocket", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the network.
        /// </summary>
        /// <value>
        /// The network the Cannel belongs to.
        /// </value>
        [Persistent]
        public LogicalEthernetNetwork Network
        {
            get
            {
                return (LogicalEthernetNetwork)this.logicalEthernetNetwork;
            }
            internal set
            {
                if (!(this.logicalEthernetNetwork == (Reference<LogicalEthernetNetwork>)value))
                {
                    // Captured before the overwrite, as in CommunicationSocket, so OnModified
                    // receives the previous network.
                    LogicalEthernetNetwork oldValue = (LogicalEthernetNetwork)this.logicalEthernetNetwork;
                    this.logicalEthernetNetwork = (Reference<LogicalEthernetNetwork>)value;
                    OnModified("Network", value, oldValue, true);
                }
            }
        }
    }
}
