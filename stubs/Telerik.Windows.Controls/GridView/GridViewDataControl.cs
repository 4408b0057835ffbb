// Stands in for the outside WPF control suite (its data grid and tree list), written from the project's callers:
// items held in a collection view that the sort, filter and group descriptors really apply to; rows, cells,
// selection, editing and events keep their state; nothing is drawn beyond the plain items template.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>An items control whose items go through a sorted, filtered and grouped view.</summary>
    public class DataControl : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(DataControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DataControl)d).OnSelectedItemChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(DataControl), new PropertyMetadata(false));

        private readonly ObservableCollection<object> selectedItems = new ObservableCollection<object>();
        private bool selecting;

        public DataControl()
        {
            SortDescriptors = new SortDescriptorCollection();
            FilterDescriptors = new CompositeFilterDescriptorCollection();
            GroupDescriptors = new GroupDescriptorCollection();
            Items = new DataItemCollection(SortDescriptors, FilterDescriptors, GroupDescriptors);
            selectedItems.CollectionChanged += (s, e) => OnSelectedItemsChanged(e.NewItems, e.OldItems);
        }

        public new DataItemCollection Items { get; private set; }

        public SortDescriptorCollection SortDescriptors { get; private set; }

        public CompositeFilterDescriptorCollection FilterDescriptors { get; private set; }

        public GroupDescriptorCollection GroupDescriptors { get; private set; }

        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }

        public ObservableCollection<object> SelectedItems { get { return selectedItems; } }

        public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }

        public event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        public void SelectAll()
        {
            Select(Items);
        }

        /// <summary>Adds the items to the selection.</summary>
        public void Select(IEnumerable items)
        {
            foreach (var item in items.Cast<object>().Where(i => !selectedItems.Contains(i)).ToList())
            {
                selectedItems.Add(item);
            }
        }

        public void UnselectAll()
        {
            selectedItems.Clear();
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            selectedItems.Clear();
            Items.SetSource(newValue);
        }

        private void OnSelectedItemChanged(object oldItem, object newItem)
        {
            if (selecting)
            {
                return;
            }
            selecting = true;
            selectedItems.Clear();
            if (newItem != null)
            {
                selectedItems.Add(newItem);
            }
            selecting = false;
            RaiseSelectionChanged(newItem == null ? new object[0] : new[] { newItem }, oldItem == null ? new object[0] : new[] { oldItem });
        }

        private void OnSelectedItemsChanged(IList added, IList removed)
        {
            if (selecting)
            {
                return;
            }
            selecting = true;
            SelectedItem = selectedItems.FirstOrDefault();
            selecting = false;
            RaiseSelectionChanged(added ?? new object[0], removed ?? new object[0]);
        }

        private void RaiseSelectionChanged(IList added, IList removed)
        {
            foreach (var row in Rows)
            {
                row.IsSelected = selectedItems.Contains(row.Item);
            }
            SelectionChanged?.Invoke(this, new SelectionChangeEventArgs(this, added.Cast<object>().ToList(), removed.Cast<object>().ToList()));
        }

        /// <summary>The row containers made so far.</summary>
        internal IEnumerable<GridViewRowItem> Rows
        {
            get { return base.Items.Cast<object>().Select(i => ItemContainerGenerator.ContainerFromItem(i)).OfType<GridViewRowItem>(); }
        }
    }

    public class SelectionChangeEventArgs : EventArgs
    {
        public SelectionChangeEventArgs(object source, IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = new ReadOnlyCollection<object>(addedItems);
            RemovedItems = new ReadOnlyCollection<object>(removedItems);
        }

        public ReadOnlyCollection<object> AddedItems { get; private set; }

        public ReadOnlyCollection<object> RemovedItems { get; private set; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>The common part of the grid and the tree list: columns, rows, cells, editing and the data events.</summary>
    public class GridViewDataControl : DataControl
    {
        public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register(
            "AutoGenerateColumns", typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(true));

        public static readonly DependencyProperty RowDetailsTemplateProperty = DependencyProperty.Register(
            "RowDetailsTemplate", typeof(DataTemplate), typeof(GridViewDataControl), new PropertyMetadata(null));

        private GridViewCell currentCell;

        public GridViewDataControl()
        {
            Columns = new GridViewColumnCollection(this);
            KeyboardCommandProvider = new DefaultKeyboardCommandProvider(this);
        }

        public GridViewColumnCollection Columns { get; private set; }

        public bool AutoGenerateColumns { get { return (bool)GetValue(AutoGenerateColumnsProperty); } set { SetValue(AutoGenerateColumnsProperty, value); } }

        public DataTemplate RowDetailsTemplate { get { return (DataTemplate)GetValue(RowDetailsTemplateProperty); } set { SetValue(RowDetailsTemplateProperty, value); } }

        public IKeyboardCommandProvider KeyboardCommandProvider { get; set; }

        /// <summary>The cell that has the keyboard focus in the grid.</summary>
        public GridViewCell CurrentCell
        {
            get
            {
                return currentCell;
            }

            internal set
            {
                if (currentCell == value || !RaiseSelectedCellsChanging())
                {
                    return;
                }
                var old = currentCell;
                currentCell = value;
                if (old != null)
                {
                    old.IsCurrent = false;
                }
                CurrentCellChanged?.Invoke(this, new GridViewCurrentCellChangedEventArgs(value));
                RaiseSelectedCellsChanged();
            }
        }

        public event EventHandler<GridViewSortingEventArgs> Sorting;

        public event EventHandler<GridViewFilteringEventArgs> Filtering;

        public event EventHandler<GridViewFilteredEventArgs> Filtered;

        public event EventHandler<GridViewGroupingEventArgs> Grouping;

        public event EventHandler<GridViewGroupedEventArgs> Grouped;

        public event EventHandler<GridViewBeginningEditRoutedEventArgs> BeginningEdit;

        public event EventHandler<GridViewPreparingCellForEditEventArgs> PreparingCellForEdit;

        public event EventHandler<GridViewCellValidatingEventArgs> CellValidating;

        public event EventHandler<GridViewCellEditEndedEventArgs> CellEditEnded;

        public event EventHandler<GridViewRowEditEndedEventArgs> RowEditEnded;

        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        public event EventHandler<GridViewCurrentCellChangedEventArgs> CurrentCellChanged;

        public event EventHandler<GridViewSelectedCellsChangingEventArgs> SelectedCellsChanging;

        public event EventHandler<GridViewSelectedCellsChangedEventArgs> SelectedCellsChanged;

        public event EventHandler<GridViewDistinctValuesLoadingEventArgs> DistinctValuesLoading;

        public event EventHandler<FilterOperatorsLoadingEventArgs> FilterOperatorsLoading;

        public event EventHandler<ColumnWidthChangingEventArgs> ColumnWidthChanging;

        public event EventHandler<GroupRowEventArgs> GroupRowIsExpandedChanged;

        /// <summary>Sorts by a column as a header click would: raises Sorting, then applies the new state unless cancelled or handled.</summary>
        public void SortBy(GridViewColumn column, SortingState newState)
        {
            var args = new GridViewSortingEventArgs(column, newState);
            Sorting?.Invoke(this, args);
            if (args.Cancel || args.Handled)
            {
                return;
            }
            foreach (var old in SortDescriptors.OfType<ColumnSortDescriptor>().Where(d => d.Column == column).ToList())
            {
                SortDescriptors.Remove(old);
            }
            column.SortingState = args.NewSortingState;
            if (args.NewSortingState != SortingState.None)
            {
                if (!args.IsMultipleColumnSorting)
                {
                    SortDescriptors.Clear();
                    foreach (var c in Columns.Where(c => c != column))
                    {
                        c.SortingState = SortingState.None;
                    }
                }
                SortDescriptors.Add(new ColumnSortDescriptor
                {
                    Column = column,
                    SortDirection = args.NewSortingState == SortingState.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending
                });
            }
        }

        /// <summary>Groups by a column as the group panel would: raises Grouping, then applies it unless cancelled.</summary>
        public void GroupBy(ColumnGroupDescriptor descriptor, GroupingEventAction action)
        {
            var args = new GridViewGroupingEventArgs(descriptor, action);
            Grouping?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            if (action == GroupingEventAction.Ungrouped)
            {
                GroupDescriptors.Remove(descriptor);
            }
            else if (!GroupDescriptors.Contains(descriptor))
            {
                GroupDescriptors.Add(descriptor);
            }
            Grouped?.Invoke(this, new GridViewGroupedEventArgs(descriptor, action));
        }

        /// <summary>Gives the distinct values of a column for its filter list, unless a handler supplies them.</summary>
        public IEnumerable GetDistinctValues(GridViewColumn column)
        {
            var args = new GridViewDistinctValuesLoadingEventArgs(column);
            DistinctValuesLoading?.Invoke(this, args);
            if (args.Cancel)
            {
                return new object[0];
            }
            return args.ItemsSource ?? Items.Cast<object>().Select(column.GetValueForItem).Distinct().ToList();
        }

        /// <summary>The operators offered in a column's filter, as handlers trim them.</summary>
        public IList<FilterOperator> GetFilterOperators(GridViewColumn column)
        {
            var args = new FilterOperatorsLoadingEventArgs(column);
            FilterOperatorsLoading?.Invoke(this, args);
            return args.AvailableOperators;
        }

        internal void ApplyColumnFilter(IColumnFilterDescriptor descriptor)
        {
            var args = new GridViewFilteringEventArgs(descriptor.Column);
            Filtering?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            if (descriptor.IsActive && !FilterDescriptors.Contains(descriptor))
            {
                FilterDescriptors.Add(descriptor);
            }
            else if (!descriptor.IsActive)
            {
                FilterDescriptors.Remove(descriptor);
            }
            Filtered?.Invoke(this, new GridViewFilteredEventArgs(descriptor.Column));
        }

        public void SetColumnWidth(GridViewColumn column, GridViewLength width)
        {
            var args = new ColumnWidthChangingEventArgs(column, width);
            ColumnWidthChanging?.Invoke(this, args);
            if (!args.Cancel)
            {
                column.Width = width;
            }
        }

        /// <summary>The row shown for an item, or null while none is made.</summary>
        public GridViewRow GetRowForItem(object item)
        {
            return item == null ? null : ItemContainerGenerator.ContainerFromItem(item) as GridViewRow;
        }

        public void BringIndexIntoView(int index)
        {
            // Only a row that has already been generated is brought into view here, and an index
            // with no row yet does nothing, unlike the real grid, which scrolls to the index and
            // creates the row.
            if (index >= 0 && index < Items.Count)
            {
                GetRowForItem(Items[index])?.BringIntoView();
            }
        }

        public void ScrollIntoViewAsync(object item, Action<FrameworkElement> scrollFinishedCallback)
        {
            // The callback receives null whenever the item has no generated row yet, because this
            // stub does not scroll to create one, unlike the real grid, which scrolls first and
            // then passes the row.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var row = GetRowForItem(item);
                row?.BringIntoView();
                scrollFinishedCallback?.Invoke(row);
            }));
        }

        /// <summary>Puts the current cell in edit mode; false when not allowed or cancelled.</summary>
        public bool BeginEdit()
        {
            return CurrentCell != null && CurrentCell.BeginEdit();
        }

        public bool CommitEdit()
        {
            return CurrentCell == null || CurrentCell.CommitEdit();
        }

        public bool CancelEdit()
        {
            return CurrentCell == null || CurrentCell.CancelEdit();
        }

        internal bool RaiseBeginningEdit(GridViewCell cell)
        {
            if (IsReadOnly || cell.Column == null || cell.Column.IsReadOnly)
            {
                return false;
            }
            var args = new GridViewBeginningEditRoutedEventArgs(cell);
            BeginningEdit?.Invoke(this, args);
            if (args.Cancel)
            {
                return false;
            }
            PreparingCellForEdit?.Invoke(this, new GridViewPreparingCellForEditEventArgs(cell));
            return true;
        }

        internal bool RaiseCellValidating(GridViewCell cell, object newValue)
        {
            var args = new GridViewCellValidatingEventArgs(cell, cell.Value, newValue);
            CellValidating?.Invoke(this, args);
            return args.IsValid;
        }

        internal void RaiseCellEditEnded(GridViewCell cell, GridViewEditAction action, object oldData)
        {
            CellEditEnded?.Invoke(this, new GridViewCellEditEndedEventArgs(cell, action, oldData));
            RowEditEnded?.Invoke(this, new GridViewRowEditEndedEventArgs(cell.ParentRow));
        }

        /// <summary>Asks the handlers before the selected cells change; true when they may.</summary>
        internal bool RaiseSelectedCellsChanging()
        {
            var args = new GridViewSelectedCellsChangingEventArgs();
            SelectedCellsChanging?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void RaiseSelectedCellsChanged()
        {
            SelectedCellsChanged?.Invoke(this, new GridViewSelectedCellsChangedEventArgs());
        }

        internal void RaiseGroupRowIsExpandedChanged(GroupHeaderRow row)
        {
            GroupRowIsExpandedChanged?.Invoke(this, new GroupRowEventArgs(row));
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is GridViewRow;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow();
        }

        /// <summary>Makes the row's cells, one per visible column, and raises RowLoaded.</summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var row = (GridViewRow)element;
            row.Attach(this, item);
            RowLoaded?.Invoke(this, new RowLoadedEventArgs(row));
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            ((GridViewRow)element).Attach(null, null);
            base.ClearContainerForItemOverride(element, item);
        }

        /// <summary>Makes a column per public property of the first item when asked to.</summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // Columns come from the first item's properties, so an empty source produces no
            // columns in this stub, while the real grid can generate them from the source's item
            // type even when it holds no items.
            if (AutoGenerateColumns && Columns.Count == 0 && Items.Count > 0)
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(Items[0]))
                {
                    Columns.Add(new GridViewDataColumn
                    {
                        UniqueName = property.Name,
                        Header = property.DisplayName,
                        DataMemberBinding = new System.Windows.Data.Binding(property.Name)
                    });
                }
            }
        }
    }
}
