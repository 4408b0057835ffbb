// Entity: the base of every [Persistible] class. An entity built while a Context is current
// (Context.Current) joins that context as new and gets its key at once; OnModified marks it
// modified, Evict/Delete mark it deleted; the context writes all of it at the next query or Commit.
// A client's cached copy is refreshed by Reload and UpdateOneToOneRelationship: its setters queue
// their change events (OnPropertyChanged) and FlushEventsQueue raises them once the copy is current.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials;

namespace JaldeMex.ProcessExpert.Data
{
    public interface IEntity
    {
        long Key { get; }

        /// <summary>The database (system) that holds the entity.</summary>
        string Database { get; }
    }

    /// <summary>
    /// An entity whose locks the clients show.
    /// </summary>
    public interface ILockableEntity : IEntity
    {
        /// <summary>Whether the clients show the entity as locked.</summary>
        bool ShowLock { get; }
    }

    public enum EntityState
    {
        Unchanged,
        Added,
        New = Added,
        Created = Added,
        Modified,
        Updated = Modified,
        Deleted,
        Evicted = Deleted,
        Removed = Deleted,
        Delete,
        Discarded,
        Suppressed,
        Nonexistent,
        NewRecord,
        RecordToDelete,
        Duplicate
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data")]
    public abstract class Entity : IEntity, IExternalizable, INotifyPropertyChanged
    {
        public enum ObjectStates
        {
            MarkedForDeletion = EntityState.Deleted
        }

        [DataMember(Name = "Key")]
        private long key;

        [NonSerialized]
        private Context context;

        [NonSerialized]
        private EntityState status;

        [NonSerialized]
        private List<string> eventsQueue;

        protected Entity()
            : this(true)
        {
        }

        internal Entity(bool attach)
        {
            // A reference member starts empty (no target), as the members that compare it
            // (targetReference.Equals(value)) expect; an empty reference equals null.
            foreach (var column in Registry.Map(this.GetType()).Columns)
            {
                if (column.Kind == ObjectModel.ColumnKind.Reference && column.Field.GetValue(this) == null)
                {
                    column.Field.SetValue(this, Activator.CreateInstance(column.Field.FieldType, new object[] { 0L }));
                }
            }

            var current = attach ? Context.Current : null;
            if (current != null)
            {
                current.Attach(this);
            }
        }

        /// <summary>
        /// Raised when OnModified records a change of a member.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Names the key column: Registry.GetSqlName(typeof(Entity.__id)) gives "ID".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707")]
        public sealed class __id
        {
            private __id()
            {
            }
        }

        public long Key
        {
            get { return this.key; }
            internal set { this.key = value; }
        }

        /// <summary>
        /// The database (system) that holds this entity.
        /// </summary>
        public string Database
        {
            get { return this.context == null ? null : this.context.DatabaseOf(this.GetType()); }
        }

        /// <summary>
        /// Names the entity across systems: its system, type and key.
        /// </summary>
        public ObjUid UId
        {
            get { return new ObjUid(this.Database, this.GetType(), this.Key); }
        }

        internal Context BoundContext
        {
            get { return this.context; }
            set { this.context = value; }
        }

        internal EntityState Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        /// <summary>
        /// Its column values as last read from or written to its database.
        /// </summary>
        internal object[] Row { get; set; }

        /// <summary>
        /// Added (new in this transaction), Modified, Deleted (removed in this transaction or
        /// before) or Unchanged.
        /// </summary>
        public EntityState EntityState
        {
            get
            {
                if (this.status == EntityState.Deleted)
                {
                    return EntityState.Deleted;
                }

                var state = this.CommitState;
                return state == EntityState.Added || state == EntityState.Modified ? state : EntityState.Unchanged;
            }

            set
            {
                switch (value)
                {
                    case EntityState.Modified:
                        // Written again at the next flush, though no member changed.
                        if (this.context != null)
                        {
                            this.context.MarkModified(this, null, null, null, false);
                        }
                        else if (this.status == EntityState.Unchanged)
                        {
                            this.status = EntityState.Modified;
                        }

                        break;
                    case EntityState.Deleted:
                    case EntityState.Delete:
                        this.Evict();
                        break;
                    case EntityState.Unchanged:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("value", value, "An entity is added when it is built.");
                }
            }
        }

        /// <summary>
        /// What the next commit does with the entity: Added, Modified, Deleted or Unchanged.
        /// </summary>
        public EntityState CommitState
        {
            get
            {
                if (this.context != null)
                {
                    return this.context.CommitStateOf(this);
                }

                return this.status == EntityState.New ? EntityState.Added : this.status;
            }
        }

        public bool IsModified
        {
            get { return this.CommitState == EntityState.Modified; }
        }

        /// <summary>
        /// Raised when the entity is deleted (evicted), so what shows it can let go of it.
        /// </summary>
        public event EventHandler Deleted;

        /// <summary>
        /// Removes the entity from its database at the next write, then runs OnDelete.
        /// </summary>
        public virtual void Evict()
        {
            if (this.context != null)
            {
                if (this.status == EntityState.Deleted)
                {
                    return;
                }

                this.context.MarkDeleted(this);
            }

            this.OnDelete();
        }

        /// <summary>
        /// Runs when the entity is deleted (or a cached copy learns of its deletion): overrides let
        /// go of their references first; the base marks it deleted and raises Deleted.
        /// </summary>
        public virtual void OnDelete()
        {
            if (this.context == null)
            {
                this.status = EntityState.Deleted;
            }

            var handler = this.Deleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Brings this copy up to date with a newer copy of the same entity, or with a change the
        /// server committed to it (a PropertyChange: the member of that name takes its new value, a
        /// reference through UpdateOneToOneRelationship; a CollectionChange: the list of that name
        /// takes its keys); overrides copy their members after the base, whose setters queue the
        /// change events.
        /// </summary>
        public virtual void Reload(object newValue)
        {
            var entity = newValue as Entity;
            if (entity != null && entity.key != 0 && entity.key != this.key)
            {
                this.key = entity.key;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Key"));
            }

            var change = newValue as Notification.PropertyChange;
            if (change != null && change.Key == this.key)
            {
                this.Apply(change);
            }

            var list = newValue as Notification.CollectionChange;
            var column = list != null && list.Key == this.key ? Registry.Map(this.GetType()).Find(list.Name) : null;
            if (column != null && column.Kind == ObjectModel.ColumnKind.References)
            {
                (column.Field.GetValue(this) as IReferencesMember)?.ApplyKeys(list.Keys);
            }
        }

        /// <summary>
        /// Points the one-to-one relationship (a Reference field named "_" + relationship, any
        /// case) at another key; the change event is queued when the key changed. Overrides handle
        /// their own relationships and pass the rest here.
        /// </summary>
        public virtual void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            if (string.IsNullOrEmpty(relationship))
            {
                return;
            }

            for (var type = this.GetType(); type != null && type != typeof(Entity); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!string.Equals(field.Name.TrimStart('_'), relationship, StringComparison.OrdinalIgnoreCase)
                        || !field.FieldType.IsGenericType || field.FieldType.GetGenericTypeDefinition() != typeof(Reference<>))
                    {
                        continue;
                    }

                    var reference = field.GetValue(this);
                    if (reference == null)
                    {
                        field.SetValue(this, Activator.CreateInstance(field.FieldType, relatedObjectId));
                        this.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                    }
                    else if ((bool)field.FieldType.GetMethod("Update").Invoke(reference, new object[] { relatedObjectId }))
                    {
                        this.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Sets the member a committed change names: a stored member's field (a reference through
        /// UpdateOneToOneRelationship), else the property of that name (ShowLock); the change event
        /// is queued when the value changed. Lists and members sent as text only are left as they are.
        /// </summary>
        private void Apply(Notification.PropertyChange change)
        {
            var column = Registry.Map(this.GetType()).Find(change.Name);
            if (column != null && column.Kind == ObjectModel.ColumnKind.Reference)
            {
                this.UpdateOneToOneRelationship(change.Name, Convert.ToInt64(change.NewValue ?? 0L, CultureInfo.InvariantCulture));
                return;
            }

            var field = column != null && column.Kind <= ObjectModel.ColumnKind.TimeSpan ? column.Field : null;
            var property = column == null ? this.GetType().GetProperty(change.Name, BindingFlags.Instance | BindingFlags.Public) : null;
            var type = field != null ? field.FieldType : property != null && property.CanWrite ? property.PropertyType : null;
            type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
            var value = change.NewValue;
            if (type == null || (value != null && !type.IsInstanceOfType(value) && !type.IsEnum && type != typeof(TimeSpan) && !typeof(IConvertible).IsAssignableFrom(type)))
            {
                return;
            }

            if (value != null && !type.IsInstanceOfType(value))
            {
                value = type.IsEnum ? Enum.Parse(type, value.ToString())
                    : type == typeof(TimeSpan) ? TimeSpan.Parse(value.ToString(), CultureInfo.InvariantCulture)
                    : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }

            if (Equals(field != null ? field.GetValue(this) : property.GetValue(this, null), value))
            {
                return;
            }

            if (field != null)
            {
                field.SetValue(this, value);
            }
            else
            {
                property.SetValue(this, value, null);
            }

            this.OnPropertyChanged(new PropertyChangedEventArgs(change.Name));
        }

        /// <summary>
        /// Raises the change events queued since the last flush, each name once, in order, then
        /// those its lists queued.
        /// </summary>
        public virtual void FlushEventsQueue()
        {
            var queued = this.eventsQueue;
            this.eventsQueue = null;
            foreach (var name in queued ?? new List<string>())
            {
                this.RaisePropertyChanged(new PropertyChangedEventArgs(name));
            }

            foreach (var column in Registry.Map(this.GetType()).Columns.Where(c => c.Kind == ObjectModel.ColumnKind.References))
            {
                (column.Field.GetValue(this) as IReferencesMember)?.FlushEventsQueue();
            }
        }

        /// <summary>
        /// A copy that arrives (a client's) is the owner of its references, through which they load.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext streaming)
        {
            foreach (var column in Registry.Map(this.GetType()).Columns.Where(c => c.Kind == ObjectModel.ColumnKind.Reference || c.Kind == ObjectModel.ColumnKind.References))
            {
                var member = column.Field.GetValue(this) as IReferenceMember;
                if (member != null)
                {
                    member.Owner = this;
                }
            }
        }

        public virtual void Delete()
        {
            this.Evict();
        }

        /// <summary>
        /// Called after the commit that wrote the entity, with what happened to it.
        /// </summary>
        public virtual void Committed(EntityState state)
        {
        }

        public virtual void Write(IWriter writer)
        {
        }

        public virtual void Read(IReader reader)
        {
        }

        /// <summary>
        /// Called once every member of the entity has been read.
        /// </summary>
        public virtual void ReadComplete()
        {
        }

        /// <summary>
        /// Records a change of a persistent member: the entity is written at the next flush and
        /// the change is reported to the context's listeners. keepDependents and
        /// updatingDerivedProperty mark a change the member's own logic already carried to the
        /// values that depend on it: it is recorded and reported the same way.
        /// </summary>
        protected void OnModified(string name, object newValue, object oldValue, bool notify = true, bool keepDependents = false, bool updatingDerivedProperty = false)
        {
            if (this.context != null)
            {
                this.context.MarkModified(this, name, newValue, oldValue, notify);
            }
            else if (this.status == EntityState.Unchanged)
            {
                this.status = EntityState.Modified;
            }

            this.RaisePropertyChanged(new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Queues a change event; FlushEventsQueue raises it.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.eventsQueue == null)
            {
                this.eventsQueue = new List<string>();
            }

            if (!this.eventsQueue.Contains(e.PropertyName))
            {
                this.eventsQueue.Add(e.PropertyName);
            }
        }

        private void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void OnModified(object newValue, object oldValue)
        {
            var method = new StackFrame(1).GetMethod();
            var name = method == null ? null : method.Name;
            if (name != null && name.StartsWith("set_", StringComparison.Ordinal))
            {
                name = name.Substring(4);
            }

            this.OnModified(name, newValue, oldValue, true);
        }

        /// <summary>
        /// The name of the member an expression reads: NameOf(() => this.Members) gives "Members".
        /// </summary>
        public static string NameOf<T>(System.Linq.Expressions.Expression<Func<T>> member)
        {
            var body = member.Body as System.Linq.Expressions.MemberExpression;
            if (body == null && member.Body is System.Linq.Expressions.UnaryExpression)
            {
                body = ((System.Linq.Expressions.UnaryExpression)member.Body).Operand as System.Linq.Expressions.MemberExpression;
            }

            return body == null ? null : body.Member.Name;
        }

        public override string ToString()
        {
            return this.GetType().Name + "#" + this.key;
        }
    }
}
