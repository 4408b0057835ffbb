/*
 * Deferred port control that picks its left-side style by key and passes the graph unchanged to
 * its base.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class DeferredPortControlLeft : DeferredPortControl
    {
        public DeferredPortControlLeft(YBaseGraph graph)
            : base(graph)
        {
            StyleKey = "DeferredPortControlLeftStyle";
        }
    }
}
