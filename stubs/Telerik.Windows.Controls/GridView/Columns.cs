// Stands in for the outside WPF control suite (its grid columns and column descriptors), written from the project's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public enum SortingState
    {
        None,
        Ascending,
        Descending
    }

    public enum GridViewLengthUnitType
    {
        Auto,
        Pixel,
        SizeToCells,
        SizeToHeader,
        Star
    }

    /// <summary>A column width: automatic, in pixels or a share of the rest (star).</summary>
    public struct GridViewLength : IEquatable<GridViewLength>
    {
        public GridViewLength(double value)
            : this(value, GridViewLengthUnitType.Pixel)
        {
        }

        public GridViewLength(double value, GridViewLengthUnitType unitType)
        {
            Value = unitType == GridViewLengthUnitType.Auto ? 1 : value;
            UnitType = unitType;
        }

        public static GridViewLength Auto { get { return new GridViewLength(1, GridViewLengthUnitType.Auto); } }

        public double Value { get; private set; }

        public GridViewLengthUnitType UnitType { get; private set; }

        /// <summary>The width in pixels; known only for pixel widths, since nothing is laid out.</summary>
        public double DesiredValue { get { return UnitType == GridViewLengthUnitType.Pixel ? Value : 0; } }

        public static implicit operator GridViewLength(double value)
        {
            return new GridViewLength(value);
        }

        public static bool operator ==(GridViewLength a, GridViewLength b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(GridViewLength a, GridViewLength b)
        {
            return !a.Equals(b);
        }

        public bool Equals(GridViewLength other)
        {
            return UnitType == other.UnitType && Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is GridViewLength && Equals((GridViewLength)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode() ^ (int)UnitType;
        }

        /// <summary>"Auto", "*", "2*" or the pixel count, invariant culture.</summary>
        public override string ToString()
        {
            switch (UnitType)
            {
                case GridViewLengthUnitType.Star:
                    return Value == 1 ? "*" : Value.ToString(CultureInfo.InvariantCulture) + "*";
                case GridViewLengthUnitType.Pixel:
                    return Value.ToString(CultureInfo.InvariantCulture);
                default:
                    return UnitType.ToString();
            }
        }
    }

    /// <summary>A column of a grid: header, templates, width, order, visibility, sorting and its filter.</summary>
    public class GridViewColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = Register("Header", typeof(object), null);
        public static readonly DependencyProperty CellTemplateProperty = Register("CellTemplate", typeof(DataTemplate), null);
        public static readonly DependencyProperty CellEditTemplateProperty = Register("CellEditTemplate", typeof(DataTemplate), null);
        public static readonly DependencyProperty UniqueNameProperty = Register("UniqueName", typeof(string), null);
        public static readonly DependencyProperty WidthProperty = Register("Width", typeof(GridViewLength), GridViewLength.Auto);
        public static readonly DependencyProperty DisplayIndexProperty = Register("DisplayIndex", typeof(int), -1);
        public static readonly DependencyProperty IsVisibleProperty = Register("IsVisible", typeof(bool), true);
        public static readonly DependencyProperty IsReadOnlyProperty = Register("IsReadOnly", typeof(bool), false);
        public static readonly DependencyProperty SortingStateProperty = Register("SortingState", typeof(SortingState), SortingState.None);
        public static readonly DependencyProperty ShowDistinctFiltersProperty = Register("ShowDistinctFilters", typeof(bool), true);
        public static readonly DependencyProperty IsFilterableProperty = Register("IsFilterable", typeof(bool), true);
        public static readonly DependencyProperty IsSortableProperty = Register("IsSortable", typeof(bool), true);

        private ColumnFilterDescriptor filterDescriptor;

        protected static DependencyProperty Register(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(GridViewColumn), new PropertyMetadata(defaultValue));
        }

        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }

        public bool IsFilterable { get { return (bool)GetValue(IsFilterableProperty); } set { SetValue(IsFilterableProperty, value); } }

        public bool IsSortable { get { return (bool)GetValue(IsSortableProperty); } set { SetValue(IsSortableProperty, value); } }

        public DataTemplate CellTemplate { get { return (DataTemplate)GetValue(CellTemplateProperty); } set { SetValue(CellTemplateProperty, value); } }

        public DataTemplate CellEditTemplate { get { return (DataTemplate)GetValue(CellEditTemplateProperty); } set { SetValue(CellEditTemplateProperty, value); } }

        /// <summary>The column's key; falls back to its name.</summary>
        public string UniqueName
        {
            get { return (string)GetValue(UniqueNameProperty) ?? Name; }
            set { SetValue(UniqueNameProperty, value); }
        }

        public GridViewLength Width { get { return (GridViewLength)GetValue(WidthProperty); } set { SetValue(WidthProperty, value); } }

        /// <summary>
        /// Non-pixel widths give 0 here because nothing is measured, unlike the real grid, where
        /// ActualWidth is the width the column received in layout, whatever its unit type.
        /// </summary>
        public double ActualWidth { get { return Width.DesiredValue; } }

        public int DisplayIndex { get { return (int)GetValue(DisplayIndexProperty); } set { SetValue(DisplayIndexProperty, value); } }

        public bool IsVisible { get { return (bool)GetValue(IsVisibleProperty); } set { SetValue(IsVisibleProperty, value); } }

        public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }

        public SortingState SortingState { get { return (SortingState)GetValue(SortingStateProperty); } set { SetValue(SortingStateProperty, value); } }

        /// <summary>Whether the column's filter offers its distinct values.</summary>
        public bool ShowDistinctFilters { get { return (bool)GetValue(ShowDistinctFiltersProperty); } set { SetValue(ShowDistinctFiltersProperty, value); } }

        /// <summary>The grid the column belongs to.</summary>
        public GridViewDataControl DataControl { get; internal set; }

        /// <summary>The column's own filter; the grid applies it while it is active.</summary>
        public IColumnFilterDescriptor ColumnFilterDescriptor
        {
            get
            {
                if (filterDescriptor == null)
                {
                    filterDescriptor = CreateFilterDescriptor();
                    filterDescriptor.PropertyChanged += (s, e) => DataControl?.ApplyColumnFilter(filterDescriptor);
                }
                return filterDescriptor;
            }
        }

        /// <summary>The value the column shows for an item.</summary>
        public virtual object GetValueForItem(object item)
        {
            return item;
        }

        public void ClearFilters()
        {
            ((ColumnFilterDescriptor)ColumnFilterDescriptor).Clear();
        }

        internal virtual ColumnFilterDescriptor CreateFilterDescriptor()
        {
            return new ColumnFilterDescriptor(this);
        }
    }

    /// <summary>A column bound to a member of the items.</summary>
    public class GridViewBoundColumnBase : GridViewColumn
    {
        public Binding DataMemberBinding { get; set; }

        /// <summary>The member path the column is bound to, else its unique name.</summary>
        public string MemberPath
        {
            get { return DataMemberBinding != null && DataMemberBinding.Path != null ? DataMemberBinding.Path.Path : UniqueName; }
        }

        public override object GetValueForItem(object item)
        {
            return MemberAccess.GetValue(item, MemberPath);
        }

        internal override ColumnFilterDescriptor CreateFilterDescriptor()
        {
            return new MemberColumnFilterDescriptor(this);
        }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase
    {
    }

    /// <summary>The columns of a grid, also found by unique name.</summary>
    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
        private readonly GridViewDataControl owner;

        public GridViewColumnCollection(GridViewDataControl owner)
        {
            this.owner = owner;
        }

        public GridViewColumn this[string uniqueName]
        {
            get { return this.FirstOrDefault(c => c.UniqueName == uniqueName); }
        }

        protected override void InsertItem(int index, GridViewColumn item)
        {
            item.DataControl = owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].DataControl = null;
            base.RemoveItem(index);
        }
    }

    /// <summary>Groups a grid's items by a column's values.</summary>
    public class ColumnGroupDescriptor : DescriptorBase, IGroupDescriptor
    {
        private GridViewColumn column;
        private ListSortDirection? sortDirection = ListSortDirection.Ascending;
        private object displayContent;

        public GridViewColumn Column { get { return column; } set { Set(ref column, value, "Column"); } }

        public ListSortDirection? SortDirection { get { return sortDirection; } set { Set(ref sortDirection, value, "SortDirection"); } }

        /// <summary>What the group panel shows; the column header unless set.</summary>
        public object DisplayContent
        {
            get { return displayContent ?? (column != null ? column.Header : null); }
            set { Set(ref displayContent, value, "DisplayContent"); }
        }

        public object GetKey(object item)
        {
            return column != null ? column.GetValueForItem(item) : item;
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>Sorts a grid's items by a column's values.</summary>
    public class ColumnSortDescriptor : DescriptorBase, ISortDescriptor
    {
        private GridViewColumn column;
        private ListSortDirection sortDirection;

        public GridViewColumn Column { get { return column; } set { Set(ref column, value, "Column"); } }

        public ListSortDirection SortDirection { get { return sortDirection; } set { Set(ref sortDirection, value, "SortDirection"); } }

        public object GetKey(object item)
        {
            return column != null ? column.GetValueForItem(item) : item;
        }
    }

    public interface IFieldFilterDescriptor : INotifyPropertyChanged
    {
        OperatorValueFilterDescriptorBase Filter1 { get; }

        OperatorValueFilterDescriptorBase Filter2 { get; }

        FilterCompositionLogicalOperator LogicalOperator { get; set; }
    }

    public interface IDistinctValuesFilterDescriptor : INotifyPropertyChanged
    {
        IEnumerable<object> DistinctValues { get; }

        /// <summary>One equality filter per chosen value.</summary>
        IEnumerable<OperatorValueFilterDescriptorBase> FilterDescriptors { get; }

        void AddDistinctValue(object value);
    }

    /// <summary>The filter of one column: chosen distinct values and up to two field conditions.</summary>
    public interface IColumnFilterDescriptor : IFilterDescriptor
    {
        GridViewColumn Column { get; }

        IDistinctValuesFilterDescriptor DistinctFilter { get; }

        IFieldFilterDescriptor FieldFilter { get; }

        bool IsActive { get; }

        void SuspendNotifications();

        void ResumeNotifications();
    }
}
