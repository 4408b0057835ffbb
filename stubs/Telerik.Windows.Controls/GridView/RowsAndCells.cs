// Stands in for the outside WPF control suite (the rows, cells and parts of its grids), written from the project's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>A cell of a grid row or header.</summary>
    public class GridViewCellBase : ContentControl
    {
        private bool isCurrent;

        public GridViewColumn Column { get; internal set; }

        public GridViewRowItem ParentRow { get; internal set; }

        /// <summary>Whether the cell has the grid's keyboard focus; setting it makes it the grid's current cell.</summary>
        public bool IsCurrent
        {
            get
            {
                return isCurrent;
            }

            set
            {
                var grid = ParentRow != null ? ParentRow.GridViewDataControl : null;
                var cell = this as GridViewCell;
                if (value && grid != null && cell != null)
                {
                    grid.CurrentCell = cell;
                    value = grid.CurrentCell == cell;
                }
                isCurrent = value;
            }
        }
    }

    /// <summary>A data cell: shows its column's value for the row's item and edits it.</summary>
    public class GridViewCell : GridViewCellBase
    {
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(
            "IsInEditMode", typeof(bool), typeof(GridViewCell), new PropertyMetadata(false));

        private object valueBeforeEdit;

        public object Value { get { return Column != null && ParentRow != null ? Column.GetValueForItem(ParentRow.Item) : null; } }

        public bool IsInEditMode { get { return (bool)GetValue(IsInEditModeProperty); } set { SetValue(IsInEditModeProperty, value); } }

        public bool HasValidationErrors { get; set; }

        /// <summary>The element the cell is being edited with, or null when not editing.</summary>
        public FrameworkElement GetEditingElement()
        {
            // Gives the cell's Content, which is the display value set when the row was attached,
            // so for a plain value this is null even in edit mode; the library instead puts in an
            // editor that the column creates.
            return IsInEditMode ? Content as FrameworkElement : null;
        }

        public bool BeginEdit()
        {
            var grid = ParentRow != null ? ParentRow.GridViewDataControl : null;
            if (IsInEditMode)
            {
                return true;
            }
            if (grid == null || !grid.RaiseBeginningEdit(this))
            {
                return false;
            }
            valueBeforeEdit = Value;
            IsCurrent = true;
            IsInEditMode = true;
            return true;
        }

        /// <summary>Validates the value now held and leaves edit mode when it is valid.</summary>
        public bool CommitEdit()
        {
            if (!IsInEditMode)
            {
                return true;
            }
            var grid = ParentRow.GridViewDataControl;
            // Validates the value read from the item through the column; this stub writes nothing
            // back from an editor before validating or raising the events, unlike the library,
            // which moves the edited value into the item on commit.
            HasValidationErrors = grid != null && !grid.RaiseCellValidating(this, Value);
            if (HasValidationErrors)
            {
                return false;
            }
            IsInEditMode = false;
            grid?.RaiseCellEditEnded(this, GridViewEditAction.Commit, valueBeforeEdit);
            return true;
        }

        public bool CancelEdit()
        {
            if (IsInEditMode)
            {
                IsInEditMode = false;
                HasValidationErrors = false;
                ParentRow.GridViewDataControl?.RaiseCellEditEnded(this, GridViewEditAction.Cancel, valueBeforeEdit);
            }
            return true;
        }
    }

    public class GridViewHeaderCell : GridViewCellBase
    {
    }

    /// <summary>A row of a grid, holding one cell per column.</summary>
    public class GridViewRowItem : Control
    {
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(GridViewRowItem), new PropertyMetadata(false, OnIsSelectedChanged));

        private readonly ObservableCollection<GridViewCellBase> cells = new ObservableCollection<GridViewCellBase>();

        public bool IsSelected { get { return (bool)GetValue(IsSelectedProperty); } set { SetValue(IsSelectedProperty, value); } }

        /// <summary>Whether the row holds the grid's current cell; setting it makes its first cell current.</summary>
        public bool IsCurrent
        {
            get
            {
                return cells.Any(c => c.IsCurrent);
            }

            set
            {
                if (value && !IsCurrent && cells.Count > 0)
                {
                    cells[0].IsCurrent = true;
                }
            }
        }

        public object Item { get; internal set; }

        public GridViewDataControl GridViewDataControl { get; internal set; }

        public IList<GridViewCellBase> Cells { get { return cells; } }

        internal void Attach(GridViewDataControl grid, object item)
        {
            GridViewDataControl = grid;
            Item = item;
            cells.Clear();
            if (grid != null)
            {
                foreach (var column in grid.Columns.Where(c => c.IsVisible))
                {
                    cells.Add(new GridViewCell { Column = column, ParentRow = this, Content = column.GetValueForItem(item) });
                }
                OnAttached();
            }
        }

        internal virtual void OnAttached()
        {
            IsSelected = GridViewDataControl.SelectedItems.Contains(Item);
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var row = (GridViewRowItem)d;
            var grid = row.GridViewDataControl;
            if (grid == null || row.Item == null || grid.SelectedItems.Contains(row.Item) == (bool)e.NewValue)
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                grid.SelectedItems.Add(row.Item);
            }
            else
            {
                grid.SelectedItems.Remove(row.Item);
            }
        }
    }

    public class GridViewRow : GridViewRowItem
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsExpanded", typeof(bool), typeof(GridViewRow), new PropertyMetadata(false, OnIsExpandedChanged));

        public bool IsExpanded { get { return (bool)GetValue(IsExpandedProperty); } set { SetValue(IsExpandedProperty, value); } }

        /// <summary>True while one of the row's cells is being edited; setting false commits them.</summary>
        public bool IsInEditMode
        {
            get
            {
                return Cells.OfType<GridViewCell>().Any(c => c.IsInEditMode);
            }

            set
            {
                if (!value)
                {
                    foreach (var cell in Cells.OfType<GridViewCell>())
                    {
                        cell.CommitEdit();
                    }
                }
                else if (!IsInEditMode)
                {
                    Cells.OfType<GridViewCell>().FirstOrDefault()?.BeginEdit();
                }
            }
        }

        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var row = (GridViewRow)d;
            (row.GridViewDataControl as RadTreeListView)?.RaiseRowIsExpandedChanged(row);
        }
    }

    /// <summary>The header row of a group; expanding it shows the group's rows.</summary>
    public class GroupHeaderRow : GridViewRowItem
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsExpanded", typeof(bool), typeof(GroupHeaderRow), new PropertyMetadata(true, (d, e) =>
            {
                var row = (GroupHeaderRow)d;
                row.GridViewDataControl?.RaiseGroupRowIsExpandedChanged(row);
            }));

        public bool IsExpanded { get { return (bool)GetValue(IsExpandedProperty); } set { SetValue(IsExpandedProperty, value); } }

        public IGroup Group { get; set; }
    }

    public class GridViewScrollViewer : ScrollViewer
    {
    }

    public class GridViewVirtualizingPanel : VirtualizingStackPanel
    {
    }

    public class GridViewCellsPanel : StackPanel
    {
    }

    /// <summary>Decides what grid keys do; the default one knows no special keys.</summary>
    public interface IKeyboardCommandProvider
    {
        IEnumerable<System.Windows.Input.ICommand> ProvideCommandsForKey(System.Windows.Input.Key key);
    }

    public class DefaultKeyboardCommandProvider : IKeyboardCommandProvider
    {
        public DefaultKeyboardCommandProvider(GridViewDataControl grid)
        {
            Grid = grid;
        }

        protected GridViewDataControl Grid { get; private set; }

        public virtual IEnumerable<System.Windows.Input.ICommand> ProvideCommandsForKey(System.Windows.Input.Key key)
        {
            return new List<System.Windows.Input.ICommand>();
        }
    }
}

namespace Telerik.Windows.Controls.TreeListView
{
    public class TreeListViewRow : Telerik.Windows.Controls.GridView.GridViewRow
    {
        /// <summary>The cell of the column bound to the given member.</summary>
        public Telerik.Windows.Controls.GridView.GridViewCell GetCellFromPropertyName(string propertyName)
        {
            return Cells.OfType<Telerik.Windows.Controls.GridView.GridViewCell>().FirstOrDefault(c =>
                c.Column is GridViewBoundColumnBase && ((GridViewBoundColumnBase)c.Column).MemberPath == propertyName);
        }
    }
}

namespace Telerik.Windows.Controls
{
    public class GridViewToggleButton : ToggleButton
    {
    }

    /// <summary>The grid.</summary>
    public class RadGridView : Telerik.Windows.Controls.GridView.GridViewDataControl
    {
        /// <summary>Whether the grid shows its busy indicator (while its rows load).</summary>
        public bool IsBusy { get; set; }

        /// <summary>Shows the rows of a group (its header row stays as is when not made).</summary>
        public void ExpandGroup(IGroup group)
        {
            // Only records the group's key in the set read by IsExpanded; no group header row or
            // item row changes, unlike the library, which shows the group's rows.
            SetGroupExpanded(group, true);
        }

        public void CollapseGroup(IGroup group)
        {
            SetGroupExpanded(group, false);
        }

        public void CollapseAllGroups()
        {
            foreach (IGroup group in Items.Groups)
            {
                SetGroupExpanded(group, false);
            }
        }

        public bool IsExpanded(IGroup group)
        {
            return group != null && expanded.Contains(group.Key);
        }

        private readonly HashSet<object> expanded = new HashSet<object>();

        private void SetGroupExpanded(IGroup group, bool value)
        {
            if (group == null)
            {
                return;
            }
            if (value)
            {
                expanded.Add(group.Key ?? this);
            }
            else
            {
                expanded.Remove(group.Key ?? this);
            }
        }
    }

    /// <summary>The tree list: a grid whose rows expand and collapse.</summary>
    public class RadTreeListView : Telerik.Windows.Controls.GridView.GridViewDataControl
    {
        public event EventHandler<RowEventArgs> RowIsExpandedChanged;

        public void ExpandAllHierarchyItems()
        {
            // Sets IsExpanded only on rows that already exist in Rows, so items with no row stay
            // as they were; the library expands every hierarchy item.
            SetAllExpanded(true);
        }

        public void CollapseAllHierarchyItems()
        {
            SetAllExpanded(false);
        }

        internal void RaiseRowIsExpandedChanged(Telerik.Windows.Controls.GridView.GridViewRow row)
        {
            RowIsExpandedChanged?.Invoke(this, new RowEventArgs(row));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new Telerik.Windows.Controls.TreeListView.TreeListViewRow();
        }

        private void SetAllExpanded(bool value)
        {
            foreach (var row in Rows.OfType<Telerik.Windows.Controls.GridView.GridViewRow>())
            {
                row.IsExpanded = value;
            }
        }
    }
}
