/*
 * Code-behind for a modal dialog whose DuplicateTemplates tree list shows one
 * DuplicateTemplateViewModel per row. OnBeginEdit decides from each row's flags whether its
 * NewIdentifier, NewVersion or Location cell may be edited, and records the edited column's
 * position on the row. The private typeColumnIsVisible field, kept up to date by
 * TypeColumnPropertyChanged, shifts that position by one when the Type column is hidden, and
 * DuplicatesTemplatesLoaded applies the same shift to the initial indexes it gives the dialog view
 * model. Keyboard handlers move focus on Enter and swallow Tab while a row is editing. A static
 * view-model event sends the user on to the NewVersion cell after a duplicate-identifier error.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeListView;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System.Linq;

#endregion //Using Directives

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;
    /// <summary>
    /// Dialog for the DuplicateTemplate functionality.
    /// </summary>
    public partial class DuplicateTemplateDialog : BaseModalDialog, ICommonDialog, IBaseDialog, IModalDialog
    {
        /// <summary>
        /// These names are compared with each column's UniqueName and used as keys into the
        /// DuplicateTemplates columns.
        /// </summary>
        private const string NewIdentifierColumnUniqueName = "NewIdentifier";
        private const string NewVersionColumnUniqueName = "NewVersion";
        private const string LocationColumnUniqueName = "Location";
        private const string TypeColumnUniqueName = "Type";
        /// <summary>
        /// Starts true and afterwards mirrors the Type column's IsVisible; OnBeginEdit passes it on
        /// to SetEditableColumnIndex.
        /// </summary>
        private bool typeColumnIsVisible = true;
        #region Constructor

        public DuplicateTemplateDialog()
        {
            InitializeComponent();
            // The event is static, so it holds a reference to this dialog until the handler is
            // removed; Unloaded removes it, and Loaded adds it back after a reload.
            DuplicateTemplateViewModel.TemplateAlreadyExistsValidationErrorOccuredEvent += OnTemplateAlreadyExistsValidationError;
            Loaded += (s, e) =>
            {
                // Removing before adding keeps exactly one subscription, even though the
                // constructor has already subscribed before the first Loaded.
                DuplicateTemplateViewModel.TemplateAlreadyExistsValidationErrorOccuredEvent -= OnTemplateAlreadyExistsValidationError;
                DuplicateTemplateViewModel.TemplateAlreadyExistsValidationErrorOccuredEvent += OnTemplateAlreadyExistsValidationError;
            };
            Unloaded += (s, e) => DuplicateTemplateViewModel.TemplateAlreadyExistsValidationErrorOccuredEvent -= OnTemplateAlreadyExistsValidationError;
        }
        #endregion // constructor

        #region ICommonDialog Members

        public string CommandHeader
        {
            get { return Strings.Duplicate; }
        }

        public IList<object> AssociatedTargets { get; set; }
        #endregion


        /// <summary>
        /// Handles the PreviewMouseDown event of the Control control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void DuplicateTemplateDialogPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            UIElement originalSender = e.OriginalSource as UIElement;
            // OriginalSource may not be a UIElement, for example a text element, and then the
            // button check is skipped; otherwise the nearest enclosing Button is looked up from
            // the clicked element.
            var btn = originalSender == null ? null : originalSender.ParentOfType<Button>();

            // If the button name is Cancel or PART_Close, just close the window
            if (btn != null)
            {
                // Because this runs on the preview mouse-down, Cancel and the title-bar close
                // button close the window at once; marking the event handled stops it from routing
                // any further.
                if (btn.Name.Equals("BtnCancel") || btn.Name.Equals("PART_Close"))
                {
                    Close();
                    e.Handled = true;
                    return;
                }
            }

            // Disable window movment when Cancel button is disabled and double click
            if (e.ClickCount >= 2 && e.ChangedButton == MouseButton.Left)
            {
                StackPanel stackPanel = e.OriginalSource as StackPanel;
                // Applies only when the double-click lands directly on the StackPanel that holds
                // CloseButton, not on one of its children, and only while BtnCancel is disabled.
                if (stackPanel != null && stackPanel.Children.Contains(CloseButton) && BtnCancel.IsEnabled == false)
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Sets Focus on the Identifier Prefix or Suffix text box
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data</param>
        private void OnTextBoxIdentifierPrefixSuffixKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return))
            {
                // Enter moves focus to the first selected row if there is one, or otherwise to the
                // grid itself.
                if (DuplicateTemplates.SelectedItems.Count > 0)
                {
                    // Move focus to the first row, currency stays on the row that Identifier Prefix/Suffix is bound
                    TreeListViewRow row = (TreeListViewRow)DuplicateTemplates.GetRowForItem(DuplicateTemplates.SelectedItems[0]);
                    // GetRowForItem can give back no row container for the item, in which case
                    // focus is left where it is but the key is still marked handled.
                    if (row != null)
                    {
                        row.Focus();
                    }
                    e.Handled = true;
                }
                else
                {
                    DuplicateTemplates.Focus();
                    e.Handled = true;
                }
            }
        }

        // When a cell is about to be edited, check if it's a valid cell to edit.
        private void OnBeginEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            // Only the NewIdentifier, NewVersion and Location columns have edit rules here; edits
            // in any other column are always allowed.
            GridViewColumn currentColumn = e.Cell.Column;
            if (currentColumn != null)
            {
                DuplicateTemplateViewModel itemVm;
                if ((itemVm = e.Row.Item as DuplicateTemplateViewModel) != null)
                {
                    if (currentColumn.UniqueName == NewIdentifierColumnUniqueName)
                    {
                        // NewIdentifier has the strictest rule: besides the row flags, it is also
                        // locked while the parent dialog's prefix/suffix has an error (see
                        // CancelEdit).
                        if (CancelEdit(itemVm))
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (CompareString(currentColumn.UniqueName, NewVersionColumnUniqueName))
                    {
                        if (itemVm.DisableIdentifierOnReplace || itemVm.EnableLocation == false)
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (CompareString(currentColumn.UniqueName, LocationColumnUniqueName))
                    {
                        if (itemVm.EnableLocation == false)
                        {
                            e.Cancel = true;
                        }
                    }

                    // The column index is recorded only for edits that were allowed, so a
                    // cancelled edit leaves the row's previous EditableColumnIndex in place.
                    if (!e.Cancel)
                    {
                        SetEditableColumnIndex(itemVm, currentColumn, typeColumnIsVisible);
                    }
                }
            }
        }

        /// <summary>
        /// The parameter hides the field of the same name. Example: with Type hidden, a column at
        /// DisplayIndex 3 is stored as 2, while DisplayIndex 0 or 1 is stored unchanged.
        /// </summary>
        private void SetEditableColumnIndex(DuplicateTemplateViewModel itemVm, GridViewColumn currentColumn, bool typeColumnIsVisible)
        {
            if (!typeColumnIsVisible && currentColumn.DisplayIndex > 1)
            {
                itemVm.EditableColumnIndex = currentColumn.DisplayIndex - 1;
            }
            else
            {
                itemVm.EditableColumnIndex = currentColumn.DisplayIndex;
            }
        }

        private bool CompareString(string a, string b)
        {
            return a == b;
        }

        private bool CancelEdit(DuplicateTemplateViewModel duplicateTemplate)
        {
            return duplicateTemplate.DisableIdentifierOnReplace
                || duplicateTemplate.EnableLocation == false
                || duplicateTemplate.ParentDialogViewModel.IdentifierPrefixSuffixHasError;
        }

        private void OnLocationPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var textbox = sender as TextBox;
                if (textbox != null)
                {
                    // Enter in the location box moves focus to the next element downward.
                    textbox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                }
            }
        }

        /// <summary>
        /// The close button and Escape both run the Cancel button's command instead of closing the
        /// window directly, so they go through the same path as Cancel.
        /// </summary>
        protected override void OnCloseButtonClick(object sender, RoutedEventArgs routedEventArgs)
        {
            BtnCancel.Command.Execute(null);
        }

         /// <summary>
         /// CloseOnEscapePressed event implementation.
         /// </summary>
        public override void CloseOnEscapePressed()
        {
            BtnCancel.Command.Execute(null);
        }

        private void OnTemplateAlreadyExistsValidationError()
        {
            GridViewCell currentCell = DuplicateTemplates.CurrentCell;
            // Reacts only when the current cell is in the NewIdentifier column; it then begins
            // editing the NewVersion cell of the same row.
            if (currentCell != null && currentCell.Column.UniqueName == NewIdentifierColumnUniqueName)
            {
                TreeListViewRow row = currentCell.ParentRow as TreeListViewRow;
                GridViewCell cell = row.GetCellFromPropertyName(NewVersionColumnUniqueName);
                if (cell != null)
                {
                    cell.BeginEdit();
                }
            }
        }

        private void DuplicateTemplatesLoaded(object sender, RoutedEventArgs e)
        {
            BaseTreeListView listView = sender as BaseTreeListView;
            if (listView == null)
            {
                return;
            }

            DuplicateTemplateDialogViewModel vm = listView.DataContext as DuplicateTemplateDialogViewModel;
            if (vm != null)
            {
                // The same one-column shift as in SetEditableColumnIndex. Example: NewIdentifier
                // at DisplayIndex 2 with Type hidden gives an initial index of 1.
                if (listView.Columns[TypeColumnUniqueName].IsVisible == false)
                {
                    vm.NewIdentifierInitialDisplayIndex = listView.Columns[NewIdentifierColumnUniqueName].DisplayIndex - 1;
                    vm.NewVersionInitialDisplayIndex = listView.Columns[NewVersionColumnUniqueName].DisplayIndex - 1;
                }
                else
                {
                    vm.NewIdentifierInitialDisplayIndex = listView.Columns[NewIdentifierColumnUniqueName].DisplayIndex;
                    vm.NewVersionInitialDisplayIndex = listView.Columns[NewVersionColumnUniqueName].DisplayIndex;
                }
            }
            // RowLoaded is hooked here, after the grid has loaded, so that every row loaded
            // afterwards gets the key handler.
            listView.RowLoaded += DuplicateTemplatesTreeRowLoaded;
        }

        private void DuplicateTemplatesTreeRowLoaded(object sender, RowLoadedEventArgs e)
        {
            if (e.Row != null)
            {
                // A row can be loaded more than once, so removing before adding keeps a single
                // KeyDown subscription per row.
                e.Row.KeyDown -= TreeViewRowKeyDown;
                e.Row.KeyDown += TreeViewRowKeyDown;
            }
        }

        private void TreeViewRowKeyDown(object sender, KeyEventArgs e)
        {
            TreeListViewRow row = sender as TreeListViewRow;
            if (row != null)
            {
                if (row.IsInEditMode)
                {
                    // While a row is in edit mode, Tab is marked handled so it is not processed
                    // any further by the row.
                    if (Equals(e.Key, Key.Tab))
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        private void TypeColumnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                // Assumes the sender is the Type data column. The visibility is pushed both to the
                // dialog view model, when one is the DataContext, and to the local field used for
                // column indexes.
                GridViewDataColumn column = sender as GridViewDataColumn;
                DuplicateTemplateDialogViewModel vm = DuplicateTemplates.DataContext as DuplicateTemplateDialogViewModel;
                if (vm != null)
                {
                    vm.TypeColumnIsVisible = column.IsVisible;
                }
                typeColumnIsVisible = column.IsVisible;
            }
        }
    }
}
