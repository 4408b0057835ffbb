/*
 * Code-behind for the assignment editor view, which wires toolbar clicks and grid events to its
 * named controls. The view switches the instance pane between tree and grid mode, updating the
 * toggle's icon and tooltip to match. Its two candidate columns, one per mode, are always shown or
 * hidden together. When the view model sets FilterChanged to true through a two-way binding, every
 * column filter is cleared on the first data grid in the "UcBrowser" child. The path list from
 * ContainersPaneViewModel is then re-applied as distinct values on the "FullPath" column. Setting
 * Tag to "True" removes the docked pane groups, and Ctrl+A in the facet grid is swallowed.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views
{
    using JaldeMex.ProcessExpert.Controls;
    using JaldeMex.ProcessExpert.Controls.DataGrid;
    using JaldeMex.ProcessExpert.Controls.Docking.Behaviors;
    using JaldeMex.ProcessExpert.ClientEssentials.Foundation.Diagnostics;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Views;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
    using JaldeMex.ProcessExpert.Systems;
    using JaldeMex.ProcessExpert.Utilities;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;

    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;

    /// <summary>
    /// Interaction logic for AssignmentEditor.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Assignment Editor.")]
    public partial class AssignmentEditor : WorkFrameControl
    {
        private const double ScrollMarginTree = 20;

        private const double ScrollMarginGrid = 5;

        /// <summary>
        /// Default false; every change goes through OnValueChanged, which reacts only when the new
        /// value is true.
        /// </summary>
        public static readonly DependencyProperty FilterChangedProperty = DependencyProperty.Register("FilterChanged", typeof(bool), typeof(AssignmentEditor), new PropertyMetadata(false, new PropertyChangedCallback(OnValueChanged)));

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentEditor"/> class.
        /// </summary>
        public AssignmentEditor()
        {
            this.InitializeComponent();
            // The candidate columns are synchronised once the instance pane has loaded.
            this.InstancePaneControl.Loaded += this.InstancePaneControl_Loaded;
        }

        private void InstancePaneControl_Loaded(object sender, RoutedEventArgs e)
        {
            // If either column came up visible, both are made visible, so tree and grid mode show
            // the same candidate state.
            if (this.CandidateGridColumn.IsVisible || this.CandidateTreeColumn.IsVisible)
            {
                this.CandidateGridColumn.IsVisible = true;
                this.CandidateTreeColumn.IsVisible = true;
            }
        }

        /// <summary>
        /// Removes the docked panes when the Tag is set to true.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Pane groups are removed only when the Tag property changes and its string form is
            // exactly "True"; the base handler runs afterwards in every case.
            if (e.Property.Name == "Tag" && this.Tag.ToString() == "True")
            {
                DockingBehavior.RemovePanes(this.ChildrenOfType<RadPaneGroup>());
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Switches the instance pane between tree and grid view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ChangeViewClick(object sender, RoutedEventArgs e)
        {
            // Tree mode switches to Grid and any other mode switches to Tree, with the toggle's
            // tooltip and icon updated together with the mode.
            if (this.InstancePaneControl.BrowserItemsControlMode == BrowserItemsControlMode.Tree)
            {
                this.InstancePaneControl.BrowserItemsControlMode = BrowserItemsControlMode.Grid;
                this.ChangeView.ToolTip = ProjectTextResources.ChangeToGridView;
                this.ChangeView.PathData = Application.Current.FindResource("CollectionDetail") as System.Windows.Media.Geometry;
            }
            else
            {
                this.InstancePaneControl.BrowserItemsControlMode = BrowserItemsControlMode.Tree;
                this.ChangeView.ToolTip = ProjectTextResources.ChangeToTreeView;
                this.ChangeView.PathData = Application.Current.FindResource("CollectionTree") as System.Windows.Media.Geometry;
            }

            // After the switch, the tree column's visibility decides the state of both columns,
            // keeping them paired.
            if (this.CandidateTreeColumn.IsVisible)
            {
                this.CandidateGridColumn.IsVisible = true;
                this.CandidateTreeColumn.IsVisible = true;
            }
            else
            {
                this.CandidateGridColumn.IsVisible = false;
                this.CandidateTreeColumn.IsVisible = false;
            }
        }

        private void CandidateViewClick(object sender, RoutedEventArgs e)
        {
            // Toggles as a pair: if either column is visible both are hidden, otherwise both are
            // shown.
            if (this.CandidateGridColumn.IsVisible || this.CandidateTreeColumn.IsVisible)
            {
                this.CandidateGridColumn.IsVisible = false;
                this.CandidateTreeColumn.IsVisible = false;
            }
            else
            {
                this.CandidateGridColumn.IsVisible = true;
                this.CandidateTreeColumn.IsVisible = true;
            }
        }

        private void FacetViewClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable; the indeterminate state (null) is treated like unchecked and
            // gets the ShowFacets tooltip.
            if (this.FacetView.IsChecked.HasValue && this.FacetView.IsChecked.Value)
            {
                this.FacetView.ToolTip = ProjectTextResources.HideFacets;
            }
            else
            {
                this.FacetView.ToolTip = ProjectTextResources.ShowFacets;
            }
        }

        private void GridViewDataColumn_Loaded(object sender, RoutedEventArgs e)
        {
            // No source is given, so the path resolves against the current DataContext; TwoWay
            // lets the view model's flag drive the FilterChanged property.
            var binding = new Binding("FilterChanged");
            binding.Mode = BindingMode.TwoWay;
            // Runs again for every loaded column, each call replacing the earlier binding on this
            // property.
            SetBinding(FilterChangedProperty, binding);
            // The column that just loaded gets the path filter straight away, without waiting for
            // FilterChanged.
            ApplyPathFilter(sender as GridViewDataColumn);
        }

        #region FilterChanged property

        /// <summary>
        /// Gets or sets whether grid should update its fiter.
        /// </summary>
        public bool FilterChanged
        {
            get { return (bool)GetValue(FilterChangedProperty); }
            set { SetValue(FilterChangedProperty, value); }
        }

        #endregion

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A change to false does nothing; only a switch to true rebuilds the grid filters.
            if ((bool)e.NewValue)
            {
                // Only the first BaseDataGridControl below the "UcBrowser" element is filtered; if
                // none exists, nothing happens.
                var grid = d.FindVisualChildByName<UcBrowser>("UcBrowser")
                    .ChildrenOfType<BaseDataGridControl>()
                    .ToList()
                    .FirstOrDefault();

                if (grid != null)
                {
                    // Every column filter is cleared first, so after this step the only filter
                    // left is the path filter applied below.
                    foreach (var column in grid.Columns)
                    {
                        column.ClearFilters();
                    }

                    ApplyPathFilter(grid.Columns["FullPath"]);
                }
            }
        }

        private static void ApplyPathFilter(Telerik.Windows.Controls.GridViewColumn gridColumn)
        {
            // The column's DataContext must be a ContainersPaneViewModel; a null or empty
            // FiltersList adds no values, leaving the column unfiltered.
            var paths = (gridColumn.DataContext as ContainersPaneViewModel).FiltersList;
            if (paths != null && paths.Any())
            {
                // Use filter descriptor directly to avoid distinct filter reset of all distinct values
                var fd = gridColumn.ColumnFilterDescriptor;
                // Notifications are held while the values are added and resumed once at the end,
                // so listeners see one change instead of one per path.
                fd.SuspendNotifications();

                foreach (var path in paths)
                {
                    fd.DistinctFilter.AddDistinctValue(path);
                }

                fd.ResumeNotifications();
            }
        }

        private void FacetGridOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Matches only when Control is the sole modifier, so Ctrl+Shift+A is not caught;
            // marking the event handled stops the grid from acting on the key.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.A)
            {
                e.Handled = true;
            }
        }
    }
}
