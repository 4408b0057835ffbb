/*
 * Graph node control implementing IPortControlOut whose constructor only sets StyleKey to
 * ParameterNodeControlStyle, adding no other behaviour.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class ParameterNodeControl : GraphNodeControl, IPortControlOut
    {
        public ParameterNodeControl(YBaseGraph graph)
            : base(graph)
        {
            StyleKey = "ParameterNodeControlStyle";
        }
    }
}
