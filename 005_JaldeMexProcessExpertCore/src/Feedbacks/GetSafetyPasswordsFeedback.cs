/*
 * Feedback request carrying SafetyPasswordInfo entries plus two flags, IsFromProject and IsRetry.
 * The constructor only passes the source to the base, so the list starts null and both flags start
 * false.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class GetSafetyPasswordsFeedback : FeedbackRequest
    {
        [DataMember]
        public List<SafetyPasswordInfo> SafetyProjectPasswordInfos { get; set; }

        [DataMember]
        public bool IsFromProject { get; set; }

        [DataMember]
        public bool IsRetry { get; set; }

        public GetSafetyPasswordsFeedback(object source)
            : base(source)
        {

        }
    }
}
