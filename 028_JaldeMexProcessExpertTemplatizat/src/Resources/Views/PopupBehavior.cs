/*
 * Attached properties that close a Popup once keyboard focus and mouse have both left it. Setting
 * ClosesOnLostFocus to true hooks the popup's Opened and Closed events. On opening, the child gets
 * focus and a LostFocus handler, and IsExpanded is set to true. When a BaseDataGridControl child
 * loses focus, the popup is closed, the selected row is refocused, or the popup is reopened,
 * depending on where the mouse and focus are. Closing clears the grid's selection, and setting
 * IsExpanded to false closes an open popup.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using JaldeMex.ProcessExpert.Controls.DataGrid;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    public class PopupBehavior
    {
        #region DependencyProperties

        public static bool GetClosesOnLostFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClosesOnLostFocusProperty);
        }

        public static void SetClosesOnLostFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(ClosesOnLostFocusProperty, value);
        }

        /// <summary>
        /// Subscriptions change only on a false-to-true or true-to-false transition, so handlers
        /// are added once per enable; targets other than Popup are ignored.
        /// </summary>
        private static void ClosesOnLostFocusChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (depObj is Popup)
            {
                Popup popup = (Popup)depObj;
                bool newValue = (bool)e.NewValue;
                bool oldValue = (bool)e.OldValue;

                if (newValue && !oldValue)
                {
                    popup.Opened += OnPopupOpened;
                    popup.Closed += OnPopupClosed;
                }
                else if (!newValue && oldValue)
                {
                    popup.Opened -= OnPopupOpened;
                    popup.Closed -= OnPopupClosed;
                }
            }
        }

        /// <summary>
        /// Selection is cleared only when the child is a BaseDataGridControl; other children are
        /// left as they are.
        /// </summary>
        private static void OnPopupClosed(object sender, EventArgs e)
        {
            Popup popup = (Popup)sender;
            var grid = popup.Child as BaseDataGridControl;
            grid?.UnselectAll();
        }

        private static void OnPopupOpened(object sender, EventArgs e)
        {
            Popup popup = (Popup)sender;
            if (popup.Child != null)
            {
                // The handler acts only when the child is a BaseDataGridControl whose Parent is
                // this popup.
                popup.Child.LostFocus += OnPopupLostFocus;
                (popup.Child as FrameworkElement).Focus();
                // Marks the popup as expanded so that a later focus change with the popup closed
                // can reopen it.
                SetIsExpanded(popup, true);
            }
        }

        private static void OnPopupLostFocus(object sender, RoutedEventArgs e)
        {
            BaseDataGridControl grid = sender as BaseDataGridControl;
            // Parent must be the Popup itself, so only a grid that is the popup's direct Child is
            // handled.
            if (grid != null && grid.Parent != null)
            {
                Popup popup = grid.Parent as Popup;
                if (popup != null)
                {
                    //// Keep the selected row focused while the mouse is over the popup
                    if (IsMouseOverPopupAndGridUnfocused(popup, grid))
                    {
                        var row = grid.GetRowForItem(grid.SelectedItem);
                        // A null row is skipped and no row is focused.
                        if (row != null)
                        {
                            row.Focus();
                            row.IsSelected = true;
                        }
                    }

                    //// Verify if the mouse is over the popup
                    if (IsMouseNotOverPopupAndGridUnfocused(popup, grid))
                    {
                        // Closing raises Closed, which clears the grid's selection.
                        popup.IsOpen = false;
                    }
                    else if (IsPopupClosedAndGridFocused(popup, grid))
                    {
                        // Reopens only if IsExpanded is still true.
                        popup.IsOpen = GetIsExpanded(popup);
                    }
                }
            }
        }

        private static bool IsPopupClosedAndGridFocused(Popup popup, BaseDataGridControl grid)
        {
            return !popup.IsOpen && (grid.IsKeyboardFocusWithin || popup.IsKeyboardFocusWithin);
        }

        private static bool IsMouseNotOverPopupAndGridUnfocused(Popup popup, BaseDataGridControl grid)
        {
            // True only while the popup is open and neither the grid nor the popup holds keyboard
            // focus or the mouse.
            return popup.IsOpen && !grid.IsKeyboardFocusWithin && !grid.IsMouseOver && !popup.IsKeyboardFocusWithin && !popup.IsMouseOver;
        }

        private static bool IsMouseOverPopupAndGridUnfocused(Popup popup, BaseDataGridControl grid)
        {
            // Also requires a selected item, since that item's row is what gets refocused.
            return popup.IsOpen && !grid.IsKeyboardFocusWithin && !popup.IsKeyboardFocusWithin && popup.IsMouseOver && grid.SelectedItem != null;
        }

        public static bool GetIsExpanded(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsExpandedProperty);
        }

        public static void SetIsExpanded(DependencyObject obj, bool value)
        {
            obj.SetValue(IsExpandedProperty, value);
        }

        private static void OnIsExpanded(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (depObj is Popup)
            {
                Popup popup = (Popup)depObj;
                bool isOpen = popup.IsOpen;

                // Only a change to false acts; setting IsExpanded to true never opens the popup.
                if (!(bool)e.NewValue && isOpen)
                {
                    popup.IsOpen = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Defaults to false, so popups are unaffected until it is set to true.
        /// </summary>
        public static readonly DependencyProperty ClosesOnLostFocusProperty =
          DependencyProperty.RegisterAttached("ClosesOnLostFocus", typeof(bool), typeof(PopupBehavior), new UIPropertyMetadata(false, new PropertyChangedCallback(ClosesOnLostFocusChanged)));

        public static readonly DependencyProperty IsExpandedProperty =
         DependencyProperty.RegisterAttached("IsExpanded", typeof(bool), typeof(PopupBehavior), new UIPropertyMetadata(false, new PropertyChangedCallback(OnIsExpanded)));
    }
}
