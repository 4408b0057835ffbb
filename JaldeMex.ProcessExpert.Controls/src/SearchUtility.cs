using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace JaldeMex.ProcessExpert.Controls
{
    /// <summary>
    /// Helpers of the search controls of the work areas.
    /// </summary>
    public static class SearchUtility
    {
        /// <summary>
        /// Clears the sorting and filtering of the search results grid reached from
        /// <paramref name="element"/>: the first grid under the nearest of its ancestors that holds one.
        /// </summary>
        public static void ClearSortFilterOnSearchResultsGrid(DependencyObject element)
        {
            for (DependencyObject parent = element; parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                RadGridView grid = FindGrid(parent);
                if (grid != null)
                {
                    grid.SortDescriptors.Clear();
                    grid.FilterDescriptors.Clear();
                    return;
                }
            }
        }

        private static RadGridView FindGrid(DependencyObject element)
        {
            if (element is RadGridView)
            {
                return (RadGridView)element;
            }

            for (int index = 0; index < VisualTreeHelper.GetChildrenCount(element); index++)
            {
                RadGridView grid = FindGrid(VisualTreeHelper.GetChild(element, index));
                if (grid != null)
                {
                    return grid;
                }
            }

            return null;
        }
    }
}
