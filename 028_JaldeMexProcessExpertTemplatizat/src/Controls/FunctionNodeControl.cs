/*
 * Header node control implementing IPortControlInOut whose only addition is setting StyleKey to
 * FunctionNodeControlStyle in the constructor.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class FunctionNodeControl : GraphNodeWithHeaderControl, IPortControlInOut
    {
        public FunctionNodeControl(YBaseGraph graph)
            : base(graph)
        {
            StyleKey = "FunctionNodeControlStyle";
        }
    }
}
