/*
 * Feedback reply with a Confirmed flag and the chosen TemplateSelection entries, the same shape as
 * NetworkSelectionReply.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "TemplateSelectionReply", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class TemplateSelectionReply : FeedbackReply
    {
        private bool _confirmed;

        /// <summary>
        /// Reads as false when the element is omitted, since a bool defaults to false.
        /// </summary>
        [DataMember(Name = "Confirmed")]
        public bool Confirmed
        {
            get { return _confirmed; }
            set { _confirmed = value; }
        }

        private List<TemplateSelection> _selecteditems;

        /// <summary>
        /// Independent of Confirmed here; the class does not require any items when Confirmed is
        /// true.
        /// </summary>
        [DataMember(Name = "SelectedItems")]
        public List<TemplateSelection> SelectedItems
        {
            get { return _selecteditems; }
            set { _selecteditems = value; }
        }
    }
}
