/*
 * Serializable reply to the deployed-project deletion request, carrying whether the deletion was
 * confirmed.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class DeleteDeployedProjectConfirmationFeedbackReply : FeedbackReply
    {
        [DataMember]
        public bool Confirmed { get; set; }
    }
}
