// Stands in for the outside WPF control suite (the item list of its grids), written from the project's callers:
// the items a grid shows, sorted, filtered and grouped through a collection view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The items of a data control: a collection view over its source, kept sorted, filtered and
    /// grouped by the control's descriptors.
    /// </summary>
    public class DataItemCollection : IList, INotifyCollectionChanged
    {
        private readonly SortDescriptorCollection sortDescriptors;
        private readonly CompositeFilterDescriptorCollection filterDescriptors;
        private readonly GroupDescriptorCollection groupDescriptors;
        private readonly ObservableCollection<object> groups = new ObservableCollection<object>();
        private ListCollectionView view;

        public DataItemCollection(SortDescriptorCollection sort, CompositeFilterDescriptorCollection filter, GroupDescriptorCollection group)
        {
            sortDescriptors = sort;
            filterDescriptors = filter;
            groupDescriptors = group;
            sort.DescriptorsChanged += (s, e) => Refresh();
            filter.DescriptorsChanged += (s, e) => Refresh();
            group.DescriptorsChanged += (s, e) => Refresh();
            Groups = new ReadOnlyObservableCollection<object>(groups);
            SetSource(null);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>The collection view the items go through.</summary>
        public ICollectionView CollectionView { get { return view; } }

        public IEnumerable SourceCollection { get; private set; }

        /// <summary>The type of the items, for new items and empty sources.</summary>
        public Type ItemType { get; set; }

        /// <summary>The top-level groups (<see cref="IGroup"/>) when the control is grouped, else empty.</summary>
        public ReadOnlyObservableCollection<object> Groups { get; private set; }

        public int Count { get { return view.Count; } }

        public object this[int index]
        {
            get { return view.GetItemAt(index); }
            set { throw new NotSupportedException(); }
        }

        public bool IsReadOnly { get { return true; } }

        public bool IsFixedSize { get { return false; } }

        object ICollection.SyncRoot { get { return this; } }

        bool ICollection.IsSynchronized { get { return false; } }

        internal void SetSource(IEnumerable source)
        {
            if (view != null)
            {
                ((INotifyCollectionChanged)view).CollectionChanged -= OnViewChanged;
            }
            SourceCollection = source;
            var list = source as IList ?? (source == null ? new List<object>() : source.Cast<object>().ToList());
            view = new ListCollectionView(list);
            ((INotifyCollectionChanged)view).CollectionChanged += OnViewChanged;
            Refresh();
        }

        /// <summary>Applies the descriptors again.</summary>
        public void Refresh()
        {
            if (view.IsEditingItem)
            {
                view.CommitEdit();
            }
            if (view.IsAddingNew)
            {
                view.CommitNew();
            }
            using (view.DeferRefresh())
            {
                view.Filter = filterDescriptors.Count == 0 ? null : new Predicate<object>(filterDescriptors.IsSatisfiedBy);
                var keys = groupDescriptors.Select(g => (Func<object, object>)g.GetKey)
                    .Concat(sortDescriptors.Select(s => (Func<object, object>)s.GetKey)).ToList();
                var directions = groupDescriptors.Select(g => g.SortDirection ?? ListSortDirection.Ascending)
                    .Concat(sortDescriptors.Select(s => s.SortDirection)).ToList();
                view.CustomSort = keys.Count == 0 ? null : new KeyComparer(keys, directions);
            }
            // Groups are rebuilt only when Refresh runs, so items added or edited in the source
            // afterwards keep the old grouping in this stub, unlike the real collection, which
            // keeps its groups current as items change.
            groups.Clear();
            if (groupDescriptors.Count > 0)
            {
                foreach (var g in ItemGroup.Build(view.Cast<object>(), groupDescriptors))
                {
                    groups.Add(g);
                }
            }
        }

        public void EditItem(object item)
        {
            view.EditItem(item);
        }

        public void CommitEdit()
        {
            view.CommitEdit();
        }

        public void CancelEdit()
        {
            view.CancelEdit();
        }

        public int IndexOf(object value)
        {
            return view.IndexOf(value);
        }

        public bool Contains(object value)
        {
            return view.Contains(value);
        }

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable)view).GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            foreach (var item in this)
            {
                array.SetValue(item, index++);
            }
        }

        /// <summary>
        /// Adding, inserting, removing and clearing always throw in this stub, and so does setting
        /// by index, while the real item collection passes such changes on to the grid's items.
        /// </summary>
        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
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

        private void OnViewChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        private sealed class KeyComparer : IComparer
        {
            private readonly IList<Func<object, object>> keys;
            private readonly IList<ListSortDirection> directions;

            public KeyComparer(IList<Func<object, object>> keys, IList<ListSortDirection> directions)
            {
                this.keys = keys;
                this.directions = directions;
            }

            public int Compare(object x, object y)
            {
                for (int i = 0; i < keys.Count; i++)
                {
                    int order = MemberAccess.Compare(keys[i](x), keys[i](y));
                    if (order != 0)
                    {
                        return directions[i] == ListSortDirection.Ascending ? order : -order;
                    }
                }
                return 0;
            }
        }
    }
}
