// Stands in for the outside WPF control suite (its virtual collection view), written from the project's callers:
// a list of a given virtual length whose pages are asked for when first read and filled by Load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Telerik.Windows.Data
{
    public class VirtualQueryableCollectionViewItemsLoadingEventArgs : EventArgs
    {
        public VirtualQueryableCollectionViewItemsLoadingEventArgs(int startIndex, int itemCount)
        {
            StartIndex = startIndex;
            ItemCount = itemCount;
        }

        public int StartIndex { get; private set; }

        public int ItemCount { get; private set; }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// A list of <see cref="VirtualItemCount"/> slots. Reading a slot not loaded yet raises
    /// <see cref="ItemsLoading"/> for its page; <see cref="Load"/> fills slots. Sorting and filtering
    /// are left to whoever loads the pages: changing the descriptors empties the slots.
    /// </summary>
    public class VirtualQueryableCollectionView : IList, INotifyCollectionChanged, INotifyPropertyChanged, IDisposable, ICollectionView
    {
        private readonly List<object> slots = new List<object>();
        private readonly HashSet<int> requestedPages = new HashSet<int>();
        private int loadSize = 50;

        public VirtualQueryableCollectionView()
        {
            SortDescriptors = new SortDescriptorCollection();
            FilterDescriptors = new CompositeFilterDescriptorCollection();
            SortDescriptors.DescriptorsChanged += (s, e) => Refresh();
            FilterDescriptors.DescriptorsChanged += (s, e) => Refresh();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<VirtualQueryableCollectionViewItemsLoadingEventArgs> ItemsLoading;

        public SortDescriptorCollection SortDescriptors { get; private set; }

        public CompositeFilterDescriptorCollection FilterDescriptors { get; private set; }

        /// <summary>How many items a page asked for holds.</summary>
        public int LoadSize
        {
            get { return loadSize; }
            set { loadSize = Math.Max(1, value); OnPropertyChanged("LoadSize"); }
        }

        public int VirtualItemCount
        {
            get
            {
                return slots.Count;
            }

            set
            {
                value = Math.Max(0, value);
                if (value == slots.Count)
                {
                    return;
                }
                if (value < slots.Count)
                {
                    slots.RemoveRange(value, slots.Count - value);
                }
                else
                {
                    slots.AddRange(new object[value - slots.Count]);
                }
                OnPropertyChanged("VirtualItemCount");
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>The items loaded so far.</summary>
        public IEnumerable SourceCollection { get { return slots.Where(i => i != null).ToList(); } }

        public int Count { get { return slots.Count; } }

        public bool IsReadOnly { get { return true; } }

        public bool IsFixedSize { get { return false; } }

        object ICollection.SyncRoot { get { return this; } }

        bool ICollection.IsSynchronized { get { return false; } }

        /// <summary>The item at the index, loading its page first when it isn't loaded yet.</summary>
        public object GetItemAt(int index)
        {
            return this[index];
        }

        public object this[int index]
        {
            get
            {
                if (slots[index] == null)
                {
                    RequestPage(index / loadSize);
                }
                return slots[index];
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>Puts loaded items in their slots from startIndex on, growing the list if needed.</summary>
        public void Load(int startIndex, IEnumerable items)
        {
            int index = startIndex;
            foreach (var item in items)
            {
                if (index >= slots.Count)
                {
                    slots.Add(item);
                }
                else
                {
                    slots[index] = item;
                }
                index++;
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>Forgets the loaded items, so their pages are asked for again.</summary>
        public void Refresh()
        {
            Clear();
        }

        public void Clear()
        {
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i] = null;
            }
            requestedPages.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public int IndexOf(object value)
        {
            return value == null ? -1 : slots.IndexOf(value);
        }

        public bool Contains(object value)
        {
            return IndexOf(value) >= 0;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < slots.Count; i++)
            {
                yield return this[i];
            }
        }

        public void CopyTo(Array array, int index)
        {
            foreach (var item in this)
            {
                array.SetValue(item, index++);
            }
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>The view's current item: a position among the slots, the item at it read as a slot is.</summary>
        private int currentPosition = -1;

        public event CurrentChangingEventHandler CurrentChanging;

        public event EventHandler CurrentChanged;

        public System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>Filtering is left to whoever loads the pages (the filter descriptors).</summary>
        public Predicate<object> Filter { get { return null; } set { throw new NotSupportedException(); } }

        public bool CanFilter { get { return false; } }

        public SortDescriptionCollection SortDescriptions { get; } = new SortDescriptionCollection();

        public bool CanSort { get { return false; } }

        public bool CanGroup { get { return false; } }

        public System.Collections.ObjectModel.ObservableCollection<GroupDescription> GroupDescriptions { get; } = new System.Collections.ObjectModel.ObservableCollection<GroupDescription>();

        public System.Collections.ObjectModel.ReadOnlyObservableCollection<object> Groups { get { return null; } }

        public bool IsEmpty { get { return slots.Count == 0; } }

        public object CurrentItem { get { return currentPosition >= 0 && currentPosition < slots.Count ? this[currentPosition] : null; } }

        public int CurrentPosition { get { return currentPosition; } }

        public bool IsCurrentAfterLast { get { return currentPosition >= slots.Count; } }

        public bool IsCurrentBeforeFirst { get { return currentPosition < 0; } }

        IEnumerable ICollectionView.SourceCollection { get { return SourceCollection; } }

        /// <summary>Nothing is deferred: the slots are refreshed when the descriptors change.</summary>
        public IDisposable DeferRefresh()
        {
            // Returns an empty stream whose Dispose does nothing, so no refresh is held back or
            // run at the end of the scope. This differs from the ICollectionView contract, under
            // which changes made before the returned object is disposed are merged into one
            // refresh.
            return new System.IO.MemoryStream(0);
        }

        public bool MoveCurrentTo(object item)
        {
            return MoveCurrentToPosition(IndexOf(item));
        }

        public bool MoveCurrentToFirst()
        {
            return MoveCurrentToPosition(0);
        }

        public bool MoveCurrentToLast()
        {
            return MoveCurrentToPosition(slots.Count - 1);
        }

        public bool MoveCurrentToNext()
        {
            return MoveCurrentToPosition(currentPosition + 1);
        }

        public bool MoveCurrentToPrevious()
        {
            return MoveCurrentToPosition(currentPosition - 1);
        }

        public bool MoveCurrentToPosition(int position)
        {
            position = Math.Max(-1, Math.Min(position, slots.Count));
            if (position != currentPosition)
            {
                var args = new CurrentChangingEventArgs();
                CurrentChanging?.Invoke(this, args);
                if (args.Cancel)
                {
                    return false;
                }
                currentPosition = position;
                CurrentChanged?.Invoke(this, EventArgs.Empty);
            }
            return CurrentItem != null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ItemsLoading = null;
                slots.Clear();
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            CollectionChanged?.Invoke(this, args);
        }

        private void RequestPage(int page)
        {
            if (!requestedPages.Add(page))
            {
                return;
            }
            int start = page * loadSize;
            var args = new VirtualQueryableCollectionViewItemsLoadingEventArgs(start, Math.Min(loadSize, slots.Count - start));
            ItemsLoading?.Invoke(this, args);
            if (args.Cancel)
            {
                requestedPages.Remove(page);
            }
        }
    }

    /// <summary>The typed view: its loaded items are of type T.</summary>
    public class VirtualQueryableCollectionView<T> : VirtualQueryableCollectionView
    {
    }
}
