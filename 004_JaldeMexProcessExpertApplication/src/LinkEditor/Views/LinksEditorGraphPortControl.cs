using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using System.Windows;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views
{
    /// <summary>
    /// Represent Graph Port Control
    /// </summary>
    public class LinksEditorGraphPortControl : GraphPortControlBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinksEditorGraphPortControl" /> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public LinksEditorGraphPortControl(YBaseGraph graph)
            : base(graph)
        {
        }
    }
}
