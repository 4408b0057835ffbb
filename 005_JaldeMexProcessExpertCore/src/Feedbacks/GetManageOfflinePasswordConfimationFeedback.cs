/*
 * Feedback request with no data of its own, about confirming the management of the offline
 * password. The sender goes to the base.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class GetManageOfflinePasswordConfimationFeedback : FeedbackRequest
    {
        public GetManageOfflinePasswordConfimationFeedback(object sender)
            : base(sender)
        {

        }
    }
}
