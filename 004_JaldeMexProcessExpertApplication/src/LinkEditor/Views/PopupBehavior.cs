/*
 * Attached properties that make a Popup close when focus leaves it and its grid. Setting
 * ClosesOnLostFocus to true on a Popup hooks its Opened and Closed events. Opening focuses the
 * child, hooks the child's LostFocus and sets IsExpanded to true. When the grid loses focus, its
 * selected row is refocused if the mouse is still over the popup. The popup closes when neither
 * mouse nor keyboard focus is on it or its grid, and it is reopened from IsExpanded when focus has
 * come back. Closing unselects the grid, and setting IsExpanded to false closes an open popup.
 */
using JaldeMex.ProcessExpert.Controls.DataGrid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views
{
    /// <summary>
    /// Provides PopupBehavior class
    /// </summary>
    public class PopupBehavior
    {
        /// <summary>
        /// The closes on lost focus property
        /// </summary>
        public static readonly DependencyProperty ClosesOnLostFocusProperty =
            DependencyProperty.RegisterAttached("ClosesOnLostFocus", typeof(bool), typeof(PopupBehavior),
            new UIPropertyMetadata(false, ClosesOnLostFocusChanged));

        /// <summary>
        /// The is expanded property
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
           DependencyProperty.RegisterAttached("IsExpanded", typeof(bool), typeof(PopupBehavior),
           new UIPropertyMetadata(false, OnIsExpanded));

        /// <summary>
        /// Gets the closes on lost focus.
        /// </summary>
        /// <param name="obj">The dependecny object.</param>
        /// <returns></returns>
        public static bool GetClosesOnLostFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClosesOnLostFocusProperty);
        }

        /// <summary>
        /// Sets the closes on lost focus.
        /// </summary>
        /// <param name="obj">The dependecny object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetClosesOnLostFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(ClosesOnLostFocusProperty, value);
        }

        /// <summary>
        /// Acts only on false-to-true and true-to-false changes, so setting true twice does not
        /// subscribe twice. Targets other than a Popup are ignored.
        /// </summary>
        private static void ClosesOnLostFocusChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is Popup))
            {
                return;
            }

            var popup = (Popup)depObj;
            bool newValue = (bool)e.NewValue;
            bool oldValue = (bool)e.OldValue;

            if (newValue && !oldValue)
            {
                popup.Opened += OnPopupOpened;
                popup.Closed += OnPopupClosed;
            }

            if (!newValue && oldValue)
            {
                popup.Opened -= OnPopupOpened;
                popup.Closed -= OnPopupClosed;
            }
        }

        private static void OnPopupClosed(object sender, System.EventArgs e)
        {
            var popup = sender as Popup;
            // Only a BaseDataGridControl child has its selection cleared, so a reopened popup
            // starts with no row selected.
            var grid = popup.Child as BaseDataGridControl;

            if (grid != null)
            {
                grid.UnselectAll();
            }
        }

        private static void OnPopupOpened(object sender, System.EventArgs e)
        {
            var popup = (Popup)sender;

            if (popup.Child != null)
            {
                // Focus puts keyboard focus inside the popup so a later LostFocus can fire. The
                // handler acts only when the child is a BaseDataGridControl.
                popup.Child.LostFocus += OnPopupLostFocus;
                (popup.Child as FrameworkElement).Focus();
                // IsExpanded records that the popup was opened; OnPopupLostFocus reads it to
                // decide whether to reopen.
                SetIsExpanded(popup, true);
            }
        }

        private static void OnPopupLostFocus(object sender, RoutedEventArgs e)
        {
            var grid = sender as BaseDataGridControl;

            // The grid must be the popup's direct child, because its Parent is expected to be the
            // Popup.
            if ((grid != null) && (grid.Parent != null))
            {
                var popup = grid.Parent as Popup;

                if (popup != null)
                {
                    // Focus left the grid while the mouse is over the open popup and a row is
                    // selected, for example after a click on the popup's padding. The selected row
                    // takes focus back.
                    if (IsMouseOverPopupAndGridUnfocused(popup, grid))
                    {
                        var row = grid.GetRowForItem(grid.SelectedItem);

                        if (row != null)
                        {
                            row.Focus();
                            row.IsSelected = true;
                        }
                    }

                    // The popup closes when neither the grid nor the popup has the mouse or
                    // keyboard focus.
                    if (IsMouseNotOverPopupAndGridUnfocused(popup, grid))
                    {
                        popup.IsOpen = false;
                    }
                    else
                    {
                        if (IsPopupClosedAndGridFocused(popup, grid))
                        {
                            // A closed popup whose grid regained focus reopens only if IsExpanded
                            // is still true.
                            popup.IsOpen = GetIsExpanded(popup);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when the popup is closed but keyboard focus is in the grid or the popup.
        /// </summary>
        private static bool IsPopupClosedAndGridFocused(Popup popup, BaseDataGridControl grid)
        {
            return !popup.IsOpen && (grid.IsKeyboardFocusWithin || popup.IsKeyboardFocusWithin);
        }

        /// <summary>
        /// True only when the popup is open and all four mouse and focus checks are false.
        /// </summary>
        private static bool IsMouseNotOverPopupAndGridUnfocused(Popup popup, BaseDataGridControl grid)
        {
            return popup.IsOpen && !grid.IsKeyboardFocusWithin && !grid.IsMouseOver && !popup.IsKeyboardFocusWithin && !popup.IsMouseOver;
        }

        /// <summary>
        /// True when the popup is open and has the mouse but no keyboard focus, and the grid has a
        /// selected item.
        /// </summary>
        private static bool IsMouseOverPopupAndGridUnfocused(Popup popup, BaseDataGridControl grid)
        {
            return popup.IsOpen && !grid.IsKeyboardFocusWithin && !popup.IsKeyboardFocusWithin && popup.IsMouseOver && (grid.SelectedItem != null);
        }

        /// <summary>
        /// Gets the is expanded.
        /// </summary>
        /// <param name="obj">The dependecny object.</param>
        /// <returns></returns>
        public static bool GetIsExpanded(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsExpandedProperty);
        }

        /// <summary>
        /// Sets the is expanded.
        /// </summary>
        /// <param name="obj">The dependecny object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetIsExpanded(DependencyObject obj, bool value)
        {
            obj.SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Only a change to false on an open popup closes it; setting true does not open the popup.
        /// </summary>
        private static void OnIsExpanded(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is Popup))
            {
                return;
            }

            var popup = (Popup)depObj;
            var isOpen = popup.IsOpen;
            var newValue = (bool)e.NewValue;
            if (!newValue && isOpen)
            {
                popup.IsOpen = false;
            }
        }
    }
}
