/*
 * Extends Result with the per-field outcome of a password change. It has flags for an invalid new
 * password, an invalid current password, and whether the new and confirmation passwords match,
 * each beside an error string. All six are plain stored values with no logic linking a flag to its
 * message, so a caller can set one without the other.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "ManagePasswordResult", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public partial class ManagePasswordResult : Result
    {
        /// <summary>
        /// Watch the polarity: this flag is true when the new password is invalid, while
        /// IsNewConfirmPasswordMatches is true on success, so the two read in opposite senses.
        /// </summary>
        private bool _isnewpasswordinvalid;
        private string _newpassworderror;
        /// <summary>
        /// Defaults to false, so a result that never sets it reports the passwords as not matching.
        /// </summary>
        private bool _isnewconfirmpasswordmatches;
        private string _passwordmatcherror;
        /// <summary>
        /// Pairs with IsCurrentPasswordInValid below. Both InValid wire names use a capital V, and
        /// receivers have to match that spelling exactly.
        /// </summary>
        private string _oldpassworderror;
        private bool _iscurrentpasswordinvalid;
        [DataMember(Name = "IsNewPasswordInValid")]
        public bool IsNewPasswordInValid
        {
            get
            {
                return _isnewpasswordinvalid;
            }
            set
            {
                _isnewpasswordinvalid = value;
            }
        }
        [DataMember(Name = "NewPasswordError")]
        public string NewPasswordError
        {
            get
            {
                return _newpassworderror;
            }
            set
            {
                _newpassworderror = value;
            }
        }
        [DataMember(Name = "IsNewConfirmPasswordMatches")]
        public bool IsNewConfirmPasswordMatches
        {
            get
            {
                return _isnewconfirmpasswordmatches;
            }
            set
            {
                _isnewconfirmpasswordmatches = value;
            }
        }
        [DataMember(Name = "PasswordMatchError")]
        public string PasswordMatchError
        {
            get
            {
                return _passwordmatcherror;
            }
            set
            {
                _passwordmatcherror = value;
            }
        }
        [DataMember(Name = "OldPasswordError")]
        public string OldPasswordError
        {
            get
            {
                return _oldpassworderror;
            }
            set
            {
                _oldpassworderror = value;
            }
        }
        [DataMember(Name = "IsCurrentPasswordInValid")]
        public bool IsCurrentPasswordInValid
        {
            get
            {
                return _iscurrentpasswordinvalid;
            }
            set
            {
                _iscurrentpasswordinvalid = value;
            }
        }
    }
}
