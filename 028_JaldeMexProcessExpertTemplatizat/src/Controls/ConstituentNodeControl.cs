/*
 * Header node control implementing IPortControlInOut that differs from its base only by setting
 * StyleKey to ConstituentNodeControlStyle.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using yWorks.Geometry;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class ConstituentNodeControl : GraphNodeWithHeaderControl, IPortControlInOut
    {
        public ConstituentNodeControl(YBaseGraph graph)
            : base(graph)
        {
            StyleKey = "ConstituentNodeControlStyle";
        }

    }
}
