/*
 * A feedback reply returning a list of SafetyPasswordInfo items and an IsCancel flag, using the
 * same list wire name as GetSafetyPasswordsFeedback. Both values are stored as assigned. Nothing
 * here empties the list when IsCancel is true, so a receiver should check the flag itself.
 */
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Name = "GetSafetyPasswordsFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public partial class GetSafetyPasswordsFeedbackReply : FeedbackReply
    {
        private List<SafetyPasswordInfo> _safetyprojectpasswordinfos;
        private bool _iscancel;
        [DataMember(Name = "SafetyProjectPasswordInfos")]
        public List<SafetyPasswordInfo> SafetyProjectPasswordInfos
        {
            get
            {
                return _safetyprojectpasswordinfos;
            }
            set
            {
                _safetyprojectpasswordinfos = value;
            }
        }
        [DataMember(Name = "IsCancel")]
        public bool IsCancel
        {
            get
            {
                return _iscancel;
            }
            set
            {
                _iscancel = value;
            }
        }
    }
}
