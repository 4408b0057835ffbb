using Telerik.Windows.Controls.GridView;
using System.Windows;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Behaviors
{
    /// <summary>
    /// Behavior to set the first cell of the GridView in edit mode.
    /// </summary>
    public static class SetEditCellBehavior
    {
        /// <summary>
        /// Registers a dependency property, to make the specified GridViewCell editable when its belonged Window is shown.
        /// </summary>
        public static readonly DependencyProperty SetCellEditProperty =
            DependencyProperty.RegisterAttached("SetCellEdit", typeof(bool), typeof(SetEditCellBehavior), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Sets the set cell edit.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetSetCellEdit(DependencyObject element, bool value)
        {
            element.SetValue(SetCellEditProperty, value);
        }

        /// <summary>
        /// Gets the set cell edit.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public static bool GetSetCellEdit(DependencyObject element)
        {
            return (bool)element.GetValue(SetCellEditProperty);
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // The attached property must be set on a GridViewCell, otherwise this cast throws.
            GridViewCell cell = (GridViewCell)dependencyObject;
            // Only setting the value to true has an effect. Resetting it to false leaves the edit
            // state as it is.
            if ((bool)e.NewValue)
            {
                GridViewRowItem row = cell.ParentRow;
                // An empty row, or one not yet attached to a grid control, has nothing to edit, so
                // nothing happens.
                if (row.Cells.Count <= 0 || row.GridViewDataControl == null)
                {
                    return;
                }
                // Editing always starts in the row's first cell, whichever cell carries the
                // property.
                GridViewCell cell1 = (GridViewCell)row.Cells[0];
                // The cell is made current and put into edit mode before BeginEdit runs, so the
                // grid edits this cell. It is scrolled into view first.
                cell1.IsCurrent = true;
                cell1.IsInEditMode = true;
                cell1.BringIntoView();
                row.GridViewDataControl.BeginEdit();
            }
        }
    }
}
