/*
 * Sorts search result rows. With no sort descriptors, the rows keep their order in
 * OriginalCollection. Otherwise they are ordered by the current-culture text of the key that the
 * descriptor at SortIndex gives. Callers set all three properties before sorting.
 */
namespace JaldeMex.ProcessExpert.InstantiationWorkArea.ViewModels
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using Telerik.Windows.Data;

    /// <summary>
    /// Orders the results of an explorer's search: by the sort descriptor at SortIndex, or, with
    /// none, in the order the search found them.
    /// </summary>
    public class SearchComparer : IComparer<SearchItemViewModel>
    {
        public List<SearchItemViewModel> OriginalCollection { get; set; }

        public SortDescriptorCollection SortDescriptors { get; set; }

        public int SortIndex { get; set; }

        public int Compare(SearchItemViewModel first, SearchItemViewModel second)
        {
            if (SortDescriptors == null || SortDescriptors.Count == 0)
            {
                // Rows at positions 2 and 5 give -3, so the first row stays first. A row that is
                // absent from the list counts as -1.
                return OriginalCollection.IndexOf(first) - OriginalCollection.IndexOf(second);
            }

            // SortIndex must be a valid index into SortDescriptors.
            ISortDescriptor sortDescriptor = SortDescriptors[SortIndex];
            // Keys compare as current-culture strings, so numbers sort as text: 10 comes before 9.
            int index = string.Compare(
                System.Convert.ToString(sortDescriptor.GetKey(first), CultureInfo.CurrentCulture),
                System.Convert.ToString(sortDescriptor.GetKey(second), CultureInfo.CurrentCulture),
                System.StringComparison.CurrentCulture);
            return sortDescriptor.SortDirection == ListSortDirection.Ascending ? index : -index;
        }
    }
}
