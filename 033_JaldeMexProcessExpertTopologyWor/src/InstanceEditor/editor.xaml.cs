/*
 * Code-behind for the Editor view. On the grid's first Loaded event, it collapses all groups,
 * expands the first group and that group's first subgroup, and installs a default keyboard command
 * provider. It also consumes right-button-up events outside grid header cells and marks Delete key
 * presses as handled.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Input;
    using ProcessExpert.Controls;
    using ProcessExpert.Controls.DataGrid;
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.Data;
    using Utilities.Extensions;

    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Editor.")]
    public partial class Editor
    {
		#region Fields

        /// <summary>
        /// Loaded can fire again when an element re-enters the visual tree, so this flag keeps the
        /// grid setup to a single run.
        /// </summary>
        private bool isLoaded;

		#endregion

		#region Constructors

        public Editor()
        {
            this.InitializeComponent();
        }

		#endregion

		#region Private Methods

        private void DataGridLoaded(object sender, RoutedEventArgs e)
        {
            if (!this.isLoaded)
            {
                // The cast requires the sender to be a BaseDataGridControl; any other sender
                // throws.
                var grid = (BaseDataGridControl)sender;
                ExpandFirstGroupNode(grid);
                grid.KeyboardCommandProvider = new DefaultKeyboardCommandProvider(grid);
                this.isLoaded = true;
            }
        }

        private static void ExpandFirstGroupNode(BaseDataGridControl parameterGrid)
        {
            if (parameterGrid.GroupDescriptors != null)
            {
                var groups = parameterGrid.Items.Groups;

                if (groups != null && groups.Count > 0)
                {
                    // Collapsing everything first leaves only the first group, and its first
                    // subgroup, open.
                    parameterGrid.CollapseAllGroups();
                    parameterGrid.ExpandGroup(groups[0] as IGroup);

                    // we expand the subgroup
                    var group = groups[0] as IGroup;
                    if (group != null)
                    {
                        if (group.Subgroups.Count > 0)
                        {
                            parameterGrid.ExpandGroup(group.Subgroups[0]);
                        }
                    }
                }
            }
        }
		#endregion

        private void Editor_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var result = e.OriginalSource as UIElement;
            if (result != null)
            {
                var header = result.FindParent<GridViewHeaderCell>();
                // Sets Handled to true outside a GridViewHeaderCell and to false inside one, so
                // only header cells pass the event on.
                e.Handled = header == null;
            }
        }

        private void Editor_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // Marks Delete as handled, so ordinary handlers further up the tree ignore it.
                e.Handled = true;
            }
        }
    }
}
