/*
 * Models an abstract, persistent folder in a tree that holds child folders, instances and folder
 * parameters, and keeps each child's Parent link and a cached HasValidInstance flag in step.
 * Mutating operations lock this folder, and where needed the target, before changing anything. Add
 * and remove methods then call CheckHasValidInstances, which can walk up the Parent chain. Evict
 * cascades down the tree, and the Delete overloads remove one child plus its interface links and
 * send notifications. Update dispatches a named property to a helper that runs in a
 * TransactionRecord and records an audit entry on failure.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using FoundationEssentials.ClientNotification;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using Instantiation.Notifications;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;

    using ProcessExpert.Core;
    using ProcessExpert.Core.Exceptions;
    using ProcessExpert.Core.Helper;
    using ProcessExpert.Core.ObjectContracts;
    using ProcessExpert.Data;
    using ProcessExpert.Data.Attribute;
    using ProcessExpert.Templatization;

    /// <summary>
    /// Base class for the folder types: subclasses supply CreateFolder and CreateInstance, while
    /// this class owns the child collections, the tree links, deletion, property updates and
    /// serialization of Alias and Area.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public abstract class Folder : BaseEntity, IUpdatable, IFolder, IDeletor<FolderParameter>, IDeletor<Folder>, IDeletable<Folder>, IDeletor<Instance>
    {
        #region Fields

        [Persistent] private string alias;

        /// <summary>
        /// Backing field for Area; like alias, it is serialized through a private property near the
        /// end of the class whose setter ignores incoming values.
        /// </summary>
        [Persistent] private string area;

        /// <summary>
        /// Stored as a References wrapper owned by this folder under the name "Parameters"; callers
        /// only ever see a read-only view of it.
        /// </summary>
        [DataMember(Name = "Parameters")] [Persistent] private References<FolderParameter> parameters;

        [Persistent]
        [DataMember(Name = "Instances")]
        private References<Instance> instances;

        [DataMember(Name = "Folders")] [Persistent] private References<Folder> folders;

        [DataMember(Name = "Parent")]
        [Persistent]
        private Reference<Folder> parent;

        /// <summary>
        /// Cached result: true when any direct instance IsValid or any child folder has this flag
        /// set. Only CheckHasValidInstances changes it.
        /// </summary>
        [Persistent] private bool hasValidInstance;

        #endregion

        public abstract Folder CreateFolder();

        ///<summary>
        /// Creates an instance of the object within the containing folder.
        /// </summary>
        public abstract Instance CreateInstance(string templateIdentifier, string templateVersion,
                                                string uniqueIdentifier = null);

        /// <summary>
        /// Each collection is assigned through its private setter, which wraps the value in a
        /// References owned by this folder and reports the change through OnModified. Instances
        /// therefore ends up as a second wrapper around the empty References created here.
        /// </summary>
        protected Folder(string identifier)
            : base()
        {
            Parameters = new List<FolderParameter>();
            Instances = new References<Instance>();
            Folders = new List<Folder>();

            Identifier = identifier;
        }

        #region Public methods

        [Trigger(TriggerOrder.Before, "OnAliasChanged")]
        [Persistent]
        public string Alias
        {
            get { return alias; }
            // Assigning the current value does nothing. Otherwise OnModified receives the new and
            // old values before the virtual OnAliasChanged hook runs.
            set
            {
                if (alias != value)
                {
                    string oldValue = alias;
                    alias = value;
                    OnModified("Alias", value, oldValue, true);
                    OnAliasChanged("Alias", oldValue);
                }
            }
        }

        [Trigger(TriggerOrder.Before, "OnAreaChanged")]
        [Persistent]
        public string Area
        {
            get { return area; }
            // Works the same way as Alias: assigning an equal value is ignored, and OnModified
            // runs before the OnAreaChanged hook.
            set
            {
                if (area != value)
                {
                    string oldValue = area;
                    area = value;
                    OnModified("Area", value, oldValue, true);
                    OnAreaChanged("Area", oldValue);
                }
            }
        }

        [ExposeAsReadOnly]
        [Persistent]
        public IList<FolderParameter> Parameters
        {
            // Returns a read-only view over the live list, so parameters can only be added or
            // removed through CreateFolderParameter and Delete(FolderParameter).
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<FolderParameter>(parameters); }
            private set
            {
                if (parameters != value)
                {
                    IList<FolderParameter> oldValue = parameters;
                    // Any assigned list is re-wrapped in a References owned by this folder; the
                    // field never holds the caller's list object.
                    parameters = new References<FolderParameter>(value, this, "Parameters");
                    OnModified("Parameters", value, oldValue, true);
                }
            }
        }

        [ExposeAsReadOnly]
        [Persistent]
        public References<Instance> Instances
        {
            // Unlike Parameters and Folders, this returns the References object itself rather than
            // a read-only view.
            get { return instances; }
            private set
            {
                if (instances != value)
                {
                    IList<Instance> oldValue = instances;
                    instances = new References<Instance>(value, this, "Instances");
                    OnModified("Instances", value, oldValue, true);
                }
            }
        }

        [Persistent]
        [ExposeAsReadOnly]
        public IList<Folder> Folders
        {
            // Read-only view over the live child list; AddFolder, InsertFolder, RemoveFolder and
            // MoveExistingFolder are the ways to change it.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<Folder>(folders); }
            private set
            {
                if (folders != value)
                {
                    IList<Folder> oldValue = folders;
                    folders = new References<Folder>(value, this, "Folders");
                    OnModified("Folders", value, oldValue, true);
                }
            }
        }

        [Persistent]
        public Folder Parent
        {
            get { return parent; }
            // Set by AddFolder, InsertFolder and RemoveFolder in the parent folder, which keeps
            // the tree link consistent with the parent's folders list.
            internal set
            {
                if (parent != value)
                {
                    Folder oldValue = parent;
                    parent = value;
                    OnModified("Parent", value, oldValue, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public bool HasValidInstance
        {
            get { return hasValidInstance; }
            private set
            {
                if (hasValidInstance != value)
                {
                    bool oldValue = hasValidInstance;
                    hasValidInstance = value;
                    OnModified("HasValidInstance", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the fully qualified path of the nam from the root level.
        /// </summary>
        public override string FullPath
        {
            // Built recursively from the root down. For example, root "A" containing "B"
            // containing "C" gives "A\B\C" for C, and a folder without a parent returns just its
            // Identifier.
            get
            {
                if (Parent != null)
                {
                    return (Parent.FullPath + "\\" + Identifier);
                }
                return (Identifier);
            }
        }

        public override string NotificationEntity
        {
            get { return "Folder(s)"; }
        }

        public override string EntityType
        {
            get { return "Folder"; }
        }

        public override string NotificationEntityDisplayName
        {
            get { return Identifier; }
        }

        /// <summary>
        /// Children go first: instances, then subfolders (each evicting its own subtree), then
        /// parameters. Only after that does the base eviction run on this folder.
        /// </summary>
        public override void Evict()
        {
            DeleteInstances();
            DeleteFolders();
            DeleteParameters();

            base.Evict();
        }

        private void DeleteParameters()
        {
            // Evicts each parameter and then empties the list. No notifications are sent for
            // parameters here.
            foreach (FolderParameter parameter in parameters)
            {
                parameter.Evict();
            }
            parameters.Clear();
        }

        private void DeleteFolders()
        {
            // Each child's Evict recursively empties that child's subtree. The notification is
            // sent afterwards, using the child's FullPath, which still resolves because Parent is
            // left set.
            foreach (Folder folder in folders)
            {
                folder.Evict();

                NotificationHelper.SendNotification("Delete",
                                                    folder.FullPath,
                                                    string.Format(CultureInfo.InvariantCulture, "{0} is deleted",
                                                                  folder.Identifier),
                                                    "Folder");
            }
            folders.Clear();
        }

        private void DeleteInstances()
        {
            foreach (Instance instance in instances)
            {
                // The target and message are captured before the instance is evicted. The message
                // reads like "X (TemplateId [version]) is deleted".
                string eventTarget = string.Format(CultureInfo.InvariantCulture, instance.FullPath);
                string eventMessage =
                    string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}])",
                                  instance.Identifier,
                                  instance.Template.Identifier,
                                  instance.Template.Version);

                instance.Evict();

                NotificationHelper.SendNotification("Delete",
                                                    eventTarget,
                                                    string.Format(CultureInfo.InvariantCulture, "{0} is deleted",
                                                                  eventMessage),
                                                    "Instance");
            }
            // Clears the list after the loop, so the foreach never enumerates a collection that is
            // being changed.
            instances.Clear();
        }

        /// <summary>
        /// Delete a list of instances in the current folder.
        /// </summary>
        public void DeleteInstances(List<Instance> instances)
        {
            // The folder is locked for modification first, then each instance for deletion.
            // Interface links go through a ToList copy, so the loop is unaffected if deleting a
            // link changes InterfaceLinks.
            this.LockForModification(Identifier);
            foreach (var instance in instances)
            {
                instance.LockForDeletion(instance.Identifier, true);

                foreach (var interfaceLink in instance.InterfaceLinks.ToList())
                {
                    Domain.DeleteInterfaceLink(interfaceLink);
                }

                instance.Evict();

                NotificationHelper.SendNotification("Delete",
                                                    instance.FullPath,
                                                    string.Format(CultureInfo.InvariantCulture, "{0} is deleted",
                                                                  instance.Identifier),
                                                    "Instance");
            }
            // The caller's instances are removed in one step after all of them have been evicted.
            // Passing false re-evaluates the flag only when this folder currently has
            // HasValidInstance set.
            this.instances.RemoveRange(instances);
            CheckHasValidInstances(false);
        }

        /// <summary>
        /// Add an instance into a folder, and set instance's parent folder to be thid folder.
        /// </summary>
        public void AddInstance(Instance instance)
        {
            // The instance is added and parented first. Its IsValid then tells
            // CheckHasValidInstances whether the flag might flip: a valid instance added to a
            // folder without the flag triggers a recompute, while an invalid one added to such a
            // folder does nothing.
            AddParentToInstance(instance);
            CheckHasValidInstances(instance.IsValid);
        }

        private void AddParentToInstance(Instance instance)
        {
            instances.Add(instance);
            instance.Parent = this;
        }

        public void RemoveInstance(Instance instance)
        {
            // Parent is cleared and validity rechecked only when the instance was actually in this
            // folder. Removing an absent instance is a no-op.
            if (instances.Remove(instance))
            {
                instance.Parent = null;
                CheckHasValidInstances(false);
            }
        }

        public void AddFolder(Folder folder)
        {
            // The child folder's own HasValidInstance decides whether this folder's flag can
            // change, exactly as IsValid does for instances.
            AddParentToFolder(folder);
            CheckHasValidInstances(folder.HasValidInstance);
        }

        private void AddParentToFolder(Folder folder)
        {
            folders.Add(folder);
            folder.Parent = this;
        }

        /// <summary>
        /// Insert a folder at a specific position.
        /// </summary>
        public void InsertFolder(Folder folder, int index)
        {
            // Unlike AddFolder, this places the child at a given index in the list. It then sets
            // Parent and updates validity the same way.
            folders.Insert(index, folder);
            folder.Parent = this;
            CheckHasValidInstances(folder.HasValidInstance);
        }

        public void RemoveFolder(Folder folder)
        {
            // Only a folder that was really a child gets its Parent cleared and the flag
            // rechecked.
            if (folders.Remove(folder))
            {
                folder.Parent = null;
                CheckHasValidInstances(false);
            }
        }

        public void MoveExistingFolder(Folder folder, int position)
        {
            // Reorders without touching Parent or HasValidInstance. If the folder was not a child,
            // Remove returns false and Insert still adds it at the given position without a
            // Parent.
            folders.Remove(folder); // remove from current position
            folders.Insert(position, folder); // insert into new position
        }

        /// <summary>
        /// itemValid is the validity of the item just added, or false after a removal. When it
        /// equals the current flag, the change cannot flip the flag, so nothing is recomputed.
        /// Otherwise the flag is rebuilt from direct instances and child flags. If it changes, the
        /// folder is locked, updated and the parent is asked to recheck with the new value.
        /// Example: root, child and grandchild all false; adding a valid instance to the grandchild
        /// sets it true, then the child, then the root.
        /// </summary>
        internal void CheckHasValidInstances(bool itemValid)
        {
            if (HasValidInstance != itemValid)
            {
                bool folderHasValidInstance =
                    instances.Any(instance => instance.IsValid) ||
                    folders.Any(folder => folder.HasValidInstance);
                if (folderHasValidInstance != HasValidInstance)
                {
                    this.LockForModification(Identifier);
                    HasValidInstance = folderHasValidInstance;
                    if (Parent != null)
                    {
                        Parent.CheckHasValidInstances(folderHasValidInstance);
                    }
                }
            }
        }

        public bool IsChildOf(Folder folder)
        {
            // Walks up the parent chain. It is true for any ancestor, and false for the folder
            // itself or when called on a root. For A\B\C, C.IsChildOf(A) is true and
            // A.IsChildOf(C) is false.
            return (Parent != null && (Parent == folder || Parent.IsChildOf(folder)));
        }

        public IList<Instance> GetHierarchicalInstances
        {
            // Builds a new list on every call, depth first. Descendant folders' instances come
            // first in folder order, followed by this folder's own instances.
            get
            {
                List<Instance> completeInstances = new List<Instance>();
                foreach (Folder folder in Folders)
                {
                    completeInstances.AddRange(folder.GetHierarchicalInstances);
                }
                completeInstances.AddRange(instances);
                return completeInstances;
            }
        }

        public virtual bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            // Every update is allowed here, with an empty reason.
            reasonNotUpdate = string.Empty;
            return true;
        }

        public virtual void Update(UpdateArgs args)
        {
            // NewValue is turned into a string before anything else. The folder is then locked
            // once, and all helpers share the same ActionData and "Update Folder" message. A
            // property name not in the switch throws NotSupportedException after the lock is
            // already taken.
            string value = args.NewValue.ToString();

            this.LockForModification(Identifier);

            var actionData = new ActionData()
            {
                Entity = FullPath,
                EntityType = "Folder"
            };

            string message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Folder");

            switch (args.Expression)
            {
                case "Description":
                    UpdateDescription(actionData, value, message);
                    break;
                case "Area":
                    UpdateArea(actionData, value, message);
                    break;
                case "Alias":
                    UpdateAlias(actionData, value, message);
                    break;
                case "Identifier":
                    UpdateFolderIdentifier(actionData, value, message);
                    break;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Property '{0}' can't be updated.", args.Expression));
            }
        }

        private void UpdateAlias(ActionData actionData, string newValue, string message)
        {
            // An unchanged alias skips the transaction and notifications. Complete is set only
            // when no exception escapes, so a failure leaves the TransactionRecord incomplete when
            // it is disposed.
            if (Alias != newValue)
            {
                using (var transactionRecord = new TransactionRecord("Update", FullPath, message, "Folder", false))
                {
                    try
                    {
                        string oldValue = Alias;
                        Alias = newValue;
                        actionData.Attribute = "Alias";
                        actionData.OldValue = oldValue;
                        actionData.NewValue = newValue;
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, Identifier);
                    }
                    catch (ConcurrentUsageException)
                    {
                        SendPropertyNotUpdateNotification(actionData, "Alias");
                        throw;
                    }
                    catch (IdentifierNotValidException ex)
                    {
                        // Only when the offending object is an Instance is an audit entry written,
                        // naming that instance. Other objects are rethrown without an audit
                        // record.
                        var instance = ex.Object as Instance;
                        if (instance != null)
                        {
                            string reason = string.Format(CultureInfo.InvariantCulture, "Identifier uniqueness is violated for {0}.", instance.NotificationEntityDisplayName);
                            SendIdentiferNotUpdatedNotification(actionData, "Alias", reason);
                        }
                        throw;
                    }

                    transactionRecord.Complete = true;
                }
            }
        }

        private void UpdateArea(ActionData actionData, string newValue, string message)
        {
            // There is no equality check here, unlike Alias and Identifier. The Area setter
            // ignores an equal value, but a change notification is still sent.
            using (var transactionRecord = new TransactionRecord("Update", FullPath, message, "Folder", false))
            {
                try
                {
                    string oldValue = Area;
                    Area = newValue;
                    actionData.Attribute = "Area";
                    actionData.NewValue = newValue;
                    actionData.OldValue = oldValue;
                    NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, Identifier);
                }
                catch (ServerException ex)
                {
                    // Every ServerException is audited. A ConcurrentUsageException gets the
                    // "locked for modification" wording, and any other gets the plain "is not
                    // updated" wording.
                    actionData.Message = string.Format(CultureInfo.InvariantCulture,
                                                       (ex is ConcurrentUsageException
                                                            ? "{0} ({1}) is not updated - locked for modification"
                                                            : "{0} ({1}) is not updated"), Identifier, "Area");
                    actionData.Action = "Update";
                    SvcExecutionContext.Current.AuditProvider.Record(actionData);
                    throw;
                }

                transactionRecord.Complete = true;
            }
        }

        private void UpdateFolderIdentifier(ActionData actionData, string newValue, string message)
        {
            // Renaming is skipped when the identifier is unchanged. The change notification passes
            // Identifier after assignment, so it carries the new name.
            if (Identifier != newValue)
            {
                using (var transactionRecord = new TransactionRecord("Update", FullPath, message, "Folder", false))
                {
                    try
                    {
                        string oldValue = Identifier;
                        Identifier = newValue;
                        actionData.Attribute = "Identifier";
                        actionData.OldValue = oldValue;
                        actionData.NewValue = newValue;
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, Identifier);
                    }
                    catch (IdentifierNotValidException )
                    {
                        SendIdentiferNotUpdatedNotification(actionData, "Identifier", "Identifier is not unique.");
                        throw;
                    }
                    catch (ArgumentException argumentException)
                    {
                        SendIdentiferNotUpdatedNotification(actionData, "Identifier", argumentException.Message);
                        throw;
                    }

                    transactionRecord.Complete = true;
                }
                // Runs outside the using block and is reached only when the rename succeeded, so
                // clients learn of the rename only after the transaction is marked complete.
                SendFolderIdentifierChangeNotification();
            }
        }

        private void SendFolderIdentifierChangeNotification()
        {
            // One notification per instance in the whole subtree, keyed by instance Key. They are
            // sent to every client together with this folder's Key.
            var folderIdentifierModifiedNotifications = new HashSet<FolderIdentifierModifiedNotification>();
            foreach (Instance instance in GetHierarchicalInstances)
            {
                var  folderIdentifierModifiedNotification = new FolderIdentifierModifiedNotification()
                {
                    InstanceKey = instance.Key,
                };
                folderIdentifierModifiedNotifications.Add(folderIdentifierModifiedNotification);
            }

            var folderIdentifierModifiedNotifications1 = new FolderIdentifierModifiedNotifications()
            {
                Instances = folderIdentifierModifiedNotifications,
                FolderKey = Key,
                IsToAll = true,
            };
            SvcExecutionContext.Current.NotifyClient(folderIdentifierModifiedNotifications1, true);
        }

        private void SendIdentiferNotUpdatedNotification(ActionData actionData, string property, string reason)
        {
            // Shared audit path for rejected Alias or Identifier changes: it fills in message and
            // action, then records the entry.
            actionData.Message = string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", Identifier, property, reason);
            actionData.Action = "Update";
            SvcExecutionContext.Current.AuditProvider.Record(actionData);
        }

        private void UpdateDescription(ActionData actionData, string newValue, string message)
        {
            // No exception handling here. The old description is copied into ActionData before the
            // assignment overwrites it.
            using (var transactionRecord = new TransactionRecord("Update", FullPath, message, "Folder", false))
            {
                actionData.Attribute = "Description";
                actionData.OldValue = Description;
                actionData.NewValue = newValue;
                Description = newValue;
                NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, Identifier);

                transactionRecord.Complete = true;
            }
        }

        private void SendPropertyNotUpdateNotification(ActionData actionData, string property)
        {
            // Used by UpdateAlias when the folder is locked by another user.
            actionData.Message = string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is not updated - locked for modification", Identifier, property);
            actionData.Action = "Update";
            SvcExecutionContext.Current.AuditProvider.Record(actionData);
        }

        public virtual void Delete(FolderParameter item)
        {
            // The folder is locked for modification and the parameter for deletion before any
            // notification. Progress moves to In-Progress, the parameter is removed and evicted,
            // and the completed notification uses the same path, built from FullPath plus the
            // parameter identifier.
            this.LockForModification(Identifier);
            item.LockForDeletion(item.Identifier, true);

            string message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", "FolderParameter");
            NotificationHelper.SendNotification("Delete",
                                                FullPath + "\\" + item.Identifier,
                                                message, "Folder");

            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            parameters.Remove(item);
            item.Evict();
            NotificationHelper.SendNotification("Delete",
                                                FullPath + "\\" + item.Identifier,
                                                string.Format(CultureInfo.InvariantCulture, "{0} is deleted",
                                                              item.Identifier), "Folder");
            SvcExecutionContext.Current.AuditProvider.Progress("Completed");
        }

        public virtual bool CanDelete(FolderParameter item, out string cannotDeleteReason)
        {
            // Deletion of a parameter is always allowed, with an empty reason.
            cannotDeleteReason = string.Empty;
            return true;
        }

        public virtual void Delete(Folder item)
        {
            // Locks this folder, the target folder and, through LockHierarchyForDeletion,
            // everything beneath the target. Interface links are collected before Evict, because
            // eviction empties the subtree's instance lists and GetHierarchicalInstances would
            // then find none. The links are deleted last.
            this.LockForModification(Identifier);
            item.LockForDeletion(item.Identifier, true);
            LockHierarchyForDeletion(item);

            var links = item.GetAllInterfaceLinks();
            folders.Remove(item);
            CheckHasValidInstances(false);
            item.Evict();
            DeleteInterfaceLinks(links);
        }

        /// <summary>
        /// Recursively locks every instance, parameter and subfolder under the given folder for
        /// deletion. It does not lock the folder itself, which callers such as Delete(Folder) lock
        /// first.
        /// </summary>
        public static void LockHierarchyForDeletion(Folder applicationFolder)
        {
            foreach (Instance instance in applicationFolder.instances)
            {
                instance.LockForDeletion(instance.Identifier, true);
            }

            foreach (FolderParameter parameter in applicationFolder.parameters)
            {
                parameter.LockForDeletion(parameter.Identifier, true);
            }

            foreach (Folder folder in applicationFolder.folders)
            {
                folder.LockForDeletion(folder.Identifier, true);
                LockHierarchyForDeletion(folder);
            }
        }

        /// <summary>
        /// Same recursive walk as LockHierarchyForDeletion, but it takes modification locks. The
        /// given folder itself is again not locked.
        /// </summary>
        public static void LockHierarchyForModification(Folder applicationFolder)
        {
            foreach (Instance instance in applicationFolder.instances)
            {
                instance.LockForModification(instance.Identifier);
            }

            foreach (FolderParameter parameter in applicationFolder.parameters)
            {
                parameter.LockForModification(parameter.Identifier);
            }

            foreach (Folder folder in applicationFolder.folders)
            {
                folder.LockForModification(folder.Identifier);
                LockHierarchyForModification(folder);
            }
        }

        private IEnumerable<InterfaceLink> GetAllInterfaceLinks()
        {
            var links = new List<InterfaceLink>();
            // The query runs lazily inside the foreach, so the Contains check sees links added
            // earlier in the loop. A link shared by several instances is therefore returned once.
            foreach (var link in from instance in GetHierarchicalInstances
                                 from link in instance.InterfaceLinks
                                 where !links.Contains(link)
                                 select link)
            {
                links.Add(link);
            }
            return links;
        }

        private static void DeleteInterfaceLinks(IEnumerable<InterfaceLink> links)
        {
            foreach (var combinedInterfaceLink in links)
            {
                Domain.DeleteInterfaceLink(combinedInterfaceLink);
            }
        }

        public virtual bool CanDelete(Folder item, out string cannotDeleteReason)
        {
            // Deletion of a subfolder is always allowed, with an empty reason.
            cannotDeleteReason = string.Empty;
            return true;
        }

        public virtual void Delete(Instance item)
        {
            this.LockForModification(Identifier);
            item.LockForDeletion(item.Identifier, true);

            // The path is captured before RemoveInstance clears the instance's Parent and before
            // eviction, so the notification still names the original location.
            string entity = item.FullPath;

            // The ToList copy keeps the loop independent of any change that deleting a link makes
            // to InterfaceLinks.
            foreach (var interfaceLink in item.InterfaceLinks.ToList())
            {
                Domain.DeleteInterfaceLink(interfaceLink);
            }

            RemoveInstance(item);
            item.Evict();

            NotificationHelper.SendNotification("Delete", entity,
                                                string.Format(CultureInfo.InvariantCulture, "{0} is deleted",
                                                              item.NotificationEntityDisplayName), "Instance");
        }

        public virtual bool CanDelete(Instance item, out string cannotDeleteReason)
        {
            // Deletion of an instance is always allowed, with an empty reason.
            cannotDeleteReason = string.Empty;
            return true;
        }

        public string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture,
                                 "Are you sure you want to delete {0}?", Identifier);
        }

        /// <summary>
        /// The parent folder acts as the deletor for this folder, through its Delete(Folder)
        /// overload. A root folder returns null.
        /// </summary>
        public IDeletor<Folder> GetDeletor()
        {
            return Parent;
        }

        #endregion

        #region event handler

        /// <summary>
        /// Extension point called by the Alias setter after OnModified; it does nothing here.
        /// </summary>
        protected virtual void OnAliasChanged(string propName, string oldValue)
        {
        }

        /// <summary>
        /// Extension point called by the Area setter after OnModified; it does nothing here.
        /// </summary>
        protected virtual void OnAreaChanged(string propName, string oldValue)
        {
        }

        /// <summary>
        /// After a rename, every instance in the subtree that reports HasMagicFunction has its
        /// magic functions executed again.
        /// </summary>
        protected override void OnIdentifierChanged(string propName, string oldValue)
        {
            foreach (var instances in GetHierarchicalInstances)
            {
                if (instances.HasMagicFunction)
                {
                    instances.ExecuteMagicFunctions();
                }
            }
        }

        #endregion

        #region Processing

        public FolderParameter CreateFolderParameter()
        {
            // Default overload that wraps the creation in progress notifications.
            return CreateFolderParameter(true);
        }

        public FolderParameter CreateFolderParameter(bool sendProgressNotification)
        {
            // The identifier comes from parameters.UniqueString using the "Parameter_" prefix and
            // the existing parameter identifiers.
            string identifier = parameters.UniqueString("Parameter_", c => c.Identifier);

            // With sendProgressNotification false, the Create notification and both progress
            // updates are skipped. The creation itself still sends its own "is created"
            // notification.
            if (sendProgressNotification)
            {
                string message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "FolderParameter");
                NotificationHelper.SendNotification("Create", FullPath, message, "Folder");
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            }

            var folderParameter = CreateFolderParameter(identifier);

            if (sendProgressNotification)
            {
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }

            return folderParameter;
        }

        public FolderParameter CreateFolderParameter(string identifier)
        {
            // The caller-supplied identifier is used as given and is not checked for uniqueness.
            // The new parameter is added and parented after the folder lock is taken.
            this.LockForModification(Identifier);
            var folderParameter = new FolderParameter(identifier);
            parameters.Add(folderParameter);
            folderParameter.Parent = this;

            string message = string.Format(CultureInfo.InvariantCulture, "{0} is created", folderParameter.Identifier);
            NotificationHelper.SendNotification("Create",
                                                FullPath, message,
                                                "Folder");

            return folderParameter;
        }

        #endregion

        #region Validation

        public bool IsParameterIdentifierUnique(FolderParameter parameter, string newIdentifier)
        {
            // Checks the new identifier against the identifiers of this folder's parameters. Only
            // the boolean result is returned, and the out error message is dropped.
            IList<FolderParameter> objList = parameters;

            string errorMessage;
            return newIdentifier.IsUnique(objList, child => child.Identifier, out errorMessage);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Exposes the alias to the data contract under the name "Alias". The empty setter means
        /// deserialization discards any incoming value.
        /// </summary>
        [DataMember(Name = "Alias")]
        private string Aliask__BackingProperty
        {
            get { return alias; }
            set { }
        }

        /// <summary>
        /// Exposes the area as "Area" in the data contract. As with Alias, incoming values are
        /// ignored on deserialization.
        /// </summary>
        [DataMember(Name = "Area")]
        private string Areak__BackingProperty
        {
            get { return area; }
            set { }
        }

        #endregion
    }
}
