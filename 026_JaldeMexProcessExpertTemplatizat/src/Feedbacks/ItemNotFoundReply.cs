/*
 * Serializable reply to an item-not-found request, carrying the client's answer as an
 * ItemNotFoundReplyValue in Value.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public class ItemNotFoundReply : FeedbackReply
    {
        [DataMember]
        public ItemNotFoundReplyValue Value { get; set; }
    }
}
