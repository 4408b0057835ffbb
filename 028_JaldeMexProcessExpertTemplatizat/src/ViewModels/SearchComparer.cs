/*
 * Orders search results so that group items come before all other items. Compare first calls
 * GetColumn to read the active column and descriptor into shared state, then picks a strategy.
 * Non-group items are compared by the column's string value, ascending or reversed. Groups are
 * kept in their original order when nothing is sorted, or are compared by identifier.
 */
#pragma warning disable 1591

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Utilities.Extensions;
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.Data;

    public class SearchComparer : IComparer<SearchItemViewModel>
    {
        /// <summary>
        /// Set by each Compare call before either CompareItems overload reads it, so those
        /// overloads depend on that call order.
        /// </summary>
        string columnName;

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Ok to suppress")]
        public List<SearchItemViewModel> OriginalCollection { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Ok to suppress")]
        public SortDescriptorCollection SortDescriptors { get; set; }

        /// <summary>
        /// Selects which entry of SortDescriptors is active, and must be a valid index whenever the
        /// collection is non-empty.
        /// </summary>
        public int SortIndex { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Supression is OK here")]
        public int Compare(SearchItemViewModel first, SearchItemViewModel second)
        {
            var index = 0;
            // A fresh descriptor stands in when nothing is sorted. Its direction is only read for
            // groups, and only once SortDescriptors is known to be non-empty.
            ISortDescriptor sortDescriptor = new SortDescriptor();
            this.columnName = this.GetColumn(ref sortDescriptor);

            if (first.Model is Group && !(second.Model is Group))
            {
                index = -1;
            }
            else if (!(first.Model is Group) && second.Model is Group)
            {
                index = 1;
            }
            else if (first.Model is Group)
            {
                index = this.CompareItems(first, second, sortDescriptor);
            }
            else if (!this.SortDescriptors.Any() || sortDescriptor.SortDirection == System.ComponentModel.ListSortDirection.Ascending)
            {
                index = this.CompareItems(first, second);
            }
            else
            {
                index = this.CompareItems(second, first);
            }

            return index;
        }

        private int CompareItems(SearchItemViewModel first, SearchItemViewModel second)
        {
            int index;

            if (string.Equals(first.GetValue(this.columnName), second.GetValue(this.columnName), System.StringComparison.CurrentCulture))
            {
                index = -1;
            }
            else
            {
                // Differing values use culture-aware string order. For example, "Alpha" against
                // "Beta" gives a negative result, so Alpha comes first.
                index = string.Compare(first.GetValue(this.columnName), second.GetValue(this.columnName), System.StringComparison.CurrentCulture);
            }

            return index;
        }

        private int CompareItems(SearchItemViewModel first, SearchItemViewModel second, ISortDescriptor sortDescriptor)
        {
            int index;

            if (!this.SortDescriptors.Any())
            {
                // Index difference keeps the original order. For example, items at positions 2 and
                // 5 give -3, so the first stays ahead.
                index = this.OriginalCollection.IndexOf(first) - this.OriginalCollection.IndexOf(second);
            }
            else if (this.columnName.Equals("Identifier"))
            {
                index = sortDescriptor.SortDirection == System.ComponentModel.ListSortDirection.Ascending ?
                    string.Compare(first.GetValue(this.columnName), second.GetValue(this.columnName), System.StringComparison.CurrentCulture) :
                    string.Compare(second.GetValue(this.columnName), first.GetValue(this.columnName), System.StringComparison.CurrentCulture);
            }
            else
            {
                index = -1;
            }

            return index;
        }

        private string GetColumn(ref ISortDescriptor sortDescriptor)
        {
            string column = string.Empty;

            if (this.SortDescriptors.Any())
            {
                sortDescriptor = this.SortDescriptors[this.SortIndex];
                // The active descriptor must be a ColumnSortDescriptor, or this cast throws. The
                // column's UniqueName is what GetValue is asked for.
                column = ((ColumnSortDescriptor)sortDescriptor).Column.UniqueName;
            }
            else
            {
                column = "Identifier";
            }

            return column;
        }
    }
}
