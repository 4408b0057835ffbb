/*
 * Commands and queries for the offline password that guards global templates, plus two small
 * shared bases. Each command reads or changes password state through the Root.Instance singleton:
 * whether offline security is enabled, checking a candidate against the stored hash, changing or
 * clearing the password, and keeping a verified password in the session. Outcomes go back as
 * result objects whose flags describe what happened. The audit provider of the current execution
 * context records progress, and a final Failed or Success marks how each operation ended.
 * CommandExpectedObjects fixes the result shape, so its subclasses override Handle only for side
 * effects.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Core.Feedbacks;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Systems;
    using Domain = JaldeMex.ProcessExpert.Templatization.Domain;
    using Helper = JaldeMex.ProcessExpert.Templatization.Helper;
    using Root = JaldeMex.ProcessExpert.Templatization.Root;
    using JaldeMex.ProcessExpert.Systems.Commands;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
    using JaldeMex.ProcessExpert.Templatization.Resources;

    /// <summary>
    /// Marked SkipUndo because it only reads state. Returns a boxed bool: false while offline
    /// security is disabled, otherwise whatever Root reports about requesting the password.
    /// </summary>
    [SkipUndo]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CanVerifyTemplateOfflinePassword : Command<object>
    {
        #region Command<object> Members
        /// <summary>
        /// Checks whether the template offline password can be requested
        /// </summary>
        /// <returns></returns>
        public override object Handle()
        {
            bool value = false;
            // Root is asked about requesting the password only when the feature is enabled, so a
            // disabled feature always answers false.
            if (Root.Instance.IsTemplateOfflineSecurityEnabled())
            {
                value = Root.Instance.CanRequestTemplateOfflinePassword();
            }

            return value;
        }
        #endregion Command<object> Members
    }

    /// <summary>
    /// Base command returning the default expected objects result
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public abstract class CommandExpectedObjects : Command<ExpectedObjectsResult>
    {
        /// <summary>
        /// Sealed so every subclass returns the same shape: Handle runs first for its side effects,
        /// then a successful result with Helper's default expected objects is built. An exception
        /// thrown by Handle leaves before any result exists.
        /// </summary>
        protected sealed override Result ExecuteResult()
        {
            this.Handle();
            return new ResultObject<ExpectedObjectsResult> { Result = Helper.GetDefaultExpectedResult(), IsSuccess = true };
        }

        /// <summary>
        /// Empty by default, so a subclass that does not override it gets the default result with
        /// no change made.
        /// </summary>
        protected virtual void Handle()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CanUndo : QueryInfo
    {
        /// <summary>
        /// IsSuccess is always true; the answer itself is whatever Domain.IsUndoAllowed returns.
        /// </summary>
        public override Result Execute()
        {
            return new ResultObject<object>
                {
                    IsSuccess = true,
                    Result = Domain.IsUndoAllowed()
                };
        }
    }

    /// <summary>
    /// Handles the forgot password scenario of the template offline security password.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class ForgotOfflineSecurityPassword : StaticTargetCommand
    {
        #region Command Members

        /// <summary>
        /// No precondition; Execute itself deals with a target that is not the Root.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // Starts as a failure, so a target that is not the Root returns IsSuccess false
            // unchanged. Otherwise Root.ForgotOfflinePassword receives this same object to fill
            // in.
            var resultObject = new ResultObject<string> { IsSuccess = false };
            var root = this.Target as Root;
            if (root != null)
            {
                root.ForgotOfflinePassword(resultObject);
            }

            return resultObject;
        }

        public override void Initialize()
        {
        }
        #endregion Command Members
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class ManageTemplateContentOnProtection : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the keys of the contents to update.
        /// </summary>
        [DataMember]
        public IList<long> ContentKeys { get; set; }

        #region Command Members

        /// <summary>
        /// Rejects a null or empty key list, so Execute is meant to run with at least one key.
        /// </summary>
        public override bool CanExecute()
        {
            return this.ContentKeys != null && this.ContentKeys.Any();
        }

        public override void Initialize()
        {
            // No initialization required for ManageTemplateContentOnProtection command
        }

        public override Result Execute()
        {
            // IsSuccess only says the command ran; the bool from Root.UpdateContent is the real
            // outcome.
            return new ResultValue<bool>
                {
                    IsSuccess = true,
                    Result = Root.Instance.UpdateContent(this.ContentKeys)
                };
        }

        #endregion Command Members
    }

    /// <summary>
    /// Command to manage root level template Offline Security Password
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class ManageTemplateOfflineSecurityPassword : ManageOfflineSecurityPassword
    {
        #region ManageOfflineSecurityPassword Members

        /// <summary>
        /// Acts only when the target is the Root; otherwise result and transactionRecord are left
        /// untouched. If OldPassword is given, the steps are: verify it against the stored hash,
        /// ask the client to confirm, then change or clear. A null, empty or whitespace OldPassword
        /// is treated as setting the first password, and no confirmation is asked.
        /// transactionRecord.Complete follows the bool returned by the Root call.
        /// </summary>
        protected override void ManageOfflinePassword(ManageSystemOfflinePasswordResult result, TransactionRecord transactionRecord)
        {
            if (this.Target is Root)
            {
                if (!string.IsNullOrWhiteSpace(this.OldPassword))
                {
                    // A wrong old password stops here with IsCurrentPasswordInValid set, before
                    // the client is asked anything.
                    if (Root.Instance.VerifyTemplateOfflinePasswordFromHash(this.OldPassword))
                    {
                        // Waits on the client feedback provider for a yes or no; the cast expects
                        // the reply to be a GetManageOfflinePasswordConfimationReply.
                        var reply = (GetManageOfflinePasswordConfimationReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(new GetManageOfflinePasswordConfimationFeedback(this.Target));
                        if (reply.IsConfirmed)
                        {
                            if (!this.IsClearPassword)
                            {
                                // Set before ChangePassword runs, so the result names the
                                // attempted operation even when the change fails.
                                result.IsModifyPassword = true;
                                if (Root.Instance.ChangePassword(result, this.NewPassword, this.OldPassword))
                                {
                                    // The session copy and then the stored password are updated,
                                    // and only after ChangePassword succeeds.
                                    Root.Instance.StoreTemplateOfflineSecurityPasswordInSession(this.NewPassword);
                                    Root.Instance.StoreTemplateOfflineSecurityPassword(this.NewPassword);
                                    transactionRecord.Complete = true;
                                }
                                else
                                {
                                    transactionRecord.Complete = false;
                                }
                            }
                            else
                            {
                                // Clearing needs the verified old password as well; no new
                                // password is stored on this path.
                                result.IsClearPassword = true;
                                if (Root.Instance.ClearPassword(result, this.OldPassword))
                                {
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
                            // Declining the confirmation marks the result as aborted and leaves
                            // transactionRecord.Complete as it was.
                            result.IsAborted = true;
                        }
                    }
                    else
                    {
                        result.IsCurrentPasswordInValid = true;
                        transactionRecord.Complete = false;
                    }
                }
                else
                {
                    // Setting initial password
                    if (Root.Instance.ChangePassword(result, this.NewPassword, string.Empty))
                    {
                        // Same storing steps as a change. IsNewPassword tells the caller this was
                        // a first password rather than a modification.
                        Root.Instance.StoreTemplateOfflineSecurityPasswordInSession(this.NewPassword);
                        Root.Instance.StoreTemplateOfflineSecurityPassword(this.NewPassword);
                        transactionRecord.Complete = true;
                        result.IsNewPassword = true;
                    }
                    else
                    {
                        transactionRecord.Complete = false;
                    }
                }

                // The audit outcome comes from the result flags in this order: aborted, then an
                // invalid current password or incomplete management as failure, anything else as
                // success.
                if (result.IsAborted)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Aborted");
                }
                else if (result.IsCurrentPasswordInValid || result.IsManagePasswordInComplete)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed();
                }
                else
                {
                    SvcExecutionContext.Current.AuditProvider.Success("Completed");
                }
            }
        }

        protected override bool IsCurrentPasswordValid(string password)
        {
            // Uses the same hash check as ManageOfflinePassword, so both paths accept exactly the
            // same passwords.
            return Root.Instance.VerifyTemplateOfflinePasswordFromHash(password);
        }

        protected override bool IsPasswordSet()
        {
            // A password counts as set exactly when template offline security is enabled.
            return Root.Instance.IsTemplateOfflineSecurityEnabled();
        }

        protected override JaldeMex.ProcessExpert.Core.Helper.TransactionRecord GetExecutionTransactionRecord()
        {
            // The action is "Clear Password" or "Update", depending on IsClearPassword. The
            // description is built with the invariant culture and reads "Update Global Templates".
            return new JaldeMex.ProcessExpert.Core.Helper.TransactionRecord(this.IsClearPassword ? "Clear Password" : "Update", "Global Templates", string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Global Templates"), "Global Templates", false);
        }
        protected override void CheckConnectedClients()
        {
            Systems.Domain.CheckActiveClients(false);
        }
        #endregion ManageOfflineSecurityPassword Members
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class VerifyTemplateOfflinePassword : StaticTargetCommand
    {
        [DataMember]
        public string Password { get; set; }
        #region Command Members
        
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// IsSuccess is always true and only means the check ran. Result says whether the password
        /// matched, and a mismatch also sets ReasonForFailure to "Wrong password".
        /// </summary>
        public override Result Execute()
        {
            var result = new ResultValue<bool>();
            // Defaults used when the target is not a BaseTemplate, such as the Root. A template
            // target replaces both with its own identifier and path for the notification text.
            var identifier = "Global Templates";
            var path = "Global Templates";
            var template = this.Target as BaseTemplate;

            if (template != null)
            {
                identifier = template.Identifier;
                path = template.Path;
            }

            // Sent before verification, so the notification goes out whether the password matches
            // or not.
            Core.NotificationHelper.SendNotification("Validate Password", path, string.Format(CultureInfo.InvariantCulture, "Verify Template Application password for '{0}'", identifier));

            if (Root.Instance.VerifyTemplateOfflinePasswordFromHash(this.Password))
            {
                // Only a matching password is kept in the session.
                Root.Instance.StoreTemplateOfflineSecurityPasswordInSession(this.Password);
                result.Result = true;
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                SvcExecutionContext.Current.AuditProvider.Success();
            }
            else
            {
                NotifyFailure(result);
                result.ReasonForFailure = "Wrong password";
            }

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Records the failed attempt in the audit trail, Progress and then Failed, and sets Result
        /// to false.
        /// </summary>
        private static void NotifyFailure(ResultValue<bool> result)
        {
            SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
            SvcExecutionContext.Current.AuditProvider.Failed();
            result.Result = false;
        }

        public override void Initialize()
        {
        }
        #endregion Command Members
    }
}
