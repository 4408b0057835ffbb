/*
 * Reply to that confirmation request, carrying only whether it was confirmed.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class GetManageOfflinePasswordConfimationReply : FeedbackReply
    {
        [DataMember]
        public bool IsConfirmed { get; set; }
    }
}
