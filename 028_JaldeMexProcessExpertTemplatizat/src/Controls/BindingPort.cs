/*
 * Port control for a graph that adds nothing and only passes the graph to its base.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class BindingPort : YPortControlBase
    {
        public BindingPort(YBaseGraph graph) : base(graph) { }
    }
}
