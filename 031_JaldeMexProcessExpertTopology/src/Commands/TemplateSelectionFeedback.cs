/*
 * Feedback request that offers the client a list of template selections with an optional message.
 * Its only constructor takes the source and the list, and the list has a private setter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class TemplateSelectionFeedback : FeedbackRequest
    {
        public TemplateSelectionFeedback(object source, IList<TemplateSelection> selectionItems)
            : base(source)
        {
            this.SelectionItems = selectionItems;
        }

        [DataMember]
        public IList<TemplateSelection> SelectionItems { get; private set; }
        [DataMember]
        public string Message { get; set; }
    }
}
