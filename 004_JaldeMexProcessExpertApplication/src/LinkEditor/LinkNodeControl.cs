using JaldeMex.ProcessExpert.Core.Utils;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// Represents a Node control for executable and asset and custom flowcharts
    /// </summary>
    public class LinkNodeControl : YNodeControlBase
    {
        /// <summary>
        /// Node header height for LinkEditor flowChart
        /// </summary>
        private const double NodeHeaderHeight = 40;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkNodeControl"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public LinkNodeControl(YBaseGraph graph) : base(graph)
        {
            // A fixed 40-unit header height for every node in the link editor.
            HeaderHeight = NodeHeaderHeight;
            this.StyleKey = "LinksEditorStyle";
        }

        /// <summary>
        /// Determines if node layout can be arranged.
        /// </summary>
        protected override bool CanArrangeNodeLayout()
        {
            // Layout arrangement is allowed only on a link editor graph whose links have not yet
            // been loaded; any other graph type always returns false.
            var linkEditorGraph = this.BaseGraph as BaseLinkEditorGraph;
            return linkEditorGraph != null && !linkEditorGraph.LinksLoaded;
        }
    }
}
