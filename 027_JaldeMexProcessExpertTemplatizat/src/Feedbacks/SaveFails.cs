/*
 * Declares a feedback request that adds no members to FeedbackRequest, so its contract name
 * distinguishes it.
 */
namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract(Name = "SaveFails", Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public class SaveFails : FeedbackRequest
    {
    }
}
