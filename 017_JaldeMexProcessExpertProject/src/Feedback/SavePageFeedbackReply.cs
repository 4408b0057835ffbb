/*
 * The reply data contract for the save page request. It serializes two independent flags,
 * IsConfirmed and IsCanceled, on top of FeedbackReply.
 */
namespace JaldeMex.ProcessExpert.Project.Feedback
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class SavePageFeedbackReply : FeedbackReply
    {
        [DataMember]
        public bool IsConfirmed { get; set; }

        [DataMember]
        public bool IsCanceled { get; set; }
    }
}
