using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Systems.Commands
{
    /// <summary>
    /// Defines the manage offline security password command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public abstract class ManageOfflineSecurityPassword : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the new password.
        /// </summary>
        /// <value>The new password.</value>
        [DataMember]
        public string NewPassword { get; set; }

        /// <summary>
        /// Gets or sets the old password.
        /// </summary>
        /// <value>The old password.</value>
        [DataMember]
        public string OldPassword { get; set; }

        /// <summary>
        /// Gets or sets the flag for whether password is to be saved or cleared.
        /// </summary>
        /// <value>The is clearing password.</value>
        [DataMember]
        public bool IsClearPassword { get; set; }

        /// <summary>
        /// Gets or sets the password confirmation.
        /// </summary>
        /// <value>The confirmed password.</value>
        [DataMember]
        public string ConfirmedPassword { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes the transaction command.
        /// </summary>
        public override void Initialize()
        {
            // Do nothing here.
        }

        /// <summary>
        /// Executes the ManageOfflineSecurityPassword command.
        /// </summary>
        /// <returns>The result of the execution of the command.</returns>
        public override Result Execute()
        {
            ManageSystemOfflinePasswordResult result = new ManageSystemOfflinePasswordResult();

            // The client check runs before the transaction record is opened, so a failure here
            // leaves no record behind.
            CheckConnectedClients();

            using (TransactionRecord transactionRecord = this.GetExecutionTransactionRecord())
            {
                // Decode the password if sent from I/O system
                if (!string.IsNullOrWhiteSpace(OldPassword) &&
                    !IsClearPassword && ValidateTemporaryPassword())
                {
                    // OldPassword is overwritten in place, so validation and the derived command
                    // both see the decoded value. Decoding happens only when the decoded text
                    // already matches the stored password, and never when clearing.
                    OldPassword = OfflinePasswordHelper.DecodeTemporaryPassword(OldPassword);
                }

                // ValidateUserPasswords returns true when a check failed. In that case the record
                // is marked incomplete and audited as failed, and the password is left as it was.
                if (ValidateUserPasswords(result))
                {
                    transactionRecord.Complete = false;
                    SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                    SvcExecutionContext.Current.AuditProvider.Failed();
                }
                else
                {
                    ManageOfflinePassword(result, transactionRecord);
                }
            }

            return result;
        }


        protected virtual void CheckConnectedClients()
        {
        }

        protected abstract TransactionRecord GetExecutionTransactionRecord();

        protected abstract bool IsCurrentPasswordValid(string password);

        protected abstract bool IsPasswordSet();

        /// <summary>
        /// Collects every failing rule into the result instead of stopping at the first one, and
        /// returns true if any rule failed. The new password is checked only when setting or
        /// changing, not when clearing.
        /// </summary>
        protected bool ValidateUserPasswords(ManageSystemOfflinePasswordResult result)
        {
            bool isInValid = false;

            if (IsClearPassword == false)
            {
                if (OfflinePasswordHelper.ValidatePasswordRule(NewPassword, true) == false)
                {
                    result.IsNewPasswordInValid = true;
                    result.NewPasswordError = "Password must contain at least one uppercase letter, one lowercase letter, one number and one special character.\r\nMinimum length is 8 characters. Maximum length is 16 characters.";
                    isInValid = true;
                }

                // A mismatch is reported on its own. When the two entries match, the else branch
                // re-runs the rule check so that the match error field also carries the rule text.
                if (String.Equals(NewPassword, ConfirmedPassword) == false)
                {
                    result.IsNewConfirmPasswordMatches = true;
                    result.PasswordMatchError = "Password confirmation does not match.";
                    isInValid = true;
                }
                else if (OfflinePasswordHelper.ValidatePasswordRule(NewPassword, true) == false)
                {
                    result.IsNewConfirmPasswordMatches = true;
                    result.PasswordMatchError = "Password must contain at least one uppercase letter, one lowercase letter, one number and one special character.\r\nMinimum length is 8 characters. Maximum length is 16 characters.";
                    isInValid = true;
                }
            }

            // An empty or whitespace old password skips the current-password check only while no
            // password is set. This is the path taken when a system gets its first password.
            if (string.IsNullOrWhiteSpace(OldPassword) ? IsPasswordSet() : IsCurrentPasswordValid(OldPassword) == false)
            {
                result.IsCurrentPasswordInValid = true;
                result.OldPasswordError = "Wrong password";
                isInValid = true;
            }
            return isInValid;
        }

        /// <summary>
        /// Returns true only when the decoded form of OldPassword matches the stored password. An
        /// empty OldPassword gives false.
        /// </summary>
        protected bool ValidateTemporaryPassword()
        {
            bool isTemporaryPassword = false;
            if (!string.IsNullOrWhiteSpace(OldPassword))
            {
                isTemporaryPassword = IsCurrentPasswordValid(OfflinePasswordHelper.DecodeTemporaryPassword(OldPassword));
            }
            return isTemporaryPassword;
        }


        protected abstract void ManageOfflinePassword(ManageSystemOfflinePasswordResult result, TransactionRecord transactionRecord);
    }
}
