using System;
using System.Collections;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    /// <summary>
    /// The client's cache of the server objects it received, per editing session (Guid.Empty:
    /// outside any). Objects are held weakly and dropped when they report their deletion.
    /// </summary>
    public class ObjectStore
    {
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
        /// Keeps the cachable objects found in a server's answer: the answer itself, the value a
        /// result carries (its Result property) or the items of a list.
        /// </summary>
        public void Register(object received, Guid editingSessionId)
        {
            var cachable = received as ICachable;
            if (cachable != null)
            {
                this.Add(cachable, editingSessionId);
                return;
            }

            var list = received as IEnumerable;
            if (list != null && !(received is string))
            {
                foreach (var item in list)
                {
                    var cachableItem = item as ICachable;
                    if (cachableItem != null)
                    {
                        this.Add(cachableItem, editingSessionId);
                    }
                }

                return;
            }

            var resultProperty = received == null ? null : received.GetType().GetProperty("Result");
            if (resultProperty != null && resultProperty.GetIndexParameters().Length == 0)
            {
                this.Register(resultProperty.GetValue(received, null), editingSessionId);
            }
        }

        private void Add(ICachable cachable, Guid editingSessionId)
        {
            var uid = cachable.UId;
            if (uid == null)
            {
                return;
            }

            var key = Tuple.Create(uid, editingSessionId);
            bool created;
            lock (this.objects)
            {
                created = !this.objects.ContainsKey(key);
                this.objects[key] = new WeakReference(cachable);
            }

            if (created && this.EntityCreated != null)
            {
                this.EntityCreated(this, new FoundationEssentials.EntityCreatedEventArgs(uid, editingSessionId));
            }

            cachable.Deleted += (sender, e) =>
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
        }
    }
}
