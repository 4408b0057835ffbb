// Stands in for the outside WPF control suite (the per-column filters of its grids), written from the project's callers.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// A column's filter: an item passes when its column value is one of the chosen distinct values
    /// (if any are chosen) and meets the active field conditions.
    /// </summary>
    public class ColumnFilterDescriptor : DescriptorBase, IColumnFilterDescriptor
    {
        private readonly DistinctValuesFilter distinct;
        private readonly FieldConditions conditions;
        private int suspended;
        private bool changed;

        public ColumnFilterDescriptor(GridViewColumn column)
        {
            Column = column;
            distinct = new DistinctValuesFilter(this);
            conditions = new FieldConditions(this);
            distinct.PropertyChanged += (s, e) => Changed();
            conditions.PropertyChanged += (s, e) => Changed();
        }

        public GridViewColumn Column { get; private set; }

        public IDistinctValuesFilterDescriptor DistinctFilter { get { return distinct; } }

        public IFieldFilterDescriptor FieldFilter { get { return conditions; } }

        public bool IsActive { get { return distinct.Values.Count > 0 || conditions.IsActive; } }

        public void SuspendNotifications()
        {
            suspended++;
        }

        public void ResumeNotifications()
        {
            if (suspended > 0 && --suspended == 0 && changed)
            {
                changed = false;
                OnPropertyChanged("IsActive");
            }
        }

        /// <summary>Drops the chosen values and the field conditions.</summary>
        public void Clear()
        {
            SuspendNotifications();
            distinct.Values.Clear();
            conditions.Filter1.Value = null;
            conditions.Filter2.Value = null;
            changed = true;
            ResumeNotifications();
        }

        public bool IsSatisfiedBy(object item)
        {
            var value = Column.GetValueForItem(item);
            if (distinct.Values.Count > 0 && !distinct.FilterDescriptors.Any(d => d.IsSatisfiedBy(value)))
            {
                return false;
            }
            return conditions.IsSatisfiedBy(value);
        }

        private void Changed()
        {
            if (suspended > 0)
            {
                changed = true;
                return;
            }
            OnPropertyChanged("IsActive");
        }

        private sealed class DistinctValuesFilter : DescriptorBase, IDistinctValuesFilterDescriptor
        {
            public readonly ObservableCollection<object> Values = new ObservableCollection<object>();

            public DistinctValuesFilter(ColumnFilterDescriptor owner)
            {
                Values.CollectionChanged += (s, e) => OnPropertyChanged("DistinctValues");
            }

            public IEnumerable<object> DistinctValues { get { return Values; } }

            public IEnumerable<OperatorValueFilterDescriptorBase> FilterDescriptors
            {
                get { return Values.Select(v => new OperatorValueFilterDescriptorBase { Operator = FilterOperator.IsEqualTo, Value = v, IsCaseSensitive = true }).ToList(); }
            }

            public void AddDistinctValue(object value)
            {
                if (!Values.Contains(value))
                {
                    Values.Add(value);
                }
            }

        }

        private sealed class FieldConditions : DescriptorBase, IFieldFilterDescriptor
        {
            private FilterCompositionLogicalOperator logicalOperator;

            public FieldConditions(ColumnFilterDescriptor owner)
            {
                Filter1 = new OperatorValueFilterDescriptorBase { Operator = FilterOperator.IsEqualTo };
                Filter2 = new OperatorValueFilterDescriptorBase { Operator = FilterOperator.IsEqualTo };
                Filter1.PropertyChanged += (s, e) => OnPropertyChanged("Filter1");
                Filter2.PropertyChanged += (s, e) => OnPropertyChanged("Filter2");
            }

            public OperatorValueFilterDescriptorBase Filter1 { get; private set; }

            public OperatorValueFilterDescriptorBase Filter2 { get; private set; }

            public FilterCompositionLogicalOperator LogicalOperator
            {
                get { return logicalOperator; }
                set { Set(ref logicalOperator, value, "LogicalOperator"); }
            }

            public bool IsActive { get { return Filter1.IsActive || Filter2.IsActive; } }

            public bool IsSatisfiedBy(object value)
            {
                var active = new[] { Filter1, Filter2 }.Where(f => f.IsActive).ToList();
                if (active.Count == 0)
                {
                    return true;
                }
                return LogicalOperator == FilterCompositionLogicalOperator.And
                    ? active.All(f => f.IsSatisfiedBy(value))
                    : active.Any(f => f.IsSatisfiedBy(value));
            }
        }
    }

    /// <summary>The filter of a column bound to an item member.</summary>
    public class MemberColumnFilterDescriptor : ColumnFilterDescriptor
    {
        public MemberColumnFilterDescriptor(GridViewBoundColumnBase column)
            : base(column)
        {
        }

        public string Member { get { return ((GridViewBoundColumnBase)Column).MemberPath; } }
    }
}
