/*
 * Attached bool property for a GridViewCell that drives its edit mode from a bound value. A change
 * to true starts editing the cell. A change to false commits the edit, then lets SetIsEditing
 * clear the edit flags. Because the callback runs only when the value changes, a cell that keeps
 * the default false never reaches the commit branch.
 */
using System.ComponentModel;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Behaviors
{
    /// <summary>
    /// Attached behavior for OnCellBeginEditing
    /// </summary>
    public static class CellBeginEditingBehavior
    {
        /// <summary>
        ///  Attached dependency property to set BeginEditingProperty
        /// </summary>
        public static readonly DependencyProperty BeginEditingProperty =
            DependencyProperty.RegisterAttached("BeginEditing",
            typeof(bool),
            typeof(CellBeginEditingBehavior),
            new PropertyMetadata(false, OnCellBeginEditing));

        private static void OnCellBeginEditing(DependencyObject d, DependencyPropertyChangedEventArgs eventArgs)
        {
            // Hard cast, so attaching this property to anything other than a GridViewCell throws
            // InvalidCastException on the first change.
            var gridViewCell = (GridViewCell)d;

            if ((bool)eventArgs.NewValue == true)
            {
                gridViewCell.BeginEdit();
            }
            else
            {
                // The commit runs before the flags are reset, so the edited text is pushed to the
                // source before the cell leaves edit mode.
                gridViewCell.CommitEdit();
                SetIsEditing(gridViewCell);
            }
        }

        private static void SetIsEditing(GridViewCell gridViewCell)
        {
            var renamableObject = gridViewCell.DataContext as IRenamable;
            // Item1 of the CanRename tuple gates the reset. A non-IRenamable context, or one that
            // refuses renaming, leaves both IsEditing and IsInEditMode untouched.
            if (renamableObject != null && renamableObject.CanRename().Item1)
            {
                renamableObject.IsEditing = false;
                gridViewCell.IsInEditMode = false;
            }
        }

        /// <summary>
        /// SetBeginEditing method for property BeginEditingProperty
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
        public static void SetBeginEditing(DependencyObject element, bool value)
        {
            element.SetValue(BeginEditingProperty, value);
        }

        /// <summary>
        /// GetBeginEditing method for property BeginEditingProperty
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
        public static bool GetBeginEditing(DependencyObject element)
        {
            return (bool)element.GetValue(BeginEditingProperty);
        }
    }
}
