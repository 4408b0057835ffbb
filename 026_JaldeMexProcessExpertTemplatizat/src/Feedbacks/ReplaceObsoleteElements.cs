/*
 * Serializable feedback request listing bindings returned by a template update together with the
 * identifier of the affected block; UpdateTemplateHelper sends it to the client and expects a
 * CommandFeedbackReply back.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public class ReplaceObsoleteElements : FeedbackRequest
    {
        [DataMember]
        public List<Binding> ObsoleteBindings { get; set; }

        [DataMember]
        public string BlockIdentifier { get; set; }
        public ReplaceObsoleteElements(object sender)
            : base(sender) { }

        public ReplaceObsoleteElements() { }
    }
}
