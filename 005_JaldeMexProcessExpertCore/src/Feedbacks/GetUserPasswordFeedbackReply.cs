/*
 * Reply to a password request, carrying the password and safety password text plus three flags:
 * Retry, IsAbort and IsCancel. The flags are independent, so nothing stops more than one being
 * set.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class GetUserPasswordFeedbackReply : FeedbackReply
    {
        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string SafetyPassword { get; set; }

        [DataMember]
        public bool Retry { get; set; }

        [DataMember]
        public bool IsAbort { get; set; }

        [DataMember]
        public bool IsCancel { get; set; }
    }
}
