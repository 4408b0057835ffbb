using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;

namespace JaldeMex.ProcessExpert.Controls.DataGrid
{
    /// <summary>
    /// The project's data grid: it keeps each named grid's column layout (which columns show, in
    /// what order) while the application runs and restores it when the grid shows again.
    /// </summary>
    public class BaseDataGridControl : RadGridView
    {
        private static readonly Dictionary<string, List<KeyValuePair<string, bool>>> Layouts =
            new Dictionary<string, List<KeyValuePair<string, bool>>>();

        public BaseDataGridControl()
        {
            this.IsVisibleChanged += this.OnIsVisibleChanged;
        }

        /// <summary>
        /// Keeps the column order and visibility of <paramref name="grid"/> under <paramref name="gridName"/>.
        /// </summary>
        public virtual void SaveSettings(RadGridView grid, string gridName)
        {
            if (grid == null || string.IsNullOrEmpty(gridName))
            {
                return;
            }

            Layouts[gridName] = grid.Columns.Select(c => new KeyValuePair<string, bool>(c.UniqueName, c.IsVisible)).ToList();
        }

        /// <summary>
        /// Puts back the layout kept under <paramref name="gridName"/>, if any.
        /// </summary>
        private void LoadSettings(RadGridView grid, string gridName)
        {
            List<KeyValuePair<string, bool>> layout;
            if (grid == null || string.IsNullOrEmpty(gridName) || !Layouts.TryGetValue(gridName, out layout))
            {
                return;
            }

            for (int index = 0; index < layout.Count; index++)
            {
                var column = grid.Columns.FirstOrDefault(c => c.UniqueName == layout[index].Key);
                if (column != null)
                {
                    column.IsVisible = layout[index].Value;
                    grid.Columns.Remove(column);
                    grid.Columns.Insert(System.Math.Min(index, grid.Columns.Count), column);
                }
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                this.LoadSettings(this, this.Name);
            }
            else
            {
                this.SaveSettings(this, this.Name);
            }
        }
    }

    /// <summary>
    /// The side of an element a resize drags.
    /// </summary>
    public enum ResizeDirection
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
