using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeListView;
using Telerik.Windows.Data;
using CheckBox = System.Windows.Controls.CheckBox;
using PlacementMode = System.Windows.Controls.Primitives.PlacementMode;
using PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation;
using TextBox = System.Windows.Controls.TextBox;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor.Views
{
    /// <summary>
    /// Interaction logic for Editor.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Editor.")]
    public sealed partial class Editor
    {
        /// <summary>
        /// MainGrid minimum height
        /// </summary>
        private const double MainGridMinimumHeight = 10;

        /// <summary>
        /// VerticalScrollWidth
        /// </summary>
        private const double VerticalScrollWidth = 22;

        /// <summary>
        /// Both descriptors are kept as fields so that Remove finds the same instance that Add put
        /// in. Each matches rows whose property equals the text "true", compared without regard to
        /// case.
        /// </summary>
        private readonly FilterDescriptor editableDes = new FilterDescriptor("IsParentEnabled", FilterOperator.IsEqualTo, "true", false);
        private readonly FilterDescriptor modifiedDes = new FilterDescriptor("DefaultValueModifiedString", FilterOperator.IsEqualTo, "true", false);

        /// <summary>
        /// GridViewCell used to know if we clicked on a cell
        /// </summary>
        private GridViewCell gridViewCell;

        /// <summary>
        /// ParameterGridEnterKeyDown
        /// </summary>
        private bool parameterGridEnterKeyDown;

        /// <summary>
        /// InstanceNameEditing
        /// </summary>
        private bool instanceNameEditing;

        /// <summary>
        /// HorizontalScrollOffset
        /// </summary>
        private double horizontalScrollOffset;

        /// <summary>
        /// keyDown for works around bug of selectedItem not selecting the row
        /// </summary>
        private bool keyDownRowSelection;

        /// <summary>
        /// Initializes a new instance of the <see cref="Editor"/> class.
        /// </summary>
        public Editor()
        {
            // The handlers are attached after InitializeComponent, because ParameterGrid only
            // exists once the XAML is loaded.
            InitializeComponent();
            ParameterGrid.Loaded += ParameterGridLoaded;
            ParameterGrid.PreviewMouseLeftButtonDown += ParameterGridOnPreviewMouseLeftButtonDown;
            ParameterGrid.PreviewKeyDown += ParameterGridOnPreviewKeyDown;
            ParameterGrid.BeginningEdit += ParameterGridOnBeginningEdit;
            ParameterGrid.Unloaded += ParameterGridUnloaded;
        }

        /// <summary>
        /// Detaches every handler the constructor attached, including this one. Loaded detaches
        /// itself after its first run.
        /// </summary>
        private void ParameterGridUnloaded(object sender, RoutedEventArgs e)
        {
            ParameterGrid.PreviewMouseLeftButtonDown -= ParameterGridOnPreviewMouseLeftButtonDown;
            ParameterGrid.PreviewKeyDown -= ParameterGridOnPreviewKeyDown;
            ParameterGrid.BeginningEdit -= ParameterGridOnBeginningEdit;
            ParameterGrid.Unloaded -= ParameterGridUnloaded;
        }

        /// <summary>
        /// Load event handler for parameter grid
        /// </summary>
        /// <param name="sender">
        /// The event sender
        /// </param>
        /// <param name="e">
        /// The Event args
        /// </param>
        public void ParameterGridLoaded(object sender, RoutedEventArgs e)
        {
            ExpandFirstGroupNode();
            // Runs only on the first load.
            ParameterGrid.Loaded -= ParameterGridLoaded;
        }

        /// <summary>
        /// FilterIcon mouse left button up event handler
        /// </summary>
        /// <param name="sender">
        /// The event sender
        /// </param>
        /// <param name="e">
        /// The Event args
        /// </param>
        private void FilterIconMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup is placed in screen coordinates: aligned with the icon's left edge and 40
            // pixels below its top, at a fixed 232 by 70.
            var point = FilterIconPath.PointToScreen(new Point(0, 0));
            FilterPopup.Placement = PlacementMode.AbsolutePoint;
            FilterPopup.HorizontalOffset = point.X;
            FilterPopup.VerticalOffset = point.Y + Constants.VerticalOffset;
            FilterPopup.Width = Constants.FilterPopupWidth;
            FilterPopup.Height = Constants.FilterPopupHeight;
            FilterPopup.PopupAnimation = PopupAnimation.Scroll;
            FilterPopup.IsOpen = true;
        }

        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <param name="filterItem">The filter item.</param>
        /// <param name="isChecked">if set to <c>true</c> [is checked].</param>
        public void SetFilter(object filterItem, bool isChecked)
        {
            // A null item is ignored, so a checkbox without content changes no filter.
            if (filterItem == null)
            {
                return;
            }

            if (ParameterGrid != null && ParameterGrid.FilterDescriptors != null)
            {
                // The child-parameters checkbox shows localized resource text, which Enum.Parse
                // cannot read, so that label is mapped to the enum by hand. Every other label must
                // spell an enum member exactly, with case, or Enum.Parse throws.
                var filterItemString = filterItem.ToString() == ApplicationWorkArea.Resources.ApplicationTextResources.ShowChildParametersDes ?
                                                      Enum.Parse(typeof(ParameterFilterItem), ParameterFilterItem.ShowChildParameters.ToString(), false) :
                                                      Enum.Parse(typeof(ParameterFilterItem), filterItem.ToString(), false);

                switch ((ParameterFilterItem)filterItemString)
                {
                    case ParameterFilterItem.Editable:
                        if (isChecked)
                        {
                            ParameterGrid.FilterDescriptors.Add(editableDes);
                        }
                        else
                        {
                            // Removing a descriptor that is not in the collection does nothing.
                            ParameterGrid.FilterDescriptors.Remove(editableDes);
                        }

                        break;
                    case ParameterFilterItem.Modified:
                        if (isChecked)
                        {
                            ParameterGrid.FilterDescriptors.Add(modifiedDes);
                        }
                        else
                        {
                            ParameterGrid.FilterDescriptors.Remove(modifiedDes);
                        }

                        break;
                    case ParameterFilterItem.ShowChildParameters:
                        if (isChecked)
                        {
                            // Clearing drops every filter. The loop below then adds back only the
                            // filters whose checkboxes are ticked, so the grid ends up matching
                            // the checkbox state.
                            ParameterGrid.FilterDescriptors.Clear();
                            ShowChildParamters();
                        }

                        // Unticking the child-parameters box leaves the current filters as they
                        // are.
                        break;
                }

                // Filtering rebuilds the groups, so the first group is expanded again.
                ExpandFirstGroupNode();
            }
        }

        private void ShowChildParamters()
        {
            foreach (var item in itemControl.Items)
            {
                var frameworkElement = itemControl.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;

                // Containers can be missing while items are not yet generated. Those items are
                // skipped.
                if (frameworkElement == null)
                {
                    continue;
                }

                var checkBox = itemControl.ItemTemplate.FindName("filterCheckBox", frameworkElement) as CheckBox;

                // An indeterminate box (null IsChecked) counts as unticked.
                if (checkBox == null || !checkBox.IsChecked.HasValue)
                {
                    continue;
                }

                if (!checkBox.IsChecked.Value)
                {
                    continue;
                }

                if (checkBox.Content.ToString() == ParameterFilterItem.Editable.ToString())
                {
                    ParameterGrid.FilterDescriptors.Add(editableDes);
                }

                if (checkBox.Content.ToString() == ParameterFilterItem.Modified.ToString())
                {
                    ParameterGrid.FilterDescriptors.Add(modifiedDes);
                }
            }
        }

        /// <summary>
        /// CheckBox check event handler
        /// </summary>
        /// <param name="sender">
        /// the event sender
        /// </param>
        /// <param name="e">
        /// Then event args
        /// </param>
        private void CheckBoxChecked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                var filterItem = checkBox.Content;
                SetFilter(filterItem, true);
            }
        }

        /// <summary>
        /// CheckBox uncheck Event Handler
        /// </summary>
        /// <param name="sender">
        /// The Event Sender
        /// </param>
        /// <param name="e">
        /// Then event args
        /// </param>
        private void CheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                var filterItem = checkBox.Content;
                SetFilter(filterItem, false);
            }
        }

        /// <summary>
        /// Element CheckBox checked
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void ElementCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            // Handled stops the same routed event from triggering a second refresh.
            if (!e.Handled)
            {
                SetElementCheckBoxCheckedChange();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Element CheckBox UnChecked
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void ElementCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            if (!e.Handled)
            {
                SetElementCheckBoxCheckedChange();
                e.Handled = true;
            }
        }

        /// <summary>
        /// SetElementCheckBoxCheckedChange
        /// </summary>
        private void SetElementCheckBoxCheckedChange()
        {
            // Take a copy before clearing, since the live collection is emptied next. Clearing and
            // re-adding makes the grid filter again after a tree checkbox change. Null entries are
            // dropped.
            var filterDescriptors = ParameterGrid.FilterDescriptors.ToList();
            ParameterGrid.FilterDescriptors.Clear();
            foreach (var description in filterDescriptors)
            {
                if (description != null)
                {
                    ParameterGrid.FilterDescriptors.Add(description);
                }
            }
        }

        /// <summary>
        /// Scroll to the first group node
        /// </summary>
        private void ExpandFirstGroupNode()
        {
            if (ParameterGrid.GroupDescriptors != null)
            {
                // DataContext must be a FrameViewModel here, or the cast throws.
                if (!((FrameViewModel)DataContext).IsCompositeInstance)
                {
                    // When selection is from outside the project
                    foreach (var gridViewColumn in ParameterGrid.Columns)
                    {
                        if (gridViewColumn.Header.Equals(ApplicationWorkArea.Resources.ApplicationTextResources.ElementPathColumnHeader))
                        {
                            gridViewColumn.IsVisible = false;
                        }
                    }

                    // to remove group
                    foreach (var groupDescriptor in ParameterGrid.GroupDescriptors)
                    {
                        // Stop after the first match, because removing from GroupDescriptors while
                        // the foreach keeps enumerating it would throw on the next step.
                        if (((ColumnGroupDescriptor)groupDescriptor).DisplayContent.Equals(ApplicationWorkArea.Resources.ApplicationTextResources.ElementPathColumnHeader))
                        {
                            ParameterGrid.GroupDescriptors.Remove(groupDescriptor);
                            break;
                        }
                    }
                }

                var groups = ParameterGrid.Items.Groups;
                if (groups != null && groups.Count > 0)
                {
                    // Collapse everything, then open only the first group and its first subgroup.
                    ParameterGrid.CollapseAllGroups();
                    ParameterGrid.ExpandGroup(groups[0] as IGroup);
                    var group = groups[0] as IGroup;
                    if (group != null && group.Subgroups.Count > 0)
                    {
                        ParameterGrid.ExpandGroup(group.Subgroups[0]);
                    }
                }
            }
        }

        /// <summary>
        /// OnGrouping to expand the tree view
        /// </summary>
        /// <param name="sender">
        /// The event sender
        /// </param>
        /// <param name="e">
        /// The event Arguments
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1811:Avoid uncalled private code", Justification = "OK, method is handler defined in XAML File")]
        private void ParameterGridOnGrouping(object sender, GridViewGroupingEventArgs e)
        {
            ExpandFirstGroupNode();
        }

        /// <summary>
        /// OnSource updated to expand tree View
        /// </summary>
        /// <param name="sender">
        ///  Then event sender
        /// </param>
        /// <param name="e">
        /// Then event args
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1811:Avoid uncalled private code", Justification = "OK, method is handler defined in XAML File")]
        private void ParameterGridOnSourceUpdated(object sender, DataTransferEventArgs e)
        {
            ExpandFirstGroupNode();
        }

        /// <summary>
        /// OnGrouped to expand tree View
        /// </summary>
        /// <param name="sender">
        ///  The Event Sender
        /// </param>
        /// <param name="e">
        ///  The Event Args
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1811:Avoid uncalled private code", Justification = "OK, method is handler defined in XAML File")]
        private void ParameterGridOnGrouped(object sender, GridViewGroupedEventArgs e)
        {
            ExpandFirstGroupNode();
        }

        /// <summary>
        /// ElementTreeViewScrollChanged
        /// </summary>
        /// <param name="sender">
        /// The Event Sender
        /// </param>
        /// <param name="e">
        ///  The Event Args
        /// </param>
        private void ElementTreeViewScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewers = elementTreeView.ChildrenOfType<GridViewScrollViewer>().ToList();

            // Tag works as a one-shot flag. The column is sized only while it is true, and the
            // toggle below clears it. For example, a name width of 200 with the vertical scrollbar
            // showing gives 200 + 22 = 222 pixels.
            if (elementTreeView.Tag != null && (bool)elementTreeView.Tag)
            {
                var verticalScrollVisibility = scrollViewers.FirstOrDefault();
                var scrollVisible = verticalScrollVisibility != null && verticalScrollVisibility.ComputedVerticalScrollBarVisibility == Visibility.Visible;

                GridListViewColumn.Width = scrollVisible
                                               ? new GridLength(NameColumn.Width.DesiredValue + VerticalScrollWidth, GridUnitType.Pixel)
                                               : new GridLength(NameColumn.Width.DesiredValue, GridUnitType.Pixel);
                // Flipping a true Tag makes it false, so later scroll changes leave the width
                // alone until Tag is set to true again.
                elementTreeView.Tag = !(bool)elementTreeView.Tag;
                MainGrid.MinHeight = MainGridMinimumHeight;
            }
        }

        /// <summary>
        /// SinglePreviewDrop Event Handler
        /// </summary>
        /// <param name="sender">
        /// Event Sender
        /// </param>
        /// <param name="e">
        /// Event Args
        /// </param>
        private void Editor_OnPreviewDrop(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Event handler for Preview Mouse double left click
        /// </summary>
        /// <param name="sender">
        /// The event sender
        /// </param>
        /// <param name="e">
        /// The Event Args
        /// </param>
        private void Editor_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// ElementTreeView_OnKeyDown event handler
        /// </summary>
        /// <param name="sender">
        /// The Event Sender
        /// </param>
        /// <param name="e">
        /// The Event Args
        /// </param>
        private void ElementTreeView_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Up and Down set this flag. The next current-cell change reads it and then
            // clears it.
            keyDownRowSelection = e.Key == Key.Up || e.Key == Key.Down;
        }

        /// <summary>
        /// ElementTreeView to select the parent or child if keydown 
        /// </summary>
        /// <param name="sender">
        /// the event sender
        /// </param>
        /// <param name="e">
        /// The event args
        /// </param>
        private void ElementTreeView_OnCurrentCellChanged(object sender, GridViewCurrentCellChangedEventArgs e)
        {
            // Selects the whole row when arrow keys move the current cell. Mouse-driven cell
            // changes leave selection to the grid.
            if (e.NewCell != null && keyDownRowSelection)
            {
                VisualTreeHelperEx.FindVisualAncestorOfType<TreeListViewRow>(e.NewCell).IsSelected = true;
            }

            keyDownRowSelection = false;
        }

        /// <summary>
        /// ElementTreeView for expanding the selected row 
        /// </summary>
        /// <param name="sender">
        /// The Event Sender
        /// </param>
        /// <param name="e">
        /// The Event Args
        /// </param>
        private void TreeViewOnRowIsExpandedChanged(object sender, RowEventArgs e)
        {
            var gridViewRow = e.Row as GridViewRow;
            if (gridViewRow == null || !gridViewRow.IsExpanded)
            {
                return;
            }

            // Only a row that is selected or under the mouse scrolls into view when expanded, so
            // rows expanded in code do not move the view.
            if (!gridViewRow.IsSelected && !e.Row.IsMouseOver)
            {
                return;
            }

            var scrollViewer = elementTreeView.ChildrenOfType<GridViewScrollViewer>().ToList().FirstOrDefault();

            if (scrollViewer == null)
            {
                return;
            }

            var transform = gridViewRow.TransformToAncestor(scrollViewer).Transform(new Point(0, 0));
            const int TopMarginFromTop = 30;
            // The row is brought to 30 pixels below the top. For example, an offset of 100 with
            // the row at y = 250 scrolls to 100 + 250 - 30 = 320.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + transform.Y - TopMarginFromTop);
        }

        /// <summary>
        /// HirerchiaclCheckBox IsEnabled Event Handler
        /// </summary>
        /// <param name="sender">
        /// The Event Sender
        /// </param>
        /// <param name="e">
        /// Then Dependency Property Changed Args for H
        /// </param>
        private void HirerchiaclCheckBox_OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Enabling the box adds the editable filter and disabling it removes that filter.
            SetFilter(ParameterFilterItem.Editable.ToString(), (bool)e.NewValue);
        }

        /// <summary>
        /// Mouse right button up event handler
        /// </summary>
        /// <param name="sender">
        /// The event sender
        /// </param>
        /// <param name="e">
        /// The event args
        /// </param>
        private void Editor_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var originalSource = e.OriginalSource as UIElement;

            if (originalSource != null)
            {
                var gridViewHeaderCell = originalSource.FindParent<GridViewHeaderCell>();
                // Right-clicks are swallowed unless they land on a column header, so only header
                // clicks pass on.
                e.Handled = gridViewHeaderCell == null;
            }
        }

        /// <summary>
        /// Editor PreviewKeyDown event handler
        /// </summary>
        /// <param name="sender">
        /// Event sender
        /// </param>
        /// <param name="e">
        /// Event args
        /// </param>
        private void Editor_OnKeyDown(object sender, KeyEventArgs e)
        {
            var originalTextBox = e.OriginalSource as TextBox;

            // Delete, and any key while the grid is busy, is swallowed unless it comes from a text
            // box, where typing must still work.
            if (e.Key == Key.Delete || ParameterGrid.IsBusy)
            {
                if (originalTextBox == null)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// PreviewMouseLeftButtonDown event in parameterGrid
        /// This handler allows testing if an instance name cell is being edited
        /// </summary>
        /// <param name="sender">
        /// the event sender
        /// </param>
        /// <param name="e">
        /// the event argument
        /// </param>
        private void ParameterGridOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Saves the clicked cell, or null if the click was outside a cell, for the LostFocus
            // handler below.
            gridViewCell = ((UIElement)e.OriginalSource).ParentOfType<GridViewCell>();

            // Subscribe to the lost focus event of the cell to resume the instance name edition
            RoutedEventHandler cellLostFocusEventHandler = null;
            var clickedCell = gridViewCell;
            // The handler removes itself on first use, so each click leaves at most one LostFocus
            // subscription on that cell.
            cellLostFocusEventHandler = (send, args) =>
            {
                if (clickedCell != null)
                {
                    // here the identifier is the one to be edited
                    if (instanceNameEditing && !parameterGridEnterKeyDown)
                    {
                        instanceNameEditing = false;
                        clickedCell.IsCurrent = true;
                        ParameterGrid.BeginEdit();
                    }

                    clickedCell.LostFocus -= cellLostFocusEventHandler;
                }
            };

            if (gridViewCell != null)
            {
                gridViewCell.LostFocus += cellLostFocusEventHandler;
            }
        }

        /// <summary>
        /// ParameterGrid key down Event Handler
        /// </summary>
        /// <param name="sender">
        /// Event sender
        /// </param>
        /// <param name="e">
        /// The Event Args
        /// </param>
        private void ParameterGridOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // Enter or Tab marks the edit as committed, so LostFocus does not reopen the name
                // editor.
                parameterGridEnterKeyDown = true;
                instanceNameEditing = false;
            }
        }

        /// <summary>
        /// ParameterGrid BeginningEdit event handler
        /// </summary>
        /// <param name="sender">
        /// The event sender
        /// </param>
        /// <param name="e">
        /// The event args
        /// </param>
        private void ParameterGridOnBeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            // Cleared at the start of every edit, so an Enter or Tab from an earlier edit does not
            // stop this one from resuming.
            parameterGridEnterKeyDown = false;
            // "$Name" marks the instance-name parameter. The flag is cleared when the edit is
            // resumed or committed with Enter or Tab.
            if (((ParameterViewModel)e.Row.Item).Identifier == "$Name")
            {
                instanceNameEditing = true;
            }
        }

        /// <summary>
        /// ParameterGridGroupRowIsExpandedChanged
        /// </summary>
        /// <param name="sender">
        /// Event Sender
        /// </param>
        /// <param name="e">
        /// Event Args
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1811:Avoid uncalled private code", Justification = "OK, method is handler defined in XAML File")]
        private void ParameterGridGroupRowIsExpandedChanged(object sender, GroupRowEventArgs e)
        {
            var groupHeaderRow = e.Row as GroupHeaderRow;
            if (groupHeaderRow == null || !groupHeaderRow.IsExpanded)
            {
                return;
            }

            var scrollViewer = ParameterGrid.ChildrenOfType<GridViewScrollViewer>().ToList().FirstOrDefault();
            if (scrollViewer == null)
            {
                return;
            }

            var transform = groupHeaderRow.TransformToAncestor(scrollViewer).Transform(new Point(0, 0));
            const int TopMarginFromTop = 30;
            // Same scrolling as the tree: for example, offset 0 with the header at y = 130 scrolls
            // to 100.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + transform.Y - TopMarginFromTop);
        }

        /// <summary>
        /// ElementTreeView selection changed event handler
        /// </summary>
        /// <param name="sender">
        /// The Event Sender
        /// </param>
        /// <param name="e">
        /// The Event Args
        /// </param>
        private void ElementTreeViewSelectionChanged(object sender, GridViewSelectedCellsChangedEventArgs e)
        {
            var scrollViewer = elementTreeView.ChildrenOfType<GridViewScrollViewer>().ToList().FirstOrDefault();
            if (scrollViewer != null)
            {
                // The horizontal offset saved in SelectionChanging is put back here so a selection
                // change does not scroll sideways. It is then reset to 0.
                scrollViewer.ScrollToHorizontalOffset(horizontalScrollOffset);
            }

            horizontalScrollOffset = 0;
        }

        /// <summary>
        /// ElementTreeView selection changing event handler
        /// </summary>
        /// <param name="sender">
        /// the event sender
        /// </param>
        /// <param name="e">
        /// the event args
        /// </param>
        private void ElementTreeViewSelectionChanging(object sender, GridViewSelectedCellsChangingEventArgs e)
        {
            var scrollViewer = elementTreeView.ChildrenOfType<GridViewScrollViewer>().ToList().FirstOrDefault();
            if (scrollViewer != null)
            {
                // Saved here and restored in ElementTreeViewSelectionChanged.
                horizontalScrollOffset = scrollViewer.HorizontalOffset;
            }
        }

        /// <summary>
        /// ParameterGrid row edit ended
        /// </summary>
        /// <param name="sender">
        /// The Event Sender
        /// </param>
        /// <param name="e">
        /// The Event Args
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1811:Avoid uncalled private code", Justification = "OK, method handler is defined in XAML File")]
        private void ParameterGrid_OnRowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // To refresh the Name Edition
            if (e.EditedItem != null && ((ParameterViewModel)e.EditedItem).Identifier == "$Name")
            {
                // Resetting the grouping rebuilds the groups, so the edited instance name shows in
                // the group headers.
                ParameterGrid.GroupDescriptors.Reset();
            }
        }

        /// <summary>
        /// Checked event of the Check boxes
        /// </summary>
        /// <param name="sender">
        /// The CheckBox Sender
        /// </param>
        /// <param name="e">
        /// The Event Args
        /// </param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var frameViewModel = (sender as CheckBox).DataContext as FrameViewModel;

            if (frameViewModel != null && frameViewModel.SelectedElementItem is InstanceViewModel)
            {
                var viewModel = frameViewModel.SelectedElementItem;
                var instance = viewModel.Model as Instance;
                foreach (ParameterViewModel innerParameter in viewModel.InnerParameters)
                {
                    // System parameters take the instance identifier as their parent path before
                    // the groups are rebuilt below.
                    if (innerParameter.Category == "$System" && instance != null)
                    {
                        innerParameter.ParentPath = instance.Identifier;
                    }
                }

                // Grouping is rebuilt after the paths change so rows move to their new groups.
                ParameterGrid.GroupDescriptors.Reset();
            }
        }
    }
}
