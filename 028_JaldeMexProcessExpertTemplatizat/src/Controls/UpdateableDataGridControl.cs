/*
 * A data grid that allows cell editing only for rows whose item is IEditable and reports
 * CanRename, and gives the old value back to the item when an edit is cancelled. Two object-valued
 * properties scroll a given item into view and then, on a background dispatcher pass once its row
 * can exist, start editing it: BringIntoViewAndEditObject for IRenamable items,
 * BringIntoViewObject for IEditable items whose Edit flag is set.
 * IsSizeSynchronizedWithCurrentItem decides whether visibility changes save or load user settings
 * under the grid's Uid. When that flag changes, it also asks the enclosing explorer node to match
 * the grid's width.
 */
using System;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls.DataGrid;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.WinApi;
using JaldeMex.ProcessExpert.Utilities.WPF;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using IEditable = JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.IEditable;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    using Application = System.Windows.Application;
    public class UpdateableDataGridControl : BaseDataGridControl
    {
        public static readonly DependencyProperty BringIntoViewObjectProperty =
            DependencyProperty.Register("BringIntoViewObject", typeof (object), typeof (UpdateableDataGridControl),
                                        new FrameworkPropertyMetadata(null, OnBringIntoViewObjectChanged));

        public static readonly DependencyProperty BringIntoViewAndEditObjectProperty =
            DependencyProperty.Register("BringIntoViewAndEditObject", typeof (object), typeof (UpdateableDataGridControl),
                                        new FrameworkPropertyMetadata(null, OnBringIntoViewAndEditObjectChanged));

        public static readonly DependencyProperty IsSizeSynchronizedWithCurrentItemProperty =
          DependencyProperty.Register("IsSizeSynchronizedWithCurrentItem", typeof(bool), typeof(UpdateableDataGridControl),
                                      new FrameworkPropertyMetadata(false, OnIsSizeSynchronizedWithCurrentItemChanged));

        public UpdateableDataGridControl()
        {
            BeginningEdit += UpdateableDataGridControlBeginningEdit;
            CellEditEnded += UpdateableDataGridControlCellEditEnded;
            // The visibility handler acts only while Uid keeps this value, so settings are saved
            // and loaded under this fixed key.
            Uid = "GT_UpdatableExplorerGrid";
            this.IsVisibleChanged += UpdateableDataGridControlIsVisibleChanged;
         }

        private void UpdateableDataGridControlIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var NewSender = sender as UpdateableDataGridControl;

            if (NewSender != null)
            {
                if (NewSender.Uid == "GT_UpdatableExplorerGrid")
                {
                    // When synchronized, every visibility change, showing or hiding, saves the
                    // current settings; otherwise every change loads the stored ones.
                    if (this.IsSizeSynchronizedWithCurrentItem == true)
                    {
                        UserPreferences.SaveUserSettings(NewSender, NewSender.Uid);
                    }
                    else
                    {
                        UserPreferences.LoadUserSettings(NewSender, NewSender.Uid);
                    }
                }
            }

            
        }

        private void UpdateableDataGridControlCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Only a cancelled edit is handled; every other edit action returns here.
            if (e.EditAction != GridViewEditAction.Cancel) return;
            var edit = (e.Cell.ParentRow.Item as IEditable);
            // OldData holds the cell value from before the edit; its text is handed to
            // CancelRename so the item can restore it.
            if (edit != null && edit.CanRename())
                edit.CancelRename(e.OldData.ToString());
        }
        
        private void UpdateableDataGridControlBeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            var edit = (e.Row.Item as IEditable);
            // An edit is cancelled before it starts when the row's item is not IEditable or cannot
            // be renamed; this check also applies to the BeginEdit calls made by the deferred edit
            // helpers below.
            if (edit == null || edit.CanRename() == false)
                e.Cancel = true;

        }

        private static void OnBringIntoViewAndEditObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var columnExplorer = (UpdateableDataGridControl) d;
            // A null value is ignored, and the callback runs only when the value changes, so
            // starting an edit on the same item again needs the property set to another value
            // first.
            if (e.NewValue == null) return;
            int index = columnExplorer.Items.IndexOf(e.NewValue);
            columnExplorer.BringIndexIntoView(index);

            // Scrolling comes first and the edit is queued at background priority so layout can
            // create the row before GetRowForItem looks for it; if no row is found, nothing is
            // edited.
            DispatchHelper.DispatcherQueueBackground(() => SelectAndBeginEditRow(columnExplorer,e));
        }

        private static void SelectAndBeginEditRow(UpdateableDataGridControl columnExplorer, DependencyPropertyChangedEventArgs e)
        {
            var item = e.NewValue;
            var row = columnExplorer.GetRowForItem(item);
            if (row == null)
                return;
            // Only IRenamable items are edited: the row is selected and switched to edit mode, and
            // its first cell is made current so BeginEdit starts in column 0.
            if (item is IRenamable)
            {
                row.IsSelected = true;
                row.IsInEditMode = true;
                row.Cells[0].IsCurrent = true;
                columnExplorer.BeginEdit();
            }
        }

        private static void OnBringIntoViewObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var columnExplorer = (UpdateableDataGridControl) d;
            if (e.NewValue == null) return;
            int index = columnExplorer.Items.IndexOf(e.NewValue);
            columnExplorer.BringIndexIntoView(index);

            DispatchHelper.DispatcherQueueBackground(() => SelectAndEditColumnComments(columnExplorer,e));
        }

        private static void SelectAndEditColumnComments(UpdateableDataGridControl columnExplorer, DependencyPropertyChangedEventArgs e)
        {
            var item = e.NewValue;
            var row = columnExplorer.GetRowForItem(item);
            if (row == null)
                return;
            var edit = item as IEditable;
            // Unlike the rename path, the row is not selected; the first cell is made current and
            // editing starts only for an IEditable item whose Edit flag is set.
            if (edit != null && edit.Edit)
            {
                row.Cells[0].IsCurrent = true;
                columnExplorer.BeginEdit();
            }
        }

        public object BringIntoViewAndEditObject
        {
            get { return GetValue(BringIntoViewAndEditObjectProperty); }
            set { SetValue(BringIntoViewAndEditObjectProperty, value); }
        }

        public object BringIntoViewObject
        {
            get { return GetValue(BringIntoViewObjectProperty); }
            set { SetValue(BringIntoViewObjectProperty, value); }
        }

        public bool IsSizeSynchronizedWithCurrentItem
        {
           get
           {
             return (bool)GetValue(IsSizeSynchronizedWithCurrentItemProperty);
           }
           set
           {
             SetValue(IsSizeSynchronizedWithCurrentItemProperty, value);
           } 
        }

        private static void OnIsSizeSynchronizedWithCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
          var table = (UpdateableDataGridControl)d;
          var parent = VisualTreeHelperEx.FindVisualAncestorOfType<JaldeMex.ProcessExpert.Controls.Explorer.ExplorerNodeControl>(table);
          // Without an ExplorerNodeControl ancestor there is nothing to resize.
          if (parent == null) return;
          // Turning synchronization on captures the grid's current ActualWidth; turning it off
          // passes NaN, which ForceWidth ignores, so the explorer keeps the width it has.
          var newSize = (bool) (e.NewValue) ? table.ActualWidth : double.NaN;
          Application.Current.Dispatcher.BeginInvoke(
            new Action(() => {
              table.ForceWidth(parent, newSize);
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// ForceWidth will recursively try to change the size of the Column Explorer until is has the same size as the table.
        /// If the Width proposed is unreachable (like double.NaN), it will just not resize anything.
        /// </summary>
        public void ForceWidth(JaldeMex.ProcessExpert.Controls.Explorer.ExplorerNodeControl sender, double width)
        {
          Application.Current.Dispatcher.BeginInvoke(
            new Action(() => {
              // NaN and positive infinity both end the chain without resizing.
              if (double.IsNaN(width)) return;
              if (double.IsPositiveInfinity(width)) return;
              var diffWidth = Math.Abs(ActualWidth - width);
              // The target must equal the grid's own current ActualWidth within 0.00001; otherwise
              // the call queues itself again with the grid's present width. For example, asked for
              // 300 while the grid is 280, it retries with 280, which matches on the next pass if
              // the grid has not changed.
              if (diffWidth > 0.00001) {
                ForceWidth(sender, ActualWidth);
                return;
              }
              var data = new JaldeMex.ProcessExpert.Controls.Resizing.ResizeThumbDragData();
              data.ProposedSize = width;
              // The delta is the growth the explorer needs, applied as a drag of its right edge; a
              // grid of 300 and an explorer of 260 give +40.
              data.DragDeltaChange = width - sender.ActualWidth;
              data.ResizeDirection = ResizeDirection.Right;
              sender.ChangeWidth(data);
            }), System.Windows.Threading.DispatcherPriority.Background);
        }
    }
}
