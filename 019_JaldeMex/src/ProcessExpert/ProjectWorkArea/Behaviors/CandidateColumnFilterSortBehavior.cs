/*
 * An attached boolean property that a UcBrowser uses to turn filtering and sorting on or off
 * together for its candidate column. The change applies to both the grid view column collection
 * and the tree view column collection. A true value enables both features on both columns, and
 * false disables all four settings.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Controls;
using System.Windows;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Behaviors
{
    public static class CandidateColumnFilterSortBehavior
    {
        /// <summary>
        /// The default is false, so the callback runs only when a setter or binding changes the
        /// value. Until then, the columns keep whatever filter and sort settings they already had.
        /// </summary>
        public static readonly DependencyProperty CandidateInformationLoadedProperty = DependencyProperty.RegisterAttached(
            "CandidateInformationLoaded",
            typeof(bool),
            typeof(CandidateColumnFilterSortBehavior),
            new PropertyMetadata(false, OnCandidateInformationLoaded));

        /// <summary>
        /// The target is cast straight to UcBrowser, so the property must only be attached to that
        /// control. Columns are looked up by key, so both keys must be present in their
        /// collections.
        /// </summary>
        private static void OnCandidateInformationLoaded(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ucBrowser = (UcBrowser)d;

            if ((bool)e.NewValue)
            {
                ucBrowser.GridViewColumnsCollection["CandidateGridColumn"].IsFilterable = true;
                ucBrowser.GridViewColumnsCollection["CandidateGridColumn"].IsSortable = true;
                ucBrowser.TreeViewColumnsCollection["CandidateTreeColumn"].IsFilterable = true;
                ucBrowser.TreeViewColumnsCollection["CandidateTreeColumn"].IsSortable = true;
            }
            else
            {
                ucBrowser.GridViewColumnsCollection["CandidateGridColumn"].IsFilterable = false;
                ucBrowser.GridViewColumnsCollection["CandidateGridColumn"].IsSortable = false;
                ucBrowser.TreeViewColumnsCollection["CandidateTreeColumn"].IsFilterable = false;
                ucBrowser.TreeViewColumnsCollection["CandidateTreeColumn"].IsSortable = false;
            }
        }

        public static void SetCandidateInformationLoaded(DependencyObject target, bool value)
        {
            target.SetValue(CandidateInformationLoadedProperty, value);
        }

        public static bool GetCandidateInformationLoaded(DependencyObject element)
        {
            return (bool)element.GetValue(CandidateInformationLoadedProperty);
        }
    }
}
