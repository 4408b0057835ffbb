/*
 * Modal import dialog whose tree list sorting comes from the view model's SortDescriptions instead
 * of the grid's own sort. A sorting click rewrites those descriptions and cancels the built-in
 * sort. After each filter pass the header sort states are reset and rebuilt from the first
 * description. The dialog also toggles a details panel and copies the failure text to the
 * clipboard.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Views
{
    /// <summary>
    /// Interaction logic for ImportDialog.xaml
    /// </summary>
    public sealed partial class ImportDialog : JaldeMex.ProcessExpert.Controls.BaseModalDialog
    {
        public ImportDialog()
        {
            InitializeComponent();
            CancelButton.Focus();
            // Both handlers cast TreeView.DataContext to ImportDialogViewModel, so the tree must
            // be bound to that view model.
            TreeView.Sorting += TreeViewSorting;
            TreeView.Filtered += OnFiltered;
        }
        private void OnFiltered(object sender, GridViewFilteredEventArgs e)
        {   
            if (TreeView == null) return;
            ResetColumnSortStates(TreeView); 
            var vm = (ImportDialogViewModel)TreeView.DataContext;
            if (!vm.SortDescriptions.Any()) return ;
            var sortDescriptor=vm.SortDescriptions.FirstOrDefault();
            // Only headers whose column UniqueName equals the descriptor's PropertyName are
            // restored; for example, a descriptor for "Name" Descending sets that column to
            // Descending and leaves the others at None.
            foreach (GridViewHeaderCell headerCell in TreeView.ChildrenOfType<GridViewHeaderCell>().Where(
            item => item.Column != null && string.Equals(item.Column.UniqueName, sortDescriptor.PropertyName)))
            {
                switch (sortDescriptor.Direction)
                {
                    case ListSortDirection.Ascending:
                        headerCell.Column.SortingState = Telerik.Windows.Controls.SortingState.Ascending;
                        break;
                    case ListSortDirection.Descending:
                        headerCell.Column.SortingState = Telerik.Windows.Controls.SortingState.Descending;
                        break;
                    default:
                        headerCell.Column.SortingState = Telerik.Windows.Controls.SortingState.None;
                        break;
                }
            }
        }

        #region Handler[s]
        private void WindowClose(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Window win = this.Parent as System.Windows.Window;
            if (win != null)
            {
                win.Close();
            }
        }
        private void TreeViewSorting(object sender, GridViewSortingEventArgs e)
        {
            ResetColumnSortStates(TreeView); 
            ((ImportDialogViewModel)TreeView.DataContext).SortDescriptions.SuspendNotification();
            ((ImportDialogViewModel)TreeView.DataContext).SortDescriptions.Clear();
            // With None the list stays empty and the tree is unsorted; otherwise one descriptor is
            // added, Ascending for Ascending and Descending for any other state.
            if (e.NewSortingState != SortingState.None)
            {
                ((ImportDialogViewModel)TreeView.DataContext).SortDescriptions.Add(new SortDescription
                {
                    PropertyName = e.Column.UniqueName,
                    Direction = (e.NewSortingState == SortingState.Ascending) ? ListSortDirection.Ascending : ListSortDirection.Descending
                });
            }
            ((ImportDialogViewModel)TreeView.DataContext).SortDescriptions.ForceReset();
            e.Column.SortingState = e.NewSortingState;
            // Cancelling stops the grid's own sort, so the order comes only from the descriptors;
            // the column state is set by hand just before this to keep its header arrow.
            e.Cancel = true;
            e.Handled = true;
        }

        private static void ResetColumnSortStates(GridViewDataControl parent)
        {
            // Other grid controls are left untouched.
            if (!(parent is RadTreeListView))
            {
             return;   
            }
            foreach (GridViewHeaderCell headerCell in parent.ChildrenOfType<GridViewHeaderCell>().Where(item => item.Column != null))
            {
                headerCell.Column.SortingState = Telerik.Windows.Controls.SortingState.None;
            }
        }

       
        private void DetailsButtonClickHandler(object sender, RoutedEventArgs e)
        {
            DetailsTextBorder.Visibility = DetailsTextBorder.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void CopyToClipBoardButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null text is copied as an empty string, and any clipboard exception is
                // swallowed, so a failed copy has no visible effect.
                Clipboard.SetText(ImportFailureTextInfo.Text == null ? string.Empty : ImportFailureTextInfo.Text);
            }
            catch (Exception )
            {
            }
        }
        #endregion
   }
}
