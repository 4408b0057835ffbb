/*
 * Adds no members to FeedbackRequest; only its data contract name and namespace set it apart from
 * other feedback requests when serialized.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    [DataContract(Name = "ExportApplicationFeedback", Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ExportApplicationFeedback : FeedbackRequest
    {
    }
}
