/*
 * Graph port control that switches off the overlapping effect on construction and otherwise
 * inherits all behaviour.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class NormalPortControl : GraphPortControl
    {
        public NormalPortControl(YBaseGraph graph)
            : base(graph)
        {
            IsOverlappingEffectDisable = true;
        }
    }
}
