/*
 * Holds the result of an Ethernet socket change as a plain data contract: a list of device names
 * reported as disconnected.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "ModifyEthernetSocketResult", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class ModifyEthernetSocketResult
    {
        /// <summary>
        /// Null until assigned. An empty list and a missing list are different states that a reader
        /// has to handle separately.
        /// </summary>
        private List<string> _disconnecteddevices;

        [DataMember(Name = "DisconnectedDevices")]
        public List<string> DisconnectedDevices
        {
            get { return this._disconnecteddevices; }
            set { this._disconnecteddevices = value; }
        }

    }
}
