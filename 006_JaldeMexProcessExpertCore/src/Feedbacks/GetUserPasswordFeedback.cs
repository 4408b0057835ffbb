/*
 * A feedback request made of five independent booleans. They record whether the earlier password
 * or safety password was wrong, whether a safety password or an application password is asked for,
 * and an IsRefineOnline flag. Each is stored exactly as set.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Name = "GetUserPasswordFeedback", Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public partial class GetUserPasswordFeedback : FeedbackRequest
    {
        /// <summary>
        /// Every flag defaults to false, so a fresh request reports no earlier wrong entry.
        /// </summary>
        private bool _ispasswordwrong;
        private bool _issafetypasswordwrong;
        /// <summary>
        /// IsForSafetyPassword and IsForApplicationPassword are not exclusive here: both can be
        /// true or both false, and the handler decides what each combination means.
        /// </summary>
        private bool _isforsafetypassword;
        private bool _isforapplicationpassword;
        private bool _isrefineonline;
        [DataMember(Name = "IsPasswordWrong")]
        public bool IsPasswordWrong
        {
            get
            {
                return _ispasswordwrong;
            }
            set
            {
                _ispasswordwrong = value;
            }
        }
        [DataMember(Name = "IsSafetyPasswordWrong")]
        public bool IsSafetyPasswordWrong
        {
            get
            {
                return _issafetypasswordwrong;
            }
            set
            {
                _issafetypasswordwrong = value;
            }
        }
        [DataMember(Name = "IsForSafetyPassword")]
        public bool IsForSafetyPassword
        {
            get
            {
                return _isforsafetypassword;
            }
            set
            {
                _isforsafetypassword = value;
            }
        }
        [DataMember(Name = "IsForApplicationPassword")]
        public bool IsForApplicationPassword
        {
            get
            {
                return _isforapplicationpassword;
            }
            set
            {
                _isforapplicationpassword = value;
            }
        }
        [DataMember(Name = "IsRefineOnline")]
        public bool IsRefineOnline
        {
            get
            {
                return _isrefineonline;
            }
            set
            {
                _isrefineonline = value;
            }
        }
    }
}
