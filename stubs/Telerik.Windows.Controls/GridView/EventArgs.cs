// Stands in for the outside WPF control suite (the event data of its grids), written from the project's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public enum GridViewEditAction
    {
        Commit,
        Cancel
    }

    public enum GroupingEventAction
    {
        Grouped,
        Ungrouped
    }

    /// <summary>Event data a handler can cancel.</summary>
    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }

    public class GridViewSortingEventArgs : CancelRoutedEventArgs
    {
        public GridViewSortingEventArgs(GridViewDataControl dataControl, GridViewColumn column, SortingState oldState, SortingState newState)
        {
            DataControl = dataControl;
            Column = column;
            OldSortingState = oldState;
            NewSortingState = newState;
        }

        public GridViewDataControl DataControl { get; private set; }

        public GridViewColumn Column { get; private set; }

        public SortingState OldSortingState { get; private set; }

        public SortingState NewSortingState { get; set; }

        public bool IsMultipleColumnSorting { get; set; }
    }

    public class GridViewSortedEventArgs : EventArgs
    {
        public GridViewSortedEventArgs(GridViewDataControl dataControl, GridViewColumn column)
        {
            DataControl = dataControl;
            Column = column;
        }

        public GridViewDataControl DataControl { get; private set; }

        public GridViewColumn Column { get; private set; }
    }

    public class GridViewFilteringEventArgs : CancelRoutedEventArgs
    {
        public GridViewFilteringEventArgs(GridViewDataControl dataControl, GridViewColumn column)
        {
            DataControl = dataControl;
            Column = column;
        }

        public GridViewDataControl DataControl { get; private set; }

        public GridViewColumn Column { get; private set; }
    }

    public class GridViewFilteredEventArgs : EventArgs
    {
        public GridViewFilteredEventArgs(GridViewDataControl dataControl, GridViewColumn column)
        {
            DataControl = dataControl;
            Column = column;
        }

        public GridViewDataControl DataControl { get; private set; }

        public GridViewColumn Column { get; private set; }
    }

    public class GridViewGroupingEventArgs : CancelRoutedEventArgs
    {
        public GridViewGroupingEventArgs(GridViewDataControl dataControl, IGroupDescriptor descriptor, GroupingEventAction action)
        {
            DataControl = dataControl;
            GroupDescriptor = descriptor;
            Action = action;
        }

        public GridViewDataControl DataControl { get; private set; }

        public IGroupDescriptor GroupDescriptor { get; private set; }

        public GroupingEventAction Action { get; private set; }
    }

    public class GridViewGroupedEventArgs : EventArgs
    {
        public GridViewGroupedEventArgs(GridViewDataControl dataControl, IGroupDescriptor descriptor, GroupingEventAction action)
        {
            DataControl = dataControl;
            GroupDescriptor = descriptor;
            Action = action;
        }

        public GridViewDataControl DataControl { get; private set; }

        public IGroupDescriptor GroupDescriptor { get; private set; }

        public GroupingEventAction Action { get; private set; }
    }

    public class GridViewBeginningEditRoutedEventArgs : CancelRoutedEventArgs
    {
        public GridViewBeginningEditRoutedEventArgs(GridViewCell cell)
        {
            Cell = cell;
        }

        public GridViewCell Cell { get; private set; }

        public GridViewRowItem Row { get { return Cell.ParentRow; } }
    }

    public class GridViewPreparingCellForEditEventArgs : EventArgs
    {
        public GridViewPreparingCellForEditEventArgs(GridViewCell cell)
        {
            Cell = cell;
        }

        public GridViewCell Cell { get; private set; }

        public GridViewColumn Column { get { return Cell.Column; } }

        public GridViewRowItem Row { get { return Cell.ParentRow; } }

        /// <summary>The element the cell is edited with.</summary>
        public FrameworkElement EditingElement { get { return Cell.Content as FrameworkElement; } }
    }

    public class GridViewCellValidatingEventArgs : CancelRoutedEventArgs
    {
        public GridViewCellValidatingEventArgs(GridViewCell cell, object oldValue, object newValue)
        {
            Cell = cell;
            OldValue = oldValue;
            NewValue = newValue;
            IsValid = true;
        }

        public GridViewCell Cell { get; private set; }

        public GridViewRowItem Row { get { return Cell.ParentRow; } }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }

        public bool IsValid { get; set; }

        public object ErrorMessage { get; set; }
    }

    public class GridViewCellEditEndedEventArgs : EventArgs
    {
        public GridViewCellEditEndedEventArgs(GridViewCell cell, GridViewEditAction editAction, object oldData, object newData)
        {
            Cell = cell;
            EditAction = editAction;
            OldData = oldData;
            NewData = newData;
        }

        public GridViewCell Cell { get; private set; }

        public GridViewEditAction EditAction { get; private set; }

        public object OldData { get; private set; }

        public object NewData { get; private set; }
    }

    public class GridViewRowEditEndedEventArgs : EventArgs
    {
        public GridViewRowEditEndedEventArgs(GridViewRowItem row, GridViewEditAction editAction)
        {
            Row = row;
            EditAction = editAction;
        }

        public GridViewRowItem Row { get; private set; }

        public GridViewEditAction EditAction { get; private set; }

        public object EditedItem { get { return Row != null ? Row.Item : null; } }
    }

    public class GridViewCurrentCellChangedEventArgs : RoutedEventArgs
    {
        public GridViewCurrentCellChangedEventArgs(GridViewDataControl dataControl, GridViewCell oldCell, GridViewCell newCell)
        {
            DataControl = dataControl;
            OldCell = oldCell;
            NewCell = newCell;
        }

        public GridViewDataControl DataControl { get; private set; }

        public GridViewCell OldCell { get; private set; }

        public GridViewCell NewCell { get; private set; }
    }

    public class GridViewSelectedCellsChangingEventArgs : CancelRoutedEventArgs
    {
        public GridViewSelectedCellsChangingEventArgs(IList<GridViewCellBase> added, IList<GridViewCellBase> removed)
        {
            AddedCells = added;
            RemovedCells = removed;
        }

        public IList<GridViewCellBase> AddedCells { get; private set; }

        public IList<GridViewCellBase> RemovedCells { get; private set; }
    }

    public class GridViewSelectedCellsChangedEventArgs : EventArgs
    {
        public GridViewSelectedCellsChangedEventArgs(IList<GridViewCellBase> added, IList<GridViewCellBase> removed)
        {
            AddedCells = added;
            RemovedCells = removed;
        }

        public IList<GridViewCellBase> AddedCells { get; private set; }

        public IList<GridViewCellBase> RemovedCells { get; private set; }
    }

    public class GridViewDistinctValuesLoadingEventArgs : EventArgs
    {
        public GridViewDistinctValuesLoadingEventArgs(GridViewDataControl dataControl, GridViewColumn column)
        {
            DataControl = dataControl;
            Column = column;
        }

        public GridViewDataControl DataControl { get; private set; }

        public GridViewColumn Column { get; private set; }

        /// <summary>Values a handler supplies instead of the grid's own.</summary>
        public System.Collections.IEnumerable ItemsSource { get; set; }

        public bool Cancel { get; set; }
    }

    public class FilterOperatorsLoadingEventArgs : EventArgs
    {
        public FilterOperatorsLoadingEventArgs(GridViewColumn column)
        {
            Column = column;
            AvailableOperators = Enum.GetValues(typeof(FilterOperator)).Cast<FilterOperator>().ToList();
            DefaultOperator1 = FilterOperator.IsEqualTo;
            DefaultOperator2 = FilterOperator.IsEqualTo;
        }

        public GridViewColumn Column { get; private set; }

        public IList<FilterOperator> AvailableOperators { get; private set; }

        public FilterOperator DefaultOperator1 { get; set; }

        public FilterOperator DefaultOperator2 { get; set; }
    }

    public class ColumnWidthChangingEventArgs : CancelRoutedEventArgs
    {
        public ColumnWidthChangingEventArgs(GridViewColumn column, GridViewLength newWidth)
        {
            Column = column;
            OriginalWidth = column.Width;
            NewWidth = newWidth;
        }

        public GridViewColumn Column { get; private set; }

        public GridViewLength OriginalWidth { get; private set; }

        public GridViewLength NewWidth { get; private set; }
    }

    public class RowLoadedEventArgs : EventArgs
    {
        public RowLoadedEventArgs(GridViewRowItem row, GridViewDataControl dataControl)
        {
            Row = row;
            DataElement = row.Item;
            GridViewDataControl = dataControl;
        }

        public GridViewRowItem Row { get; private set; }

        public object DataElement { get; private set; }

        public GridViewDataControl GridViewDataControl { get; private set; }
    }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; private set; }
    }

    public class GroupRowEventArgs : EventArgs
    {
        public GroupRowEventArgs(GroupHeaderRow row)
        {
            Row = row;
        }

        public GroupHeaderRow Row { get; private set; }
    }
}
