/*
 * Attached bool property that, while true, subscribes a handler replacing a grid's built-in column
 * sorting. For a RadTreeListView whose DataContext is an ICustomSortingHandler, the handler
 * rebuilds that handler's SortDescriptions to hold only the clicked column. For a RadGridView with
 * such a context, it returns without handling the event. In every other case it marks the event
 * handled without sorting anything.
 */
using System.ComponentModel;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Behaviors
{
    /// <summary>
    /// Attached behavior for CustomSortingEnabled
    /// </summary>
    public static class ClientCollectionViewBehavior
    {
        /// <summary>
        /// Attached dependency property CustomSortingEnabled
        /// </summary>
        public static readonly DependencyProperty CustomSortingEnabledForNonVirtualizedProperty =
            DependencyProperty.RegisterAttached("CustomSortingEnabled",
            typeof(bool),
            typeof(ClientCollectionViewBehavior),
            new PropertyMetadata(false, OnCustomSortingEnabled));

        public static void SetCustomSortingEnabled(DependencyObject element, bool value)
        {
            element.SetValue(CustomSortingEnabledForNonVirtualizedProperty, value);
        }

        public static bool GetCustomSortingEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(CustomSortingEnabledForNonVirtualizedProperty);
        }

        private static void OnCustomSortingEnabled(DependencyObject dependecyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
            var data = (GridViewDataControl)dependecyObject;
            if ((bool)eventArgs.NewValue == true)
            {
                // The callback fires only when the value actually changes, so this subscription
                // and the removal below stay paired one to one.
                data.Sorting += OnSorting;
            }
            else
            {
                data.Sorting -= OnSorting;
            }
        }

        private static void OnSorting(object sender, GridViewSortingEventArgs e)
        {
            var dataGrid = (GridViewDataControl)sender;
            var sortingHandler = dataGrid.DataContext as ICustomSortingHandler;
            if (sortingHandler != null && dataGrid is RadGridView)
            {
                // to avoid duplicate sorting
                return;
            }

            if (sortingHandler != null && dataGrid is RadTreeListView)
            {
                var itemsController = sortingHandler;
                // Clear and Add run between SuspendNotification and ForceReset, so observers are
                // not notified of the intermediate empty list.
                itemsController.SortDescriptions.SuspendNotification();

                //clear the previous user default sorting and user current sorting
                itemsController.SortDescriptions.Clear();
                // Only one description ever remains, so earlier columns are dropped. For example,
                // clicking a column to Ascending leaves exactly one entry, that column's member
                // with Ascending. None leaves the list empty.
                switch (e.NewSortingState)
                {
                    case SortingState.Ascending:
                        // The sort key is the Member of the column's filter descriptor. A column
                        // whose descriptor is not a MemberColumnFilterDescriptor throws here.
                        SortDescription sortAsc = new SortDescription(((MemberColumnFilterDescriptor)e.Column.ColumnFilterDescriptor).Member,
                                                                       ListSortDirection.Ascending);
                        itemsController.SortDescriptions.Add(sortAsc);
                        break;
                    case SortingState.Descending:
                        SortDescription sortDesc = new SortDescription(((MemberColumnFilterDescriptor)e.Column.ColumnFilterDescriptor).Member,
                                                                        ListSortDirection.Descending);
                        itemsController.SortDescriptions.Add(sortDesc);
                        break;
                    case SortingState.None:
                        break;
                    default:
                        break;
                }
                itemsController.SortDescriptions.ForceReset();
            }

            // This line is reached in every case except the early RadGridView return. That
            // includes a grid with no ICustomSortingHandler context, whose built-in sort is then
            // suppressed.
            e.Handled = true;
        }
    }
}
