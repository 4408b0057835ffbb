/*
 * Abstract base for stored, data-contract entities that hold an identifier, a description and a
 * lock flag. Each setter ignores an unchanged value. Otherwise it swaps the field and passes the
 * property name, new value and old value to OnModified. Identifier changes also call
 * OnIdentifierChanging before that and OnIdentifierChanged after it; both are empty here so
 * subclasses can override them. ShowLock picks the stored flag or IsLockedForModification,
 * depending on whether an execution context exists.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public abstract class BaseEntity : Entity, INotificationInfoProvider, IIdentifiable, ILockableEntity
    {
        [Persistent(Indexed = true)]
        private string identifier;

        [Persistent]
        private string description;

        [Persistent]
        private bool isLocked;

        [Persistent(Indexed = true)]
        [Trigger(TriggerOrder.Before, "OnIdentifierChanging")]
        [Trigger(TriggerOrder.After, "OnIdentifierChanged")]
        public string Identifier
        {
            get { return identifier; }
            set
            {
                // Equal values, including null to null, skip the hooks and OnModified entirely, so
                // setting the same identifier twice raises nothing.
                if (identifier != value)
                {
                    // The changing hook runs while the field still holds the old value and
                    // receives the new one; the changed hook runs after OnModified and receives
                    // the old one.
                    OnIdentifierChanging("Identifier", value);
                    var oldValue = identifier;
                    identifier = value;
                    OnModified("Identifier", value, oldValue);
                    OnIdentifierChanged("Identifier", oldValue);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    var oldValue = description;
                    description = value;
                    OnModified("Description", value, oldValue);
                }
            }
        }

        [Persistent]
        [DataMember]
        public bool IsLocked
        {
            get { return isLocked; }
            set
            {
                if (isLocked != value)
                {
                    var oldValue = isLocked;
                    this.isLocked = value;
                    OnModified("IsLocked", value, oldValue);
                }
            }
        }

        [NonSerialized]
        private bool showLock;

        /// <summary>
        /// ShowLock is computed on the server and serialized for display only; a client's copy (no
        /// execution context) shows the mark it was given: the value it came with, then the lock
        /// changes the server pushes.
        /// </summary>
        [NotifyChange]
        [DataMember]
        public bool ShowLock
        {
            get { return FoundationEssentials.Services.SvcExecutionContext.Current == null ? showLock : IsLockedForModification(); }
            set { showLock = value; }
        }
        /// <summary>
        /// A base entity reports no lock, so on the server ShowLock is false unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual bool IsLockedForModification()
        {
            return false;
        }

        /// <summary>
        /// Serializes the identifier under the contract name Identifier; its setter does not assign
        /// the field.
        /// </summary>
        [DataMember(Name = "Identifier")]
        private string Identifierk__BackingProperty
        {
            get { return identifier; }
            set { }
        }

        protected virtual void OnIdentifierChanging(string propName, string value)
        {
        }

        protected virtual void OnIdentifierChanged(string propName, string oldValue)
        {
        }

        /// <summary>
        /// The default allows release for any frameId.
        /// </summary>
        public virtual bool CanRelease(string frameId)
        {
            return true;
        }

        /// <summary>
        /// These defaults return empty strings; subclasses override them to supply values.
        /// </summary>
        public virtual string FullPath
        {
            get
            {
                return String.Empty;
            }
        }

        public virtual string NotificationEntity
        {
            get
            {
                return string.Empty;
            }
        }

        public virtual string EntityType
        {
            get
            {
                return string.Empty;
            }
        }

        public virtual string NotificationEntityDisplayName
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
