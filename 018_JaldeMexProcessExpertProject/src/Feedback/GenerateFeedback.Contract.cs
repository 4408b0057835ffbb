using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Feedback
{
    /// <summary>
    /// Represents a request to display Generate progress details
    /// </summary>    
    [DataContract(Name = "GenerateFeedback", Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class GenerateFeedback : FeedbackRequest
    {
    }
}
