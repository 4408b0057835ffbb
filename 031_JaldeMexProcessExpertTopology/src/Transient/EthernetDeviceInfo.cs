using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Transient class holding the boot status and IP address retrieved from loader
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public class EthernetDeviceInfo
    {
        /// <summary>
        /// Gets or sets the Physical device 
        /// </summary>
        [DataMember]
        public string Device { get; set; }

        /// <summary>
        /// Gets or sets the Ip address assigned to the physical device.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<string> IpAddresses { get; set; }

        /// <summary>
        /// Gets or sets the eligible networks for the physical device.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        [DataMember]
        public IList<string> EligibleNetworks { get; set; }

        /// <summary>
        /// Gets or sets the selected network for the physical device.
        /// </summary>
        [DataMember]
        public string SelectedNetwork { get; set; }
    }
}
