using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    /// <summary>
    /// The client's cache of the server objects it received, per editing session (Guid.Empty:
    /// outside any). Objects are held weakly and dropped when they report their deletion; one
    /// that arrives for an identity held brings the held copy up to date. The changes the server's
    /// commits wrote reach the copies it holds (<see cref="Apply"/>). A copy's references load
    /// through the store (Context.CopyLoader): the objects it holds, the rest from the object
    /// store service of the system the copy came from.
    /// </summary>
    public class ObjectStore
    {
        private static readonly ConditionalWeakTable<Entity, Tuple<ObjectStore, string, Guid>> Origins = new ConditionalWeakTable<Entity, Tuple<ObjectStore, string, Guid>>();

        static ObjectStore()
        {
            Context.CopyLoader = Load;
        }

        /// <summary>The object store service of a system and editing session.</summary>
        internal Func<string, Guid, IObjectStoreService> Service { get; set; }

        /// <summary>
        /// Raised when an object of an identity the store didn't hold reaches it: a new entity
        /// reaches the client first in the answer of the command that created it.
        /// </summary>
        public event EventHandler<FoundationEssentials.EntityCreatedEventArgs> EntityCreated;

        private readonly Dictionary<Tuple<FoundationEssentials.ObjUid, Guid>, WeakReference> objects = new Dictionary<Tuple<FoundationEssentials.ObjUid, Guid>, WeakReference>();

        /// <summary>
        /// The cached object of that identity in the editing session, or null.
        /// </summary>
        public object GetCachedObject(FoundationEssentials.ObjUid uid, Guid editingSessionId)
        {
            lock (this.objects)
            {
                WeakReference reference;
                return uid != null && this.objects.TryGetValue(Tuple.Create(uid, editingSessionId), out reference) ? reference.Target : null;
            }
        }

        /// <summary>
        /// The object of that identity in the editing session, as the store holds it, or null.
        /// </summary>
        public object GetObject(FoundationEssentials.ObjUid uid, Guid editingSessionId = default(Guid))
        {
            return this.GetCachedObject(uid, editingSessionId);
        }

        /// <summary>
        /// Keeps the cachable objects (and the entities) found in a server's answer: the answer
        /// itself, the items of a list or what its data members (a result's Result) hold; the
        /// system is the one that answered. Where the store holds a copy of an identity, that copy
        /// takes the place of the newer one in the answer; the answer, or the copy held, is returned.
        /// </summary>
        public object Register(object received, Guid editingSessionId, string system = null)
        {
            return this.Register(received, editingSessionId, system, new HashSet<object>());
        }

        private object Register(object received, Guid editingSessionId, string system, HashSet<object> seen)
        {
            if (received is ICachable || received is Entity)
            {
                return this.Add(received, editingSessionId, system);
            }

            var items = received as IEnumerable;
            if (items != null && !(received is string))
            {
                var list = received as IList;
                int index = 0;
                foreach (var item in items.Cast<object>().ToList())
                {
                    var held = item is ICachable || item is Entity ? this.Add(item, editingSessionId, system) : item;
                    if (held != item && list != null && !list.IsReadOnly)
                    {
                        list[index] = held;
                    }

                    index++;
                }

                return received;
            }

            foreach (var member in received == null || received.GetType().IsPrimitive || !seen.Add(received) ? new PropertyInfo[0] : received.GetType().GetProperties())
            {
                if ((member.Name == "Result" || member.IsDefined(typeof(DataMemberAttribute), true)) && member.CanRead && member.GetIndexParameters().Length == 0)
                {
                    var value = member.GetValue(received, null);
                    var held = this.Register(value, editingSessionId, system, seen);
                    if (held != value && member.CanWrite)
                    {
                        member.SetValue(received, held, null);
                    }
                }
            }

            return received;
        }

        /// <summary>
        /// Applies the changes a commit wrote (a CommittedChanges, or the change of an
        /// EntityChangeItem) to the copies the store holds of the entities they name, in every
        /// editing session (keys of different systems never meet); the changes an editing session
        /// keeps (a CommittedChanges tagged with its id) to its copies only: a deleted entity's copy is
        /// evicted (OnDelete), a changed member reloaded with its new value (a reference through
        /// UpdateOneToOneRelationship, a list through its keys); then each copy raises its queued
        /// change events.
        /// </summary>
        public void Apply(object received)
        {
            var committed = received as CommittedChanges;
            var editingSessionId = committed == null ? Guid.Empty : committed.EditingSessionId;
            var item = received as EntityChangeItem;
            var changes = committed != null ? committed.Changes : item != null && item.Change != null ? new List<DataChange> { item.Change } : null;
            if (changes == null)
            {
                return;
            }

            var changed = new List<Entity>();
            foreach (var change in changes)
            {
                var entityChange = change as EntityChange;
                foreach (var copy in this.CopiesOf(change, editingSessionId))
                {
                    if (entityChange != null && entityChange.State == EntityState.Deleted)
                    {
                        copy.OnDelete();
                        continue;
                    }

                    foreach (var propertyChange in entityChange != null ? entityChange.PropertyChanges : new[] { change })
                    {
                        copy.Reload(propertyChange);
                    }

                    changed.Add(copy);
                }
            }

            foreach (var copy in changed.Distinct())
            {
                copy.FlushEventsQueue();
            }
        }

        private List<Entity> CopiesOf(DataChange change, Guid editingSessionId)
        {
            lock (this.objects)
            {
                return this.objects.Where(o => o.Key.Item1.Id == change.Key && (editingSessionId == Guid.Empty || o.Key.Item2 == editingSessionId) && o.Key.Item1.TypeName != null && o.Key.Item1.TypeName.StartsWith(change.Type + ",", StringComparison.Ordinal))
                    .Select(o => o.Value.Target as Entity).Where(e => e != null).ToList();
            }
        }

        /// <summary>
        /// The entities of the keys a copy's reference holds: those the copy's store holds, the
        /// others from one call of the object store service of the copy's system (the answer is
        /// registered as it arrives).
        /// </summary>
        private static IEnumerable<object> Load(Entity copy, Type type, IList<long> keys)
        {
            Tuple<ObjectStore, string, Guid> origin;
            if (!Origins.TryGetValue(copy, out origin))
            {
                return Enumerable.Empty<object>();
            }

            var store = origin.Item1;
            var missing = keys.Where(k => store.Held(type, k, origin.Item3) == null).ToList();
            var arrived = missing.Count == 0 || origin.Item2 == null || store.Service == null ? null
                : store.Service(origin.Item2, origin.Item3).GetUncachedObjects(missing.Select(k => new FoundationEssentials.ObjUid(origin.Item2, type, k)).ToList());
            var loaded = keys.Select(k => store.Held(type, k, origin.Item3)).Where(o => o != null).ToList();
            GC.KeepAlive(arrived);
            return loaded;
        }

        private object Held(Type type, long key, Guid editingSessionId)
        {
            lock (this.objects)
            {
                return this.objects.Where(o => o.Key.Item1.Id == key && o.Key.Item2 == editingSessionId).Select(o => o.Value.Target).FirstOrDefault(type.IsInstanceOfType);
            }
        }

        private object Add(object cachable, Guid editingSessionId, string system)
        {
            var uid = cachable is ICachable ? ((ICachable)cachable).UId : ((Entity)cachable).UId;
            if (uid == null)
            {
                return cachable;
            }

            var key = Tuple.Create(uid, editingSessionId);
            bool created;
            Entity held;
            lock (this.objects)
            {
                WeakReference reference;
                held = this.objects.TryGetValue(key, out reference) ? reference.Target as Entity : null;
                created = !this.objects.ContainsKey(key);
                if (held == null || held == cachable)
                {
                    this.objects[key] = new WeakReference(cachable);
                }
            }

            if (cachable is Entity)
            {
                Origins.Remove((Entity)cachable);
                Origins.Add((Entity)cachable, Tuple.Create(this, system, editingSessionId));
            }

            if (held != null && held != cachable && cachable is Entity)
            {
                held.Reload(cachable);
                held.FlushEventsQueue();
                return held;
            }

            if (created && this.EntityCreated != null)
            {
                this.EntityCreated(this, new FoundationEssentials.EntityCreatedEventArgs(uid, editingSessionId));
            }

            EventHandler deleted = (sender, e) =>
            {
                lock (this.objects)
                {
                    WeakReference reference;
                    if (this.objects.TryGetValue(key, out reference) && reference.Target == sender)
                    {
                        this.objects.Remove(key);
                    }
                }
            };
            if (cachable is ICachable)
            {
                ((ICachable)cachable).Deleted += deleted;
            }
            else
            {
                ((Entity)cachable).Deleted += deleted;
            }

            return cachable;
        }
    }
}
