using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Transient class holding the connections for a module.
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public class MappedModuleNetworkInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MappedModuleNetworkInfo"/> class.
        /// </summary>
        /// <param name="network">The set of mapping modules connection.</param>
        public MappedModuleNetworkInfo(LogicalEthernetNetwork network)
        {
            // CommunicationModules is not set here and stays null until a caller assigns it.
            Network = network;
        }

        /// <summary>
        /// Gets the set of mapping modules connection.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<Device> CommunicationModules { get; set; }

        /// <summary>
        /// Gets the logical Ethernet Network for the set of module connection.
        /// </summary>
        [DataMember]
        public LogicalEthernetNetwork Network { get; private set; }
    }
}
