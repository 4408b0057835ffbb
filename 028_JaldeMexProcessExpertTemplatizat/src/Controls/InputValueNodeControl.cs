/*
 * Plain graph node control implementing IPortControlOut; its constructor only selects
 * InputValueNodeControlStyle as the style key.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class InputValueNodeControl : GraphNodeControl, IPortControlOut
    {
        public InputValueNodeControl(YBaseGraph graph)
            : base(graph)
        {
            StyleKey = "InputValueNodeControlStyle";
        }
    }
}
