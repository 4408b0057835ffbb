// Reference<T> and References<T>: a persistent member pointing at one or many entities by key.
// The key is what the database column and the wire hold; the target is opened lazily, through the
// context that loaded the owner (else the current one; a client's copy, through Context.CopyLoader).
// A list edited by its owner's code reports each change at once (CollectionChanged); one refreshed
// as a client's cached copy (ApplyChanges, ApplyKeys, ClearReferences) queues its change until
// FlushEventsQueue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Data
{
    /// <summary>
    /// Lets a persisted owner hold other entities by numeric key: Reference&lt;T&gt; holds one key,
    /// References&lt;T&gt; an ordered list of them, and both implement these internal interfaces so
    /// the data layer can set the owner and loader after deserialization and read keys without
    /// knowing T. Only keys are serialized. The value or item list is rebuilt on first read and,
    /// while present, wins over the stored key, which Key, OnSerializing and Changed copy back from
    /// it. References&lt;T&gt; has two paths: IList edits mark the owner modified and raise events
    /// at once, while the refresh methods rewrite keys and items and hold their events for
    /// FlushEventsQueue.
    /// </summary>
    internal interface IReferenceMember
    {
        /// <summary>
        /// The context the target is opened through; it is consulted before Context.Current and can
        /// be set here by the data layer or by the internal constructors.
        /// </summary>
        Context Loader { get; set; }

        /// <summary>The copy that holds the member, set as it is deserialized.</summary>
        Entity Owner { get; set; }
    }

    /// <summary>
    /// Gives code that does not know T the key of a single reference.
    /// </summary>
    internal interface IReferenceKey
    {
        long Key { get; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data")]
    public sealed class Reference<T> : IReferenceMember, IReferenceKey where T : class
    {
        /// <summary>
        /// The only persisted state; 0 means no target. It can lag behind the value's own key until
        /// Key, OnSerializing or Update reads it again.
        /// </summary>
        [DataMember(Name = "Key")]
        private long key;

        /// <summary>
        /// Cached target: null until Value opens it or a constructor gives it. It is not
        /// serialized, so a deserialized reference always starts unloaded.
        /// </summary>
        [NonSerialized]
        private T value;

        [NonSerialized]
        private Context loader;

        [NonSerialized]
        private Entity owner;

        /// <summary>
        /// Keeps the object itself so reading it back needs no load; a non-entity or an unsaved
        /// entity (key 0) leaves key 0, which Key fills in later.
        /// </summary>
        public Reference(T value)
        {
            this.value = value;
            var entity = value as IEntity;
            this.key = entity == null ? 0 : entity.Key;
        }

        public Reference(long key)
        {
            this.key = key;
        }

        /// <summary>
        /// Binds the reference to the context that read its owner, so Value opens through that
        /// context instead of Context.Current.
        /// </summary>
        internal Reference(long key, Context loader)
        {
            this.key = key;
            this.loader = loader;
        }

        Context IReferenceMember.Loader
        {
            get { return this.loader; }
            set { this.loader = value; }
        }

        Entity IReferenceMember.Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }

        public long Key
        {
            get
            {
                // Reads the value's key every time, so a reference made from an unsaved entity
                // picks up its key once the entity is stored; a value still at key 0 leaves the
                // field as it is.
                var entity = this.value as IEntity;
                if (entity != null && entity.Key != 0)
                {
                    this.key = entity.Key;
                }

                return this.key;
            }
        }

        public T Value
        {
            get
            {
                // Loads only when nothing is cached and a key is set; with key 0 the result stays
                // null. A lookup that returns nothing leaves value null, so the next read tries
                // again.
                if (this.value == null && this.key != 0)
                {
                    var context = this.loader ?? Context.Current;
                    if (context != null)
                    {
                        // Open returns object; the 'as T' cast turns a target of another type into
                        // null instead of throwing.
                        this.value = context.Open(typeof(T), this.key) as T;
                    }
                    else if (Context.CopyLoader != null && this.owner != null)
                    {
                        this.value = Context.CopyLoader(this.owner, typeof(T), new[] { this.key }).FirstOrDefault() as T;
                    }
                }

                return this.value;
            }
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Copies the value's current key into the field before it is written, so a target
            // saved after the reference was made goes out with its real key.
            this.key = this.Key;
        }

        /// <summary>
        /// Points the reference at another key; false when it already held that key.
        /// </summary>
        public bool Update(long newKey)
        {
            // Compares with Key, not the field, so a loaded value whose key equals newKey counts
            // as unchanged. Otherwise the cached value is dropped and the next Value read opens
            // the new key.
            if (this.Key == newKey)
            {
                return false;
            }

            this.key = newKey;
            this.value = null;
            return true;
        }

        public static implicit operator T(Reference<T> reference)
        {
            // Converting to T reads Value, so it may load from a database or a CopyLoader.
            return reference == null ? null : reference.Value;
        }

        public static implicit operator Reference<T>(T value)
        {
            // A null entity becomes a null reference, not an empty Reference.
            return value == null ? null : new Reference<T>(value);
        }

        public static bool operator ==(Reference<T> a, Reference<T> b)
        {
            // A reference with key 0 and no value counts as null. For example, new
            // Reference<T>(0L) == null is true, and two such empty references are equal.
            bool aNull = (object)a == null || (a.key == 0 && a.value == null);
            bool bNull = (object)b == null || (b.key == 0 && b.value == null);
            if (aNull || bNull)
            {
                return aNull == bNull;
            }

            // Two loaded references match when they hold the same object or share a nonzero key;
            // two distinct unsaved objects (both key 0) are unequal.
            if (a.value != null && b.value != null)
            {
                return ReferenceEquals(a.value, b.value) || (a.Key != 0 && a.Key == b.Key);
            }

            // Here at least one side has no loaded value, so only the keys decide.
            return a.Key == b.Key;
        }

        public static bool operator !=(Reference<T> a, Reference<T> b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Reference<T>;
            if (other != null)
            {
                return this == other;
            }

            // A bare T is wrapped, so comparing with an entity follows the same key rules as ==.
            return obj is T && this == new Reference<T>((T)obj);
        }

        public override int GetHashCode()
        {
            // Hashes Key, so references that are equal by key hash alike.
            return this.Key.GetHashCode();
        }

        public override string ToString()
        {
            return typeof(T).Name + "->" + this.Key;
        }
    }

    public static class ReferenceExtensions
    {
        /// <summary>
        /// Whether a reference (maybe null) points at the target (maybe null): same key, or both empty.
        /// </summary>
        public static bool HasReferenceToSameTargetAs<T>(this Reference<T> reference, T target) where T : class
        {
            // A null target becomes a null reference, so == matches it with a null or empty
            // reference.
            return reference == (target == null ? null : new Reference<T>(target));
        }
    }

    /// <summary>
    /// What the loading and cache code needs from a list member without knowing T: its keys,
    /// binding to an owner after deserialization, and the queued refresh path.
    /// </summary>
    internal interface IReferencesMember : IReferenceMember
    {
        IList<long> Keys { get; }

        void Bind(Entity owner, string name);

        void ApplyKeys(IList<long> newKeys);

        void FlushEventsQueue();
    }

    /// <summary>
    /// An ordered list of entities kept as their keys; a change of the list marks its owner
    /// modified under the member's name.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data")]
    public sealed class References<T> : IList<T>, IList, IReferencesMember, INotifyCollectionChanged, JaldeMex.ProcessExpert.Collections.IObservableCollection<T> where T : class
    {
        /// <summary>
        /// Persisted list; it is authoritative only while items is null. Once items are loaded,
        /// each path that needs keys rebuilds them from the items.
        /// </summary>
        [DataMember(Name = "Keys")]
        private List<long> keys = new List<long>();

        /// <summary>
        /// Loaded entities in list order; null means not loaded yet, and Items fills it from keys
        /// on first use.
        /// </summary>
        [NonSerialized]
        private List<T> items;

        [NonSerialized]
        private Entity owner;

        [NonSerialized]
        private string name;

        /// <summary>
        /// Passed on to MarkModified; the public list constructor can turn it off, while Bind and
        /// the internal constructor turn it on.
        /// </summary>
        [NonSerialized]
        private bool notify;

        [NonSerialized]
        private Context loader;

        /// <summary>
        /// Set by ApplyChanges and ClearReferences, which replace the whole content, so only a
        /// Reset is reported for them.
        /// </summary>
        [NonSerialized]
        private bool resetQueued;

        /// <summary>
        /// The step-by-step Remove and Add events of ApplyKeys, in the order they happened; null
        /// when nothing is queued.
        /// </summary>
        [NonSerialized]
        private List<NotifyCollectionChangedEventArgs> queued;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public References()
        {
            // A new empty list starts as loaded, so edits need no load and keys follow from the
            // items.
            this.items = new List<T>();
        }

        public References(IEnumerable<long> keys)
        {
            // Keys only: items stay null until first access, and there is no owner until Bind.
            this.keys = keys == null ? new List<long>() : keys.ToList();
        }

        public References(IEnumerable<T> items, Entity owner, string name, bool notify = true)
        {
            this.items = items == null ? new List<T>() : items.ToList();
            // A non-entity or unsaved item gives key 0 here. The loader is the owner's bound
            // context at construction time.
            this.keys = this.items.Select(KeyOf).ToList();
            this.owner = owner;
            this.name = name;
            this.notify = notify;
            this.loader = owner == null ? null : owner.BoundContext;
        }

        internal References(IEnumerable<long> keys, Entity owner, string name, Context loader)
        {
            // Unlike the public constructor, this one needs non-null keys, since ToList on null
            // throws.
            this.keys = keys.ToList();
            this.owner = owner;
            this.name = name;
            this.notify = true;
            this.loader = loader;
        }

        Context IReferenceMember.Loader
        {
            get { return this.loader; }
            set { this.loader = value; }
        }

        Entity IReferenceMember.Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }

        IList<long> IReferencesMember.Keys
        {
            get
            {
                // Loaded items win: keys are rebuilt from them, picking up the keys of entities
                // saved since they were added.
                if (this.items != null)
                {
                    this.keys = this.items.Select(KeyOf).ToList();
                }

                return this.keys;
            }
        }

        public int Count
        {
            // Counts without loading when nothing is loaded yet, so Count never triggers a read.
            get { return this.items != null ? this.items.Count : this.keys.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        private List<T> Items
        {
            get
            {
                // First access loads all keys in one call; every list method goes through here.
                if (this.items == null)
                {
                    this.items = this.Load(this.keys);
                }

                return this.items;
            }
        }

        /// <summary>
        /// The entities of the keys: through the context that loaded the owner (else the current
        /// one), or, for a copy no context loaded, through the CopyLoader.
        /// </summary>
        private List<T> Load(IList<long> keys)
        {
            // Lookup order: the loader set at construction or by the data layer, then the owner's
            // current bound context, then Context.Current.
            var context = this.loader ?? (this.owner == null ? null : this.owner.BoundContext) ?? Context.Current;
            // With no context and no CopyLoader or owner, the list loads empty. OfType keeps only
            // objects of type T, in the order the loader returns them.
            var loaded = context != null ? context.OpenMany(typeof(T), keys)
                : Context.CopyLoader != null && this.owner != null ? Context.CopyLoader(this.owner, typeof(T), keys) : Enumerable.Empty<object>();
            return loaded.OfType<T>().ToList();
        }

        public T this[int index]
        {
            get
            {
                return this.Items[index];
            }

            set
            {
                // Goes through Items, so an unloaded list is loaded before the replacement; the
                // Replace event carries both new and old item.
                var old = this.Items[index];
                this.Items[index] = value;
                this.Changed();
                this.Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, old, index));
            }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (T)value; }
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            if (this.items != null)
            {
                this.keys = this.items.Select(KeyOf).ToList();
            }
        }

        void IReferencesMember.Bind(Entity owner, string name)
        {
            this.owner = owner;
            this.name = name;
            this.notify = true;
        }

        public void Add(T item)
        {
            // Appends through Insert, so Add raises an Add event whose index is the old count.
            this.Insert(this.Items.Count, item);
        }

        public void Insert(int index, T item)
        {
            this.Items.Insert(index, item);
            this.Changed();
            this.Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        public bool Remove(T item)
        {
            // Searches with the entities' Equals; a missing item returns false and raises nothing.
            int index = this.Items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            this.RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            var item = this.Items[index];
            this.Items.RemoveAt(index);
            this.Changed();
            this.Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        public void Clear()
        {
            // Clearing an empty list does nothing: no Reset and no modification. Count avoids a
            // load here, but a nonempty unloaded list is loaded before it is cleared.
            if (this.Count > 0)
            {
                this.Items.Clear();
                this.Changed();
                this.Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Takes the entries of a newer copy of the list (a cached copy being reloaded); the change
        /// is reported at the next FlushEventsQueue. The owner is not marked modified.
        /// </summary>
        public void ApplyChanges(References<T> newValue)
        {
            var newKeys = newValue == null ? new List<long>() : ((IReferencesMember)newValue).Keys.ToList();
            // Compares key sequences, not objects: the same keys in the same order means nothing
            // changes and no Reset is queued.
            if (((IReferencesMember)this).Keys.SequenceEqual(newKeys))
            {
                return;
            }

            this.keys = newKeys;
            // Takes the newer copy's loaded entities when it has them; otherwise items go null and
            // load from the new keys on next access.
            this.items = newValue != null && newValue.items != null ? newValue.items.ToList() : null;
            // Keeps an existing loader and adopts the newer copy's only when this list has none.
            if (this.loader == null && newValue != null)
            {
                this.loader = newValue.loader;
            }

            this.resetQueued = true;
        }

        /// <summary>
        /// Lets go of every entry (the owner is being deleted); the change is reported at the next
        /// FlushEventsQueue. The owner is not marked modified.
        /// </summary>
        public void ClearReferences()
        {
            // Count avoids a load, and an empty list queues nothing.
            if (this.Count > 0)
            {
                this.keys = new List<long>();
                this.items = new List<T>();
                this.resetQueued = true;
            }
        }

        /// <summary>
        /// Takes the keys a committed change of the list left (a cached copy following the
        /// commits): the entries whose keys left are removed, those whose keys came are loaded and
        /// inserted where they stand; each change is reported at the next FlushEventsQueue. The
        /// owner is not marked modified.
        /// </summary>
        void IReferencesMember.ApplyKeys(IList<long> newKeys)
        {
            // Loads the current entries first, so each removed one is reported with its object and
            // index.
            var entries = this.Items;
            this.queued = this.queued ?? new List<NotifyCollectionChangedEventArgs>();
            // Walks backward so that removing at i does not shift indexes still to visit. Example:
            // entries with keys [4,7,9] and newKeys [7,2] remove 9 at 2, then 4 at 0, leaving [7].
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                if (!newKeys.Contains(KeyOf(entries[i])))
                {
                    this.queued.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, entries[i], i));
                    entries.RemoveAt(i);
                }
            }

            // Keys of newKeys not held by any remaining entry; they are loaded in one call.
            var came = newKeys.Except(entries.Select(KeyOf)).ToList();
            // Sorted by position in newKeys, so earlier targets are inserted first and later
            // indexes stay meaningful.
            foreach (var item in (came.Count == 0 ? new List<T>() : this.Load(came)).OrderBy(e => newKeys.IndexOf(KeyOf(e))))
            {
                // Inserts at the key's position in newKeys, clamped to the list length. In the
                // example, 2 sits at index 1, giving [7,2]. Surviving entries keep their own order
                // and are not moved to follow newKeys.
                int index = Math.Min(newKeys.IndexOf(KeyOf(item)), entries.Count);
                entries.Insert(index, item);
                this.queued.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }

            // A key whose entity could not be loaded is absent from both entries and keys.
            this.keys = entries.Select(KeyOf).ToList();
        }

        /// <summary>
        /// Reports the changes queued by ApplyChanges, ApplyKeys or ClearReferences.
        /// </summary>
        public void FlushEventsQueue()
        {
            // The Reset goes out before the single-step events.
            if (this.resetQueued)
            {
                this.resetQueued = false;
                this.Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            // The queue is detached before raising, so changes a handler queues are kept for the
            // next flush.
            var changes = this.queued;
            this.queued = null;
            foreach (var change in changes ?? new List<NotifyCollectionChangedEventArgs>())
            {
                this.Raise(change);
            }
        }

        private void Raise(NotifyCollectionChangedEventArgs e)
        {
            // All events go through here; each collection event is followed by a PropertyChanged
            // for Count.
            var handler = this.CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }

            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Count"));
        }

        public bool Contains(T item)
        {
            return this.Items.Contains(item);
        }

        public int IndexOf(T item)
        {
            return this.Items.IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            this.Items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        int IList.Add(object value)
        {
            this.Add((T)value);
            // Returns the new item's index as IList expects: the last position after appending.
            return this.Count - 1;
        }

        bool IList.Contains(object value)
        {
            // A non-T is never contained, IndexOf gives -1 for it and Remove ignores it, while
            // Add, Insert and the indexer cast it and throw.
            return value is T && this.Contains((T)value);
        }

        int IList.IndexOf(object value)
        {
            return value is T ? this.IndexOf((T)value) : -1;
        }

        void IList.Insert(int index, object value)
        {
            this.Insert(index, (T)value);
        }

        void IList.Remove(object value)
        {
            if (value is T)
            {
                this.Remove((T)value);
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)this.Items).CopyTo(array, index);
        }

        private static long KeyOf(T item)
        {
            // Gives 0 for null, non-entity and unsaved items, so such items add a 0 to the keys.
            var entity = item as IEntity;
            return entity == null ? 0 : entity.Key;
        }

        private void Changed()
        {
            // Runs after every direct edit: it rebuilds keys from items, then, when the list is
            // bound to an owner with a context, has that context mark the owner's member modified.
            // Without an owner, name or context, the edit only changes the list.
            this.keys = this.items.Select(KeyOf).ToList();
            if (this.owner != null && this.name != null)
            {
                var context = this.owner.BoundContext;
                if (context != null)
                {
                    context.MarkModified(this.owner, this.name, this, this, this.notify);
                }
            }
        }
    }
}
