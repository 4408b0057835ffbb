/*
 * Keeps a folder tree in which each folder holds a persisted list of child nodes, which may be
 * further folders or systems, and offers creation, renaming, moving, merging and deletion of them.
 * Changes to the model follow one pattern: send a header notification, call LockForModification on
 * Root.Instance (and for deletion on the item too), make the change, then send a completion
 * status. A ConcurrentUsageException instead sends a failure notification and is rethrown. Moves
 * pass from MoveNodes or MoveNode to Adopt, which either re-parents a node or, when a folder of
 * the same name already exists at the destination, merges the children into that folder and
 * deletes the incoming one. CreateSystem, Adopt(PeSystem) and Delete(Node) also register or
 * unregister systems with Root alongside the child lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Systems
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    [Persistible(Global = true)]
    public class Group : Node, ICreator, IDeletor<Node>, ICollectable
    {
        /// <summary>
        /// Entity name used as the base for generated folder identifiers and as the entity type in
        /// every folder notification.
        /// </summary>
        public const string EntityStringResource = "Folder";

        /// <summary>
        /// Persisted child list holding folders and systems; it is replaced only through the
        /// Children setter, so each replacement is wrapped and reported through OnModified.
        /// </summary>
        [Persistent]
        [DataMember(Name = "Children")]
        private References<Node> children;

        /// <summary>
        /// Gets the children of the folder.
        /// NOTE: If the modifies the list, set it back to see the modification
        /// </summary>
        /// <value>The children.</value>
        [Persistent]
        public IList<Node> Children
        {
            get { return children; }
            private set
            {
                // Assigning the same list instance does nothing and reports no change; otherwise
                // the list is wrapped in a new References<Node> tied to this group under the name
                // Children.
                if (!ReferenceEquals(children, value))
                {
                    IList<Node> oldValue = children;
                    children = new References<Node>(value, this, "Children", false);
                    OnModified("Children", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Node's constructor sets Identifier and Parent but does not insert this group into the
        /// parent's Children, so callers such as CreateGroup add it themselves.
        /// </summary>
        internal Group(string identifier, Group parent) : base(identifier, parent)
        {
            Children = new List<Node>();

            // on creation of a new folder:
            if (parent != null)
            {
                // A group built without a parent, the top of the tree, sends no creation
                // notification.
                NotifyCreation();
            }
        }

        #region IUpdatable Members

        /// <summary>
        /// Update the folder with the new property name/value pair. Only the identifier
        /// can be changed; it is validated against the identifiers of the sibling folders.
        /// </summary>
        /// <param name="args"></param>
        public override void Update(UpdateArgs args)
        {
            // Sent before the try, so it goes out even when locking or validation fails, and
            // NotifyFailureUpdate then reports the failure under it.
            NotifyHeaderUpdate();

            try
            {
                // get the lock for Model
                Root.Instance.LockForModification(Root.Instance.Identifier);

                string expr = args.Expression;
                // Only the Identifier expression changes state here; any other expression goes
                // straight to base.Update, which only sends notifications.
                if (expr == "Identifier")
                {
                    if (Parent != null)
                    {
                        // The new name is checked only against the other folders under the same
                        // parent; this group is excluded so its own current name is not a clash,
                        // and sibling systems are not compared.
                        Helper.ValidateIdentifier(
                            Parent.Children.OfType<Group>()
                                  .Except(new Group[] { this })
                                  .Select(g => g.Identifier), (string)args.NewValue);
                    }
                    else
                    {
                        Helper.ValidateIdentifier((string)args.NewValue);
                    }
                    // OldValue is captured before assignment so that base.Update's property
                    // notification carries both the old and the new name.
                    args.OldValue = Identifier;
                    Identifier = (string)args.NewValue;
                }

                base.Update(args);
            }
            catch (IdentifierNotValidException e)
            {
                // Only these two exception types get a failure notification; any other exception
                // propagates without one.
                NotifyFailureUpdate(args, e.Message);
                throw;
            }
            catch (ConcurrentUsageException e)
            {
                NotifyFailureUpdate(args, e.Message);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// All stops at the first node that fails; since CanMove signals an invalid move by
        /// throwing, the first invalid node raises InvalidOperationException and no later node is
        /// checked.
        /// </summary>
        public bool CanMove(IEnumerable<Node> nodes)
        {
            return nodes.All(CanMove);
        }

        /// <summary>
        /// Rejects moving a node into its current parent, and moving a folder into itself or into
        /// one of its descendants, since IsAncestorOf counts the folder itself. Invalid cases throw
        /// InvalidOperationException; every other case returns true.
        /// </summary>
        public bool CanMove(Node node)
        {
            if (node.Parent == this)
            {
                throw new InvalidOperationException("Cannot move. The destination folder is the same as the source folder");
            }

            Group folder = node as Group;
            if (folder != null)
            {
                if (folder.IsAncestorOf(this))
                {
                    throw new InvalidOperationException("Cannot move. The destination folder is the a subfolder of the source folder");
                }
            }

            return true;
        }

        /// <summary>
        /// The nodes are copied to an array first because moving removes them from their source
        /// lists, and AdoptGroup passes a group's live Children. Any selected node that lies inside
        /// another selected folder is then dropped, because it travels with that folder. Example:
        /// selecting A and A\B nulls B, so only A is moved and B stays A's child.
        /// </summary>
        public void MoveNodes(IEnumerable<Node> nodes)
        {
            //circular reference check prior to moving
            Node[] nodesArray = nodes.ToArray();
            // For each selected folder at i, every other entry j that it contains is nulled; the
            // pass compares every pair.
            for (int i = 0; i < nodesArray.Length; ++i)
            {
                Group group = nodesArray[i] as Group;
                if (group != null)
                {
                    for (int j = 0; j < nodesArray.Length; ++j)
                    {
                        if (j != i && group.IsAncestorOf(nodesArray[j]))
                        {
                            nodesArray[j] = null;
                        }
                    }
                }
            }

            foreach (var node in nodesArray.Where(l => l != null))
            {
                MoveNode(node);
            }
        }

        /// <summary>
        /// CanMove is called only for its exceptions, since it either throws or returns true.
        /// </summary>
        public void MoveNode(Node node)
        {
            CanMove(node);
            Adopt(node);
        }

        /// <summary>
        /// Walks from node up through its parents, so a group counts as its own ancestor and
        /// IsAncestorOf(this) is true.
        /// </summary>
        public bool IsAncestorOf(Node node)
        {
            for (Node parent = node; parent != null; parent = parent.Parent)
            {
                if (parent == this)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every type is reported as creatable; Create throws InvalidOperationException for any
        /// type other than Group or PeSystem.
        /// </summary>
        public bool CanCreate(Type type, out string cannotReason)
        {
            cannotReason = string.Empty;
            return true;
        }

        /// <summary>
        /// Locks this folder under its identifier first; CreateGroup and CreateSystem then also
        /// lock Root.Instance.
        /// </summary>
        public object Create(Type type)
        {
            // need to lock the folder from here.
            this.LockForModification(Identifier);

            if (type == typeof(Group))
            {
                return CreateGroup();
            }
            else if (type == typeof(PeSystem))
            {
                return CreateSystem();
            }

            throw new InvalidOperationException();
        }

        public Group CreateGroup()
        {
            try
            {
                Root.Instance.LockForModification(Root.Instance.Identifier);

                // look for unique folder name
                string identifier = Helper.GenerateIdentifier(Children.OfType<Group>().Select(s => s.Identifier), EntityStringResource);

                NotifyHeaderCreation(EntityStringResource, identifier);

                // The constructor sets Parent and sends the creation notification, while adding to
                // Children is a separate step here.
                Group instance = new Group(identifier, this);
                Children.Add(instance);

                NotificationHelper.SendCompletionStatus(TrailState.Finished);

                return instance;
            }
            catch (ConcurrentUsageException e)
            {
                // On failure the generated name may not have been computed, so the header uses the
                // entity name as its identifier.
                NotifyHeaderCreation(EntityStringResource, EntityStringResource);
                NotifyFailureCreate(EntityStringResource, e.Message);
                throw;
            }
        }

        public PeSystem CreateSystem()
        {
            try
            {
                Root.Instance.LockForModification(Root.Instance.Identifier);

                // look for unique system name
                string identifier = Helper.GenerateIdentifier(PeSystem.All.Select(s => s.Identifier), "System");

                NotifyHeaderCreation("System", identifier);

                PeSystem instance = new PeSystem(identifier, this);
                Children.Add(instance);
                // A system is registered with Root as well as being a child of a folder.
                Root.AddSystem(instance);

                NotificationHelper.SendCompletionStatus(TrailState.Finished);

                return instance;
            }
            catch (ConcurrentUsageException e)
            {
                NotifyHeaderCreation("System", "System");
                NotifyFailureCreate("System", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Re-parents a system and keeps its Root registration in step: it leaves the old parent
        /// and Root, then is added here and registered again. A system without a parent is simply
        /// added and registered, and one already in this group is left untouched.
        /// </summary>
        public void Adopt(PeSystem system)
        {
            Group prevParent = system.Parent;

            if (prevParent == this)
            {
                return; //do nothing
            }

            if (prevParent != null)
            {
                prevParent.RemoveNode(system);
                Root.RemoveSystem(system);
            }
            AddNode(system);
            Root.AddSystem(system);

        }

        /// <summary>
        /// Dispatches on runtime type: a folder may be merged with a same-named folder, and any
        /// other node is re-parented by AdoptNode.
        /// </summary>
        private void Adopt(Node node)
        {
            Group group = node as Group;
            if (group != null)
            {
                AdoptGroup(group);
            }
            else
            {
                AdoptNode(node);
            }
        }

        /// <summary>
        /// A node with a parent is reported as moved and detached from it, while a parentless node
        /// is reported as created; either way it ends up as the last child here.
        /// </summary>
        private void AdoptNode(Node reference)
        {
            if (reference.Parent != null)
            {
                SendReferenceMoved(reference, reference.Parent, this);
                reference.Parent.RemoveNode(reference);
            }
            else
            {
                SendReferenceCreated(reference, this);
            }
            AddNode(reference);
        }

        public IEnumerable<T> Collect<T>()
        {
            return Helper.Collect<T>(Children);
        }

        private void AdoptGroup(Group group)
        {
            //check for duplicate
            Group alreadyExist = Children.OfType<Group>().FirstOrDefault(g => Helper.Comparer.Equals(g.Identifier, group.Identifier));
            if (alreadyExist != null)
            {
                // Merge: the incoming folder's children move into the existing folder, and
                // same-named subfolders merge in turn through Adopt. The emptied incoming folder
                // is then removed from its parent and deleted. Example: moving X\Docs into Y when
                // Y\Docs exists moves the children of X\Docs into Y\Docs and deletes X\Docs.
                SendFolderAlreadyExist(group, this);
                alreadyExist.MoveNodes(group.Children);
                if (group.Parent != null)
                {
                    group.Parent.DeleteNode(group);
                }
                group.Delete();
            }
            else
            {
                //no other folder with this name
                if (group.Parent != null)
                {
                    SendFolderMoved(group, group.Parent, this);
                    group.Parent.RemoveNode(group);
                }
                else
                {
                    SendFolderCreated(group, this);
                }
                AddNode(group);
            }
        }

        /// <summary>
        /// Only non-empty folders are refused; systems and empty folders always pass with an empty
        /// reason.
        /// </summary>
        public bool CanDelete(Node item, out string cannotDeleteReason)
        {
            Group folder = item as Group;
            if (folder != null)
            {
                // if the folder is not empty, it cannot be deleted.
                if (folder.Children.Any())
                {
                    cannotDeleteReason = "Cannot delete a folder with contents.";
                    return false;
                }
            }
            cannotDeleteReason = string.Empty;
            return true;
        }

        internal virtual void DeleteNode(Node node)
        {
            // The node is deleted only when it was actually one of this group's children.
            if(RemoveNode(node))
                node.Delete();
        }

        /// <summary>
        /// The node's Parent is cleared even when the node is not in Children; the return value
        /// tells whether it was found and removed.
        /// </summary>
        public bool RemoveNode(Node node)
        {
            node.Parent = null;
            return Children.Remove(node);
        }

        /// <summary>
        /// The child list and the node's Parent are set together; detaching from a previous parent
        /// is left to the caller.
        /// </summary>
        public void AddNode(Node node)
        {
            Children.Add(node);
            node.Parent = this;
        }

        /// <summary>
        /// Deletes the group
        /// </summary>
        public override void Delete()
        {
            // Locks this group, deletes each child through its own Delete, so folders recurse,
            // then evicts itself through Node.Delete.
            this.Lock();
            Children.ForEach(child => child.Delete());
            base.Delete();
        }

        /// <summary>
        /// Deletes the system or Folder (only empty folders)
        /// </summary>
        /// <param name="item"></param>
        public void Delete(Node item)
        {
            // Only empty folders may be removed here; a non-empty folder throws before any
            // notification or lock.
            Group folder = item as Group;
            if (folder != null && folder.Children.Any())
            {
                //there should not be group with child here, because if group deleted from UI only if can delete is true and it has only child gettting delted  if they are empty UI will delete that single.
                throw new InvalidOperationException("Cannot delete a folder with contents.");
            }

            NotifyHeaderDeletion(item);

            try
            {
                // check if item is a system
                PeSystem system = item as PeSystem;
                // System order: verify locks, lock Root and the system, publish
                // BeforeSystemDeletion while the system is still registered, then unregister it
                // from Root and notify all clients.
                if (system != null)
                {
                    system.VerifyLocks();

                    Root.Instance.LockForModification(Root.Instance.Identifier);
                    system.LockForDeletion(system.Identifier, true);

                    // the model must be notified that the delete is about to happen:
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, new BeforeSystemDeletion { SystemNamespace = system.Namespace });

                    Root.RemoveSystem(system);

                    SvcExecutionContext.Current.NotifyClient(new SystemDeletionNotification { IsToAll = true, SystemName = system.Identifier, SystemNamespace = system.Namespace }, true);
                }

                // Every item, system or folder, then takes the Root and item locks before it
                // leaves Children; if a lock throws, the item stays in Children.
                Root.Instance.LockForModification(Root.Instance.Identifier);
                item.LockForDeletion(item.Identifier, true);

                Children.Remove(item);
                // Node.Evict sends the deletion notification before the base eviction.
                item.Evict();

                NotificationHelper.SendCompletionStatus(TrailState.Finished);
            }
            catch (ConcurrentUsageException)
            {
                NotifyFailureDeletionLock(item);
                throw;
            }
        }

        public string FullPath()
        {
            // The stack reverses the upward walk: self is pushed first, then each ancestor, and
            // Join enumerates from the top, so the root comes first. Example: root A, parent B and
            // self C give A\B\C. Ancestors with a null Identifier are skipped.
            Stack<string> stack = new Stack<string>();

            // Add Self
            stack.Push(Identifier);

            for (Group item = Parent; item != null; item = item.Parent)
            {
                if (item.Identifier != null)
                    stack.Push(item.Identifier);
            }
            return string.Join(@"\", stack);
        }

        public static void SendNodeCreated(Node reference, Group destination)
        {
            string description = string.Format(CultureInfo.InvariantCulture, "{0} is created", Helper.Format(reference, false));
            NotificationHelper.SendNotification("Create", Helper.Format(destination), description);
        }

        private void NotifyHeaderCreation(string entityType, string identifier)
        {
            string description = string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                                               "Create", entityType);
            // Entity path of the item about to be created is this group's Path, a separator and
            // the new identifier, trimmed of outer backslashes; with Path \A\B and identifier F
            // this gives A\B\F where the separator is a backslash.
            NotificationHelper.SendNotification("Create", TrimPath(this.Path + System.IO.Path.DirectorySeparatorChar + identifier), description, entityType, false);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
        }

        private static void NotifyHeaderDeletion(Node item)
        {
            string entityType = item.GetEntityStringResource();
            string description = string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                                                "Delete", entityType);
            NotificationHelper.SendNotification("Delete", TrimPath(item.Path), description, entityType, false);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
        }

        private static void NotifyFailureDeletionLock(Node item)
        {
            string description = string.Format(CultureInfo.InvariantCulture, "{0} is not deleted - locked for viewing",
                                                item.Identifier);
            NotificationHelper.SendNotification("Delete", TrimPath(item.Path), description, item.GetEntityStringResource(), false);
            NotificationHelper.SendCompletionStatus(TrailState.Failed);
        }

        public static void SendReferenceCreated(Node reference, Group destination)
        {
            string description = string.Format(CultureInfo.InvariantCulture, "{0} is created", Helper.Format(reference, false));
            NotificationHelper.SendNotification("Create", Helper.Format(destination), description);
        }

        public static void SendReferenceMoved(Node reference, Group origin, Group destination)
        {
            string description =
                string.Format(CultureInfo.InvariantCulture, "{0} is moved from ({1}) to ({2})",
                                Helper.Format(reference, false), Helper.Format(origin), Helper.Format(destination));
            NotificationHelper.SendNotification("Move", Helper.Format(Helper.Format(reference), destination), description);
        }

        public static void SendFolderCreated(Group newFolder, Group target)
        {
            string description =
                string.Format(CultureInfo.InvariantCulture, "{0} is created",
                                newFolder.Identifier);
            NotificationHelper.SendNotification("Create", Helper.Format(target), description);
        }

        /// <summary>
        /// Reported under the Move action, naming the folder as it would sit in the destination,
        /// although its contents are merged instead.
        /// </summary>
        public static void SendFolderAlreadyExist(Group folder, Group destination)
        {
            string description =
                string.Format(CultureInfo.InvariantCulture, "{0} is skipped - it already exists.",
                                folder.Identifier);
            NotificationHelper.SendNotification("Move", Helper.Format(folder.Identifier, destination), description);
        }

        public static void SendFolderMoved(Group folder, Group origin, Group destination)
        {
            string description =
                string.Format(CultureInfo.InvariantCulture, "{0} is moved from ({1}) to ({2})",
                                folder.Identifier, Helper.Format(origin), Helper.Format(destination));
            NotificationHelper.SendNotification("Move", Helper.Format(folder.Identifier, destination), description);
        }

        internal override string GetEntityStringResource()
        {
            return EntityStringResource;
        }
    }
}
