/*
 * Orders tree view items so folders come before non-folders, then by one sort description's
 * property as case-insensitive ordinal text, falling back to the identifier when no property is
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JaldeMex.ProcessExpert.Utilities.Extensions;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class TreeItemCollectionComparer : IComparer<ITreeViewItemViewModel>
    {
        private readonly SortDescription sortDescription;

        public TreeItemCollectionComparer(SortDescription sortDescription)
        {
            this.sortDescription = sortDescription;
        }
        
        public int Compare(ITreeViewItemViewModel x, ITreeViewItemViewModel y)
        {
            int result = 0;

            // Folder status outranks every other key, so a folder paired with a non-folder is
            // decided here whatever the sort description says.
            if (x.IsFolder && !y.IsFolder)
            {
                return -1;
            }

            if (!x.IsFolder && y.IsFolder)
            {
                return 1;
            }

            if (!String.IsNullOrEmpty(this.sortDescription.PropertyName))
            {
                ITreeViewItemViewModel value1, value2;

                // Descending order swaps the operands rather than negating the result, so values
                // "a" and "b" give a negative result ascending and a positive one descending.
                if (this.sortDescription.Direction == ListSortDirection.Ascending)
                {
                    value1 = x;
                    value2 = y;
                }
                else
                {
                    value1 = y;
                    value2 = x;
                }

                result = String.Compare((value1).GetValue(this.sortDescription.PropertyName),
                    (value2).GetValue(this.sortDescription.PropertyName), StringComparison.OrdinalIgnoreCase);
            }
            else if (String.IsNullOrEmpty(this.sortDescription.PropertyName) && !x.IsFolder && !y.IsFolder)
            {
                // With no property to sort by, two non-folders compare by their "Identifier"
                // values in ascending order; two folders fall through with result 0 and compare
                // equal.
                result = String.Compare((x).GetValue("Identifier"), (y).GetValue("Identifier"), StringComparison.OrdinalIgnoreCase);
            }

            return result;
        }
    }
}
