/*
 * Deletes every selected container while sending progress, per-item and completion notifications
 * and audit entries. Notification labels come from the entity type of the container opened by
 * ContainerKey when all targets share one type, otherwise from the word Container. With several
 * targets, it first locks each distinct parent deletor for modification and each container for
 * deletion, and only then deletes them one by one. Any failure in either loop sends a failure
 * notification and rethrows. With one target, a ConcurrentUsageException is reported as a locked
 * item and rethrown. The closing status is built from the locked and deleted flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class DeleteMultiContainer : StaticMultitargetCommand
    {
        /// <summary>
        /// Key of the container whose EntityType names the notifications; it is opened separately
        /// from AllTargets.
        /// </summary>
        [DataMember]
        public long ContainerKey { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            ResultObject<ResultSummary> result = new ResultObject<ResultSummary>
            {
                IsSuccess = true,
                Result = new ResultSummary()
            };

            // Opened only to read EntityType for the labels below.
            var container = SvcExecutionContext.Current.DataProvider.Open<Container>(ContainerKey);
            bool isLocked = false;
            bool isDeleted = false;
            string fullPath = string.Empty;
            string entityType = string.Empty;
            string selectionName = string.Empty;

            int containerTargetsCount = AllTargets.Count;
            // True only when exactly one distinct EntityType exists among the targets; with zero
            // targets Distinct yields nothing and this is false.
            bool isSelectionOfSameType = AllTargets.Cast<Container>().Select(c => c.EntityType).Distinct().Count() == 1;
            string headerText = string.Format(CultureInfo.InvariantCulture, "Multiple {0}s", isSelectionOfSameType ? container.EntityType : "Container");
            var parentRowLabel = string.Format(CultureInfo.InvariantCulture, isSelectionOfSameType ? container.EntityType : "Container");
            string notificationEntityType = isSelectionOfSameType ? container.EntityType : "Container";
            // Example: three targets of type Pump give the header Delete Pumps with label Multiple
            // Pumps; one Pump gives Delete Pump with label Pump; mixed types give Delete
            // Containers and Multiple Containers.
            SendParentRowNotification(string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", (isSelectionOfSameType ? container.EntityType : "Container") + (AllTargets.Count > 1 ? "s" : string.Empty)), AllTargets.Count > 1 ? headerText : parentRowLabel, notificationEntityType);

            // Counts of zero and one both take the single-target branch below.
            if (containerTargetsCount > 1)
            {
                // Holds the keys of parents already locked, so a parent shared by several
                // containers is locked only once.
                var lockedParentRows = new List<long>();
                foreach (var item in AllTargets)
                {
                    try
                    {
                        dynamic targetContainer = item;

                        // The deletor is resolved dynamically and cast to ProjectItem so it can be
                        // locked before anything is deleted.
                        var parent = targetContainer.GetDeletor() as ProjectItem;
                        if (!lockedParentRows.Contains(parent.Key))
                        {
                            parent.LockForModification(parent.Identifier);
                            lockedParentRows.Add(parent.Key);
                        }

                        Container container1 = item as Container;
                        // Every container is locked for deletion before the second loop starts, so
                        // a lock failure here rethrows before any container is removed.
                        container1.LockForDeletion(container1.Identifier, isForChildDeletion: true);
                    }

                    catch (Exception)
                    {
                        SendFailureNotification(fullPath, entityType, selectionName);
                        throw;
                    }
                }

                // Runs only after the locking loop has finished without an exception.
                foreach (var item in AllTargets)
                {
                    try
                    {
                        dynamic targetContainer = item;

                        var deletionTarget = targetContainer.GetDeletor();
                        // Display name and path are refreshed per item so a failure notification
                        // names the item that was being deleted.
                        var iNotificationInfoProvider = item as INotificationInfoProvider;
                        if (iNotificationInfoProvider != null)
                        {
                            selectionName = iNotificationInfoProvider.NotificationEntityDisplayName;
                            fullPath = iNotificationInfoProvider.FullPath;
                        }

                        // The call is dynamic, so the Delete overload is chosen at run time from
                        // the deletor and container types.
                        deletionTarget.Delete(targetContainer);
                        isDeleted = true;
                    }
                    catch (Exception)
                    {
                        SendFailureNotification(fullPath, entityType, selectionName);
                        throw;
                    }
                }
            }
            else
            {
                // Runs for zero or one target; with zero, nothing is deleted and the completion
                // status reports failure.
                foreach (var item in AllTargets)
                {
                    try
                    {
                        dynamic targetContainer = item;

                        var deletionTarget = targetContainer.GetDeletor();
                        var iNotificationInfoProvider = item as INotificationInfoProvider;
                        if (iNotificationInfoProvider != null)
                        {
                            selectionName = iNotificationInfoProvider.NotificationEntityDisplayName;
                            fullPath = iNotificationInfoProvider.FullPath;
                        }

                        deletionTarget.Delete(targetContainer);
                        isDeleted = true;
                    }

                    catch (ConcurrentUsageException)
                    {
                        // Marks the locked case so the completion status can report warnings; in
                        // this branch the count is one, so the exception is rethrown below.
                        isLocked = true;
                        var entityName = string.Format(CultureInfo.InvariantCulture, "{0} is not deleted - locked for modification", selectionName);
                        NotificationHelper.SendNotification("Delete", fullPath, entityName, entityType, false);
                        // Always true in this branch when an item was reached, so the audit
                        // records failure and the exception propagates.
                        if (containerTargetsCount == 1)
                        {
                            SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                            throw;
                        }
                    }
                }
            }

            // Only reached when no exception escaped; it turns the two flags into an audit entry
            // and a summary message.
            NotifyCompletionStatus(isLocked, isDeleted, result.Result);
            return result;
        }

        /// <summary>
        /// Reports an item as not deleted because it is locked, reusing the same wording as the
        /// single-target handler.
        /// </summary>
        private void SendFailureNotification(string fullPath, string entityType, string notificationDisplayName)
        {
            var entityName = string.Format(CultureInfo.InvariantCulture,
                "{0} is not deleted - locked for modification", notificationDisplayName);
            NotificationHelper.SendNotification("Delete", fullPath, entityName, entityType, false);
        }

        /// <summary>
        /// Sends the header row for the whole operation and marks the audit as in progress; it is
        /// called once, before any deletion.
        /// </summary>
        private static void SendParentRowNotification(string headerMessage, string entity, string entityType)
        {
            NotificationHelper.SendNotification("Delete", entity, headerMessage, entityType, false);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
        }

        /// <summary>
        /// Three cases: deleted and locked gives a warning with CompletedWithWarnings set; deleted
        /// only gives success; anything else gives failure with an error message.
        /// </summary>
        private static void NotifyCompletionStatus(bool itemLocked, bool itemDeleted, ResultSummary resultSummary)
        {
            NotificationHelper.SendWaitingForUi();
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

        /// <summary>
        /// Sets the name shown for this command.
        /// </summary>
        public override void Initialize()
        {
            DisplayName = "Delete";
        }
    }
}
