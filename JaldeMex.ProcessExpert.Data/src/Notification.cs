// Changes of entities, as a commit reports them to its listeners (and through them to clients).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Data.Notification
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data.Notification")]
    [KnownType(typeof(PropertyChange))]
    [KnownType(typeof(CollectionChange))]
    [KnownType(typeof(EntityChange))]
    public abstract class DataChange
    {
        protected DataChange(IEntity entity)
        {
            if (entity != null)
            {
                this.Key = entity.Key;
                this.Type = entity.GetType().FullName;
            }
        }

        [DataMember]
        public long Key { get; set; }

        [DataMember]
        public string Type { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data.Notification")]
    public class PropertyChange : DataChange
    {
        public PropertyChange(IEntity entity, string name, object newValue, object oldValue)
            : base(entity)
        {
            this.Name = name;
            this.NewValue = Plain(newValue);
            this.OldValue = Plain(oldValue);
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public object NewValue { get; set; }

        [DataMember]
        public object OldValue { get; set; }

        private static object Plain(object value)
        {
            // Entities travel as their key; other values as they are when they are simple.
            var entity = value as IEntity;
            if (entity != null)
            {
                return entity.Key;
            }

            var reference = value as IReferenceKey;
            if (reference != null)
            {
                return reference.Key;
            }

            return value == null || value is string || value.GetType().IsPrimitive || value is System.DateTime || value is System.Guid
                ? value
                : value.ToString();
        }
    }

    /// <summary>
    /// A change of a list member (References): the keys it holds after the change.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data.Notification")]
    public class CollectionChange : DataChange
    {
        public CollectionChange(IEntity entity, string name, IEnumerable<long> keys)
            : base(entity)
        {
            this.Name = name;
            this.Keys = keys == null ? new List<long>() : keys.ToList();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<long> Keys { get; set; }
    }

    /// <summary>
    /// What happened to one entity in a commit, with the changes of its members.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data.Notification")]
    public class EntityChange : DataChange
    {
        public EntityChange(IEntity entity, EntityState state)
            : base(entity)
        {
            this.Entity = entity;
            this.State = state;
            this.PropertyChanges = new List<DataChange>();
        }

        [IgnoreDataMember]
        public IEntity Entity { get; private set; }

        [DataMember]
        public EntityState State { get; set; }

        [DataMember]
        public IList<DataChange> PropertyChanges { get; set; }

        /// <summary>The entity's column values before the commit; null for an entity it added.</summary>
        [IgnoreDataMember]
        public object[] Before { get; internal set; }

        /// <summary>The entity's column values after the commit; null for an entity it deleted.</summary>
        [IgnoreDataMember]
        public object[] After { get; internal set; }

        public bool IsParentChanged
        {
            get { return this.Changed("Parent"); }
        }

        public bool IsIdentifierModified
        {
            get { return this.Changed("Identifier"); }
        }

        private bool Changed(string name)
        {
            return this.PropertyChanges.OfType<PropertyChange>().Any(p => p.Name == name)
                || this.PropertyChanges.OfType<CollectionChange>().Any(p => p.Name == name);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data.Notification")]
    [KnownType(typeof(PropertyChange))]
    [KnownType(typeof(EntityChange))]
    public class CommittedChanges
    {
        [DataMember]
        public string Database { get; set; }

        [DataMember]
        public List<DataChange> Changes { get; set; }

        /// <summary>The editing session whose uncommitted changes these are; Guid.Empty for a commit's.</summary>
        [DataMember]
        public System.Guid EditingSessionId { get; set; }
    }
}
