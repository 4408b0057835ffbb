using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Application.Notifications;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    ///  a command to move objects withing application tree.
    /// </summary>
    [CommandBinding(typeof(ApplicationRoot), CommandTriggers.IsMoveValid, CommandInvokingEnvironments.Client, "Application")]
    [CommandBinding(typeof(ApplicationFolder), CommandTriggers.IsMoveValid, CommandInvokingEnvironments.Client, "Application")]
    [CommandBinding(typeof(ApplicationInstance), CommandTriggers.IsMoveValid, CommandInvokingEnvironments.Client, "Application")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class Move : StaticTargetCommandWithArgs
    {
        /// <summary>
        ///  Initializes command.
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = "Move";
            this.AdditionalInfo = "Move";
        }

        /// <summary>
        /// Checks whether the command can be execute or not.
        /// </summary>
        /// <returns> true if the arguments are move arguments</returns>
        public override bool CanExecute()
        {
            return this.Arguments is MoveArgs;
        }

        /// <summary>
        /// Performs move of an object..
        /// </summary>
        /// <returns>result to be sent to client.</returns>
        public override Result Execute()
        {
            // With no MoveArgs or an empty item list, this empty result goes back with IsSuccess
            // left at its default.
            ResultObject<MoveSummary> result = new ResultObject<MoveSummary>();
            MoveArgs arguments = this.Arguments as MoveArgs;
            // Starts true and is only ever cleared, so one failed item marks the whole move as
            // completed with warnings.
            bool itemMoved = true;
            if (arguments != null && arguments.MovedItem.Count != 0)
            {
                Dictionary<Entity, long> movedItems = new Dictionary<Entity, long>();
                // All items are assumed to share the first item's destination folder; the header
                // and the client notifications use only this one.
                ApplicationFolder targetFolder = (ApplicationFolder)arguments.MovedItem[0].LatestParent;
                SendHeaderRowNotification(arguments, targetFolder);
                XElement detailedSummary = new XElement("MoveSummary");
                MoveSummary movedSummary = new MoveSummary { MovedInstanceKeys = new List<long>(), LinkedInstanceKeys = new List<long>() };

                // Keys of every selected root item, used so a folder whose parent is also selected
                // is skipped rather than moved twice.
                IList<long> movedItemKeys = arguments.MovedItem.Select(movedItem => movedItem.MovedEntity.Key).ToList();

                foreach (MoveOperationItem movedObject in arguments.MovedItem)
                {
                    try
                    {
                        bool resetDataSourceKeys = false;
                        ApplicationInstance instance = movedObject.MovedEntity as ApplicationInstance;
                        // An instance leaving a folder with a blank Alias resets data source keys
                        // only when its new folder has an Alias; one leaving an aliased folder
                        // always resets.
                        if (instance != null && string.IsNullOrWhiteSpace(instance.Parent.Alias))
                        {
                            ApplicationFolder destinationFolder = movedObject.LatestParent as ApplicationFolder;
                            resetDataSourceKeys = destinationFolder != null && !string.IsNullOrWhiteSpace(destinationFolder.Alias);
                        }
                        else if (instance != null)
                        {
                            resetDataSourceKeys = true;
                        }
                        else
                        {
                            // A folder resets when it has its own Alias or when its new parent has
                            // one.
                            var applicationFolder = movedObject.MovedEntity as ApplicationFolder;
                            if (applicationFolder != null && !string.IsNullOrWhiteSpace(applicationFolder.Alias))
                            {
                                resetDataSourceKeys = true;
                            }
                            else
                            {
                                var newParentFolder = movedObject.LatestParent as ApplicationFolder;
                                resetDataSourceKeys = newParentFolder != null && !string.IsNullOrWhiteSpace(newParentFolder.Alias);
                            }
                        }

                        // The old parent key is read before the move, because MoveItem changes the
                        // parent.
                        long saveParentKey = movedObject.MovedEntity is ApplicationInstance ? ((ApplicationInstance)movedObject.MovedEntity).Parent.Key : ((ApplicationFolder)movedObject.MovedEntity).Parent.Key;

                        // This item's result is kept apart from the running flag, which stays
                        // false once any item has failed.
                        bool currentItemMoved = MoveItem(movedObject, detailedSummary, true, movedItemKeys);
                        itemMoved = itemMoved && currentItemMoved;

                        if (currentItemMoved)
                        {
                            // Each item that moves is recorded here, even after an earlier failure.
                            movedItems.Add(movedObject.MovedEntity, saveParentKey);
                        }

                        if (resetDataSourceKeys)
                        {
                            // Keys are gathered even when the item was not moved.
                            AddInstances(movedSummary.MovedInstanceKeys, movedSummary.LinkedInstanceKeys, movedObject);
                        }
                    }
                    catch (ConcurrentUsageException)
                    {
                        itemMoved = false;
                        INotificationInfoProvider item = (INotificationInfoProvider)movedObject.MovedEntity;
                        string message = string.Format(CultureInfo.InvariantCulture, "{0} is not moved - locked for modification", item.NotificationEntityDisplayName);
                        NotificationHelper.SendNotification("Update", item.FullPath, message, item.EntityType);

                        // For a single-item move, the lock error is reported as a warning without
                        // queuing and then rethrown; with several items, the loop moves on to the
                        // next one.
                        if (arguments.MovedItem.Count == 1)
                        {
                            SendNotificationCompletionStatus(false, false);
                            throw;
                        }
                    }
                }

                // Success stays true even with warnings; callers check CompletedWithWarnings
                // instead.
                result.IsSuccess = true;
                movedSummary.DetailedSummary = detailedSummary;
                result.Result = movedSummary;
                if (itemMoved == false)
                {
                    result.Result.Message = "Move completed with warnings. Please see the notification panel for details.";
                    result.Result.CompletedWithWarnings = true;
                }

                SendNotificationCompletionStatus(itemMoved, true);

                if (movedItems.Count > 0)
                {
                    NotifyMovedItems(movedItems, targetFolder);
                }
            }

            return result;
        }

        /// <summary>
        /// Add the moved instances based on the type of move operation.
        /// </summary>
        /// <param name="instanceKeys">The list of moved instance keys</param>
        /// <param name="linkedInstanceKeys">The list of linked instances keys</param>
        /// <param name="movedObject">The moved instance</param>
        private static void AddInstances(IList<long> instanceKeys, IList<long> linkedInstanceKeys, MoveOperationItem movedObject)
        {
            ApplicationInstance instance = movedObject.MovedEntity as ApplicationInstance;
            if (instance != null)
            {
                AddInstanceToSummary(instanceKeys, linkedInstanceKeys, instance);
            }
            else
            {
                ApplicationFolder folder = movedObject.MovedEntity as ApplicationFolder;
                if (folder != null)
                {
                    AddInstancesFromFolder(instanceKeys, linkedInstanceKeys, folder);
                }
            }
        }

        /// <summary>
        /// Add all the instances under a given folder.
        /// </summary>
        /// <param name="instanceKeys">The list of moved instance keys</param>
        /// <param name="linkedInstanceKeys">The list of linked instances keys</param>
        /// <param name="folder">The moved instance</param>
        private static void AddInstancesFromFolder(IList<long> instanceKeys, IList<long> linkedInstanceKeys, Folder folder)
        {
            // Walks the whole folder subtree depth first, collecting every nested instance.
            folder.Instances.ForEach(i => AddInstanceToSummary(instanceKeys, linkedInstanceKeys, i));
            folder.Folders.ForEach(f => AddInstancesFromFolder(instanceKeys, linkedInstanceKeys, f));
        }

        /// <summary>
        /// Adds the instances to be processed to the list.
        /// </summary>
        /// <param name="instanceKeys">The list of moved instance keys</param>
        /// <param name="linkedInstanceKeys">The list of linked instances keys</param>
        /// <param name="instance">The instance being added</param>
        private static void AddInstanceToSummary(IList<long> instanceKeys, IList<long> linkedInstanceKeys, Instantiation.Instance instance)
        {
            // Instance keys are kept free of duplicates, but linked keys are appended as they come
            // and may repeat.
            if (!instanceKeys.Contains(instance.Key))
            {
                instanceKeys.Add(instance.Key);
            }

            linkedInstanceKeys.AddRange(InstanceHelper.GetLinkedAndAssignedInstances(instance as ApplicationInstance));
        }

        /// <summary>
        /// notifies clients about the moved items.
        /// </summary>
        /// <param name="movedItems">Moved items keys.</param>
        /// <param name="targetFolder">target item</param>
        private static void NotifyMovedItems(Dictionary<Entity, long> movedItems, Folder targetFolder)
        {
            var instancesMove = new Dictionary<long, long>();
            var foldersMove = new Dictionary<long, long>();

            foreach (var keyValue in movedItems)
            {
                var instance = keyValue.Key as ApplicationInstance;

                if (instance != null)
                {
                    // Only assigned instances are reported to clients; unassigned moved instances
                    // are left out of the notification.
                    if (instance.IsAssigned)
                    {
                        instancesMove.Add(instance.Key, keyValue.Value);
                    }
                }
                else
                {
                    // The value is the parent key from before the move, so clients receive
                    // old-parent pairs to reconcile their trees.
                    foldersMove.Add(keyValue.Key.Key, keyValue.Value);
                }
            }

            if (instancesMove.Count > 0)
            {
                var notification = new MoveItemNotification
                {
                    MovedItems = instancesMove,
                    IsToAll = true,
                    FolderMove = false,
                    TargetFolderKey = targetFolder.Key
                };

                SvcExecutionContext.Current.NotifyClient(notification, true);
            }

            if (foldersMove.Count > 0)
            {
                var notification = new MoveItemNotification
                {
                    MovedItems = foldersMove,
                    IsToAll = true,
                    FolderMove = true,
                    TargetFolderKey = targetFolder.Key
                };

                SvcExecutionContext.Current.NotifyClient(notification, true);
            }
        }

        /// <summary>
        /// Moves items.
        /// </summary>
        /// <param name="movedObject">The moved entity details.</param>
        /// <param name="root">summary xml object.</param>
        /// <param name="itemMoved">flag to identify whether item moved.</param>
        /// <param name="movedItemKeys">List of moved root item(s) key.</param>
        /// <returns>item allowed to move.</returns>
        private static bool MoveItem(MoveOperationItem movedObject, XElement root, bool itemMoved, IList<long> movedItemKeys)
        {
            ApplicationFolder latestParent = (ApplicationFolder)movedObject.LatestParent;

            ApplicationInstance movedInstance = movedObject.MovedEntity as ApplicationInstance;
            if (movedInstance != null)
            {
                if (ApplicationRoot.CanMove(latestParent, movedInstance.Parent, movedInstance))
                {
                    string oldFullPath = movedInstance.Parent.FullPath;
                    ApplicationRoot.Instance.MoveInstance(movedInstance, latestParent, root);
                    string notificationData = string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) is moved from ({3}) to ({4})", movedInstance.Identifier, movedInstance.Template.Identifier, movedInstance.Template.Version, oldFullPath, latestParent.FullPath);
                    NotificationHelper.SendNotification("Update", movedInstance.FullPath, notificationData, "Instance");
                }
                else
                {
                    itemMoved = false;
                }
            }
            else
            {
                ApplicationFolder movedFolder = (ApplicationFolder)movedObject.MovedEntity;

                // A folder whose new parent is itself among the selected items needs no separate
                // move; the parent's move carries it along, and the flag is returned unchanged.
                if (ApplicationRoot.Instance.CheckIfParentFolderIsSelected(latestParent, movedItemKeys))
                {
                    ////Even if the parent folder is moved, its not needed to send notification again. this is selected only when user selected both parent and child folder. 
                    ////Later while moving parent items will automatically replayed at client
                    return itemMoved;
                }

                if (ApplicationRoot.CanMove(latestParent, movedFolder.Parent, movedFolder))
                {
                    ApplicationRoot.Instance.MoveFolder(movedFolder, latestParent, root);
                }
                else
                {
                    itemMoved = false;
                }
            }

            return itemMoved;
        }

        /// <summary>
        /// Sends the completion status notification to client.
        /// </summary>
        /// <param name="allItemsMoved">true if all items are moved</param>
        /// <param name="queueNotification">flag indicating whether to queue notification</param>
        private static void SendNotificationCompletionStatus(bool allItemsMoved, bool queueNotification)
        {
            if (allItemsMoved)
            {
                SvcExecutionContext.Current.AuditProvider.Success("Completed");
            }
            else
            {
                // Queuing applies only to the warning path; the success path leaves the
                // QueueNotifications setting as it is.
                SvcExecutionContext.Current.AuditProvider.QueueNotifications = queueNotification;
                SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
            }
        }

        /// <summary>
        /// a summary notification of the move command to show in client notification panel.
        /// </summary>
        /// <param name="input">input arguments need to be evaluated.</param>
        /// <param name="targetFolder">target item where the moved entity is going to</param>
        private static void SendHeaderRowNotification(MoveArgs input, ApplicationFolder targetFolder)
        {
            // The label comes from the first item only, so a mixed selection is described by that
            // item's type.
            string itemType = input.MovedItem[0].MovedEntity is ApplicationInstance ? "Instance(s)" : "Folder(s)";
            string entityType = input.MovedItem[0].MovedEntity is ApplicationInstance ? "Instance" : "Folder";
            string notificationData = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Move", itemType);
            NotificationHelper.SendNotification("Move", targetFolder.FullPath, notificationData, entityType);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
        }
    }
}
