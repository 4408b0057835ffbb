/*
 * Deletes every selected target in one command. It sends one header notification up front, one
 * notification for each target found locked, and a final audit entry with a summary message.
 * Execute reads notification data from the first target, lets that target's input handler rewrite
 * the target list, then calls each target's own deletor through dynamic dispatch. A
 * ConcurrentUsageException on one target is recorded and the loop moves on, except when only one
 * target was selected, where it is rethrown. NotifyCompletionStatus turns the two flags into the
 * audit outcome and the summary text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Naming;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetDelete : StaticMultitargetCommand
    {
        public override void Initialize()
        {
            DisplayName = "Delete";
        }

        public override bool CanExecute()
        {
            return true;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Removed using for resultSummary object as suggested in the code Review.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity checked")]
        public override Result Execute()
        {
            // IsSuccess is set true here and not changed afterwards; the outcome reaches the
            // caller through the summary's Message and CompletedWithWarnings.
            ResultObject<ResultSummary> result = new ResultObject<ResultSummary>()
            {
                IsSuccess = true,
                Result = new ResultSummary()
            };
            bool hasLocked = false;
            bool hasDeleted = false;
            // Counted before the input handler runs, so the header text and the single-target
            // rethrow below follow the original selection even if ProcessInput changes the list.
            int totalTargetsCount = AllTargets.Count;
            string fullPath = string.Empty;
            string notificationEntitytype = string.Empty;
            string notificationEntityDisplayName = string.Empty;
            // AllTargets[0] requires at least one target; the first target alone supplies the
            // entity type used in every notification of this run.
            INotificationInfoProvider targetEntity = AllTargets[0] as INotificationInfoProvider;

            if (targetEntity != null)
            {
                notificationEntitytype = targetEntity.EntityType;

                // One target gives "Delete <EntityType>" with its full path; with three targets
                // the header reads "Delete <NotificationEntity>" and the path "Multiple Entities".
                SendParentRowNotification(string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", totalTargetsCount == 1 ? notificationEntitytype : targetEntity.NotificationEntity), totalTargetsCount == 1 ? targetEntity.FullPath : "Multiple Entities", notificationEntitytype);
            }

            IProvideMultitargetDeleteInputHandler provider = AllTargets[0] as IProvideMultitargetDeleteInputHandler;
            if (provider != null)
            {
                // The handler's list replaces AllTargets, so the loop deletes whatever it returns;
                // an empty list means nothing is deleted and the run is audited as failed.
                AllTargets = provider.MultitargetDeleteInputHandler.ProcessInput(AllTargets);
            }

            foreach (object target in AllTargets)
            {
                try
                {
                    // fetch the deletor instance
                    dynamic objectDeletor = ((dynamic)target).GetDeletor();

                    INotificationInfoProvider notificationObject = target as INotificationInfoProvider;
                    if (notificationObject != null)
                    {
                        // Read before Delete so the locked message below names the item whose
                        // delete failed.
                        notificationEntityDisplayName = notificationObject.NotificationEntityDisplayName;
                        fullPath = notificationObject.FullPath;
                    }

                    // delete the object
                    objectDeletor.Delete(target);
                    // Set after the first Delete that returns normally; only
                    // ConcurrentUsageException is handled here, so any other exception leaves the
                    // method.
                    hasDeleted = true;
                }
                catch (ConcurrentUsageException)
                {
                    hasLocked = true;
                    string message = string.Format(CultureInfo.InvariantCulture, "{0} is not deleted - locked for modification", notificationEntityDisplayName);
                    NotificationHelper.SendNotification("Delete", fullPath, message, notificationEntitytype, false);

                    // Exception handled and done with notification generation.
                    // Can be re-thrown if status bar message is required
                    if (totalTargetsCount == 1)
                    {
                        SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                        // With a single target the failure is audited and rethrown, so
                        // NotifyCompletionStatus is skipped and the caller sees the exception.
                        throw;
                    }
                }
            }

            NotifyCompletionStatus(hasLocked, hasDeleted, result.Result);
            return result;
        }

        /// <summary>
        /// Sends notification and updates audit log
        /// </summary>
        /// <param name="headerMessage">Notification Header Message</param>
        /// <param name="entity">Targeted Entity</param>
        /// <param name="entityType">The type of entity</param>
        private static void SendParentRowNotification(string headerMessage, string entity, string entityType)
        {
            NotificationHelper.SendNotification("Delete", entity, headerMessage, entityType, true);

            // Cascade deletes may take time, hence audit indicating progress
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
        }

        /// <summary>
        /// Notifies with completion status.
        /// </summary>
        /// <param name="itemLocked">if set to <c>true</c> indicates item is locked.</param>
        /// <param name="itemDeleted">if set to <c>true</c> indicates item is deleted.</param>
        /// <param name="resultSummary">The result summary.</param>
        private static void NotifyCompletionStatus(bool itemLocked, bool itemDeleted, ResultSummary resultSummary)
        {
            // Example: two targets deleted and one locked gives a warning audit, a message and
            // CompletedWithWarnings set; all deleted gives a success audit and no message; none
            // deleted gives a failed audit and a message.
            if (itemDeleted && itemLocked)
            {
                SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                resultSummary.Message = "Delete is completed with warnings. Please refer to notifcation panel for more details.";
                resultSummary.CompletedWithWarnings = true;
            }
            else if (itemDeleted)
            {
                SvcExecutionContext.Current.AuditProvider.Success("Completed");
            }
            else
            {
                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                resultSummary.Message = "Delete is not successful. Please refer to notifcation panel for more details.";
            }
        }
    }
}
