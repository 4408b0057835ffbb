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

    /// <summary>Event data about one column.</summary>
    public class GridViewColumnEventArgs : CancelRoutedEventArgs
    {
        public GridViewColumnEventArgs(GridViewColumn column)
        {
            Column = column;
        }

        public GridViewColumn Column { get; private set; }
    }

    /// <summary>Event data about one cell.</summary>
    public class GridViewCellEventArgs : CancelRoutedEventArgs
    {
        public GridViewCellEventArgs(GridViewCell cell)
        {
            Cell = cell;
        }

        public GridViewCell Cell { get; private set; }

        public GridViewRowItem Row { get { return Cell.ParentRow; } }
    }

    public class GridViewSortingEventArgs : GridViewColumnEventArgs
    {
        public GridViewSortingEventArgs(GridViewColumn column, SortingState newState)
            : base(column)
        {
            NewSortingState = newState;
        }

        public SortingState NewSortingState { get; set; }

        public bool IsMultipleColumnSorting { get; set; }
    }

    public class GridViewFilteringEventArgs : GridViewColumnEventArgs
    {
        public GridViewFilteringEventArgs(GridViewColumn column)
            : base(column)
        {
        }
    }

    public class GridViewFilteredEventArgs : GridViewColumnEventArgs
    {
        public GridViewFilteredEventArgs(GridViewColumn column)
            : base(column)
        {
        }
    }

    public class GridViewDistinctValuesLoadingEventArgs : GridViewColumnEventArgs
    {
        public GridViewDistinctValuesLoadingEventArgs(GridViewColumn column)
            : base(column)
        {
        }

        /// <summary>Values a handler supplies instead of the grid's own.</summary>
        public System.Collections.IEnumerable ItemsSource { get; set; }
    }

    public class FilterOperatorsLoadingEventArgs : GridViewColumnEventArgs
    {
        public FilterOperatorsLoadingEventArgs(GridViewColumn column)
            : base(column)
        {
            // Every value of the enum is offered whatever the column's data type, whereas the real
            // grid offers only the operators that suit the column's type, such as no text
            // operators for a numeric column.
            AvailableOperators = Enum.GetValues(typeof(FilterOperator)).Cast<FilterOperator>().ToList();
        }

        public IList<FilterOperator> AvailableOperators { get; private set; }

        public FilterOperator DefaultOperator1 { get; set; }

        public FilterOperator DefaultOperator2 { get; set; }
    }

    public class ColumnWidthChangingEventArgs : GridViewColumnEventArgs
    {
        public ColumnWidthChangingEventArgs(GridViewColumn column, GridViewLength newWidth)
            : base(column)
        {
            NewWidth = newWidth;
        }

        public GridViewLength NewWidth { get; private set; }
    }

    public class GridViewGroupingEventArgs : CancelRoutedEventArgs
    {
        public GridViewGroupingEventArgs(IGroupDescriptor descriptor, GroupingEventAction action)
        {
            GroupDescriptor = descriptor;
            Action = action;
        }

        public IGroupDescriptor GroupDescriptor { get; private set; }

        public GroupingEventAction Action { get; private set; }
    }

    public class GridViewGroupedEventArgs : GridViewGroupingEventArgs
    {
        public GridViewGroupedEventArgs(IGroupDescriptor descriptor, GroupingEventAction action)
            : base(descriptor, action)
        {
        }
    }

    public class GridViewBeginningEditRoutedEventArgs : GridViewCellEventArgs
    {
        public GridViewBeginningEditRoutedEventArgs(GridViewCell cell)
            : base(cell)
        {
        }
    }

    public class GridViewPreparingCellForEditEventArgs : GridViewCellEventArgs
    {
        public GridViewPreparingCellForEditEventArgs(GridViewCell cell)
            : base(cell)
        {
        }
    }

    public class GridViewCellValidatingEventArgs : GridViewCellEventArgs
    {
        public GridViewCellValidatingEventArgs(GridViewCell cell, object oldValue, object newValue)
            : base(cell)
        {
            OldValue = oldValue;
            NewValue = newValue;
            IsValid = true;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }

        public bool IsValid { get; set; }

        public object ErrorMessage { get; set; }
    }

    public class GridViewCellEditEndedEventArgs : GridViewCellEventArgs
    {
        public GridViewCellEditEndedEventArgs(GridViewCell cell, GridViewEditAction editAction, object oldData)
            : base(cell)
        {
            EditAction = editAction;
            OldData = oldData;
        }

        public GridViewEditAction EditAction { get; private set; }

        public object OldData { get; private set; }
    }

    public class GridViewCurrentCellChangedEventArgs : RoutedEventArgs
    {
        public GridViewCurrentCellChangedEventArgs(GridViewCell newCell)
        {
            NewCell = newCell;
        }

        public GridViewCell NewCell { get; private set; }
    }

    public class GridViewSelectedCellsChangingEventArgs : CancelRoutedEventArgs
    {
    }

    public class GridViewSelectedCellsChangedEventArgs : RoutedEventArgs
    {
    }

    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; private set; }
    }

    public class RowLoadedEventArgs : RowEventArgs
    {
        public RowLoadedEventArgs(GridViewRowItem row)
            : base(row)
        {
        }
    }

    public class GridViewRowEditEndedEventArgs : RowEventArgs
    {
        public GridViewRowEditEndedEventArgs(GridViewRowItem row)
            : base(row)
        {
        }

        public object EditedItem { get { return Row != null ? Row.Item : null; } }
    }

    public class GroupRowEventArgs : RowEventArgs
    {
        public GroupRowEventArgs(GroupHeaderRow row)
            : base(row)
        {
        }
    }
}
