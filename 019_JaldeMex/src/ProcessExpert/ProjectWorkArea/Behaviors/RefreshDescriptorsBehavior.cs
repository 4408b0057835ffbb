/*
 * Saves a grid's sort and filter descriptors when its FacetsLoaded property turns false, and puts
 * them back when it turns true. This lets them survive a reload of the grid's facet data. The
 * backups are static fields, so every grid using the behaviour shares one saved set, and the last
 * grid to turn false overwrites it. Any change to FirstTimeLoaded discards the backups, so the
 * next load restores nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using JaldeMex.ProcessExpert.Controls.DataGrid;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Behaviors
{
    public static class RefreshDescriptorsBehavior
    {
        /// <summary>
        /// Null until the first false transition and again after any FirstTimeLoaded change. ToList
        /// builds a new list, so later changes to the grid's collection don't change the backup.
        /// </summary>
        private static IList<ISortDescriptor> sortDescriptorBackup = null;
        private static IList<IFilterDescriptor> filterDescriptorBackup = null;

        public static readonly DependencyProperty FacetsLoadedProperty = DependencyProperty.RegisterAttached(
            "FacetsLoaded",
            typeof(bool),
            typeof(RefreshDescriptorsBehavior),
            new PropertyMetadata(false, OnFacetsLoaded));

        public static readonly DependencyProperty FirstTimeLoadedProperty = DependencyProperty.RegisterAttached(
            "FirstTimeLoaded",
            typeof(bool),
            typeof(RefreshDescriptorsBehavior),
            new PropertyMetadata(false, OnFirstTimeLoaded));

        /// <summary>
        /// Runs on any change of FirstTimeLoaded, to true or to false. The new value itself is
        /// ignored.
        /// </summary>
        private static void OnFirstTimeLoaded(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            sortDescriptorBackup = null;
            filterDescriptorBackup = null;
        }

        private static void OnFacetsLoaded(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gridViewControl = (BaseDataGridControl)d;

            // False marks the facets as being replaced, so the current descriptors are saved.
            if (!(bool)e.NewValue)
            {
                sortDescriptorBackup = gridViewControl.SortDescriptors.ToList();
                filterDescriptorBackup = gridViewControl.FilterDescriptors.ToList();
            }
            else
            {
                // A null or empty backup leaves the grid's current descriptors as they are rather
                // than clearing them. For example, if the grid had no sorts when saved, a sort
                // added since then stays.
                if (sortDescriptorBackup != null && sortDescriptorBackup.Any())
                {
                    gridViewControl.SortDescriptors.Clear();
                    gridViewControl.SortDescriptors.AddRange(sortDescriptorBackup);
                }

                if (filterDescriptorBackup != null && filterDescriptorBackup.Any())
                {
                    gridViewControl.FilterDescriptors.Clear();
                    gridViewControl.FilterDescriptors.AddRange(filterDescriptorBackup);
                }
            }
        }

        public static void SetFacetsLoaded(DependencyObject target, bool value)
        {
            target.SetValue(FacetsLoadedProperty, value);
        }

        public static bool GetFacetsLoaded(DependencyObject element)
        {
            return (bool)element.GetValue(FacetsLoadedProperty);
        }

        public static void SetFirstTimeLoaded(DependencyObject target, bool value)
        {
            target.SetValue(FirstTimeLoadedProperty, value);
        }

        public static bool GetFirstTimeLoaded(DependencyObject element)
        {
            return (bool)element.GetValue(FirstTimeLoadedProperty);
        }
    }
}
