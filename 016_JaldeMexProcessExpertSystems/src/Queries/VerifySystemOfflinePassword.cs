/*
 * Checks a password against the target system's stored offline password hash. On a match it either
 * clears the offline password or stores the password in the session, depending on
 * VerifyForClearPassword. A mismatch is audited as failed and reports "Wrong password". IsSuccess
 * is true whenever the target is a PeSystem, so callers read Result for the outcome.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Systems.Commands;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    /// <summary>
    /// Query to validate the system offline password.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Queries")]
    public class VerifySystemOfflinePassword : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the password
        /// </summary>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether need to verify for clear password
        /// </summary>
        [DataMember]
        public bool VerifyForClearPassword { get; set; }

        /// <summary>
        /// Checks if the query can be executed; Always returns true.
        /// </summary>
        /// <returns>
        /// True - can be executed
        /// </returns>
        public override bool CanExecute()
        {
            // No precondition is checked here; Execute handles a missing or wrong-typed target
            // itself.
            return true;
        }

        /// <summary>
        /// Validates the system offline password and, if requested, clears it.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            var result = new ResultValue<bool>();
            var peSystem = Target as PeSystem;
            if (peSystem != null)
            {
                // Every later branch depends on this hash check; a wrong password never reaches
                // the clear or store steps.
                if (peSystem.VerifySystemOfflinePasswordFromHash(this.Password))
                {
                    if (this.VerifyForClearPassword)
                    {
                        // Active clients are checked before the transaction record is opened and
                        // the system is locked.
                        Domain.CheckActiveClients(true);

                        using (var tr = new Core.Helper.TransactionRecord(
                            "Update",
                            peSystem.Path,
                            string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", peSystem.Identifier),
                            peSystem.GetEntityStringResource()))
                        {
                            peSystem.LockForModification(peSystem.Identifier);
                            var clearpassResult = new ManageSystemOfflinePasswordResult() { IsClearPassword = true };
                            result.Result = peSystem.ClearSystemPassword(clearpassResult, this.Password);
                            // The transaction record is marked complete only when clearing
                            // succeeded.
                            tr.Complete = result.Result;

                            if (!result.Result)
                            {
                                // NotifyFailure forces Result to false and marks the audit failed,
                                // then the reason names the system.
                                this.NotifyFailure(result);
                                result.ReasonForFailure = string.Format(
                                        CultureInfo.InvariantCulture,
                                        "Clear password failed for {0}",
                                        peSystem.Identifier);
                            }
                            else
                            {
                                NotificationHelper.SendNotification(
                                    "Clear Password",
                                    peSystem.Path,
                                    string.Format(CultureInfo.InvariantCulture, "Clear System offline security for '{0}'", peSystem.Identifier),
                                    peSystem.GetEntityStringResource(),
                                    false);
                            }
                        }
                    }
                    else
                    {
                        // Keeping the verified password in the session leaves the stored hash
                        // unchanged; this path always reports true and audits success.
                        NotifyStart(peSystem);
                        peSystem.StoreSystemOfflineSecurityPasswordInSession(this.Password);
                        result.Result = true;
                        SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                        SvcExecutionContext.Current.AuditProvider.Success();
                    }
                }
                else
                {
                    // The start notification is sent first, so a failed attempt shows a start
                    // followed by a failure in the audit trail.
                    NotifyStart(peSystem);
                    this.NotifyFailure(result);
                    result.ReasonForFailure = "Wrong password";
                }

                // Set for both matching and wrong passwords: the query ran, even if verification
                // failed.
                result.IsSuccess = true;
            }
            else if (this.Target == null)
            {
                // A non-null target that is not a PeSystem returns IsSuccess false with no reason
                // set.
                result.ReasonForFailure = "System not found";
            }

            return result;
        }

        /// <summary>
        /// Sends the "Validate Password" notification for the system, used before both storing and
        /// failure outcomes.
        /// </summary>
        private static void NotifyStart(PeSystem peSystem)
        {
            NotificationHelper.SendNotification(
                "Validate Password",
                peSystem.Path,
                string.Format(CultureInfo.InvariantCulture, "Verify Control Application password for '{0}'", peSystem.Identifier));
        }

        /// <summary>
        /// Records a failed audit step and sets Result to false, so it can be called whatever
        /// Result held before.
        /// </summary>
        private void NotifyFailure(ResultValue<bool> result)
        {
            SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
            SvcExecutionContext.Current.AuditProvider.Failed();
            result.Result = false;
        }

        /// <summary>
        /// Performs any additional initialization needed.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
