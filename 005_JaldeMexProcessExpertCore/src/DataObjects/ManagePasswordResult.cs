/*
 * Extends Result with flags for an invalid new password, an invalid current password and whether
 * the confirmation matches, each paired with an error text field. The flags and texts are set
 * independently, so nothing ties a flag to its text.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public class ManagePasswordResult : Result
    {
        [DataMember]
        public bool IsNewPasswordInValid { get; set; }

        [DataMember]
        public string NewPasswordError { get; set; }

        [DataMember]
        public bool IsNewConfirmPasswordMatches { get; set; }

        [DataMember]
        public string PasswordMatchError { get; set; }

        [DataMember]
        public string OldPasswordError { get; set; }

        [DataMember]
        public bool IsCurrentPasswordInValid { get; set; }
    }
}
