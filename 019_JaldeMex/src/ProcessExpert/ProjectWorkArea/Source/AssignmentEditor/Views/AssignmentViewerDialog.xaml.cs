/*
 * Code-behind for a modal dialog that shows assignment containers in a tree list. A header toggle
 * button expands or collapses every hierarchy item, and the cancel and close buttons close the
 * dialog. When the dialog loads, it starts filling the view model's container list asynchronously,
 * so Loaded returns before the list is filled. A preview mouse handler blocks clicks on combo box
 * items while a cell is in edit mode and any container is in error mode.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentViewer.ViewModels;
using JaldeMex.ProcessExpert.Controls.DataGrid;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Linq;
using System;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.AssignmentEditor.Views
{
    public partial class AssignmentViewerDialog
    {
        public AssignmentViewerDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the hosting window only when the dialog's logical Parent is a Window; otherwise
        /// it does nothing.
        /// </summary>
        private void WindowClose(object sender, RoutedEventArgs e)
        {
            var window = Parent as Window;
            if (window != null)
            {
                window.Close();
            }
        }

        private void ContainerCheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }
#pragma warning disable 168
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // Walks up from the header toggle button to its header cell, then to the owning tree
            // list view.
            BaseTreeListView gridViewControl = (sender as GridViewToggleButton).ParentOfType<GridViewHeaderCell>().ParentOfType<BaseTreeListView>();

            gridViewControl.ExpandAllHierarchyItems();
        }
#pragma warning restore 168

#pragma warning disable 168
        private void ToggleButton_UnChecked(object sender, RoutedEventArgs e)
        {
            BaseTreeListView gridViewControl = (sender as GridViewToggleButton).ParentOfType<GridViewHeaderCell>().ParentOfType<BaseTreeListView>();

            gridViewControl.CollapseAllHierarchyItems();
        }
#pragma warning restore 168

        private void BaseModalDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be an AssignmentViewerViewModel at this point. BeginInvoke
            // on a delegate runs FillContainerList on a thread pool thread, off the UI thread.
            var viewModel = DataContext as AssignmentViewerViewModel;

        // ReSharper disable once PossibleNullReferenceException
        new System.Action(viewModel.FillContainerList).BeginInvoke(null, null);
        }

        /// <summary>
        /// Recognises the buttons by their names, BtnCancel and PART_Close, in the preview phase.
        /// The dialog closes and the press is marked handled before the buttons' own handling runs.
        /// </summary>
        private void AssignmentViewerDialogPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var originalSource = e.OriginalSource as UIElement;
            Button targetButton = originalSource == null ? null : originalSource.ParentOfType<Button>();
            
            if (targetButton != null)
            {
                if (targetButton.Name.Equals("BtnCancel") || targetButton.Name.Equals("PART_Close"))
                {
                    Close();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Marking the press handled keeps a combo box item from receiving the click while the
        /// current cell is in edit mode and at least one container is in error mode.
        /// </summary>
        private void ContainerTreeView_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((e.OriginalSource as UIElement).ParentOfType<ComboBoxItem>() != null)
            {
                if (ContainerTreeView.CurrentCell != null && ContainerTreeView.CurrentCell.IsInEditMode)
                {
                    var viewModel = ContainerTreeView.DataContext as AssignmentViewerViewModel;
                    if (viewModel != null && viewModel.ContainersList.Any(x => x.IsInErrorMode))
                    {
                        e.Handled = true;
                    }
                }
            }
        }
    }
}
