/*
 * Header node control implementing IPortControlInOut that differs from its base only by setting
 * StyleKey to ExtendedPortNodeControlStyle.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using yWorks.Geometry;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    /// <summary>
    /// Port used in VM
    /// </summary>
    public class ExtendedPortNodeControl : GraphNodeWithHeaderControl, IPortControlInOut
    {
        public ExtendedPortNodeControl(YBaseGraph graph)
            : base(graph)
        {
            StyleKey = "ExtendedPortNodeControlStyle";
        }

    }
}
