/*
 * A feedback request data contract for generation that adds no members to its FeedbackRequest
 * base.
 */
namespace JaldeMex.ProcessExpert.Project.Feedback
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class GenerateFeedback : FeedbackRequest
    {
    }
}
