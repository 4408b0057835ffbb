namespace JaldeMex.ProcessExpert.Topology.Transient
{
   using System.Runtime.Serialization;

   /// <summary>
    /// Contains the IP address and Network interface Name of the <see cref="ModuleHardware" />
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
   public class CommunicationModuleInfo
    {
        /// <summary>
        /// Gets or sets the name of the network interface.
        /// </summary>
        /// <value>
        /// The name of the network interface.
        /// </value>
        /// <returns>
        /// The name of the network interface.
        /// </returns> 
        [DataMember]
        public string NetworkInterfaceName { get; set; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        /// <returns>
        /// The address of the network interface card.
        /// </returns> 
        [DataMember]
        public string Address { get; set; }
    }
}
