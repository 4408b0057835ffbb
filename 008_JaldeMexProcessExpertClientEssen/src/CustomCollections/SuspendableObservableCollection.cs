/*
 * Holds back an ObservableCollection's CollectionChanged events in a queue while notifications are
 * suspended and replays them on resume. It also adds range adds that skip existing items, range
 * removes, comparer-ordered inserts and in-place sorting. The overridden OnCollectionChanged is
 * the single gate, so every change is queued while suspended, including the Add that SortedAdd
 * raises by hand. PropertyChanged for Count and Item[] is never deferred. Callers wrap bulk work
 * in SuspendNotification and ResumeNotification.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.CustomCollections
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    public class SuspendableObservableCollection<T> : ObservableCollection<T>
    {
        private volatile bool isnotificationSuspended;
        private readonly Queue<NotifyCollectionChangedEventArgs> notificationQueue = new Queue<NotifyCollectionChangedEventArgs>();


        public SuspendableObservableCollection()
        {
        }

        public bool IsNotificationSuspended
        {
            get
            {
                return this.isnotificationSuspended;
            }
        }

        public SuspendableObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }

        public void ResumeNotification()
        {
            // If any queued event is a Reset, only the Reset events are raised and the queued Add,
            // Remove and Move events are dropped, because a Reset makes listeners reread the whole
            // list; otherwise all queued events are raised in their original order.
            var hasReset = notificationQueue.Any(m => m.Action == NotifyCollectionChangedAction.Reset);
            while (this.notificationQueue.Count > 0)
            {
                var notification = this.notificationQueue.Dequeue();
                if (!hasReset || notification.Action == NotifyCollectionChangedAction.Reset)
                {
                    base.OnCollectionChanged(notification);
                }
            }

            this.isnotificationSuspended = false;
        }

        public void ForceReset()
        {
            this.notificationQueue.Clear();
            this.isnotificationSuspended = false;
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            // Notifications stay suspended after this call, whether or not they were suspended
            // before it.
            this.isnotificationSuspended = true;
        }

        public void SuspendNotification()
        {
            this.isnotificationSuspended = true;
        }

        public void AddRange(IEnumerable<T> list)
        {
            if (list == null)
                return;

            // Where is evaluated lazily, so Contains runs for each item after the earlier ones
            // were added. A value repeated in the input is therefore added once: adding [2, 2, 3]
            // to [1] gives [1, 2, 3].
            foreach (T t in list.Where(item => !this.Contains(item)))
            {
                Add(t);
            }
        }

        public void RemoveRange(IEnumerable<T> list)
        {
            if (list == null)
                return;

            foreach (T t in list)
            {
                Remove(t);
            }
        }

        public void AddSortedRange(IEnumerable<T> list, IComparer<T> comparer)
        {
            if (list == null)
                return;
            foreach (var item in list.Where(item => !this.Contains(item)))
            {
                SortedAdd(item, comparer);
            }
        }

        public void Sort<TKey>(Func<T, TKey> keySelector)
        {
            InternalSort(Items.OrderBy(keySelector));
        }

        public void SortDescending<TKey>(Func<T, TKey> keySelector)
        {
            InternalSort(Items.OrderByDescending(keySelector));
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            InternalSort(Items.OrderBy(keySelector, comparer));
        }

        private void InternalSort(IEnumerable<T> sortedItems)
        {
            var sortedItemsList = sortedItems.ToList();

            foreach (var item in sortedItemsList)
            {
                // Handling items in sorted order puts each one at its final index. For [c, a, b],
                // a moves from 1 to 0, giving [a, c, b], then b moves from 2 to 1, giving [a, b,
                // c]. Each Move raises a notification or queues it.
                Move(IndexOf(item), sortedItemsList.IndexOf(item));
            }

        }


        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (this.isnotificationSuspended)
            {
                this.notificationQueue.Enqueue(e);
            }
            else
            {
                base.OnCollectionChanged(e);
            }
        }

        public void SortedAdd(T item, IComparer<T> comparer)
        {

            if (comparer == null)
            {
                comparer = Comparer<T>.Default;
            }

            int index = 0;


            // The scan stops at the first element that is not less than the item, so the item goes
            // before existing equal elements: 3 inserted into [1, 3, 5] lands at index 1.
            while (index < this.Items.Count && comparer.Compare(this.Items[index], item) < 0)
            {
                index++;
            }

            // Inserting into Items skips InsertItem and its events, so the notifications are
            // raised by hand below. The Add goes through the overridden OnCollectionChanged and so
            // respects suspension.
            this.Items.Insert(index, item);

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

    }
}
