/*
 * A feedback request carrying a list of SafetyPasswordInfo items plus two flags, IsFromProject and
 * IsRetry. GetSafetyPasswordsFeedbackReply uses the same wire name, SafetyProjectPasswordInfos,
 * for its list, so the list travels under one name in both directions.
 */
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Name = "GetSafetyPasswordsFeedback", Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public partial class GetSafetyPasswordsFeedback : FeedbackRequest
    {
        /// <summary>
        /// The list reference is stored without copying, so changing the list after assignment
        /// changes what this request carries.
        /// </summary>
        private List<SafetyPasswordInfo> _safetyprojectpasswordinfos;
        private bool _isfromproject;
        /// <summary>
        /// False by default; only a sender that sets it marks the request as a retry.
        /// </summary>
        private bool _isretry;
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
        [DataMember(Name = "IsFromProject")]
        public bool IsFromProject
        {
            get
            {
                return _isfromproject;
            }
            set
            {
                _isfromproject = value;
            }
        }
        [DataMember(Name = "IsRetry")]
        public bool IsRetry
        {
            get
            {
                return _isretry;
            }
            set
            {
                _isretry = value;
            }
        }
    }
}
