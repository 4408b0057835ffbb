using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.Controls
{
    /// <summary>
    /// The project's tree list: rows expand and collapse from the keyboard (Right, Left) and a
    /// click selects the row under the mouse.
    /// </summary>
    public class BaseTreeListView : RadTreeListView
    {
        /// <summary>
        /// Attached to <c>RowLoaded</c>: wires the loaded row's mouse and keyboard handling.
        /// </summary>
        protected void TreeListViewRowMouseKeyboardEventHandler(object sender, RowLoadedEventArgs e)
        {
            var row = e.Row as GridViewRow;
            if (row == null)
            {
                return;
            }

            row.PreviewMouseLeftButtonDown -= OnRowMouseDown;
            row.PreviewMouseLeftButtonDown += OnRowMouseDown;
            row.PreviewKeyDown -= OnRowKeyDown;
            row.PreviewKeyDown += OnRowKeyDown;
        }

        private void OnRowMouseDown(object sender, MouseButtonEventArgs e)
        {
            var row = (GridViewRow)sender;
            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                this.SelectedItem = row.Item;
            }
        }

        private static void OnRowKeyDown(object sender, KeyEventArgs e)
        {
            var row = (GridViewRow)sender;
            if (e.Key == Key.Right && !row.IsExpanded)
            {
                row.IsExpanded = true;
                e.Handled = true;
            }
            else if (e.Key == Key.Left && row.IsExpanded)
            {
                row.IsExpanded = false;
                e.Handled = true;
            }
        }
    }
}
