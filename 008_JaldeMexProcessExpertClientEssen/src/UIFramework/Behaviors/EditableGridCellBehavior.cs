using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Behaviors
{
    /// <summary>
    /// Attached behavior for SubscribeToKeyboardEvents
    /// </summary>
    public static class EditableGridCellBehavior
    {
        /// <summary>
        /// Attached dependency property SubscribeToKeyboardEvents
        /// </summary>
        public static readonly DependencyProperty SubscribeToKeyboardEventsProperty =
            DependencyProperty.RegisterAttached("SubscribeToKeyboardEvents",
                                                typeof(bool),
                                                typeof(EditableGridCellBehavior),
                                                new PropertyMetadata(false, OnSubscriptionChanged));

        /// <summary>
        /// SetSubscribeToKeyboardEvents method for property SubscribeToKeyboardEventsProperty
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetSubscribeToKeyboardEvents(DependencyObject element, bool value)
        {
            element.SetValue(SubscribeToKeyboardEventsProperty, value);
        }

        /// <summary>
        /// GetSubscribeToKeyboardEvents method for property SubscribeToKeyboardEventsProperty
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool GetSubscribeToKeyboardEvents(DependencyObject element)
        {
            return (bool)element.GetValue(SubscribeToKeyboardEventsProperty);
        }

        /// <summary>
        /// Acts only on cells bound to IRenamable and only when the value becomes true; setting
        /// false detaches nothing.
        /// </summary>
        private static void OnSubscriptionChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var gridViewCell = (GridViewCell)dependencyObject;

            //To avoid applying to other object other than Renameable
            if (!(gridViewCell.DataContext is IRenamable))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                SetIsEditing(gridViewCell);


                // Removing before adding keeps exactly one subscription per grid and per cell,
                // even though this runs once for every cell that turns the behavior on.
                gridViewCell.ParentRow.GridViewDataControl.CellEditEnded -= OnCellEditEnded;
                gridViewCell.ParentRow.GridViewDataControl.CellEditEnded += OnCellEditEnded;


                gridViewCell.PreviewMouseDown -= OnPreviewMouseDown;
                gridViewCell.PreviewMouseDown += OnPreviewMouseDown;

                gridViewCell.PreviewKeyDown -= OnPreviewKeyDown;
                gridViewCell.PreviewKeyDown += OnPreviewKeyDown;
            }
        }

        

        private static void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var cell = sender as GridViewCell;
            // A click on a cell that still has validation errors reopens its editor and swallows
            // the click, so an invalid name cannot be left behind by clicking.
            if (cell != null && cell.HasValidationErrors && !cell.IsInEditMode)
            {
                cell.IsInEditMode = true;
                e.Handled = true;
            }

            // A left double click inside an open editor is swallowed so that it does not reach the
            // grid.
            if (cell != null && cell.IsInEditMode && e.ClickCount == 2 && e.ChangedButton == MouseButton.Left)
            {
                e.Handled = true;
            }
        }

        // Send back focus for parent row if the validation return error
        // and the grid cell will be in edit mode. After validation 
        // pass the value, then the focus will be sent back to the parent row
        private static void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var gridViewCell = sender as GridViewCell;
            if (gridViewCell != null && gridViewCell.IsInEditMode)
            {
                if (e.Key == Key.Return)
                {
                    var info = gridViewCell.DataContext as INotifyDataErrorInfo;

                    // When the commit fails, the editor text is written to the view model by
                    // reflection, and a one-shot ErrorsChanged handler decides later whether the
                    // cell leaves edit mode.
                    if (!gridViewCell.CommitEdit())
                    {
                        // when binding is incorrect for cell, commit fails to update the property, since sorting does not depend on 
                        // the current displayed with the editor. the changes it reset, so updates are done by force
                        UpdatePropertyOnCommitFails(gridViewCell);

                        //handler declared to ensure scope access inside and subscribe and unsubscribe the same instace.
                        EventHandler<DataErrorsChangedEventArgs> handler = null;
                        // The handler is assigned after its declaration so that the lambda can
                        // refer to itself and unsubscribe the same instance.
                        handler = (o, args) =>
                        {
                            //ensure handler is not null
                            if (info != null) HandleErrors(gridViewCell, info, handler);
                        };

                        //ensure handler is not null
                        if (info != null) info.ErrorsChanged += handler;
                    }
                    else
                    {
                        SetParentRowOnFocus(gridViewCell);
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.Escape)
                {
                    var parentGrid = gridViewCell.ParentOfType<GridViewDataControl>();
                    // Throws NullReferenceException if the cell has no GridViewDataControl
                    // ancestor.
                    parentGrid.CancelEdit();
                    gridViewCell.HasValidationErrors = false;
                    gridViewCell.IsInEditMode = false;
                    SetParentRowOnFocus(gridViewCell);
                    e.Handled = true;
                }
                else if (e.Key == Key.Tab)
                {
                    // Tab is swallowed so that focus does not move to another cell while a rename
                    // is in progress.
                    e.Handled = true;
                }
            }
        }

        private static void SetParentRowOnFocus(GridViewCell gridViewCell)
        {
            // Focus returns to the row only if it is selected and the cell is free of errors.
            if (!gridViewCell.HasValidationErrors && gridViewCell.ParentRow != null && gridViewCell.ParentRow.IsSelected)
            {
                gridViewCell.ParentRow.Focus();
            }
        }

        private static void UpdatePropertyOnCommitFails(GridViewCell gridViewCell)
        {

            var dataContext = gridViewCell.DataContext as ObservableViewModelBase;
            // The editor is looked up by the template name "editInstance"; if it is missing, or
            // the bound path is not a public property of the data context, nothing is written.
            TextBox textBox = Utilities.VisualTreeHelperEx.FindVisualChildByName<TextBox>(gridViewCell, "editInstance");

            if (textBox != null)
            {
                BindingExpression binding = textBox.GetBindingExpression(TextBox.TextProperty);

                if (binding != null && dataContext != null)
                {
                    // get the property path
                    PropertyInfo pi = dataContext.GetType().GetProperty(binding.ParentBinding.Path.Path);

                    if (pi != null)
                    {
                        // set value with the content on the textbox editor
                        pi.SetValue(dataContext, textBox.Text);
                    }
                }
            }
        }

        private static void HandleErrors(GridViewCell gridViewCell, INotifyDataErrorInfo info, EventHandler<DataErrorsChangedEventArgs> handler)
        {
            gridViewCell.HasValidationErrors = info.HasErrors;
            // While errors remain, the cell stays in edit mode; once they are cleared, the tooltip
            // is dropped and focus goes back to the row.
            gridViewCell.IsInEditMode = gridViewCell.HasValidationErrors;

            if (!gridViewCell.HasValidationErrors)
            {
                gridViewCell.ClearValue(FrameworkElement.ToolTipProperty);
                SetParentRowOnFocus(gridViewCell);
            }

            // The handler unsubscribes after the first ErrorsChanged, whatever its outcome.
            info.ErrorsChanged -= handler;
        }

        private static void OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var gridView = (GridViewDataControl)sender;
            // This uses the grid's current cell rather than the cell from the event arguments, and
            // assumes it is not null.
            var currentCell = gridView.CurrentCell;
            var viewModel = currentCell.DataContext as IRenamable;

            if (e.EditAction == GridViewEditAction.Cancel && viewModel != null)
            {
                //remove textbox editing path for unsaved data
                TextBox textBox;
                // The editor is found in this order: the editing element itself, then "editFolder"
                // for lazy parents, then "editInstance".
                object editingElement = currentCell.GetEditingElement();
                if (editingElement is TextBox)
                {
                    textBox = editingElement as TextBox;
                }
                else if (viewModel is ILazyParentViewModel)
                {
                    textBox = Utilities.VisualTreeHelperEx.FindVisualChildByName<TextBox>(currentCell, "editFolder");
                }
                else
                {
                    textBox = Utilities.VisualTreeHelperEx.FindVisualChildByName<TextBox>(currentCell, "editInstance");
                }
                if (textBox != null)
                {
                    var binding = textBox.GetBindingExpression(TextBox.TextProperty);
                    if (binding != null)
                    {
                        viewModel.CancelRename(binding.ParentBinding.Path.Path);
                    }
                }
                //this hack is for cancelling edit when single cell edit scenario(user cancelling from the editBox).
                //For these scenarios DataContextChanged of GridViewCell will not be called.
                //non null check to avoid runtime errors.
                var isRenameActive = false;
                var renamableActive = currentCell.DataContext as IRenamableActive;
                if (renamableActive != null)
                {
                    isRenameActive = renamableActive.IsRenameActive;
                }
                // Without IRenamableActive, or when it reports no active rename, the cell is
                // forced out of edit mode and its error state is cleared.
                if (isRenameActive == false)
                {
                    currentCell.HasValidationErrors = false;
                    currentCell.IsInEditMode = false;
                    return;
                }
               
            }
            else if (viewModel != null)
            {
                //handler declared to ensure scope access inside and subscribe and unsubscribe the same instace.
                var info = currentCell.DataContext as INotifyDataErrorInfo;
                // Using of this variable is based on the right sequence for the unsubscribe and subscribe event.
                // Cut reference after subscibe and cut reference after unsubscribe are not the same.

                // if runtime error occurs, will cause the terrible message :"The application has been shutted down.
                // Please start running the application again". Because this event is link to design. 
                EventHandler<DataErrorsChangedEventArgs> handler = null;
                // One shot: IsEditing mirrors whether the cell has errors at the next
                // ErrorsChanged, and the handler then detaches.
                handler = (o, args) =>
                {
                    viewModel.IsEditing = currentCell.HasValidationErrors;
                    //ensure handler is not null
                    if (info != null) info.ErrorsChanged -= handler;
                };
                //ensure handler is not null
                if (info != null) info.ErrorsChanged += handler;
            }
        }

        private static void SetIsEditing(GridViewCell gridViewCell)
        {
            var viewModel = gridViewCell.DataContext as IRenamable;
            // When renaming is not allowed, the double click that opened the editor is undone
            // here.
            if (viewModel != null && viewModel.CanRename().Item1)
            {
                viewModel.IsEditing = true;
                var viewModelRenamable = gridViewCell.DataContext as IRenamableActive;
                if (viewModelRenamable != null)
                {
                    // Every new edit session starts with the rename marked inactive.
                    viewModelRenamable.IsRenameActive = false;
                }
            }
            else
            {
                // needed the extra when property UIEnabled is false. Since it is
                // activated when double click. It is not possible to raise rename
                // command from the viewmodel.
                gridViewCell.IsInEditMode = false;
            }
        }
    }
}
