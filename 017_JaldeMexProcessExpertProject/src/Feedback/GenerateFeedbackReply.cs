/*
 * The reply data contract for the generate feedback request, which adds one serialized Result flag
 * to FeedbackReply.
 */
namespace JaldeMex.ProcessExpert.Project.Feedback
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class GenerateFeedbackReply : FeedbackReply
    {
        [DataMember]
        public bool Result { get; set; }
    }
}
