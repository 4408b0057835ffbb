/*
 * Reply to the safety-password request, returning a list of SafetyPasswordInfo entries and an
 * IsCancel flag; the list is null unless it is set.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.Helper;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Namespace="JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class GetSafetyPasswordsFeedbackReply : FeedbackReply
    {
        [DataMember]
        public  List<SafetyPasswordInfo> SafetyProjectPasswordInfos { get; set; }

        [DataMember]
        public bool IsCancel { get; set; }
    }
}
