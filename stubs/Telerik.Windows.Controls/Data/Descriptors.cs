// Stands in for the outside WPF control suite (its data descriptors), written from the project's callers:
// filter, sort and group descriptors that really apply to the items of a view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Telerik.Windows.Data
{
    public enum FilterOperator
    {
        IsLessThan, IsLessThanOrEqualTo, IsEqualTo, IsNotEqualTo, IsGreaterThanOrEqualTo, IsGreaterThan,
        StartsWith, EndsWith, Contains, DoesNotContain, IsContainedIn, IsNotContainedIn,
        IsNull, IsNotNull, IsEmpty, IsNotEmpty
    }

    public enum FilterCompositionLogicalOperator
    {
        And,
        Or
    }

    /// <summary>A condition on items; <see cref="IsSatisfiedBy"/> is how views apply it.</summary>
    public interface IFilterDescriptor : INotifyPropertyChanged
    {
        /// <summary>
        /// Telerik's own filter descriptors build a LINQ filter expression for the view to run; in
        /// this stub views test each item through this method instead.
        /// </summary>
        bool IsSatisfiedBy(object item);
    }

    public interface ISortDescriptor : INotifyPropertyChanged
    {
        ListSortDirection SortDirection { get; set; }

        /// <summary>The key an item is sorted by.</summary>
        object GetKey(object item);
    }

    public interface IGroupDescriptor : INotifyPropertyChanged
    {
        ListSortDirection? SortDirection { get; set; }

        object DisplayContent { get; set; }

        object GetKey(object item);
    }

    /// <summary>Reads (dotted) member paths from items and compares values the way the filters need.</summary>
    public static class MemberAccess
    {
        public static object GetValue(object item, string member)
        {
            if (string.IsNullOrEmpty(member))
            {
                return item;
            }
            foreach (var part in member.Split('.'))
            {
                if (item == null)
                {
                    return null;
                }
                var property = TypeDescriptor.GetProperties(item).Find(part, false);
                item = property != null ? property.GetValue(item) : null;
            }
            return item;
        }

        public static int Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            if (a.GetType() != b.GetType() && b is IConvertible && a is IConvertible)
            {
                try
                {
                    b = Convert.ChangeType(b, a.GetType(), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
                }
            }
            var comparable = a as IComparable;
            return comparable != null ? comparable.CompareTo(b) : string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }
    }

    public abstract class DescriptorBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, string name)
        {
            if (!Equals(field, value))
            {
                field = value;
                OnPropertyChanged(name);
            }
        }

        protected virtual void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class OperatorValueFilterDescriptorBase : DescriptorBase, IFilterDescriptor
    {
        private FilterOperator filterOperator;
        private object value;
        private bool isCaseSensitive;

        public FilterOperator Operator { get { return filterOperator; } set { Set(ref filterOperator, value, "Operator"); } }

        public object Value { get { return value; } set { Set(ref this.value, value, "Value"); } }

        public bool IsCaseSensitive { get { return isCaseSensitive; } set { Set(ref isCaseSensitive, value, "IsCaseSensitive"); } }

        /// <summary>A filter without a value only acts when its operator needs none.</summary>
        public bool IsActive
        {
            get { return Value != null || Operator >= FilterOperator.IsNull; }
        }

        protected virtual object GetMemberValue(object item)
        {
            return item;
        }

        public virtual bool IsSatisfiedBy(object item)
        {
            var actual = GetMemberValue(item);
            var comparison = IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
            string text = actual == null ? null : Convert.ToString(actual, CultureInfo.CurrentCulture);
            string wanted = Value == null ? null : Convert.ToString(Value, CultureInfo.CurrentCulture);
            switch (Operator)
            {
                case FilterOperator.IsNull: return actual == null;
                case FilterOperator.IsNotNull: return actual != null;
                case FilterOperator.IsEmpty: return text == string.Empty;
                case FilterOperator.IsNotEmpty: return text != string.Empty;
                case FilterOperator.StartsWith: return text != null && text.StartsWith(wanted ?? string.Empty, comparison);
                case FilterOperator.EndsWith: return text != null && text.EndsWith(wanted ?? string.Empty, comparison);
                case FilterOperator.Contains: return text != null && text.IndexOf(wanted ?? string.Empty, comparison) >= 0;
                case FilterOperator.DoesNotContain: return text == null || text.IndexOf(wanted ?? string.Empty, comparison) < 0;
                case FilterOperator.IsContainedIn: return text != null && wanted != null && wanted.IndexOf(text, comparison) >= 0;
                case FilterOperator.IsNotContainedIn: return text == null || wanted == null || wanted.IndexOf(text, comparison) < 0;
            }
            int order = actual is string || Value is string
                ? string.Compare(text, wanted, comparison)
                : MemberAccess.Compare(actual, Value);
            switch (Operator)
            {
                case FilterOperator.IsEqualTo: return order == 0;
                case FilterOperator.IsNotEqualTo: return order != 0;
                case FilterOperator.IsLessThan: return order < 0;
                case FilterOperator.IsLessThanOrEqualTo: return order <= 0;
                case FilterOperator.IsGreaterThan: return order > 0;
                default: return order >= 0;
            }
        }
    }

    public class FilterDescriptor : OperatorValueFilterDescriptorBase
    {
        private string member;

        public FilterDescriptor(string member, FilterOperator filterOperator, object value, bool isCaseSensitive)
        {
            this.member = member;
            Operator = filterOperator;
            Value = value;
            IsCaseSensitive = isCaseSensitive;
        }

        public string Member { get { return member; } set { Set(ref member, value, "Member"); } }

        protected override object GetMemberValue(object item)
        {
            return MemberAccess.GetValue(item, Member);
        }
    }

    public class SortDescriptor : DescriptorBase, ISortDescriptor
    {
        private string member;
        private ListSortDirection sortDirection;

        public string Member { get { return member; } set { Set(ref member, value, "Member"); } }

        public ListSortDirection SortDirection { get { return sortDirection; } set { Set(ref sortDirection, value, "SortDirection"); } }

        public virtual object GetKey(object item)
        {
            return MemberAccess.GetValue(item, Member);
        }
    }

    /// <summary>An observable list of descriptors whose changes can be held back and raised as one reset.</summary>
    public class DescriptorCollection<T> : ObservableCollection<T>
    {
        private int suspended;
        private bool changedWhileSuspended;

        /// <summary>Raised when the descriptors or any descriptor's settings change.</summary>
        public event EventHandler DescriptorsChanged;

        /// <summary>Tells the listeners to apply the descriptors again.</summary>
        public void Reset()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>Adds the descriptors with one reset notification.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            suspended++;
            foreach (var item in items.ToList())
            {
                Add(item);
            }
            if (--suspended == 0 && changedWhileSuspended)
            {
                changedWhileSuspended = false;
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                RaiseChanged();
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Watch(item, true);
        }

        protected override void RemoveItem(int index)
        {
            Watch(this[index], false);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            Watch(this[index], false);
            base.SetItem(index, item);
            Watch(item, true);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                Watch(item, false);
            }
            base.ClearItems();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (suspended > 0)
            {
                changedWhileSuspended = true;
                return;
            }
            base.OnCollectionChanged(e);
            RaiseChanged();
        }

        private void Watch(T item, bool on)
        {
            var notifying = item as INotifyPropertyChanged;
            if (notifying != null)
            {
                notifying.PropertyChanged -= OnItemChanged;
                if (on)
                {
                    notifying.PropertyChanged += OnItemChanged;
                }
            }
        }

        private void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if (suspended > 0)
            {
                changedWhileSuspended = true;
                return;
            }
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            DescriptorsChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SortDescriptorCollection : DescriptorCollection<ISortDescriptor>
    {
    }

    public class CompositeFilterDescriptorCollection : DescriptorCollection<IFilterDescriptor>
    {
        /// <summary>True when the item passes every descriptor.</summary>
        public bool IsSatisfiedBy(object item)
        {
            // Descriptors are always joined with And here; Telerik's
            // CompositeFilterDescriptorCollection has a LogicalOperator that can join them with
            // Or.
            return this.All(d => d.IsSatisfiedBy(item));
        }
    }

    public class GroupDescriptorCollection : DescriptorCollection<IGroupDescriptor>
    {
    }

    public interface IGroup
    {
        object Key { get; }

        IEnumerable Items { get; }

        int ItemCount { get; }

        ReadOnlyCollection<IGroup> Subgroups { get; }
    }

    /// <summary>A group of items sharing one key, possibly split into subgroups.</summary>
    internal sealed class ItemGroup : IGroup
    {
        public ItemGroup(object key, IList<object> items, IList<IGroup> subgroups)
        {
            Key = key;
            Items = new ReadOnlyCollection<object>(items);
            Subgroups = new ReadOnlyCollection<IGroup>(subgroups ?? new List<IGroup>());
        }

        public object Key { get; private set; }

        public IEnumerable Items { get; private set; }

        public int ItemCount { get { return ((ICollection)Items).Count; } }

        public ReadOnlyCollection<IGroup> Subgroups { get; private set; }

        /// <summary>Splits items by the descriptors, one level per descriptor.</summary>
        public static IList<IGroup> Build(IEnumerable<object> items, IList<IGroupDescriptor> descriptors, int level = 0)
        {
            var result = new List<IGroup>();
            if (level >= descriptors.Count)
            {
                return result;
            }
            var descriptor = descriptors[level];
            var groups = items.GroupBy(descriptor.GetKey).ToList();
            if (descriptor.SortDirection.HasValue)
            {
                groups.Sort((a, b) => MemberAccess.Compare(a.Key, b.Key) * (descriptor.SortDirection == ListSortDirection.Ascending ? 1 : -1));
            }
            foreach (var g in groups)
            {
                var list = g.ToList();
                result.Add(new ItemGroup(g.Key, list, Build(list, descriptors, level + 1)));
            }
            return result;
        }
    }
}
