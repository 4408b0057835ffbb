/*
 * Base for password-changing commands. It holds the old, new and confirmation passwords and the
 * temporary flag as serialized members, and offers a validation routine that subclasses run before
 * acting. Every check runs and writes its own flag and message into the given result.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public abstract class ModifyTopologyPassword : UserCommand
    {
        [DataMember]
        public string OldPassword { get; set; }

        [DataMember]
        public string NewPassword { get; set; }

        [DataMember]
        public bool IsTemporaryPassword { get; set; }

        [DataMember]
        public string ConfirmedPassword { get; set; }

        #region Command Overloads

        public override bool CanExecute()
        {
            return true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true when at least one check failed, not when all of them passed.
        /// </summary>
        protected bool ValidateAllPasswords(ManagePasswordResult result)
        {
            bool isValidationFailed = false;

            // An empty new password skips the rule check, which lets a subclass clear the
            // password.
            if (!string.IsNullOrEmpty(NewPassword) && !OfflinePasswordHelper.ValidatePasswordRule(NewPassword, true))
            {
                result.IsNewPasswordInValid = true;
                result.NewPasswordError = "Password must contain at least one uppercase letter, one lowercase letter, one number and one special character.\r\nMinimum length is 8 characters. Maximum length is 16 characters.";
                isValidationFailed = true;
            }

            // An ordinal, null-aware comparison: null equals null, but null and an empty string
            // differ. On a mismatch, the match flag is set to true along with the mismatch
            // message.
            if (!string.Equals(NewPassword, ConfirmedPassword))
            {
                result.IsNewConfirmPasswordMatches = true;
                result.PasswordMatchError = "Password confirmation does not match.";
                isValidationFailed = true;
            }
            else if (!string.IsNullOrEmpty(ConfirmedPassword) && !OfflinePasswordHelper.ValidatePasswordRule(ConfirmedPassword, true))
            {
                result.IsNewConfirmPasswordMatches = true;
                result.PasswordMatchError = "Password must contain at least one uppercase letter, one lowercase letter, one number and one special character.\r\nMinimum length is 8 characters. Maximum length is 16 characters.";
                isValidationFailed = true;
            }

            // Runs after the rule check and overwrites its message, so a new password equal to the
            // old one reports only the "same as current" error.
            if (!string.IsNullOrEmpty(OldPassword) && !string.IsNullOrEmpty(NewPassword) && string.Equals(NewPassword, OldPassword))
            {
                result.IsNewPasswordInValid = true;
                result.NewPasswordError = "New password cannot be same as current password.";
                isValidationFailed = true;
            }

            return isValidationFailed;
        }

        #endregion
    }
}
