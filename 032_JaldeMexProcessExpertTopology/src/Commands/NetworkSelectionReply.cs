/*
 * Feedback reply that holds a Confirmed flag and the chosen EthernetDeviceInfo entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "NetworkSelectionReply", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class NetworkSelectionReply : FeedbackReply
    {
        private bool _confirmed;

        /// <summary>
        /// Defaults to false, so a reply that omits the element deserializes as not confirmed.
        /// </summary>
        [DataMember(Name = "Confirmed")]
        public bool Confirmed
        {
            get { return _confirmed; }
            set { _confirmed = value; }
        }

        private List<EthernetDeviceInfo> _selecteditems;

        /// <summary>
        /// This list is not tied to Confirmed in this class: items may be present while Confirmed
        /// is false, or null while it is true.
        /// </summary>
        [DataMember(Name = "SelectedItems")]
        public List<EthernetDeviceInfo> SelectedItems
        {
            get { return _selecteditems; }
            set { _selecteditems = value; }
        }
    }
}
