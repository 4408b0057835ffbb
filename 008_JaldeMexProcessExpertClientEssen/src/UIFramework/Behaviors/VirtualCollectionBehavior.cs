/*
 * Adds an attached bool property for RadGridView. Setting it to true hooks the grid's filtering,
 * sorting, distinct-value and filter-operator events, and setting it to false unhooks them. When
 * the grid's ItemsSource implements IVirtualQueryableCollectionView, sorting and filtering are
 * handed to that view, and distinct filter values come from it. The operator menu is narrowed and
 * defaults to equality for any grid with the property on.
 */
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Behaviors
{
    using Telerik.Windows;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Provides a virtualization for grid row content.
    /// </summary>
    public static class VirtualCollectionBehavior
    {
        /// <summary>
        /// This dependency property can be applied on a grid whose items source implements the <see cref="IVirtualQueryableCollectionView"/> interface.
        /// </summary>
        public static readonly DependencyProperty IsVirtualizingProperty =
          DependencyProperty.RegisterAttached(
              "IsVirtualizing", typeof(bool), typeof(VirtualCollectionBehavior),
              new PropertyMetadata(false, OnVirtualizing));

        /// <summary>
        /// Assigns an IsVirtualizingProperty to an element
        /// </summary>
        /// <param name="element">Element being assigned the IsVirtualizingProperty</param>
        /// <param name="value">Sort and/or filter support value</param>
        public static void SetIsVirtualizing(DependencyObject element, bool value)
        {
            element.SetValue(IsVirtualizingProperty, value);
        }

        /// <summary>
        /// Gets the IsVirtualizingProperty of an element
        /// </summary>
        /// <param name="element">Element from which the value will be obtained</param>
        /// <returns>Sort and/or filter support value</returns>
        public static bool GetIsVirtualizing(DependencyObject element)
        {
            return (bool)element.GetValue(IsVirtualizingProperty);
        }

        private static void OnVirtualizing(DependencyObject dependecyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            // The cast means the property can only be set on a RadGridView; any other element
            // throws InvalidCastException.
            var grid = (RadGridView)dependecyObject;
            // WPF calls this callback only when the value actually changes, so setting true twice
            // does not attach the handlers twice.
            if ((bool)eventArgs.NewValue)
            {
                grid.Filtering += OnFiltering;
                grid.Sorting += OnSorting;
                grid.DistinctValuesLoading += OnDistinctValuesLoading;
                grid.FilterOperatorsLoading += OnFilterOperatorsLoading;
            }
            else
            {
                grid.Filtering -= OnFiltering;
                grid.Sorting -= OnSorting;
                grid.DistinctValuesLoading -= OnDistinctValuesLoading;
                grid.FilterOperatorsLoading -= OnFilterOperatorsLoading;
            }
        }

        /// <summary>
        /// Remove on an operator that is not in the list does nothing, so repeated removals are
        /// harmless. Both default operators become IsEqualTo.
        /// </summary>
        private static void OnFilterOperatorsLoading(object sender, FilterOperatorsLoadingEventArgs e)
        {            
            e.AvailableOperators.Remove(FilterOperator.IsLessThan);
            e.AvailableOperators.Remove(FilterOperator.IsLessThan);
            e.AvailableOperators.Remove(FilterOperator.IsGreaterThan);
            e.AvailableOperators.Remove(FilterOperator.IsGreaterThanOrEqualTo);
            e.AvailableOperators.Remove(FilterOperator.IsGreaterThanOrEqualTo);
            e.AvailableOperators.Remove(FilterOperator.IsLessThanOrEqualTo);
            e.AvailableOperators.Remove(FilterOperator.IsNull);
            e.AvailableOperators.Remove(FilterOperator.IsNotNull);
            e.AvailableOperators.Remove(FilterOperator.DoesNotContain);
            e.AvailableOperators.Remove(FilterOperator.IsContainedIn);
            e.AvailableOperators.Remove(FilterOperator.IsNotContainedIn);
            e.AvailableOperators.Remove(FilterOperator.IsEmpty);
            e.AvailableOperators.Remove(FilterOperator.IsNotEmpty);
            e.DefaultOperator1 = FilterOperator.IsEqualTo;
            e.DefaultOperator2 = FilterOperator.IsEqualTo;
        }

        private static void OnDistinctValuesLoading(object sender, GridViewDistinctValuesLoadingEventArgs e)
        {
            // Applies only to columns with ShowDistinctFilters on; if the view returns null or an
            // empty list, the grid keeps its own distinct values.
            if (((RadGridView)sender).ItemsSource is IVirtualQueryableCollectionView view && e.Column.ShowDistinctFilters)
            {
                var distinctValues = view.GetDistinctFilters(e.Column.UniqueName);
                if (distinctValues != null && distinctValues.Any())
                {
                    e.ItemsSource = distinctValues;
                }
            }
        }

        private static void OnSorting(object sender, GridViewSortingEventArgs e)
        {
            if (((RadGridView)sender).ItemsSource is IVirtualQueryableCollectionView view)
            {
                // SortChanged is true only while RefreshSortDescriptors runs and is cleared right
                // after.
                view.SortChanged = true;
                view.RefreshSortDescriptors();
                view.SortChanged = false;
            }
        }

        private static void OnFiltering(object sender, GridViewFilteringEventArgs e)
        {
            if (((RadGridView)sender).ItemsSource is IVirtualQueryableCollectionView view)
            {
                // FilterChanged is true only while RefreshFilters runs, the same pattern as for
                // sorting.
                view.FilterChanged = true;
                view.RefreshFilters();
                view.FilterChanged = false;
            }
        }
    }
}
