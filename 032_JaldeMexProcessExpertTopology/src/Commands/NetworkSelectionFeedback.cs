/*
 * Feedback request that offers a list of Ethernet device entries together with a message and an
 * identifier. NetworkSelectionReply returns a confirmation flag and a list of the same
 * EthernetDeviceInfo type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "NetworkSelectionFeedback", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class NetworkSelectionFeedback: FeedbackRequest
    {
        private List<EthernetDeviceInfo> _selectionitems;

        /// <summary>
        /// The list is null when not sent, so an empty list and a missing one remain distinct after
        /// deserialization.
        /// </summary>
        [DataMember(Name = "SelectionItems")]
        public List<EthernetDeviceInfo> SelectionItems
        {
            get { return _selectionitems; }
            set { _selectionitems = value; }
        }
	
	    private string _message;

        [DataMember(Name = "Message")]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
	
        private string _identifier;

        /// <summary>
        /// Plain string with no format imposed by this class.
        /// </summary>
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }
    }
}
