using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Controls.Docking.Behaviors;
using System;
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls;
using yWorks.Controls;
using yWorks.Graph.Styles;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views
{
    /// <summary>
    /// Interaction logic for Editor.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Editor.")]
    public sealed partial class Editor : WorkFrameControl
    {
        /// <summary>
        /// Scroll Margin for Scroll Tree
        /// </summary>
        private const double ScrollMarginTree = 20;

        /// <summary>
        /// Scroll Margin for Radar Grid
        /// </summary>
        private const double ScrollMarginGrid = 5;

        /// <summary>
        /// Version margin grid mode
        /// </summary>
        private const double VersionMarginGridMode = 5;

        public Editor()
        {
            this.InitializeComponent();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The guard only applies when Tag changes and its text is "True". It then removes the
            // RadPaneGroup panes below this control. A null Tag is skipped.
            if (e.Property.Name == "Tag" && this.Tag != null && this.Tag.ToString() == "True")
            {
                DockingBehavior.RemovePanes(this.ChildrenOfType<RadPaneGroup>());
            }

            base.OnPropertyChanged(e);
        }

        private void YLinkEditorOverviewLoaded(object sender, RoutedEventArgs e)
        {
            // The overview draws nodes as orange rectangles and edges as plain green lines 4 units
            // wide, with no arrow, whatever styles the main editor uses.
            this.YLinkEditorOverview.GraphVisualCreator.NodeStyle = new ShapeNodeStyle
            {
                Brush = Brushes.Orange,
                Pen = yWorks.Controls.Pens.DarkGoldenrod,
                Shape = ShapeNodeShape.Rectangle
            };

            this.YLinkEditorOverview.GraphVisualCreator.EdgeStyle = new yWorks.Graph.Styles.PolylineEdgeStyle
            {
                Pen = new System.Windows.Media.Pen(Brushes.Green, 4),
                TargetArrow = Arrows.None
            };
        }
    }
}
