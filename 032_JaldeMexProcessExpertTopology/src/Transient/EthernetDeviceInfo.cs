/*
 * Describes one Ethernet device for network selection: the device name, its IP addresses, the
 * networks it may join and the one network that was chosen.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Name = "EthernetDeviceInfo", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public class EthernetDeviceInfo
    {
        private string _device;
        private List<string> _ipaddresses;
        /// <summary>
        /// Null until assigned. Nothing here requires SelectedNetwork to be one of these entries.
        /// </summary>
        private List<string> _eligiblenetworks;
        /// <summary>
        /// Holds a single network name. It is independent of EligibleNetworks, so the two lists and
        /// this value are not kept in step here.
        /// </summary>
        private string _selectednetwork;

        [DataMember(Name = "Device")]
        public string Device
        {
            get { return this._device; }
            set { this._device = value; }
        }
        [DataMember(Name = "IpAddresses")]
        public List<string> IpAddresses
        {
            get { return this._ipaddresses; }
            set { this._ipaddresses = value; }
        }
        [DataMember(Name = "EligibleNetworks")]
        public List<string> EligibleNetworks
        {
            get { return this._eligiblenetworks; }
            set { this._eligiblenetworks = value; }
        }
        [DataMember(Name = "SelectedNetwork")]
        public string SelectedNetwork
        {
            get { return this._selectednetwork; }
            set { this._selectednetwork = value; }
        }

    }
}
