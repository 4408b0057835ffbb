/*
 * Delegate that passes the DeferredPortManager sender and the created YPortBase port.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    public delegate void GraphDeferredPortCreated(DeferredPortManager sender, YPortBase port);
}
