/*
 * Code-behind for a dialog page whose expressions grid supports keyboard copy and paste, a
 * built-on-demand context menu and automatic editing of rows with errors. Its DataContext is
 * expected to be a ProjectSettingsDialogViewModel, whose ContainerPrefDialogViewModel holds the
 * selection and the commands. Ctrl+C and Ctrl+V are turned into key gestures and passed to the
 * frame's domain object service to obtain commands, and paste first reads the clipboard into
 * copiedExpressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Controls.DataGrid;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Project;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Utilities;


namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views
{
    /// <summary>
    /// Interaction logic for ContainerNamingRules.xaml
    /// </summary>
    
    public partial class ContainerNamingRules
    {
        /// <summary>
        /// Replaced only when the clipboard holds the custom format; otherwise it keeps its earlier
        /// contents, which still enable the paste branch.
        /// </summary>
        private List<ProjectExpressionTransient> copiedExpressions = new List<ProjectExpressionTransient>();

        public ContainerNamingRules()
        {
            InitializeComponent();
            CancelButton.Focus();
        }

        private void WindowCancel(object sender, RoutedEventArgs e)
        {

        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // Discards any pending cell edit; this handler does nothing more.
            ExpressionsDataGrid.CancelEdit();
        }

        private void SimulationBoxPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops later handlers on its route from acting on the
            // release.
            e.Handled = true;
        }

        private void ContainerPreferenceDialog_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void ExpressionsGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.C && (Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control))
            {
                ProjectSettingsDialogViewModel viewModel = this.DataContext as ProjectSettingsDialogViewModel;
                // Copy runs only when every row is selected and there are at least two, e.g. 3 of
                // 3 rows selected; with 2 of 3 the key is left unhandled for the grid's own
                // handling.
                if (viewModel != null && (viewModel.ContainerPrefDialogViewModel.SelectedExpressions.Count > 1
                    && viewModel.ContainerPrefDialogViewModel.SelectedExpressions.Count == viewModel.ContainerPrefDialogViewModel.ExpressionItemsCount))
                {
                    // Any selected row with errors also leaves the key unhandled.
                    if (!viewModel.ContainerPrefDialogViewModel.SelectedExpressions.Cast<ContainerPreferenceViewModel>().Any(x => x.HasErrors))
                    {
                        KeyInputGesture keyInputGesture = new KeyInputGesture(new KeyData[]{KeyData.C});
                        keyInputGesture.Modifiers = FoundationEssentials.Commands.ModifierKeys.Control;
                        // The first selected expression serves as the primary item and the whole
                        // selection as the multi-selection list.
                        var copyRows = viewModel.Frame.DomainObjectService.GetClientMultiselectionCommandForKeyInput(viewModel.ContainerPrefDialogViewModel.SelectedExpressions[0], viewModel.ContainerPrefDialogViewModel.SelectedExpressions.ToList(), null, keyInputGesture);
                        if (copyRows != null)
                        {
                            copyRows.Execute(null);
                        }
                        e.Handled = true;
                    }
                       
                }
            }
            else if (e.Key == Key.V && (Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control))
            {
                // The clipboard is read before the checks below, so copiedExpressions is current
                // whenever the clipboard has the format.
                GetClipboardContent();
                ProjectSettingsDialogViewModel projectViewModel = this.DataContext as ProjectSettingsDialogViewModel;
                var viewModel = projectViewModel.ContainerPrefDialogViewModel as ContainerPreferenceDialogViewModel;
                if (viewModel != null && copiedExpressions.Any())
                {
                    KeyInputGesture keyInputGesture = new KeyInputGesture(new KeyData[] { KeyData.V });
                    keyInputGesture.Modifiers = FoundationEssentials.Commands.ModifierKeys.Control;
                    // The paste command is looked up for the dialog view model itself, not for a
                    // row.
                    var pasteCommand = viewModel.Frame.DomainObjectService.GetClientCommandForKeyInput(projectViewModel.ContainerPrefDialogViewModel, null, keyInputGesture);
                    if (pasteCommand != null)
                    {
                        pasteCommand.Execute(null);

                    }
                    e.Handled = true;
                     
                }
            }
                
        }

        private void GetClipboardContent()
        {
            IDataObject clipboardDataObject = Clipboard.GetDataObject();
            if (clipboardDataObject != null && clipboardDataObject.GetDataPresent(TextResources.StruxureWare))
            {               
                // Clipboard data under this format is a byte array holding a data-contract binary
                // serialization of the expression list.
                copiedExpressions = SerializationExtensions.DataContractDeserializeFromBinary<List<ProjectExpressionTransient>>((byte[])clipboardDataObject.GetData(TextResources.StruxureWare), null);
                
            }
        }

        private void ExpressionsDataGridOnPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            UIElement originalSource = e.OriginalSource as UIElement;
            GridViewCell gridViewCell = originalSource.ParentOfType<GridViewCell>();
            BaseDataGridControl baseDataGrid = originalSource.ParentOfType<BaseDataGridControl>();
            // && binds tighter than ||, so the menu is suppressed for a cell in edit mode or
            // anywhere inside the grid named TokensDataGrid.
            if (gridViewCell != null && gridViewCell.IsInEditMode || (baseDataGrid != null && baseDataGrid.Name.Equals("TokensDataGrid"))) 
            {
                e.Handled = true;
            }
            else
            {
                // If this control already has a context menu, the event is left unhandled and no
                // menu is built.
                if (ContextMenu != null)
                {
                    return;
                }

                // The menu opens at once and binds one-way to the commands of
                // ContainerPrefDialogViewModel on the current DataContext.
                ContextMenu contextMenu = new ContextMenu { IsOpen = true };
                contextMenu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ContainerPrefDialogViewModel.Commands") { Source = DataContext, Mode = BindingMode.OneWay });
                ContextMenu = contextMenu;
                // The property is cleared right after assignment, so the check above passes again
                // on the next right-click.
                ContextMenu = null;
                e.Handled = true;
            }

        }

        private void CancelButtonOnClick(object sender, RoutedEventArgs e)
        {
            // The settings view model is taken from the enclosing modal dialog rather than from
            // this control's DataContext.
            BaseModalDialog modalDialog = this.Parent.ParentOfType<BaseModalDialog>();
            if (modalDialog != null)
            {
                var viewModel = (modalDialog.DataContext as ProjectSettingsDialogViewModel);
                viewModel.CanClose();
            }
        }

        private void ExpressionsDataGrid_OnRowLoaded(object sender, RowLoadedEventArgs e)
        {
            var row = e.Row as GridViewRow;
            if (row != null)
            {
                var containerPreferenceViewModel = row.DataContext as ContainerPreferenceViewModel;
                if (containerPreferenceViewModel != null)
                {
                    // Rows with errors open their second cell, index 1, for editing as soon as
                    // they load.
                    if (containerPreferenceViewModel.HasErrors)
                    {
                        (row.Cells[1] as GridViewCell).BeginEdit();
                    }
                }
            }
        }
    }
}
