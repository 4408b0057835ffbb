using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Events;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project.Source;
using JaldeMex.ProcessExpert.Project.Source.Transient;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks;

using JaldeMex.ProcessExpert.Application;

namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    ///   Base class for project items. All other project data are derived from this base type.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "OK to suppress it is not requies to check > , < != for are logic ")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public abstract class ProjectItem : Entity, IComparable<ProjectItem>, IIdentifiable, INotificationInfoProvider, ILockableEntity, INotifier
    {
        [Persistent]
        private string identifier;

        [Persistent]
        private string description;

        [Persistent]
        private bool isModified;

        [Persistent]
        private ValidityStatusType validityStatus;

        [Persistent]
        private bool isLocked;

        /// <summary>
        ///   Gets or sets the identifier of the item.
        /// </summary>
        [Persistent]
        [Trigger(TriggerOrder.First, "OnIdentifierChanging")]
        [Trigger(TriggerOrder.Second, "OnIdentifierChanged")]
        public string Identifier
        {
            get
            {
                return identifier;
            }

            set
            {
                // Assigning the same value raises no hooks and no modification notice.
                if (identifier != value)
                {
                    // The changing hook runs before the field is written, so an override still
                    // sees the old identifier and can throw to stop the rename.
                    this.OnIdentifierChanging("Identifier", value);
                    var oldValue = identifier;
                    identifier = value;
                    // OnModified fires before OnIdentifierChanged, so the changed hook runs after
                    // the item is already marked modified.
                    this.OnModified("Identifier", value, oldValue, true);
                    this.OnIdentifierChanged("Identifier", oldValue);
                }
            }
        }

        /// <summary>
        ///   Gets or sets the Identifier of the item.
        /// </summary>
        [DataMember(Name = "Identifier")]
        private string Identifierk__BackingProperty
        {
            // The data contract serializes the identifier through this property; its empty setter
            // means an incoming value is dropped, so a client cannot rename through
            // deserialization.
            get
            {
                return identifier;
            }

            // Left empty on purpose: the serializer needs a setter, but the identifier must only
            // change through Identifier.
            set
            {
            }
        }

        /// <summary>
        ///   Gets or sets the description of the project item.
        /// </summary>
        [Persistent]
        [Trigger(TriggerOrder.Second, "OnDescriptionChanged")]
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                if (description != value)
                {
                    var oldValue = description;
                    description = value;
                    this.OnModified("Description", value, oldValue, true);
                    this.OnDescriptionChanged("Description", oldValue);
                }
            }
        }

        /// <summary>
        ///   Gets or sets the description of the project item.
        /// </summary>
        [DataMember(Name = "Description")]
        private string Descriptionk__BackingProperty
        {
            // Same pattern as the identifier: sent to the client, ignored when received back.
            get
            {
                return description;
            }

            set
            {
            }
        }

        /// <summary>
        ///   Gets or sets the flag to indicate whether the item was modified.
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsModified
        {
            get
            {
                return isModified;
            }

            set
            {
                if (isModified != value)
                {
                    var oldValue = isModified;
                    isModified = value;
                    // Setting IsModified itself goes through OnModified, so clearing the flag is
                    // also reported as a change.
                    this.OnModified("IsModified", value, oldValue, true);
                }
            }
        }

        /// <summary>
        ///   Gets or sets the validity status of the project item
        /// </summary>
        [Persistent]
        [DataMember]
        public ValidityStatusType ValidityStatus
        {
            get
            {
                return validityStatus;
            }

            set
            {
                if (this.validityStatus != value)
                {
                    var oldValue = this.validityStatus;
                    this.validityStatus = value;
                    this.OnModified("ValidityStatus", value, oldValue, true);
                }
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether this item is locked.
        /// </summary>
        [Persistent]
        public bool IsLocked
        {
            get
            {
                return isLocked;
            }

            set
            {
                if (isLocked != value)
                {
                    var oldValue = isLocked;
                    this.isLocked = value;
                    // Unlike the other properties, the lock change passes false as the last
                    // argument to OnModified.
                    this.OnModified("IsLocked", value, oldValue, false);
                }
            }
        }

        [NotifyChange]
        [DataMember]
        public bool ShowLock
        {
            // Computed on every read from IsLockedForModification, which is false unless a
            // subclass overrides it. A client's copy (no execution context) has no locks to look at.
            get
            {
                return FoundationEssentials.Services.SvcExecutionContext.Current != null && this.IsLockedForModification();
            }
            
            // Required so the data contract can deserialize; incoming values are discarded.
            set
            {
               // not meant to be set from client.
            }
           
        }

        public virtual string ParentFullPath { get; protected set; }

        public virtual string EntityFullPath
        {
            get { return string.Empty; }
        }

        public virtual bool SkippedAssignment { get; set; }

        public virtual bool AssignedInstance { get; set; }

        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        protected virtual bool IsLockedForModification() => false;

        protected virtual void OnIdentifierChanging(string propName, string value)
        {
        }

        /// <summary>
        /// Determines whether this instance is locked for modification.
        /// If returns true, the lockMessage parameter must be non-null and describe why it is locked.
        /// </summary>
        /// <param name="lockMessage">The lock message.</param>
        /// <returns>
        ///   <c>true</c> if this instance is not locked for modification; otherwise, <c>false</c>.
        /// </returns>
        protected bool CheckUnlocked(out string lockMessage)
        {
            // Returns false, the reverse of the lock check, with a message such as "Pump1 locked
            // for modifications" built from the identifier.
            if (IsLockedForModification())
            {
                lockMessage = string.Format(CultureInfo.InvariantCulture, "{0} locked for modifications", Identifier);
                return false;
            }

            lockMessage = null;
            return true;
        }

        protected virtual void OnIdentifierChanged(string propName, string oldValue)
        {
            
        }

        protected virtual void OnDescriptionChanged(string propName, string oldValue)
        {
        }

        /// <summary>
        /// Compare the identifier
        /// </summary>
        /// <param name="other">The project item to compare</param>
        /// <returns>
        ///   The natural order comparison of the identifiers, or -1 if other is null
        /// </returns>
        public virtual int CompareTo(ProjectItem other)
        {
            // Natural order puts "Tank2" before "Tank10", unlike ordinal string comparison.
            if (other != null)
            {
                return NaturalOrderSort.AlphanumericCompare(Identifier, other.Identifier);
            }

            // A null other sorts after this item, because this item compares as smaller.
            return -1;
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            // The base state is written first; Read must consume fields in the same order.
            base.Write(writer);
            writer.Write("Identifier", Identifier);
            writer.Write("Description", Description);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Reading through the public setters runs the change hooks and raises modification
            // notices while loading.
            Identifier = reader.Read<string>("Identifier");
            Description = reader.Read<string>("Description");
        }

        /// <summary>
        /// Determines whether this instance can release services on the specified frame.
        /// </summary>
        /// <param name="frameId">The frame identifier.</param>
        /// <returns>
        ///   <c>true</c> if this instance can release the specified frame identifier; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanRelease(string frameId)
        {
            return false;
        }

        /// <summary>
        /// Gets the fully qualified path.
        /// </summary>
        /// <value>
        /// The full path.
        /// </value>
        public virtual string FullPath
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the notification entity.
        /// </summary>
        /// <value>
        /// The notification entity.
        /// </value>
        public virtual string NotificationEntity { private set; get; }

        /// <summary>
        /// Gets the Projectt type.
        /// </summary>
        /// <value>
        /// The type of the entity.
        /// </value>
        public virtual string EntityType
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the notification entity displayname.
        /// </summary>
        /// <value>
        /// The notification entity displayname.
        /// </value>
        public virtual string NotificationEntityDisplayName
        {
            get { return string.Empty; }
        }
        public List<PageTemplateConflictResolved> ResolvedConflicts
        {
            get
            {
                // A null backing field is replaced by a new empty list that is kept, so entries
                // added to the returned list are stored.
                return resolvedConflicts ?? (resolvedConflicts = new List<PageTemplateConflictResolved>());
            }

            set
            {
                this.resolvedConflicts = value;
            }

        }

        private List<PageTemplateConflictResolved> resolvedConflicts;
    }
}
