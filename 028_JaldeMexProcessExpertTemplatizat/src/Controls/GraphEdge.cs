using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM.InteractionManagement;
using yWorks.Canvas.Utils;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    using JaldeMex.ProcessExpert.Controls;

    /// <summary>
    /// GraphEdge
    /// </summary>
    public class GraphEdge : CommandBoundEdge
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphEdge"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public GraphEdge(BaseGraph graph)
            : base(graph)
        {
            // Runs both at construction and on every style change, so each new style keeps the
            // size too.
            KeepSize();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Called when [style changed].
        /// </summary>
        protected override void OnStyleChanged()
        {
            KeepSize();
        }
        #endregion Methods
    }
}
