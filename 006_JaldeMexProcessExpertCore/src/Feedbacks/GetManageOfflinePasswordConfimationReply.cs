/*
 * A feedback reply with a single IsConfirmed flag, which defaults to false, so an unset reply
 * reads as not confirmed. The wire name keeps the spelling Confimation and must stay that way to
 * match.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Name = "GetManageOfflinePasswordConfimationReply", Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public partial class GetManageOfflinePasswordConfimationReply : FeedbackReply
    {
        private bool _isconfirmed;
        [DataMember(Name = "IsConfirmed")]
        public bool IsConfirmed
        {
            get
            {
                return _isconfirmed;
            }
            set
            {
                _isconfirmed = value;
            }
        }
    }
}
