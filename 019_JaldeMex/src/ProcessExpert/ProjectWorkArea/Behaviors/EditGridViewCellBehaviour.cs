/*
 * Attached boolean properties that wire editing, keyboard, mouse and selection behaviour into
 * Telerik grid controls and their cells. Each property's change callback subscribes or
 * unsubscribes static handlers, so nothing happens until the property is set in markup or code.
 * Edits are refused on rows whose container view model is marked Deleted. Return and Tab end or
 * commit a cell edit, then refocus and select the row. A single plain click on an idle cell makes
 * its row the only selection, and a cell in edit mode suppresses its context menu.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using JaldeMex.ProcessExpert.Controls.DataGrid;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentViewer.ViewModels;
using JaldeMex.ProcessExpert.Project;
using System.Linq;
using ContextMenuEventArgs = System.Windows.Controls.ContextMenuEventArgs;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Behaviors
{
    public static class EditGridViewCellBehaviour
    {
        /// <summary>
        /// Attach to a GridViewDataControl. True hooks BeginningEdit so that edits on deleted
        /// containers are cancelled, and false unhooks it.
        /// </summary>
        public static readonly DependencyProperty IsBeginEditingProperty = DependencyProperty.RegisterAttached(
            "IsBeginEditing",
            typeof(bool),
            typeof(EditGridViewCellBehaviour),
            new PropertyMetadata(false, OnIsBeginEditingChanged));

        /// <summary>
        /// Attach to a cell. True hooks both PreviewKeyDown and KeyUp, so a Return press reaches
        /// the commit logic once on key down and again on key release.
        /// </summary>
        public static readonly DependencyProperty OnKeyPressedProperty = DependencyProperty.RegisterAttached(
            "OnKeyPressed",
            typeof(bool),
            typeof(EditGridViewCellBehaviour),
            new PropertyMetadata(false, OnKeyPressedEvent));

        /// <summary>
        /// Only the true value has an effect. The callback never removes the handlers.
        /// </summary>
        public static readonly DependencyProperty SubscribeMouseDownEventsProperty = DependencyProperty.RegisterAttached(
            "SubscribeMouseDownEvents",
            typeof(bool),
            typeof(EditGridViewCellBehaviour),
            new PropertyMetadata(false, OnSubscriptionChanged));

        /// <summary>
        /// The grid's selection is cleared each time the value changes from false to true. Setting
        /// true again while it is already true raises no change, so nothing is cleared.
        /// </summary>
        public static readonly DependencyProperty ClearSelectionProperty = DependencyProperty.RegisterAttached(
            "ClearSelection",
            typeof(bool),
            typeof(EditGridViewCellBehaviour),
            new PropertyMetadata(false, OnClearSelection));

        public static bool GetIsBeginEditing(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsBeginEditingProperty);
        }

        public static void SetIsBeginEditing(DependencyObject obj, bool value)
        {
            obj.SetValue(IsBeginEditingProperty, value);
        }

        /// <summary>
        /// The is-bool test sends a null or non-bool value into the unsubscribe branch. Removing a
        /// handler that was never added does nothing.
        /// </summary>
        private static void OnIsBeginEditingChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            var grid = dependencyObject as GridViewDataControl;
            if (grid != null)
            {
                if (eventArgs.NewValue is bool && (bool)eventArgs.NewValue)
                {
                    grid.BeginningEdit += DataGridControlBeginningEdit;
                }
                else
                {
                    grid.BeginningEdit -= DataGridControlBeginningEdit;
                }
            }
        }

        /// <summary>
        /// Rows whose DataContext is not an AssignmentViewerContainerViewModel may always begin
        /// editing. The row is cast to FrameworkElement only to read its DataContext.
        /// </summary>
        public static void DataGridControlBeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            var rowOwner = ((FrameworkElement) e.Row).DataContext as AssignmentViewerContainerViewModel;
            if (rowOwner != null && rowOwner.ContainerState == ContainerState.Deleted)
            {
                e.Cancel = true;
            }
        }

        public static void SetOnKeyPressed(DependencyObject element, bool value)
        {
            element.SetValue(OnKeyPressedProperty, value);
        }

        public static bool GetOnKeyPressed(DependencyObject element)
        {
            return (bool)element.GetValue(OnKeyPressedProperty);
        }

        private static void OnKeyPressedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            // The cast has no check, so this property may only be attached to UIElements.
            var gridCell = (UIElement)dependencyObject;

            if ((bool)eventArgs.NewValue)
            {
            gridCell.PreviewKeyDown += KeyboardBehaviorsPreviewKeyDown;
            gridCell.KeyUp += KeyboardBehaviorsKeyDown;
            }
            else
            {
                gridCell.PreviewKeyDown -= KeyboardBehaviorsPreviewKeyDown;
                gridCell.KeyUp -= KeyboardBehaviorsKeyDown;
            }
        }

        /// <summary>
        /// Although named KeyDown, this handler is hooked to KeyUp. It reacts only to Return; Tab
        /// is handled only in the preview handler.
        /// </summary>
        private static void KeyboardBehaviorsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                GridViewCellCommitEditOnEnterKeyDown(sender);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marking Return and Tab handled in the preview phase stops the bubbling KeyDown from
        /// reaching handlers that do not ask for handled events.
        /// </summary>
        private static void KeyboardBehaviorsPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                GridViewCellCommitEditOnEnterKeyDown(sender);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The sender must be a GridViewCell with a parent row, and the row's DataContext chooses
        /// the path.
        /// </summary>
        private static void GridViewCellCommitEditOnEnterKeyDown(object sender)
        {
            var gridViewCell = (UIElement) sender as GridViewCell;
            var parentRow = gridViewCell.ParentRow;

            var instanceFacetViewModel = parentRow.DataContext as InstanceFacetViewModel;
            var containerViewModel = parentRow.DataContext as AssignmentViewerContainerViewModel;

            // Facet rows and deleted containers leave edit mode without calling CommitEdit. Every
            // other row commits its pending edit.
            if (instanceFacetViewModel != null)
            {
                gridViewCell.IsInEditMode = false;
            }
            else if (containerViewModel != null && containerViewModel.ContainerState == ContainerState.Deleted)
            {
                gridViewCell.IsInEditMode = false;
            }
            else
            {
                gridViewCell.CommitEdit();
            }

            //Remove focus when Shift+Enter, Enter to avoid data saved 2 times when row in error or unexpected focus!
            if (containerViewModel == null)
            {
                //if the view model is facet
                parentRow.Focus();
            }
            else if (!containerViewModel.IsInErrorMode)
            {
                //If the view model is of AssignmentEditorInstancesView
                //Only view model is available when using keyboard on the container page
                parentRow.Focus();
            }

            // The row is selected in every case, including a container in error mode whose row is
            // not given focus above.
            parentRow.IsSelected = true;
        }

        public static bool GetSubscribeMouseDownEvents(DependencyObject obj)
        {
            return (bool)obj.GetValue(SubscribeMouseDownEventsProperty);
        }

        public static void SetSubscribeMouseDownEvents(DependencyObject obj, bool value)
        {
            obj.SetValue(SubscribeMouseDownEventsProperty, value);
        }

        /// <summary>
        /// Removing each handler before adding it keeps a handler from being attached twice when
        /// the value is set true again.
        /// </summary>
        private static void OnSubscriptionChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var gridCell = (GridViewCell)dependencyObject;

            if ((bool)e.NewValue && gridCell != null)
            {
                gridCell.PreviewMouseLeftButtonDown -= OnGridCellPreviewMouseDown;
                gridCell.PreviewMouseLeftButtonDown += OnGridCellPreviewMouseDown;

                gridCell.ContextMenuOpening -= OnGridViewCellContextMenuOpening;
                gridCell.ContextMenuOpening += OnGridViewCellContextMenuOpening;
            }
        }

        /// <summary>
        /// Acts only on a single click on a cell that has no validation errors and does not already
        /// hold keyboard focus. It also skips clicks where Ctrl alone or Shift alone is held, so
        /// clicks inside an active editor and Ctrl- or Shift-click selection pass through.
        /// </summary>
        private static void OnGridCellPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var gridCell = sender as GridViewCell;

            if (gridCell != null && e.ClickCount == 1 && !gridCell.HasValidationErrors && !gridCell.IsKeyboardFocusWithin)
            {
                var rowItem = gridCell.ParentRow;

                if (rowItem != null && Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Shift)
                {
                    // The row's grid must be a BaseDataGridControl. Its Select call makes the
                    // clicked item the only selected item.
                    var gridViewDataControl = rowItem.GridViewDataControl as BaseDataGridControl;

                    // With at most one item selected, the cell also becomes current and the click
                    // is marked handled, so the grid's own mouse handling does not run. With
                    // several selected, the selection collapses to this row but the click still
                    // reaches the grid. Example: three rows are selected and a fourth is clicked;
                    // only the fourth stays selected, and the grid also handles the click.
                    if (gridViewDataControl.SelectedItems.Count <= 1)
                    {
                        gridViewDataControl.UnselectAll();
                        rowItem.IsSelected = true;
                        rowItem.Focus();
                        rowItem.IsCurrent = true;
                        gridViewDataControl.Select(new object[] { rowItem.Item });
                        gridCell.IsCurrent = true;
                        e.Handled = true;
                    }
                    else
                    {
                        gridViewDataControl.UnselectAll();
                        rowItem.IsSelected = true;
                        rowItem.Focus();
                        rowItem.IsCurrent = true;
                        gridViewDataControl.Select(new object[] { rowItem.Item });
                    }
                }
            }
        }

        /// <summary>
        /// Marking the event handled keeps the context menu from opening while the cell is in edit
        /// mode.
        /// </summary>
        private static void OnGridViewCellContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var gridViewCell = sender as GridViewCell;

            if (gridViewCell != null && gridViewCell.IsInEditMode)
            {
                e.Handled = true;
            }
        }

        public static bool GetClearSelection(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearSelectionProperty);
        }

        public static void SetClearSelection(DependencyObject obj, bool value)
        {
            obj.SetValue(ClearSelectionProperty, value);
        }

        private static void OnClearSelection(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var viewCell = (GridViewDataControl)dependencyObject;
            if ((bool)e.NewValue && viewCell != null)
            {
               viewCell.UnselectAll();
            }

        }
    }
}
