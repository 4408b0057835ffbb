/*
 * Groups a list of communication modules, typed as Transient Device, with the one
 * LogicalEthernetNetwork they are mapped onto.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Name = "MappedModuleNetworkInfo", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public class MappedModuleNetworkInfo
    {
        /// <summary>
        /// The fully qualified Transient.Device distinguishes this type from Interface.Device,
        /// which other files here import under the same short name.
        /// </summary>
        private List<Device> _communicationmodules;
        private LogicalEthernetNetwork _network;

        [DataMember(Name = "CommunicationModules")]
        public List<JaldeMex.ProcessExpert.Topology.Transient.Device> CommunicationModules
        {
            get { return this._communicationmodules; }
            set { this._communicationmodules = value; }
        }
        [DataMember(Name = "Network")]
        public JaldeMex.ProcessExpert.Topology.Transient.LogicalEthernetNetwork Network
        {
            get { return this._network; }
            set { this._network = value; }
        }

    }
}
