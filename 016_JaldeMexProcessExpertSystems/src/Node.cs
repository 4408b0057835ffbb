/*
 * Base type for tree entries, folders and systems, each with a persisted Identifier and a
 * persisted reference to a parent Group. Path and TrimPath build the entity strings used in
 * notifications, and GetEntityStringResource supplies the entity type, which subclasses override.
 * Update itself only sends a property-change notification and a completion status, so subclasses
 * change state first and then call it. Delete evicts the node, Evict sends a deletion notification
 * before the base eviction, and GetDeletor routes deletion requests to the parent.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Systems
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    [Persistible(Global = true)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Node.")]
    public abstract class Node : Entity, IUpdatable, IDeletable<Node>, IDeletable, IIdentifiable
    {
        #region public methods

        /// <summary>
        /// Persisted link to the parent group; it is null at the top of the tree.
        /// </summary>
        [DataMember(Name = "Parent")]
        [Persistent]
        private Reference<Group> parentReference;

        [Persistent]
        /// <summary>
        /// Gets or sets Parent Group. 
        /// </summary>
        /// <value>The parent group.</value>
        public Group Parent
        {
            get { return parentReference; }
            internal set
            {
                // A new value is stored and reported through OnModified only when it differs from
                // the current reference.
                if (parentReference != (Reference<Group>)value)
                {
                    Group oldValue = parentReference;
                    parentReference = value;
                    OnModified("Parent", value, oldValue, true);
                }
            }
        }

        [Persistent]
        private string identifier;

        [Persistent]
        [DataMember]
        /// <summary>
        /// Gets or sets the Identifier. Identifier of Group or a System
        /// </summary>
        /// <value>The name of the identifier.</value>
        public string Identifier
        {
            get { return identifier; }
            set
            {
                // Assigning the same string does nothing; the setter does no validation, which is
                // why Group.Update validates before assigning.
                if (identifier != value)
                {
                    string oldValue = identifier;
                    identifier = value;
                    OnModified("Identifier", value, oldValue, true);

                }
            }
        }

        /// <summary>
        /// Constructor of Node
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="parent"></param>
        protected Node(String identifier, Group parent)
        {
            // Both values go through the property setters, so construction reports them through
            // OnModified.
            this.Identifier = identifier;
            this.Parent = parent;
        }

        public override void Evict()
        {
            this.NotifyDeletion();
            base.Evict();
        }

        /// <summary>
        /// Evicts without sending the deletion notification that Evict sends.
        /// </summary>
        public void EvictCorrupted()
        {
            base.Evict();
        }

        /// <summary>
        /// Only the Identifier expression is updatable; any other expression returns false with an
        /// empty reason.
        /// </summary>
        public virtual bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            reasonNotUpdate = string.Empty;
            string expr = args.Expression;
            if(expr == "Identifier")
                return true;
            return false;
        }

        public virtual void Update(UpdateArgs args)
        {
            // OldValue and NewValue are sent only when they are strings; any other value becomes
            // null through the as cast.
            NotificationHelper.SendPropertyChangeNotificationWithAttribute(new ActionData
                {
                    Attribute = args.Expression,
                    Entity = TrimPath(Path),
                    EntityType = GetEntityStringResource(),
                    OldValue = args.OldValue as string,
                    NewValue = args.NewValue as string
                }, Identifier);
            NotificationHelper.SendCompletionStatus(TrailState.Finished);
        }

        public IDeletor<Node> GetDeletor()
        {
            // The parent Group acts as deletor of its children; a node without a parent returns
            // null.
            return Parent;
        }

        public string ConfirmationMessage()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "Are you sure you want to delete {0}?", this.Identifier);
        }

        public string Path
        {
            get
            {
                // Walks up to the root, prefixing each identifier with the directory separator, so
                // the result starts with a separator: for A, B and C it gives \A\B\C where the
                // separator is a backslash.
                Node child = this;
                string path = string.Empty;

                while (child != null)
                {
                    path = System.IO.Path.DirectorySeparatorChar + child.Identifier + path;
                    child = child.Parent;
                }

                return path;
            }
        }
        #endregion

        #region internal methods
        internal void NotifyCreation()
        {
            string message = string.Format(CultureInfo.InvariantCulture, "{0} is created", Identifier);
            // A top-level node reports an empty path; any other node reports its parent's path as
            // the location of the creation.
            string path = this.Parent == null ? string.Empty : TrimPath(Parent.Path);
            NotificationHelper.SendNotification("Create", path, message, GetEntityStringResource(), false);
        }

        internal void NotifyDeletion()
        {
            string message = string.Format(CultureInfo.InvariantCulture, "{0} is deleted",
                                           Identifier);
            NotificationHelper.SendNotification("Delete", TrimPath(Path), message, GetEntityStringResource(), false);
        }

        #endregion

        #region protected methods

        protected void NotifyHeaderUpdate()
        {
            string entityType = GetEntityStringResource();
            string description = string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                                                "Update", entityType);
            NotificationHelper.SendNotification("Update", TrimPath(Path), description, entityType, false);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
        }
        protected void NotifyFailureUpdate(UpdateArgs args, string errorMsg)
        {
            NotificationHelper.SendPropertyFailedNotificationWithAttribute(new ActionData
            {
                Attribute = args.Expression,
                Entity = TrimPath(Path),
                EntityType = GetEntityStringResource(),
                OldValue = args.OldValue as string,
                NewValue = args.NewValue as string
            }, Identifier, errorMsg);
            NotificationHelper.SendCompletionStatus(TrailState.Failed);
        }

        protected void NotifyFailureCreate(string identifier, string errorMsg)
        {
            string description = string.Format(CultureInfo.InvariantCulture, "{0} is not created - {1}",
                                                identifier, errorMsg);
            NotificationHelper.SendNotification("Create", TrimPath(Path), description, identifier, false);
            NotificationHelper.SendCompletionStatus(TrailState.Failed);
        }

        #endregion

        #region Internal Methods

        internal virtual string GetEntityStringResource()
        {
            // The base returns an empty entity type, while Group returns Folder.
            return string.Empty;
        }

        protected static string TrimPath(string path)
        {
            // Trims backslashes only from both ends and keeps inner separators: \A\B\ becomes A\B.
            return path.Trim(Convert.ToChar(@"\", CultureInfo.InvariantCulture));
        }
        #endregion
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // Identifier is written under the key Identifier after the base data, and Read must
            // use the same key.
            writer.Write("Identifier", Identifier);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Goes through the setter, so reading reports a modification whenever the stored value
            // differs.
            Identifier = reader.Read<string>("Identifier");
        }

        #region IDeletable Members

        /// <summary>
        /// Base deletion is only eviction; Group overrides it to delete its children first.
        /// </summary>
        public virtual void Delete()
        {
            this.Evict();
        }

        #endregion
    }
}
