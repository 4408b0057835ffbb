/*
 * Describes a QueryInfo request asking whether a device's Ethernet socket can take a given IP
 * address and subnet mask. The type only carries these inputs and has no logic of its own.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "CanModifyEthernetSocket", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class CanModifyEthernetSocket : QueryInfo
    {
        private Interface.Device _device;
        /// <summary>
        /// The address and mask are plain strings with no format check here, so the handler of the
        /// query has to parse and validate them, including null or empty values.
        /// </summary>
        private string _ipaddress;
        private string _subnetmask;

        [DataMember(Name = "Device")]
        public JaldeMex.ProcessExpert.Topology.Interface.Device Device
        {
            get { return this._device; }
            set { this._device = value; }
        }
        [DataMember(Name = "IpAddress")]
        public string IpAddress
        {
            get { return this._ipaddress; }
            set { this._ipaddress = value; }
        }
        [DataMember(Name = "SubnetMask")]
        public string SubnetMask
        {
            get { return this._subnetmask; }
            set { this._subnetmask = value; }
        }
    }
}
