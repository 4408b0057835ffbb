/*
 * Feedback request that lists TemplateSelection entries with an accompanying message.
 * TemplateSelectionReply answers with a Confirmed flag and entries of the same type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "TemplateSelectionFeedback", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class TemplateSelectionFeedback : FeedbackRequest
    {
        private List<TemplateSelection> _selectionitems;

        /// <summary>
        /// Null and empty stay distinct after deserialization, so code that reads this list must
        /// handle both.
        /// </summary>
        [DataMember(Name = "SelectionItems")]
        public List<TemplateSelection> SelectionItems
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
    }
}
