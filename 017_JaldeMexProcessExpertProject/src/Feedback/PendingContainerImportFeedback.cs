/*
 * A feedback request data contract for a pending container import. Its constructor passes the
 * source object to FeedbackRequest, and it serializes one IsSupervisionParticipants flag.
 */
namespace JaldeMex.ProcessExpert.Project.Feedback
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class PendingContainerImportFeedback : FeedbackRequest
    {
        public PendingContainerImportFeedback(object source) : base(source)
        {
        }

        [DataMember]
        public bool IsSupervisionParticipants { get; set; }
    }
}
