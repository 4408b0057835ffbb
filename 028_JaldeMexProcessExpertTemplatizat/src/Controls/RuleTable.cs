/*
 * DataGrid for rule tables whose columns are kept in step with a ColumnsSource collection through
 * a RulesTableColumnsAdapter. InitializeColumns lays out a header column from ColumnBinder, then
 * the given rule columns, then a last column from ColumnBinder. Setting ColumnsSource disposes the
 * previous adapter and, if ColumnBinder is already set, creates a new one; its added and deleted
 * columns are inserted into or removed from Columns. All column headers share one height, which
 * ResizeColumns applies to every header found in the visual tree.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class RuleTable : DataGrid
    {
        public static readonly DependencyProperty MouseOverColumnProperty = DependencyProperty.Register("MouseOverColumn",
                                                                       typeof(bool),
                                                                       typeof(RuleTable),
                                                                       new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty ColumnBinderProperty = DependencyProperty.Register("ColumnBinder",
                                                                        typeof(RulesTableBinder),
                                                                        typeof(RuleTable),
                                                                        new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource",
                                                                    typeof(INotifyCollectionChanged), 
                                                                    typeof(RuleTable),
                                                                    new FrameworkPropertyMetadata(null, OnColumnsSourceChanged));

        #region Fields
        /// <summary>
        /// Replaced on each ColumnsSource change; its events insert columns into and remove columns
        /// from this grid.
        /// </summary>
        private RulesTableColumnsAdapter columnsAdapter;
        /// <summary>
        /// Last height applied to the headers, reused when columns are added.
        /// </summary>
        private double sharedColumnsHeight = 80;
        /// <summary>
        /// Cache of header elements found in the visual tree; passing NaN to ResizeColumns clears
        /// it.
        /// </summary>
        private List<DataGridColumnHeader> columnHeaders;
        #endregion

        #region Properties
        public RulesTableBinder ColumnBinder
        {
            get { return (RulesTableBinder)GetValue(ColumnBinderProperty); }
            set { SetValue(ColumnBinderProperty, value); }
        }

        public bool MouseOverColumn
        {
            get { return (bool)this.GetValue(MouseOverColumnProperty); }
            set { this.SetValue(MouseOverColumnProperty, value); }
        }

        public INotifyCollectionChanged ColumnsSource
        {
            get { return (INotifyCollectionChanged)GetValue(ColumnsSourceProperty); }
            set
            {
                // Null clears the local value instead of storing null, so a style or default value
                // can apply again.
                if (value == null)
                    ClearValue(ColumnsSourceProperty);
                else
                    SetValue(ColumnsSourceProperty, value);
            }
        }
        #endregion

        #region Methods
        internal void InitializeColumns(ObservableCollection<DataGridRuleColumn> collection)
        {
            // The header column must come first, because added columns are inserted one position
            // after their source index.
            RegisterDefaultColumns();

            foreach (var column in collection)
            {
                Columns.Add(column);
            }

            RegisterLastColumn();

        }

        private void RegisterLastColumn()
        {
            var lastColumn = ColumnBinder.NewLastColumn();
            Columns.Add(lastColumn);
        }

        private void RegisterDefaultColumns()
        {
            var headerColumn = ColumnBinder.NewHeaderColumn();
            Columns.Add(headerColumn);
        }

        private static void OnColumnsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (RuleTable)d;
            var oldValue = (INotifyCollectionChanged)e.OldValue;
            var newValue = (INotifyCollectionChanged)e.NewValue;
            // The old adapter is unhooked and disposed only if both the old value and the adapter
            // exist; a new adapter is made only for a non-null value.
            if (oldValue != null && grid.columnsAdapter != null)
            {
                grid.columnsAdapter.ItemAdded -= grid.OnColumnsAdapterItemAdded;
                grid.columnsAdapter.ItemDeleted -= grid.OnColumnsAdapterItemDeleted;
                grid.columnsAdapter.Dispose();
            }

            if (newValue != null)
            {
                grid.OnColumnsSourceChanged(newValue);
            }
        }

        private void OnColumnsSourceChanged(INotifyCollectionChanged newValue)
        {
            // Without a ColumnBinder no adapter is created, so ColumnsSource must be set after
            // ColumnBinder for the columns to track it.
            if (ColumnBinder == null)
            {
                return;
            }

            if (newValue != null)
            {
                columnsAdapter = new RulesTableColumnsAdapter(this, ColumnBinder.Context.ViewFrame, newValue);
                columnsAdapter.ItemAdded += OnColumnsAdapterItemAdded;
                columnsAdapter.ItemDeleted += OnColumnsAdapterItemDeleted;
            }
        }

        private void OnColumnsAdapterItemAdded(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The +1 skips the header column, so an item added at source index 0 becomes grid
            // column 1. Only the first new item is taken.
            Columns.Insert(e.NewStartingIndex + 1, (DataGridColumn)e.NewItems[0]);
            RefreshColumnsHeight();
        }

        private void OnColumnsAdapterItemDeleted(object sender, NotifyCollectionChangedEventArgs e)
        {
            Columns.Remove((DataGridColumn)e.OldItems[0]);
        }

        internal void ResizeColumns(double newValue)
        {
            // NaN only drops the cached headers, so the next call searches the visual tree again.
            if (double.IsNaN(newValue))
            {
                columnHeaders = null;
                return;
            }

            // Example: ResizeColumns(120) stores 120, so a later RefreshColumnsHeight also sizes
            // new headers to 120.
            sharedColumnsHeight = newValue;
            if (columnHeaders == null)
            {
                columnHeaders = this.GetVisualChildCollection<DataGridColumnHeader>();
            }

            foreach (var row in columnHeaders)
            {
                row.Height = sharedColumnsHeight;
            }
        }

        internal void RefreshColumnsHeight()
        {
            // Deferred through the dispatcher, this reapplies the shared height to the headers and
            // then clears the header cache, so the next resize searches the visual tree again.
            DispatchHelper.DispatcherQueueBackground(() =>
                                                     {
                                                         ResizeColumns(sharedColumnsHeight);
                                                         ResizeColumns(double.NaN);
                                                     });
        }
        #endregion
    }
}
