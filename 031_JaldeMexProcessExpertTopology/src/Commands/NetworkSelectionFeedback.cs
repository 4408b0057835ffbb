/*
 * Feedback request that carries the Ethernet devices a client may choose from, together with an
 * identifier and an optional message.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class NetworkSelectionFeedback : FeedbackRequest
    {
        public NetworkSelectionFeedback()
        {
        }

        /// <summary>
        /// CreatePhysicalConnection builds it with the Ethernet root as source, the candidate
        /// device list, and the root's identifier.
        /// </summary>
        public NetworkSelectionFeedback(object source, IList<EthernetDeviceInfo> selectionItems)
            : base(source)
        {
            this.SelectionItems = selectionItems;
        }

        [DataMember]
        public IList<EthernetDeviceInfo> SelectionItems { get; private set; }
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string Identifier { get; set; }
    }
}
