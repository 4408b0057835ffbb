/*
 * Feedback request for a password, with flags saying whether an earlier password or safety
 * password was wrong, whether a safety or an application password is wanted, and IsRefineOnline.
 * All flags start false.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class GetUserPasswordFeedback : FeedbackRequest
    {
        public GetUserPasswordFeedback(object source)
            : base(source)
        {
        }

        [DataMember]
        public bool IsPasswordWrong { get; set; }

        [DataMember]
        public bool IsSafetyPasswordWrong { get; set; }

        [DataMember]
        public bool IsForSafetyPassword { get; set; } 

        [DataMember]
        public bool IsForApplicationPassword { get; set; }

        [DataMember]
        public bool IsRefineOnline { get; set; }
    }
}
