/*
 * Keeps the instance parameter grid grouped by its Element Path column. The IsGroupedByElementPath
 * callback hides the first grouped column when the value becomes true, and SaveSettings restores
 * the Element Path grouping from stored preferences before saving the grid settings. Both paths
 * hide a column once the grid is grouped by it.
 */
using System.Linq;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls.DataGrid;
using System;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor.Views
{
    /// <summary>
    /// The GridView for instance tabs
    /// </summary>
    public class InstanceEditorGridView : BaseDataGridControl
    {
        public static readonly DependencyProperty IsGroupedByElementPathProperty =
        DependencyProperty.Register("IsGroupedByElementPath", typeof(bool), typeof(InstanceEditorGridView), new FrameworkPropertyMetadata(null, OnPropertyChanged));

        public object IsGroupedByElementPath
        {
            get { return GetValue(IsGroupedByElementPathProperty); }
            set { SetValue(IsGroupedByElementPathProperty, value); }
        }

        /// <summary>
        /// Returns the incoming value unchanged. Its only effect is to hide the column of the first
        /// group descriptor, and only when the grid has at least one descriptor and the value is
        /// true.
        /// </summary>
        private static object OnPropertyChanged(DependencyObject d, object basevalue)
        {
            var view = d as InstanceEditorGridView;
            if (view != null && view.GroupDescriptors.Count > 0 && (bool)basevalue)
            {
                var group = (ColumnGroupDescriptor)view.GroupDescriptors.First();
                if (group != null)
                {
                    group.Column.IsVisible = false;
                }
            }

            return basevalue;
        }

        /// <summary>
        /// Overridden to ensure grouping by "Element Path" - even if the user has moved the previous position of "Element Path" column somewhere else.
        /// </summary>
        public override void SaveSettings(RadGridView grid, string gridName)
        {
            // Composite instances skip the grouping step, but their settings are still saved
            // below.
            if (((FrameViewModel)this.DataContext).IsCompositeInstance == false)
            {
                string[] settingsKeys, columns, groupedColumns, groupByColumns;
                string preferenceTagGrid = "AE_InstanceEditorParameterGrid";

                // Reads the stored column and grouping lists under the same tag that SaveSettings
                // later writes to.
                UserPreferences.GridSettingsArray(preferenceTagGrid, out settingsKeys, out columns, out groupedColumns, out groupByColumns);

                if (grid != null)
                {
                    foreach (GridViewColumn gridForeachColumn in grid.Columns)
                    {
                        if (gridForeachColumn.Header.Equals(ApplicationTextResources.ElementPathColumnHeader))
                        {
                            #region init with no setting or last group item
                            // Grouping applies when nothing is stored yet (both lists null) or
                            // when the stored grouped columns name Element Path; otherwise the
                            // column is simply shown.
                            if ((groupedColumns == null && columns == null) ||
                                (groupedColumns != null && groupedColumns.Length != 0 && groupedColumns.Contains(ApplicationTextResources.ElementPathColumnHeader)))
                            {
                                gridForeachColumn.IsVisible = false;
                                ColumnGroupDescriptor descriptor = new ColumnGroupDescriptor { Column = gridForeachColumn };
                                // Repeated saves would otherwise stack a second descriptor for the
                                // same column.
                                if (!grid.GroupDescriptors.OfType<ColumnGroupDescriptor>().Any(g => g.Column == gridForeachColumn))
                                    grid.GroupDescriptors.Add(descriptor);
                            }
                            else
                                gridForeachColumn.IsVisible = true;
                            // Only the first column whose header matches Element Path is handled.
                            break;
                            #endregion
                        }
                    }
                }
            }
            // Runs in every case, after any grouping changes, so the saved state includes them.
            UserPreferences.SaveUserSettings(grid, "AE_InstanceEditorParameterGrid");

        }
    }
}
