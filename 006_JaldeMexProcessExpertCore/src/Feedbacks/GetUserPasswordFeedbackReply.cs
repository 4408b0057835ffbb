/*
 * A feedback reply returning a password and a safety password as strings, with three flags: Retry,
 * IsAbort and IsCancel. The flags are independent booleans, so this type does not stop a reply
 * from setting several at once. The strings are stored and serialized as given.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Name = "GetUserPasswordFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public partial class GetUserPasswordFeedbackReply : FeedbackReply
    {
        private string _password;
        /// <summary>
        /// Kept separate from Password, so a reply can carry either one, both or neither.
        /// </summary>
        private string _safetypassword;
        private bool _retry;
        /// <summary>
        /// IsAbort and IsCancel are distinct members with distinct wire names; the handler, not
        /// this type, gives them their different meanings.
        /// </summary>
        private bool _isabort;
        private bool _iscancel;
        [DataMember(Name = "Password")]
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }
        [DataMember(Name = "SafetyPassword")]
        public string SafetyPassword
        {
            get
            {
                return _safetypassword;
            }
            set
            {
                _safetypassword = value;
            }
        }
        [DataMember(Name = "Retry")]
        public bool Retry
        {
            get
            {
                return _retry;
            }
            set
            {
                _retry = value;
            }
        }
        [DataMember(Name = "IsAbort")]
        public bool IsAbort
        {
            get
            {
                return _isabort;
            }
            set
            {
                _isabort = value;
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
