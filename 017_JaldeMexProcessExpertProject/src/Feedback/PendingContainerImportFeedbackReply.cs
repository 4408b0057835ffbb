/*
 * An empty reply data contract for the pending container import request; every member comes from
 * FeedbackReply.
 */
namespace JaldeMex.ProcessExpert.Project.Feedback
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class PendingContainerImportFeedbackReply : FeedbackReply
    {
    }
}
