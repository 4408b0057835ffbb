/*
 * Models a folder node in a topology tree that owns two collections, child nodes and folder
 * parameters, and keeps each member's link back to it. Creation, deletion and property edits
 * follow one pattern: lock the affected entity, open a TransactionRecord, change the collections
 * or fields, send a notification, and mark the record complete only at the end. Recursive
 * operations such as Evict, locking and move notifications walk the children depth-first, so a
 * call on one folder reaches its whole subtree. Identifier changes are checked for format and for
 * uniqueness among sibling folders, and Read rebuilds the collections and parent links after
 * deserialization.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Represents a folder in the Topology module.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [Persistible]
    public class TopologyFolder : NodeEntity, IFolder, IDeletor<FolderParameter>, IDeletor<NodeEntity>, IDeletable<TopologyFolder>, IDeletable, ICreatorEx<NodeEntity, TopologyFolder>, IUpdatable, IUpdateTemplateTarget
    {
        #region Fields

        /// <summary>
        /// The alias
        /// </summary>
        [Persistent]
        private string alias;

        /// <summary>
        /// The area
        /// </summary>
        [Persistent]
        private string area;

        /// <summary>
        /// The parameters
        /// </summary>
        [DataMember(Name = "Parameters")]
        [Persistent]
        private References<FolderParameter> parameters;

        /// <summary>
        /// The children
        /// </summary>
        [DataMember(Name = "Children")]
        [Persistent]
        private References<NodeEntity> children;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TopologyFolder"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        internal TopologyFolder(string identifier)
        {
            // The identifier is set before the collections exist. Both collections start empty and
            // go through the private setters, which wrap each list in a References bound to this
            // folder under the matching property name.
            this.Identifier = identifier;
            this.Children = new List<NodeEntity>();
            this.Parameters = new List<FolderParameter>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the alias.
        /// </summary>
        /// <value>
        /// The alias.
        /// </value>
        [DataMember]
        [Persistent]
        public string Alias
        {
            get { return this.alias; }
            set
            {
                // OnModified fires only on a real change, with the old value captured before the
                // field is overwritten. String != compares by value, so assigning "A" over "A"
                // raises nothing.
                if (this.alias != value)
                {
                    var oldAlias = this.alias;
                    this.alias = value;
                    this.OnModified("Alias", value, oldAlias);
                }
            }
        }

        /// <summary>
        /// Gets or sets the area.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        [DataMember]
        [Persistent]
        public string Area
        {
            get { return this.area; }
            set
            {
                // Same rule as Alias: no OnModified call unless the new area differs from the
                // stored one.
                if (this.area != value)
                {
                    var oldArea = this.area;
                    this.area = value;
                    this.OnModified("Area", value, oldArea);
                }
            }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<FolderParameter> Parameters
        {
            // Each read returns a new read-only wrapper over the live collection, so callers see
            // later changes but cannot add or remove items. Parameters change only through
            // CreateFolderParameter, Delete(FolderParameter) and Read.
            get { return new ReadOnlyCollection<FolderParameter>(this.parameters); }
            private set
            {
                // The comparison is by reference between the incoming list and the current
                // References. The stored collection is always a new References around the given
                // items.
                if (this.parameters != value)
                {
                    var oldParameters = this.parameters;
                    this.parameters = new References<FolderParameter>(value, this, "Parameters");
                    this.OnModified("Parameters", value, oldParameters);
                }
            }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<NodeEntity> Children
        {
            // Read-only view as with Parameters. Children are added through AddChild, Create(Func)
            // or Read, and removed through RemoveChild or Delete.
            get { return new ReadOnlyCollection<NodeEntity>(this.children); }
            private set
            {
                if (this.children != value)
                {
                    var oldChildren = this.children;
                    this.children = new References<NodeEntity>(value, this, "Children");
                    this.OnModified("Children", value, oldChildren);
                }
            }
        }

        /// <summary>
        /// Gets the hierarchical path of folder. For example ProjectRoot\Folder1\Folder2\Folder3.
        /// </summary>
        public string HierarchicalPath
        {
            get
            {
                // The path is built by recursion up the parent chain and stops below the
                // DomainRoot, whose name is left out. A folder B inside A, which sits directly
                // under the root, yields A\B.
                if (this.ParentFolder is DomainRoot)
                {
                    return this.Identifier;
                }

                return this.ParentFolder.HierarchicalPath + @"\" + Identifier;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the specified parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public static TopologyFolder Create(TopologyFolder parent)
        {
            // The parent is locked before the identifier is generated. The new folder is returned
            // without being added to parent.children, so attaching it is left to the caller.
            parent.LockForModification(parent.Identifier,
                string.Format(CultureInfo.InvariantCulture,
                    "creating {0}",
                    "folder(s)"));

            using (TransactionRecord record = new TransactionRecord("Create", parent.FullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Folder"),
                "Folder"))
            {
                // The name is generated from the parent's existing child folders with the prefix
                // Folder_, so it differs from every sibling folder's identifier. Non-folder
                // children are not considered.
                string newIdentifier = parent.children.OfType<TopologyFolder>().UniqueString(
                    "Folder_", folder => folder.Identifier);
                var createdFolder = new TopologyFolder(newIdentifier);

                NotificationHelper.SendNotification("Create", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", newIdentifier), "Folder");

                // Complete is set only after the notification. An exception before this line
                // leaves the record incomplete when the using block disposes it.
                record.Complete = true;
                return createdFolder;
            }
        }

        public static TopologyFolder Create(TopologyFolder parent, string identifier)
        {
            // Unlike the generated-name overload, this one opens no TransactionRecord and sends no
            // creation notification. The identifier is validated against the parent's child
            // folders, with null as the folder, and an invalid or duplicate name throws
            // IdentifierNotValidException. The folder is returned detached.
            parent.LockForModification(parent.Identifier, string.Format(CultureInfo.InvariantCulture,
                "creating {0}",
                identifier));

            ValidateIdentifier(parent, null, identifier);

            return new TopologyFolder(identifier);
        }

        /// <summary>
        /// Adds the child.
        /// </summary>
        /// <param name="child">The child.</param>
        public void AddChild(NodeEntity child)
        {
            // The child is added to the collection before its ParentFolder is set. Nothing here
            // checks for duplicates or detaches the child from an earlier parent.
            this.children.Add(child);
            child.ParentFolder = this;
        }

        /// <summary>
        /// Removes the child.
        /// </summary>
        /// <param name="child">The child.</param>
        public void RemoveChild(NodeEntity child)
        {
            // ParentFolder is cleared only when the child was actually in this collection, so
            // removing a foreign node leaves its parent link untouched.
            if (this.children.Remove(child))
            {
                child.ParentFolder = null;
            }
        }

        /// <summary>
        /// This method will be called at time of deleting a folder
        /// </summary>
        public override void Evict()
        {
            // Children are evicted before this folder's own base eviction, so this folder's delete
            // notification comes after any notifications sent by its child folders.
            foreach (var childNode in this.children)
            {
                childNode.Evict();
            }

            base.Evict();
            NotificationHelper.SendNotification("Delete", FullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", Identifier), EntityType);
        }

        /// <summary>
        /// Fetches the updatable entities.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ITemplatizedTopologyEntity> FetchUpdateableEntities()
        {
            // Flattens the update targets of every direct child that is an IUpdateTemplateTarget.
            // Child folders implement it too, so nested folders contribute their descendants
            // recursively.
            return children.OfType<IUpdateTemplateTarget>().SelectMany(e => e.FetchUpdateableEntities());
        }

        /// <summary>
        /// Determines whether this instance can update the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="reasonNotUpdate">The reason not update.</param>
        public bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            // Always allows the update. The only barriers in Update are the lock and the
            // validation that runs when the identifier changes.
            reasonNotUpdate = string.Empty;
            return true;
        }

        /// <summary>
        /// Updates the specified arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public void Update(UpdateArgs args)
        {
            // The lock is taken before the transaction opens. NewValue is converted to a string
            // once and used for whichever property args.Expression names.
            this.LockForModification(this.Identifier, "editing the properties");

            string value = args.NewValue.ToString();            
            using (TransactionRecord transactionRecord = new TransactionRecord("Update", FullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Folder"),
                "Folder"))
            {
                ActionData actionData = new ActionData()
                {
                    NewValue = value,
                    Entity = FullPath,
                    EntityType = EntityType
                };

                // The identifier is captured before the switch so that the notification can refer
                // to the entity by its old name when the Identifier case renames it.
                var oldIdentifier = this.Identifier;
                switch (args.Expression)
                {
                    case "Identifier":
                        {
                            actionData.Attribute = "Identifier";
                            this.Identifier = value;
                        }

                        break;
                    case "Description":
                        {
                            actionData.OldValue = this.Description;
                            actionData.Attribute = "Description";
                            this.Description = value;
                        }

                        break;
                    case "Alias":
                        {
                            actionData.OldValue = this.Alias;
                            actionData.Attribute = "Alias";
                            this.Alias = value;
                        }

                        break;
                    case "Area":
                        {
                            actionData.OldValue = this.Area;
                            actionData.Attribute = "Area";
                            this.Area = value;
                        }

                        break;
                    // Any other expression throws inside the using block, so no notification is
                    // sent and the record stays incomplete.
                    default:
                        throw new NotSupportedException();
                }

                NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, oldIdentifier);
                transactionRecord.Complete = true;
            }
        }

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Delete(NodeEntity item)
        {
            // The record is opened before any locking, so a lock failure also leaves it
            // incomplete.
            using (TransactionRecord
                   record = new TransactionRecord("Delete", item.FullPath,
                            string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", item.EntityType),
                            item.EntityType))
            {
                // Order: this folder is locked for modification, then the item is locked for
                // deletion unless it is an ISafeEngine, then every descendant if the item is a
                // folder. All locks are taken before the item is removed and evicted. Descendants
                // are locked even when they are ISafeEngine.
                this.LockForModification(this.Identifier);
                if (!(item is ISafeEngine))
                {
                    item.LockForDeletion(item.Identifier);
                }

                LockChildren(item as TopologyFolder);
                this.children.Remove(item);
                item.Evict();

                record.Complete = true;
            }
        }

        /// <summary>
        /// Locks all descendants of the specified folder for deletion.
        /// </summary>
        /// <param name="folder"></param>
        private static void LockChildren(TopologyFolder folder)
        {
            // A null folder ends the recursion, which lets Delete pass a non-folder item through
            // the as cast. Each child is locked before its own children, so the walk is pre-order
            // over the whole subtree.
            if (folder != null)
            {
                foreach (var child in folder.children)
                {
                    child.LockForDeletion(child.Identifier);
                    LockChildren(child as TopologyFolder);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can delete the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="cannotDeleteReason">The cannot delete reason.</param>
        public bool CanDelete(NodeEntity item, out string cannotDeleteReason)
        {
            // Deleting any child is always allowed. The locks in Delete are the only barrier.
            cannotDeleteReason = string.Empty;

            return true;
        }

        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>
        /// The type of the entity.
        /// </value>
        public override string EntityType
        {
            // Fixed type name that appears in notifications such as the one Evict sends.
            get { return "Folder"; }
        }

        /// <summary>
        /// Locks the hierarchy for modification.
        /// </summary>
        public override void LockHierarchyForModification()
        {
            // Pre-order: this folder is locked before its children, and each child locks its own
            // subtree.
            this.LockForModification(this.Identifier);
            foreach (var child in children)
            {
                child.LockHierarchyForModification();
            }
        }

        /// <summary>
        /// Sends the move notification.
        /// </summary>
        /// <param name="oldPath">The old path.</param>
        /// <param name="targetPath">The target path.</param>
        public override void SendMoveNotification(string oldPath, string targetPath)
        {
            // Every node in the subtree gets the same oldPath and targetPath, while FullPath is
            // each node's own path.
            var message = string.Format(CultureInfo.InvariantCulture, "{0} is moved from ({1}) to ({2})", this.Identifier, oldPath, targetPath);
            NotificationHelper.SendNotification("Update", FullPath, message, EntityType);
            foreach (var child in this.children)
            {
                child.SendMoveNotification(oldPath, targetPath);
            }
        }

        /// <summary>
        /// Gets the deletor.
        /// </summary>
        /// <returns></returns>
        public IDeletor<TopologyFolder> GetDeletor()
        {
            // Deleting this folder is delegated to its parent folder.
            return this.ParentFolder;
        }

        /// <summary>
        /// Confirmations the message.
        /// </summary>
        /// <returns></returns>
        public string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, @"Are you sure you want to delete {0}?", Identifier);
        }

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Delete(FolderParameter item)
        {
            // Unlike Delete(NodeEntity), this path opens no TransactionRecord and sends no
            // notification. It only locks this folder, locks the parameter, removes it and evicts
            // it.
            this.LockForModification(this.Identifier);

            item.LockForDeletion(item.Identifier);

            this.parameters.Remove(item);
            item.Evict();
        }

        /// <summary>
        /// Cans the delete.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="cannotDeleteReason">The cannot delete reason.</param>
        public bool CanDelete(FolderParameter item, out string cannotDeleteReason)
        {
            // Deleting any parameter is always allowed.
            cannotDeleteReason = string.Empty;
            return true;
        }

        /// <summary>
        /// Creates the folder parameter.
        /// </summary>
        /// <returns></returns>
        public FolderParameter CreateFolderParameter()
        {
            this.LockForModification(this.Identifier, string.Format(CultureInfo.InvariantCulture,
                "creating {0}",
                "folder parameter(s)"));

            var parametersForIdentifierGeneration = this.parameters;
            using (TransactionRecord record = new TransactionRecord("Create", this.FullPath,
                   string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "FolderParameter"),
                   "FolderParameter"))
            {
                // Identifiers are generated from the current parameters with the prefix
                // Parameter_, so the new identifier differs from every existing parameter
                // identifier.
                string newIdentifier = parametersForIdentifierGeneration.UniqueString(
                  "Parameter_", child => child.Identifier);
                var parameter = new FolderParameter(newIdentifier);
                // The parameter is added and then given its Parent link, the same link that Read
                // restores for deserialized parameters. The notification uses the entity type
                // Folder.
                this.parameters.Add(parameter);
                parameter.Parent = this;

                NotificationHelper.SendNotification("Create", FullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", newIdentifier), "Folder");

                record.Complete = true;
                return parameter;
            }
        }

        /// <summary>
        /// Confirms that the design object parameter has a unique identifier
        /// from all of the other existing design object parameters.
        /// </summary>
        /// <param name="parameter">The parameter to be validated.</param>
        /// <param name="newIdentifier">The new identifier being proposed for the parameter</param>
        /// <returns>True if the parameter identifier is unique</returns>
        public bool IsParameterIdentifierUnique(FolderParameter parameter, string newIdentifier)
        {
            var parametersForIdValidation = this.parameters;
            string errorMessage;
            // Checks newIdentifier against the identifiers of all current parameters. Only the
            // boolean result is returned and the error message is discarded.
            return newIdentifier.IsUnique(parametersForIdValidation, child => child.Identifier, out errorMessage);
        }

        public NodeEntity Create(Func<TopologyFolder, NodeEntity> createHandler)
        {
            // The lock is taken before the handler runs. Whatever the handler returns is attached
            // through AddChild, which sets its ParentFolder to this folder. No record or
            // notification is made here.
            this.LockForModification(this.Identifier, string.Format(CultureInfo.InvariantCulture,
                "creating {0}",
                "topological entities"));

            var result = createHandler(this);
            this.AddChild(result);

            return result;
        }

        public bool CanCreate(CanCreateHandler<TopologyFolder, NodeEntity> canCreateHandler, out string cannotReason)
        {
            cannotReason = string.Empty;
            // A null handler means creation is allowed with an empty reason. Otherwise the handler
            // decides and supplies the reason. Because || short-circuits, a null handler is never
            // invoked.
            return (canCreateHandler == null) || (canCreateHandler(this, out cannotReason));
        }

        protected override void OnIdentifierChanging(string propName, string value)
        {
            // Validation is skipped while the current Identifier is null or empty, so a folder
            // whose identifier has not been set yet is not checked against siblings. Otherwise the
            // new value must pass the format and uniqueness checks before the base handling runs.
            if (!String.IsNullOrEmpty(Identifier))
            {
                ValidateIdentifier(ParentFolder, this, value);
            }

            base.OnIdentifierChanging(propName, value);
        }

        private static void ValidateIdentifier(TopologyFolder parent, TopologyFolder folder, string newIdentifier)
        {
            string errorMessage;
            // Only folders among the parent's children are passed to the uniqueness check.
            IEnumerable<TopologyFolder> siblings = parent.children.OfType<TopologyFolder>();

            // Each failure sends an Update notification on the parent's path before throwing
            // IdentifierNotValidException, so the rejection is reported even if the caller catches
            // the exception. A format failure replaces the validator's message with fixed
            // explanatory text.
            if (!newIdentifier.IsValid(true, Constants.IdentifierAllowedLength, out errorMessage))
            {
                errorMessage = "The identifier\n- Must start with a letter.\n- Cannot contain any special character other than underscore ( _ ).\n- Length cannot exceed 32 characters.";
                NotificationHelper.SendNotification("Update", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not valid."), "Folder");
                throw new IdentifierNotValidException(folder, errorMessage);
            }

            // Uniqueness is checked only after the format passes. The folder being renamed is
            // passed in as the entity under check, and it is null when a new folder is created.
            if (!IdentifierValidator.IsUnique(newIdentifier, folder, siblings, out errorMessage))
            {
                NotificationHelper.SendNotification("Update", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not unique."), "Folder");
                throw new IdentifierNotValidException(folder, errorMessage);
            }
        }

        public override void Read(IReader reader)
        {
            // Both collections are reset to empty before base.Read runs, so no earlier items
            // remain in them. Each later assignment goes through the setters and therefore raises
            // OnModified.
            this.Parameters = new List<FolderParameter>();
            this.Children = new List<NodeEntity>();

            base.Read(reader);

            this.Alias = reader.Read<string>(NameOf(() => this.Alias));
            this.Area = reader.Read<string>(NameOf(() => this.Area));
            this.Parameters = reader.ReadCollection<FolderParameter>(NameOf(() => this.Parameters));
            this.Children = reader.ReadCollectionByType<IList<NodeEntity>>(NameOf(() => this.Children));
            // Back-links are restored only after both collections are read. Each parameter's
            // Parent and each child's ParentFolder then point to this folder, which
            // HierarchicalPath and GetDeletor depend on.
            this.parameters.ForEach(parameter => parameter.Parent = this);
            this.children.ForEach(child => child.ParentFolder = this);
        }

        public List<string> GetSafetyControllersAndAssociatedProjects()
        {
            List<string> controllersAndAssociatedProjects = new List<string>();
           
            // Only direct children that implement ISafeEngine are listed, one string each, pairing
            // the identifier of the child viewed as ControllerBase with its mapped safety project.
            // Children inside nested folders are not included.
            foreach (var childNode in this.children.OfType<ISafeEngine>())
            {
                var controller = childNode as ControllerBase;

                var safetyProject = childNode.GetMappedSafetyProject();
                controllersAndAssociatedProjects.Add(string.Format("{0} and the associated Control Project {1}", controller.Identifier, safetyProject));
            }

            return controllersAndAssociatedProjects;
        }

        #endregion
    }
}
