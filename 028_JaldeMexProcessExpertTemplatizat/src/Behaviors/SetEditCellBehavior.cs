/*
 * Attached boolean property that, when it becomes true on a grid cell, makes the second cell of
 * that cell's row current and editable, scrolls to it and starts an edit on the owning grid;
 * turning it false does nothing.
 */
using System.Windows;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Behaviors
{
    /// <summary>
    /// Class for navigating the properties grid to the identifier
    /// field and setting the edit mode
    /// </summary>
    public static class SetEditCellBehavior
    {
        /// <summary>
        /// Default is false, and WPF raises the callback only when the value actually changes, so
        /// setting true again while already true does not repeat the edit.
        /// </summary>
        public static readonly DependencyProperty SetCellEditProperty =
            DependencyProperty.RegisterAttached("SetCellEdit", typeof(bool), typeof(SetEditCellBehavior),
                                                new PropertyMetadata(false, OnPropertyChanged));

        public static void SetSetCellEdit(DependencyObject element, bool value)
        {
            element.SetValue(SetCellEditProperty, value);
        }

        public static bool GetSetCellEdit(DependencyObject element)
        {
            return (bool) element.GetValue(SetCellEditProperty);
        }

        private static void OnPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // The cast assumes the property is only attached to a GridViewCell; any other element
            // throws.
            var gridViewCell = (GridViewCell) dependencyObject;

            if ((bool) e.NewValue)
            {
                GridViewRowItem gridViewRowItem = gridViewCell.ParentRow;

                // Rows with fewer than two cells, or with no owning data control, are skipped
                // silently.
                if (gridViewRowItem.Cells.Count > 1 && gridViewRowItem.GridViewDataControl != null)
                {
                    // Current cell is the second cell of the row
                    var gridViewDataCell = (GridViewCell)gridViewRowItem.Cells[1];

                    // The cell is made current and put in edit mode before the grid's BeginEdit
                    // call.
                    gridViewDataCell.IsCurrent = true;
                    gridViewDataCell.IsInEditMode = true;
                    gridViewDataCell.BringIntoView();
                    gridViewRowItem.GridViewDataControl.BeginEdit();
                }
            }
        }
    }
}
