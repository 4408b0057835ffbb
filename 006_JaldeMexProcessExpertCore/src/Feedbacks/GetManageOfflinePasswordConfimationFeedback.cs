using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Name = "GetManageOfflinePasswordConfimationFeedback", Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public partial class GetManageOfflinePasswordConfimationFeedback : FeedbackRequest
    {
    }
}
