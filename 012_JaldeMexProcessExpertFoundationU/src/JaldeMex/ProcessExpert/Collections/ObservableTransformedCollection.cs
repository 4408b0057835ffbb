/*
 * Presents several observable source lists as one read-only observable list. Each source's items
 * are mapped through that source's transform, and fixed runs of ready-made items may sit between
 * sources. A flat list of slots mirrors the sources in the order they were added; slots start null
 * and the indexer fills them on first read. Source change events go through a caller-supplied
 * marshal delegate and are then re-raised at positions shifted by the sizes of the earlier
 * entries. All sources must be added before anyone subscribes, and disposal unhooks the sources
 * and disposes any IDisposable items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace JaldeMex.ProcessExpert.Collections
{
    /// <summary>
    /// TDestination is limited to reference types because a null slot marks an item that has not
    /// been transformed yet.
    /// </summary>
    public class ObservableTransformedCollection<TDestination> : IObservableCollection<TDestination>,
        IDisposable where TDestination : class
    {
        #region data members

        /// <summary>
        /// Holds one entry per AddSource or AddTransformed call, in call order. An entry's position
        /// fixes where its items start in transformed: the sum of the counts of all entries before
        /// it.
        /// </summary>
        readonly List<IOtcEntry> sources = new List<IOtcEntry>();
        /// <summary>
        /// Flat slot list with one slot per item across all entries. For example, a source of 3
        /// items, then AddTransformed(x, y), then a source of 2 gives null, null, null, x, y, null,
        /// null, with offsets 0, 3 and 5.
        /// </summary>
        private readonly List<TDestination> transformed;
        /// <summary>
        /// Receives each change-handling action and decides where it runs, for example on a UI
        /// thread. The slots stay in step with the sources only if every action is eventually run,
        /// in the order the events arrived.
        /// </summary>
        readonly Action<Action> marshalNotificationMethod;
        private bool disposed; // To detect redundant calls        

        #endregion

        #region constructors

        public ObservableTransformedCollection(Action<Action> marshalNotification)
        {
            marshalNotificationMethod = marshalNotification;
            transformed = new List<TDestination>();
        }

        #endregion

        #region subscriptions to source collections to get notified when source collection is changed

        /// <summary>
        /// Pairs one source with its transform. Count and the indexer read the source live, so the
        /// entry's size always matches the source's current size.
        /// </summary>
        private class OtcEntry<TSource> : IOtcEntry
        {
            private readonly IObservableCollection<TSource> source;
            private readonly Func<TSource, TDestination> transform;

            public INotifyCollectionChanged Source
            {
                get { return source; }
            }

            public TDestination this[int index]
            {
                get
                {
                    // Runs the transform on every call; the outer indexer caches the result in its
                    // slot.
                    return transform(source[index]);
                }
            }

            public int Count 
            {
                get { return source.Count; }
            }

            public OtcEntry(IObservableCollection<TSource> source,
                            Func<TSource, TDestination> transform)
            {
                this.source = source;
                this.transform = transform;
            }

            /// <summary>
            /// Handles items carried by change events, which arrive as object and are cast back to
            /// the source item type.
            /// </summary>
            public TDestination Transform(object item)
            {
                return transform((TSource)item);
            }
        }

        public void AddSource<TSource>(IObservableCollection<TSource> sourceObjects, Func<TSource, TDestination> transformMethod)
        {
            // Adding a source raises no change events, so it is refused once any handler is
            // attached; existing listeners would otherwise never hear of the new items.
            CheckUnhooked();

            var entry = new OtcEntry<TSource>(sourceObjects, transformMethod);
            sources.Add(entry);
            sourceObjects.CollectionChanged += MarshalSourceObjectsCollectionChanged;

            // Only null placeholders are added here; each item is transformed the first time the
            // indexer reads it.
            for (int index = 0; index < sourceObjects.Count; index++)
            {
                transformed.Add(default(TDestination));
            }
        }

        /// <summary>
        /// Removing sources is not supported; this method always throws.
        /// </summary>
        /// <typeparam name="TSource">Type of the source items.</typeparam>
        /// <param name="source">The source collection.</param>
        public void RemoveSource<TSource>(IObservableCollection<TSource> source)
        {
            throw new NotSupportedException("Cannot remove source lists once event handlers are hooked");
        }

        #endregion

        #region transform of events

        public void AddTransformed(params TDestination[] targetObjects)
        {           
            CheckUnhooked();

            // The fixed items go straight into the slots and never change afterwards. The
            // NoTransform entry only records how many slots they occupy, so later offsets stay
            // right. Null items must not be passed: a null slot sends the indexer to NoTransform,
            // which throws.
            var entry = new NoTransform(targetObjects.Length);
            sources.Add(entry);
            foreach (var targetPoint in targetObjects)
            {
                transformed.Add(targetPoint);
            }
        }

        private class NoTransform : IOtcEntry
        {
            public INotifyCollectionChanged Source
            {
                get { return null; }
            }

            public TDestination this[int index]
            {
                get
                {
                    throw new InvalidOperationException(
                        "Non transformed items should be added directly to the target list.");
                }
            }

            public int Count { get; private set; }

            public NoTransform(int count)
            {
                Count = count;
            }
            
            public TDestination Transform(object item)
            {
                throw new InvalidOperationException(
                    "Non transformed items should be added directly to the target list.");
            }
        }

        /// <summary>
        /// Only hands the work to the marshal delegate. The sender and arguments are captured so
        /// the slots change wherever that delegate runs the action.
        /// </summary>
        private void MarshalSourceObjectsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            marshalNotificationMethod(() => ModelObjectsOnCollectionChanged(sender, e));
        }

        private void ModelObjectsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs ncceArgs)
        {
            int offset = 0;

            IOtcEntry sourceEntry = null;
            // Finds the sender's entry by reference while summing the live counts of the entries
            // before it; that sum is where the sender's items start in transformed.
            foreach (IOtcEntry entry in sources)
            {
                if (entry.Source == sender) { sourceEntry = entry; break; }
                offset += entry.Count;
            }

            // Reached when an event comes from a collection that was not registered through
            // AddSource.
            if (sourceEntry == null)
                throw new InvalidOperationException("Event raised from an unknown source.");

            switch (ncceArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Added items are transformed at once so the Add event carries real objects.
                    // For example, with offsets 0, 3 and 5, the last source adding one item at its
                    // index 2 puts it at slot 7.
                    var added = new TDestination[ncceArgs.NewItems.Count];
                    for (int i = 0; i < added.Length; i++) added[i] = sourceEntry.Transform(ncceArgs.NewItems[i]);
                    var target = offset + ncceArgs.NewStartingIndex;

                    transformed.InsertRange(target, added);

                    // Count and Item[] are raised before the collection event, the same order
                    // ObservableCollection uses.
                    OnPropertyChanged("Count");
                    OnPropertyChanged("Item[]");
                    OnCollectionChanged(NotifyCollectionChangedAction.Add, added, target);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // The removed slice is copied before RemoveRange so the event can report it;
                    // it may contain nulls for items that were never read.
                    var removedIdx = offset + ncceArgs.OldStartingIndex;
                    var removed = transformed.Skip(removedIdx).Take(ncceArgs.OldItems.Count).ToArray();
                    transformed.RemoveRange(removedIdx, ncceArgs.OldItems.Count);
                    OnPropertyChanged("Count");
                    OnPropertyChanged("Item[]");
                    OnCollectionChanged(NotifyCollectionChangedAction.Remove, removed, removedIdx);

                    // IDisposable items are disposed only after listeners have seen the Remove
                    // event; OfType skips the null slots.
                    foreach (IDisposable d in removed.OfType<IDisposable>())
                    {
                        d.Dispose();
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Replacement items are transformed at once and written over the old slots.
                    // The count does not change, so only Item[] is raised.
                    var replaceIdx = offset + ncceArgs.NewStartingIndex;
                    var replacement = new TDestination[ncceArgs.NewItems.Count];
                    for (int i = 0; i < replacement.Length; i++) replacement[i] = sourceEntry.Transform(ncceArgs.NewItems[i]);
                    var replaced = transformed.Skip(replaceIdx).Take(replacement.Length).ToArray();
                    for (int i = 0; i < replacement.Length; i++) transformed[replaceIdx + i] = replacement[i];
                    OnPropertyChanged("Item[]");
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, replacement, replaced, replaceIdx));

                    foreach (IDisposable d in replaced.OfType<IDisposable>())
                    {
                        d.Dispose();
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    var moveFrom = offset + ncceArgs.OldStartingIndex;
                    var moveTo = offset + ncceArgs.NewStartingIndex;
                    var moved = transformed.Skip(moveFrom).Take(ncceArgs.OldItems.Count).ToArray();
                    // Moved slots that were never read are transformed now, from the old items in
                    // the event, so the Move event carries real objects.
                    for (int i = 0; i < moved.Length; i++) moved[i] = moved[i] ?? sourceEntry.Transform(ncceArgs.OldItems[i]);
                    transformed.RemoveRange(moveFrom, moved.Length);
                    // The insert happens after the removal, so moveTo is treated as an index into
                    // the list without the moved items.
                    transformed.InsertRange(moveTo, moved);
                    OnPropertyChanged("Item[]");
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, moved, moveTo, moveFrom));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A Reset does not say how many items the source used to have. The old size is
                    // therefore the total, minus this entry's offset, minus the counts of all
                    // later entries. For example, with counts 3, 2 and 2 and the first source
                    // cleared, the later count is 4 and the old count is 7 - 0 - 4 = 3. Three
                    // slots are removed, and sourceEntry.Count placeholders, now 0, are inserted.
                    var laterCount = sources.SkipWhile(s => s != sourceEntry).Skip(1).Sum(s => s.Count);
                    var oldCount = transformed.Count - offset - laterCount;
                    var cleared = transformed.Skip(offset).Take(oldCount).ToArray();
                    transformed.RemoveRange(offset, oldCount);
                    // The placeholders match the source's current size and are filled lazily, like
                    // those from AddSource.
                    transformed.InsertRange(offset, new TDestination[sourceEntry.Count]);
                    OnPropertyChanged("Count");
                    OnPropertyChanged("Item[]");
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                    foreach (IDisposable d in cleared.OfType<IDisposable>())
                    {
                        d.Dispose();
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Raised synchronously on whichever thread the marshal delegate ran the change action
            // on.
            if (CollectionChanged != null) CollectionChanged(this, e);
        }

        private void OnCollectionChanged(NotifyCollectionChangedAction action, IList items, int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, items, index));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }

        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void CheckUnhooked()
        {
            // A subscriber to either event blocks any further AddSource and AddTransformed calls.
            if (CollectionChanged != null || PropertyChanged != null)
                throw new NotSupportedException("Cannot modify source lists once event handlers are hooked.");
        }

        /// <summary>
        /// Gives source-backed entries and fixed runs a common shape, so offset sums and lazy
        /// lookups treat both alike.
        /// </summary>
        private interface IOtcEntry
        {
            INotifyCollectionChanged Source { get; }
            TDestination this[int index] { get; }
            int Count { get; }
            TDestination Transform(object item);
        }

        #endregion

        #region IList implementation

        /// <summary>
        /// Enumerates through the indexer, so iterating transforms and caches every item not read
        /// yet.
        /// </summary>
        public IEnumerator<TDestination> GetEnumerator()
        {
            for (int i = 0; i < transformed.Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(TDestination item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(TDestination item)
        {
            // Searches the slots as they stand; an item whose slot has not been read yet is still
            // null there and is not found.
            return transformed.Contains(item);
        }

        public void CopyTo(TDestination[] array, int arrayIndex)
        {
            // Goes through the indexer so the copied items are transformed; the target array must
            // have room starting at arrayIndex.
            for (int i = 0; i < transformed.Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public bool Remove(TDestination item)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get { return transformed.Count; }
        }

        public bool IsReadOnly
        {
            // Always true: the contents change only through the sources, and every mutating member
            // throws NotSupportedException.
            get { return true; }
        }

        public int IndexOf(TDestination item)
        {
            // Like Contains, it looks only at filled slots, so an item that has not been read yet
            // gives -1.
            return transformed.IndexOf(item);
        }

        public void Insert(int index, TDestination item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public TDestination this[int index]
        {
            get
            {
                // A null slot means the item has not been transformed yet. The loop adds each
                // entry's count to an offset until it reaches the entry that covers index, then
                // transforms that item and caches it. For example, with counts 3, 2 and 2, index 6
                // passes offsets 3 and 5 and reads item 1 of the last source. An out-of-range
                // index throws from transformed[index] before the walk starts.
                if (transformed[index]==null)
                {
                    int offset = 0;
                    foreach (var entry in sources)
                    {
                        if (entry.Count + offset > index)
                        {
                            transformed[index] = entry[index - offset];
                            return transformed[index];
                        }

                        offset += entry.Count;
                    }

                    return default(TDestination);
                }

                return transformed[index];
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                CleanUpManagedResources();
            }

            disposed = true;
        }

        protected virtual void CleanUpManagedResources()
        {
            // Fixed runs have no source and are skipped. Each source loses the handler added in
            // AddSource, so its later changes no longer reach this collection.
            foreach (var entry in sources.Where(entry => entry.Source != null))
            {
                entry.Source.CollectionChanged -= MarshalSourceObjectsCollectionChanged;
            }

            // Only filled slots are disposed, and this includes fixed items from AddTransformed;
            // slots never read hold no object.
            foreach (IDisposable elem in transformed.OfType<IDisposable>())
            {
                elem.Dispose();
            }
         }

        #endregion
    }
}
