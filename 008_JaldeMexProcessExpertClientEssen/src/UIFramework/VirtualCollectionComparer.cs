/*
 * Orders lazy item view models for a virtual collection, putting parent items ahead of non-parent
 * items and settling the rest from the items controller's state. Compare picks the path. When the
 * controller has no sort descriptions but plant-structure sorting is on, two parent items keep
 * their positions in their parents' indexed collections. Otherwise CompareAndCreateSortDescription
 * either walks the controller's sort descriptions in order or, when there are none, falls back to
 * the model's identifier column. The controller's sort descriptions and flags are read on every
 * comparison, so changes to them apply to the next sort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.CanvasFoundation;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class VirtualCollectionComparer : IComparer<ILazyItemViewModel>
    {
        private readonly IItemsController controller;

        public VirtualCollectionComparer (IItemsController controller)
        {
            this.controller = controller;
        }

        public bool IsViewModelProperty { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "OK")]
        public int Compare(ILazyItemViewModel x, ILazyItemViewModel y)
        {
            int result = 0;
            // Set once a branch has fixed the order, so the fallback comparison below does not
            // overwrite it.
            bool isComparisionOver = false;

            if (x is ILazyParentViewModel && !(y is ILazyParentViewModel))
            {
                result = -1;
                isComparisionOver = true;
            }
            else if (!(x is ILazyParentViewModel) && y is ILazyParentViewModel)
            {
                result = 1;
                isComparisionOver = true;
            }
            else if (controller.UsePlantStructureSorting && (!controller.SortDescriptions.Any()))
            {
                // Reached only when both items are parents or neither is; UpdateIndex settles only
                // the two-parent case and leaves two non-parents to the identifier fallback.
                UpdateIndex(x, y, ref result, ref isComparisionOver);
            }

            if (!isComparisionOver)
            {
                result = CompareAndCreateSortDescription(x, y, result);
            }
            return result;
        }

        private int CompareAndCreateSortDescription(ILazyItemViewModel x, ILazyItemViewModel y, int result)
        {
            if (controller.SortDescriptions.Any())
            {
                result = CompareModels(x, y, result);
            }
            else if (controller.UsePlantStructureSorting)
            {
                // The fallback key is fixed as ascending: "ViewModel.Identifier" splits to
                // "Identifier", which the controller maps from a binding name to a column name
                // before each model is read; this comparison is culture-sensitive, unlike the
                // sort-description path.
                var sortDescription = new SortDescription("ViewModel.Identifier", ListSortDirection.Ascending);
                object value1 = x.Model;
                object value2 = y.Model;
                string prop = sortDescription.PropertyName.Split('.').Last();

                result = String.Compare(value1.GetValue(controller.GetColumnMappingFromBinding(prop)),
                    (value2).GetValue(controller.GetColumnMappingFromBinding(prop)), StringComparison.CurrentCulture);
            }
            return result;
        }

        private static void UpdateIndex(ILazyItemViewModel x, ILazyItemViewModel y, ref int result, ref bool isComparisionOver)
        {
            if (x is ILazyParentViewModel)
            {
                if (x.Parent != null && y.Parent != null)
                {
                    // Each item is looked up in its own parent's collection: x at index 2 and y at
                    // index 5 give -3, so x sorts first.
                    result = x.Parent.IndexedCollection.IndexOf(x) - y.Parent.IndexedCollection.IndexOf(y);
                    isComparisionOver = true;
                    return;
                }
                // Without both parents there are no indexes to compare, so the pair counts as
                // equal and no further key is tried.
                result = 0;
                isComparisionOver = true;
            }
        }

        private int CompareModels(ILazyItemViewModel x, ILazyItemViewModel y, int result)
        {
            // Sort descriptions act as successive keys; the loop stops at the first one that tells
            // the items apart, so later keys only break ties.
            foreach (var sortDescription in controller.SortDescriptions)
            {
                object value1, value2;
                // Columns listed as view-model columns are read from the item view models
                // themselves; any other column is read from each item's Model through the
                // controller's column mapping.
                if (controller.FilterAndSortOnViewModelColumns.Contains(sortDescription.PropertyName))
                {
                    if (sortDescription.Direction == ListSortDirection.Ascending)
                    {
                        value1 = x;
                        value2 = y;
                    }
                    else
                    {
                        value2 = x;
                        value1 = y;
                    }
                    // Both operands read the property by its raw name.
                    result = String.Compare(value1.GetValue(sortDescription.PropertyName),
                        (value2).GetValue(sortDescription.PropertyName), StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    if (sortDescription.Direction == ListSortDirection.Ascending)
                    {
                        value1 = x.Model;
                        value2 = y.Model;
                    }
                    else
                    {
                        value2 = x.Model;
                        value1 = y.Model;
                    }
                    // Only the last dotted segment is mapped, so "Model.Name" becomes "Name"
                    // before the controller translates it.
                    string prop = sortDescription.PropertyName.Split('.').Last();

                    result = String.Compare(value1.GetValue(controller.GetColumnMappingFromBinding(prop)),
                        (value2).GetValue(controller.GetColumnMappingFromBinding(prop)), StringComparison.OrdinalIgnoreCase);
                }
                if (result != 0)
                {
                    break;
                }
            }
            return result;
        }
    }
}
