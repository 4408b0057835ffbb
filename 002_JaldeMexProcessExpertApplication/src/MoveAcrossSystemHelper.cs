/*
 * Moves folders or instances to another system by writing them to a temporary XML file, reading
 * that file into a target folder, and then deleting the originals from the source.
 * PerformMoveAcrossSystem runs these steps inside one multi-commit scope: externalization in one
 * transaction, internalization after it, and deletion in a second transaction only when
 * internalization fully succeeded. Notifications and audit progress are sent at each stage, and
 * source items that were locked or no longer found are reported rather than deleted. Each request
 * step adds the current invocation id to a license-skip set, which is cleared when the transaction
 * commits or aborts.
 */
namespace JaldeMex.ProcessExpert.Application
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using Application.Commands;
    using Application.Licensing;
    using Application.Transient;
    using Core;
    using Core.DataObjects;
    using Core.ObjectContracts;
    using Data;
    using Data.Externalization;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using Instantiation;
    using Systems;
    using Configuration = JaldeMex.ProcessExpert.FoundationUtils.Configuration;

    /// <summary>
    /// Helper for moving folders and instances across systems.
    /// </summary>
    public static class MoveAcrossSystemHelper
    {
        /// <summary>
        /// Performs the move.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns>The result for the operation.</returns>
        public static ResultObject<MoveSummary> PerformMoveAcrossSystem(MoveAcrossSystemArgs arguments)
        {
            // The key lists start empty so the deletion step can fill them in place. IsSuccess is
            // set only from the internalize result, so it keeps its default value when
            // internalization never runs.
            var result = new ResultObject<MoveSummary>
            {
                Result = new MoveSummary()
                {
                    MovedInstanceKeys = new List<long>(),
                    LinkedInstanceKeys = new List<long>()
                }
            };
            // A random name in the configured temporary folder gives each move its own transfer
            // file. RequestForInternalize removes the file after reading it.
            string fileName = string.Format(CultureInfo.InvariantCulture, "{0}.xml", Path.GetRandomFileName());
            string filePath = Path.Combine(Configuration.Folders.Temporary, fileName);

            // The scope is opened for the system of MovedItems[0] and used for the whole batch, so
            // MovedItems needs at least one entry or the indexing throws.
            using (var multiCommitScope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(arguments.MovedItems[0].System, SvcExecutionContext.Current.Info))
            {
                SerializeResult serializeResult = new SerializeResult();
                // A null from RequestForExternalize is replaced with an empty SerializeResult so
                // the later checks on its lists can run. Null lists are then treated as holding
                // zero items.
                multiCommitScope.ExecuteTransaction(() =>
                {
                    serializeResult = RequestForExternalize(arguments.MovedItems, filePath) ?? new SerializeResult();
                });

                // Both labels depend only on the first item's type, so a mixed list is labelled by
                // whichever type comes first. A folder gives the message "Move Folder(s)" and the
                // type "Folder".
                var entity = arguments.MovedItems[0].Type == typeof(ApplicationFolder).FullName ? "Folder(s)" : "Instance(s)";
                var message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Move", entity);
                var entityType = arguments.MovedItems[0].Type == typeof(ApplicationFolder).FullName ? "Folder" : "Instance";

                NotificationHelper.SendNotification("Move", ((BaseEntity)arguments.Target).FullPath, message, entityType, false);
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

                // Items that were skipped during serialization are reported before any
                // internalization starts.
                NotifyLockedDeletedItems(serializeResult, entityType);

                ResultObject<DeserializeResult> deserializeResult = null;

                // Internalization runs only when serialization produced at least one moved item.
                // Otherwise deserializeResult stays null, and the check below treats that as a
                // failure.
                if (serializeResult.MovedItems?.Count > 0)
                {
                    // The as cast gives null when the returned Result is not a
                    // ResultObject<DeserializeResult>, which also counts as a failure below.
                    deserializeResult = RequestForInternalize(arguments.Target.Key, arguments.Target.GetType().ToString(), filePath) as ResultObject<DeserializeResult>;

                    if (deserializeResult != null)
                    {
                        // Each target folder that was locked gets its own notification. Any locked
                        // target stops the deletion step later on.
                        foreach (Folder target in deserializeResult.Result.LockedTargets)
                        {
                            string lockedMessage = string.Format(CultureInfo.InvariantCulture, "{0} is not successful - {1} locked for modification", "Move", target.Identifier);
                            string fullPath = target.FullPath;
                            NotificationHelper.SendNotification("Create", fullPath, lockedMessage, "Folder", false);
                        }

                        result.Result.DetailedSummary = deserializeResult.Result.SummaryElement;
                        result.IsSuccess = deserializeResult.IsSuccess;
                    }
                }

                // While this flag stays false, the second transaction deletes the source items.
                bool shouldSkipTransaction = false;

                // A failed or missing internalization, a locked target folder or an empty set of
                // serialized items stops the move before deletion. The source is then left as it
                // was, because nothing, or not everything, reached the target.
                if (deserializeResult == null || !deserializeResult.IsSuccess || deserializeResult.Result.LockedTargets.Count > 0 || (serializeResult.MovedItems?.Count ?? 0) == 0)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                    result.Result.Message = "Move not successful. Please see the notification panel for details.";
                    
                    // No need to proceed with deletion. As there is some locked items.
                    shouldSkipTransaction = true;
                }
                else if ((serializeResult.LockedItems != null && serializeResult.LockedItems.Count > 0) || (serializeResult.DeletedItems != null && serializeResult.DeletedItems.Count > 0))
                {
                    // This is the warnings case: some source items were locked or missing, but the
                    // items that did move are still deleted from the source.
                    SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                    result.Result.Message = "Move completed with warnings. Please see the notification panel for details.";
                    result.Result.CompletedWithWarnings = true;
                }
                else
                {
                    SvcExecutionContext.Current.AuditProvider.Success("Completed");
                }

                if (!shouldSkipTransaction)
                {
                    // Deletion runs as a separate transaction in the same scope, after the audit
                    // outcome has already been recorded.
                    multiCommitScope.ExecuteTransaction(() =>
                    {
                        // Target.Database is passed as the system name. RequestForDeletion maps it
                        // to a system identifier for the delete messages.
                        RequestForDeletion(entity, entityType, arguments.Target.Database, serializeResult, result.Result.MovedInstanceKeys, result.Result.LinkedInstanceKeys);
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Notifies the locked and deleted items.
        /// </summary>
        /// <param name="serializeResult">The transient element.</param>
        /// <param name="entityType">Type of the entity.</param>
        private static void NotifyLockedDeletedItems(SerializeResult serializeResult, string entityType)
        {
            if (serializeResult.DeletedItems != null)
            {
                foreach (CopyPasteDataItem deletedItem in serializeResult.DeletedItems)
                {
                    string messageEntityType = deletedItem.Type == typeof(ApplicationFolder).FullName ? "Folder" : "Instance";
                    string message = string.Format(CultureInfo.InvariantCulture, "{0} is not created - not found in {1}.", deletedItem.Identifier, deletedItem.System);
                    string fullPath = deletedItem.FullPath;
                    NotificationHelper.SendNotification("Create", fullPath, message, messageEntityType, false);
                }
            }

            if (serializeResult.LockedItems != null)
            {
                foreach (CopyPasteDataItem lockedItem in serializeResult.LockedItems)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "{0} is not moved - locked for modification", lockedItem.Identifier);
                    string fullPath = lockedItem.FullPath;
                    NotificationHelper.SendNotification("Update", fullPath, message, entityType, false);
                }
            }
        }

        /// <summary>
        /// Requests for internalization.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="type">The type.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns>result of the operation.</returns>
        private static Result RequestForInternalize(long key, string type, string filePath)
        {
            // The skip entry is registered before the target is opened, so the license checks tied
            // to this invocation are bypassed while data is written into the target.
            SkipLicenseCheckForCurrentTransaction();

            Result internalizeResult;
            using (SimpleFormatter simpleFormatter = SimpleFormatter.OpenRead(filePath, null))
            {
                // The target is opened by its registered type and key and cast to
                // ApplicationFolder, so a target that is not a folder gives null here.
                internalizeResult = (SvcExecutionContext.Current.DataProvider.Open(Registry.GetType(type), key) as ApplicationFolder).DeserializeFromTemporary(simpleFormatter, null);
            }

            // The file is removed only after the formatter is disposed and its read handle is
            // closed. If deserialization throws, this line is not reached and the file stays in
            // the temporary folder.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            return internalizeResult;
        }

        /// <summary>
        /// Requests for externalization.
        /// </summary>
        /// <param name="movedItems">The moved items.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns>result of the operation.</returns>
        private static SerializeResult RequestForExternalize(IList<CopyPasteDataItem> movedItems, string filePath)
        {
            SkipLicenseCheckForCurrentTransaction();

            SerializeResult result = null;

            // This dictionary goes to the formatter as the Attributes option when the file is
            // opened for writing.
            var attr = new Dictionary<string, string>
            {
                { "Version", "4.0.something" }
            };
            var options = new OptionCollection
            {
                { "Attributes", attr }
            };

            // Creating the serializer interface
            using (SimpleFormatter simpleFormatter = SimpleFormatter.OpenWrite(filePath, options))
            {
                // Setting up the context object for externalization
                var firstMovedEntity = SvcExecutionContext.Current.DataProvider.Open(Registry.GetType(movedItems[0].Type), movedItems[0].Key) as BaseEntity;
                // Serialization is driven from a folder: the parent folder for an instance, or the
                // folder itself for a folder. If neither applies, the result stays null and the
                // caller substitutes an empty one.
                var folder = (firstMovedEntity as ApplicationInstance)?.Parent as ApplicationFolder ?? firstMovedEntity as ApplicationFolder;
                // The operation name is written to the formatter before the folder serializes into
                // it.
                simpleFormatter.SetValue("Operation", "SerializeToTemporary");
                if (folder != null)
                {
                    // The whole moved list is handed to the folder. The result is taken only when
                    // the return value is a ResultObject<SerializeResult>; any other return leaves
                    // it null.
                    if (folder.SerializeToTemporary(simpleFormatter, movedItems, true) is ResultObject<SerializeResult> serializeResult)
                    {
                        result = serializeResult.Result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Requests for deletion.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="system">The system.</param>
        /// <param name="result">The instance of the result for the operation.</param>
        /// <param name="movedInstanceKeys">The moved instance keys.</param>
        /// <param name="linkedInstanceKeys">The linked instance keys.</param>
        private static void RequestForDeletion(string entity, string entityType, string system, SerializeResult result, IList<long> movedInstanceKeys, IList<long> linkedInstanceKeys)
        {
            // The system value is translated from a namespace to an identifier for the messages.
            // If no system matches, the raw value is used as it is.
            PeSystem peSystem = Systems.Helper.GetSystemFromNamespace(system);
            if (peSystem != null)
            {
                system = peSystem.Identifier;
            }

            SkipLicenseCheckForCurrentTransaction();

            // For folders this reads "Delete Folder(s)". It is the heading of the summary
            // notification sent before the per-item deletes.
            string message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", entity);
            string fullpath = string.Empty;

            // Iterating thru each target SID for deletion
            var items = result.MovedItems;

            // If only one item (folder or instance) is dragged to another system
            if (items.Count == 1)
            {
                // Doing a datastore open to get access to the INotificationInfoProvider interface to get the FullPath
                var backendStorage = SvcExecutionContext.Current.DataProvider.Open(Registry.GetType(items[0].Type), items[0].Key) as INotificationInfoProvider;
                // If the opened entity does not provide notification info, the summary
                // notification goes out with an empty path.
                if (backendStorage != null)
                {
                    fullpath = backendStorage.FullPath;
                }
            }
            else
            {
                // The caller only reaches here with at least one moved item, so this branch covers
                // two or more items.
                fullpath = "Multiple Entities";
            }

            NotificationHelper.SendNotification("Delete", fullpath, message, entityType, false);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            // Each item is opened again by type and key. Its instance keys are collected before
            // its deletor runs, and each delete sends its own notification with the display name
            // and the resolved system, for example "X is deleted - moved to S".
            foreach (var item in items)
            {
                // Doing a datastore open to get access to the INotificationInfoProvider interface to get the FullPath
                dynamic backendStorage = (BaseEntity)SvcExecutionContext.Current.DataProvider.Open(Registry.GetType(item.Type), item.Key);
                AddMovedInstanceKeys(movedInstanceKeys, linkedInstanceKeys, backendStorage);
                // GetDeletor is resolved at runtime on the entity's actual type, because
                // backendStorage is dynamic.
                var deletor = backendStorage.GetDeletor();
                var backendStorageProxy = (INotificationInfoProvider)backendStorage;
                message = string.Format(CultureInfo.InvariantCulture, "{0} is deleted - moved to {1}", backendStorageProxy.NotificationEntityDisplayName, system);
                fullpath = backendStorageProxy.FullPath;
                DeleteMovedItems(entityType, deletor, backendStorage, fullpath, message);
            }

            SvcExecutionContext.Current.AuditProvider.Success("Completed");
        }

        /// <summary>
        /// Adds the moved instance keys.
        /// </summary>
        /// <param name="movedInstanceKeys">The moved instance keys.</param>
        /// <param name="linkedInstanceKeys">The linked instance keys.</param>
        /// <param name="item">The item.</param>
        private static void AddMovedInstanceKeys(IList<long> movedInstanceKeys, IList<long> linkedInstanceKeys, dynamic item)
        {
            // The as casts test the runtime type of the dynamic argument, so the code recurses
            // through instances and folders of any depth.
            ApplicationInstance instance = item as ApplicationInstance;

            if (instance != null)
            {
                // Moved keys are deduplicated. Linked keys are appended without a check, so the
                // same key can appear more than once.
                if (!movedInstanceKeys.Contains(instance.Key))
                {
                    movedInstanceKeys.Add(instance.Key);
                }

                linkedInstanceKeys.AddRange(InstanceHelper.GetLinkedAndAssignedInstances(instance));
                return;
            }

            ApplicationFolder movedFolder = item as ApplicationFolder;

            if (movedFolder != null)
            {
                // The walk goes through instances first and then subfolders, recursively. For
                // example, a folder with two instances and a subfolder holding one instance adds
                // three moved keys.
                movedFolder.Instances.ForEach(i => AddMovedInstanceKeys(movedInstanceKeys, linkedInstanceKeys, i));
                movedFolder.Folders.ForEach(f => AddMovedInstanceKeys(movedInstanceKeys, linkedInstanceKeys, f));
            }
        }

        /// <summary>
        /// Deletes the moved items.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="deletor">The deletor.</param>
        /// <param name="item">The item.</param>
        /// <param name="fullpath">The full path.</param>
        /// <param name="message">The message.</param>
        private static void DeleteMovedItems(string entityType, dynamic deletor, dynamic item, string fullpath, string message)
        {
            // The notification is sent only after Delete returns. If Delete throws, no
            // notification is sent and the exception reaches the caller's transaction.
            deletor.Delete(item);

            NotificationHelper.SendNotification("Delete", fullpath, message, entityType, false);
        }

        /// <summary>
        /// Skips the license check during move across different system.
        /// </summary>
        private static void SkipLicenseCheckForCurrentTransaction()
        {
            // The id goes into a shared static set. Handlers are registered for both commit and
            // abort so the entry is removed however the transaction ends. Each call registers one
            // more pair of handlers.
            SkipApplicationSizeLicenseRelatedOperations.TransactionsToBeSkipped.Add(SvcExecutionContext.Current.Info.InvocationInfo.InvocationId);
            SvcExecutionContext.Current.ExecuteIfTransactionCommitted(ClearLicenseSkipEntry);
            SvcExecutionContext.Current.ExecuteIfTransactionAborted(ClearLicenseSkipEntry);
        }

        /// <summary>
        /// Removes the license skip entry.
        /// </summary>
        private static void ClearLicenseSkipEntry()
        {
            // The id is read from the current context when the handler runs, so it removes
            // whatever invocation is current at that moment.
            SkipApplicationSizeLicenseRelatedOperations.TransactionsToBeSkipped.Remove(SvcExecutionContext.Current.Info.InvocationInfo.InvocationId);
        }
    }
}
