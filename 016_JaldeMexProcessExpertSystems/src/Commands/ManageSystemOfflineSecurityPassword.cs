/*
 * Sets, changes or clears the offline security password of a PeSystem target as the concrete form
 * of ManageOfflineSecurityPassword. The base Execute calls CheckConnectedClients, then
 * GetExecutionTransactionRecord, then validates the passwords, and it calls ManageOfflinePassword
 * only when validation found no error. ManageOfflinePassword calls LockForModification and then
 * picks a path from OldPassword. A non-empty old password must match the stored hash and be
 * confirmed by the client before the clear or modify runs, while an empty one stores a first
 * password. The transaction record's Complete flag and the final audit status follow from the path
 * taken.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Core.Exceptions;

namespace JaldeMex.ProcessExpert.Systems.Commands
{
    /// <summary>
    /// Defines the manage offline security password command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class ManageSystemOfflineSecurityPassword : ManageOfflineSecurityPassword
    {
        protected override void ManageOfflinePassword(ManageSystemOfflinePasswordResult result, TransactionRecord transactionRecord)
        {
            PeSystem system = Target as PeSystem;
            if (system != null)
            {
                // LockForModification is called before any password check, so it runs even when
                // the old password later proves wrong or the client declines.
                system.LockForModification(system.Identifier);

                if (!string.IsNullOrWhiteSpace(OldPassword))
                {
                    // The hash is checked again here after base validation. By this point the base
                    // Execute may already have decoded OldPassword from a temporary password.
                    if (system.VerifySystemOfflinePasswordFromHash(OldPassword))
                    {
                        var manageOfflinePasswordConfimationFeedback = new GetManageOfflinePasswordConfimationFeedback(Target);
                        // The client is asked to confirm the change. Only IsConfirmed true
                        // continues; a refusal marks the result aborted and leaves Complete
                        // untouched.
                        var manageOfflinePasswordConfimationReply = (GetManageOfflinePasswordConfimationReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(manageOfflinePasswordConfimationFeedback);

                        if (manageOfflinePasswordConfimationReply.IsConfirmed)
                        {
                            // Continue password update
                            if (IsClearPassword)
                            {
                                result.IsClearPassword = true;
                                // Clearing passes the old password to the system. On failure the
                                // reason names the system, whereas a failed store on the modify
                                // path sets no reason.
                                if (system.ClearSystemPassword(result, OldPassword))
                                {
                                    NotificationHelper.SendNotification("Clear Password",
                                                                        system.Path,
                                                                        string.Format(CultureInfo.InvariantCulture,
                                                                          "Clear System offline security for '{0}'",
                                                                          system.Identifier),
                                                                        system.GetEntityStringResource(),
                                                                        false);
                                    transactionRecord.Complete = true;
                                }
                                else
                                {
                                    result.ReasonForFailure = string.Format(CultureInfo.InvariantCulture,
                                                                            "Clear password failed for {0}",
                                                                            system.Identifier);
                                    transactionRecord.Complete = false;
                                }
                            }
                            else
                            {
                                result.IsModifyPassword = true;
                                if (system.StoreSystemOfflineSecurityPassword(result, NewPassword, OldPassword))
                                {
                                    NotificationHelper.SendNotification("Update",
                                                                        system.Path,
                                                                        string.Format(CultureInfo.InvariantCulture,
                                                                          "Control application password set for '{0}'",
                                                                          system.Identifier),
                                                                        system.GetEntityStringResource(),
                                                                        false);
                                    transactionRecord.Complete = true;
                                }
                                else
                                {
                                    transactionRecord.Complete = false;
                                }
                            }
                        }
                        else
                        {
                            result.IsAborted = true;
                        }
                    }
                    else
                    {
                        result.IsCurrentPasswordInValid = true;
                        result.ReasonForFailure = "Wrong password";
                        transactionRecord.Complete = false;
                    }
                }
                else
                {
                    // An empty or whitespace OldPassword gets here only when base validation found
                    // no password set, so this path stores a first password with an empty old one.
                    result.IsNewPassword = true;
                    if (system.StoreSystemOfflineSecurityPassword(result, NewPassword, string.Empty))
                    {
                        NotificationHelper.SendNotification("Update",
                                                            system.Path,
                                                            string.Format(CultureInfo.InvariantCulture,
                                                              "Control application password set for '{0}'",
                                                              system.Identifier),
                                                            system.GetEntityStringResource(),
                                                            false);
                        transactionRecord.Complete = true;
                    }
                    else
                    {
                        transactionRecord.Complete = false;
                    }
                }


                // Aborted takes precedence. Next, a wrong current password or
                // IsManagePasswordInComplete gives Not successful; the system calls that received
                // result may set that flag. Anything else is audited as Completed.
                if (result.IsAborted)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Aborted");
                }
                else if (result.IsCurrentPasswordInValid || result.IsManagePasswordInComplete)
                {
                    SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                    SvcExecutionContext.Current.AuditProvider.Failed();
                }
                else
                {
                    SvcExecutionContext.Current.AuditProvider.Success("Completed");
                }
            }
            // IsSuccess is set on every path that does not throw, including abort, a wrong
            // password and a target that is not a PeSystem; the detail flags and Complete carry
            // the real outcome.
            result.IsSuccess = true;
        }

        /// <summary>
        /// Used by base validation and by temporary-password decoding; a target that is not a
        /// PeSystem counts as a wrong password.
        /// </summary>
        protected override bool IsCurrentPasswordValid(string password)
        {
            bool isPasswordValid = false;
            var system = Target as PeSystem;
            if (system != null)
            {
                isPasswordValid = system.VerifySystemOfflinePasswordFromHash(password);
            }

            return isPasswordValid;
        }

        /// <summary>
        /// Lets base validation demand an old password only once offline security is enabled on the
        /// system.
        /// </summary>
        protected override bool IsPasswordSet()
        {
            var system = Target as PeSystem;
            return system != null && system.IsSystemOfflineSecurityEnabled();
        }

        /// <summary>
        /// Throws OfflineSecurityChangeException when the target is not a PeSystem, which stops
        /// Execute before any validation. The record's action is Clear Password or Update, but its
        /// description always reads Update followed by the identifier.
        /// </summary>
        protected override TransactionRecord GetExecutionTransactionRecord()
        {
            PeSystem system = Target as PeSystem;

            if (system == null)
            {
                throw new OfflineSecurityChangeException("System not found");
            }

            return new TransactionRecord(IsClearPassword ? "Clear Password" : "Update",
                                         system.Path,
                                         string.Format(CultureInfo.InvariantCulture,
                                                       "{0} {1}",
                                                       "Update",
                                                       system.Identifier),
                                         system.GetEntityStringResource(),
                                         false);

        }
		/// <summary>
		/// Runs before the transaction record is created. For a PeSystem target it runs the
		/// domain's active-client check with true; other targets skip the check.
		/// </summary>
		protected override void CheckConnectedClients()
        {
            if((Target as PeSystem) != null )
			{
				Domain.CheckActiveClients(true);
			}
			
        }
    }
}
