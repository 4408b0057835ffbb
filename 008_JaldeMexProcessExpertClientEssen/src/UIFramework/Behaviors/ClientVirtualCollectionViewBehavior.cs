using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Behaviors
{
    /// <summary>
    /// Attached behavior for IsVirtualizingProperty
    /// </summary>
    public static class ClientVirtualCollectionViewBehavior
    {

        /// <summary>
        /// Attached dependency property IsVirtualizingProperty
        /// </summary>
        public static readonly DependencyProperty IsVirtualizingProperty =
            DependencyProperty.RegisterAttached("IsVirtualizing", 
            typeof(bool),
            typeof(ClientVirtualCollectionViewBehavior),
            new PropertyMetadata(false, OnVirtualizing));


        /// <summary>
        /// Set method to set the virtualizing property 
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetIsVirtualizing(DependencyObject element, bool value)
        {
            element.SetValue(IsVirtualizingProperty, value);
        }

        /// <summary>
        /// Get method to get the IsVirtualizingProperty
        /// </summary>
        /// <param name="element"></param>
        /// <returns>returns true if the grid is virtual</returns>
        public static bool GetIsVirtualizing(DependencyObject element)
        {
            return (bool)element.GetValue(IsVirtualizingProperty);
        }

        //add or remove event handler for sorting and distinct value loading
        private static void OnVirtualizing(DependencyObject dependecyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
            var data = (GridViewDataControl)dependecyObject;
            if ((bool)eventArgs.NewValue == true)
            {
                data.Sorting += OnSorting;
                data.DistinctValuesLoading += DistinctValuesLoading;
            }
            else
            {
                data.Sorting -= OnSorting;
                data.DistinctValuesLoading -= DistinctValuesLoading;
            }
        }


        //cancel the event so you suppress loading all virtual items while 
        // opening the filter popup
        private static void DistinctValuesLoading(object sender, GridViewDistinctValuesLoadingEventArgs e)
        {
            // Cancelling leaves the filter popup without a distinct value list, but keeps it from
            // enumerating every virtual item.
            e.Cancel = true;
        }

        //Event handler to handle custom sorting on virtual grids
        private static void OnSorting(object sender, GridViewSortingEventArgs e)
        {
            var dataGrid = (GridViewDataControl)sender;
            var sortingHandler = dataGrid.DataContext as ICustomSortingHandler;
            var radGrid = dataGrid as RadGridView;
            // A RadGridView whose context is ICustomSortingHandler keeps the grid's own sorting,
            // since e.Handled is not set on this path.
            if (sortingHandler != null && radGrid != null)
            {
                // to avoid duplicate sorting
                return;
            }
            
            //RadGridView
            if (radGrid != null)
            {
                // This cast assumes that a RadGridView with virtualization has an IItemsController
                // as its data context; any other context throws.
                var itemsController = (IItemsController)radGrid.DataContext;
                itemsController.SortDescriptions.SuspendNotification();

                //clear the previous user default sorting and user current sorting
                itemsController.SortDescriptions.Clear();
                switch (e.NewSortingState)
                {
                    case SortingState.Ascending:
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
              
            }//Tree list View
            else if (sortingHandler != null && dataGrid is RadTreeListView)
            {
                // Tree list views sort through the handler from the data context. Only a single
                // column is supported: earlier descriptions are always cleared.
                var itemsController = sortingHandler;
                itemsController.SortDescriptions.SuspendNotification();

                //clear the previous user default sorting and user current sorting
                itemsController.SortDescriptions.Clear();
                switch (e.NewSortingState)
                {
                    case SortingState.Ascending:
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
            else//Tree View
            {

                //get the items controller and suspend notification until all sort event completes
                var itemsController = (IItemsController)((IMainController)dataGrid.DataContext).TreeRoot;
                itemsController.SortDescriptions.SuspendNotification();

                //evaluate if mutilple columns were clicked
                if (e.IsMultipleColumnSorting)
                {
                    // In multi-column sorting, only the clicked column's old entry is dropped, so
                    // the other columns keep their order and direction. This lookup matches
                    // PropertyName to the filter member, as does the entry added below.
                    // Removing a null entry when nothing matched is passed straight to
                    // Remove.
                    var sortDescription = itemsController.SortDescriptions.FirstOrDefault(item => item.PropertyName.Equals(((MemberColumnFilterDescriptor)e.Column.ColumnFilterDescriptor).Member));
                    itemsController.SortDescriptions.Remove(sortDescription);
                }
                else
                {
                    //if single column was clicked, clear the previous user default sorting and user current sorting
                    itemsController.SortDescriptions.Clear();
                }

                //add the current user sorting decription
                switch (e.NewSortingState)
                {
                    case SortingState.Ascending:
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
                //Force a reset to make sorting functionality
                itemsController.SortDescriptions.ForceReset();
            }
            // Marks every path except the early return as handled, so the control does not also
            // sort its own items.
            e.Handled = true;
        }
    }
}
