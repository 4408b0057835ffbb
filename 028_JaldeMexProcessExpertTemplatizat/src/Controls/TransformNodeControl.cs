/*
 * Header node control implementing IPortControlInOut; the constructor only picks
 * TransformNodeControlStyle as its style key.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class TransformNodeControl : GraphNodeWithHeaderControl, IPortControlInOut
    {
        public TransformNodeControl(YBaseGraph graph)
            : base(graph)
        {
            StyleKey = "TransformNodeControlStyle";
        }
    }
}
