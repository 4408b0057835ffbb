/*
 * Serializable client reply to a feedback request; UpdateTemplateHelper treats Cancel set to true
 * as abandoning the update.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public class CommandFeedbackReply : FeedbackReply
    {
        [DataMember]
        public bool Cancel { get; set; }
    }
}
