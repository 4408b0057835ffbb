/*
 * Canvas port for an input group that leaves edge creation at its default false.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class PortInputGroup:PortTemplatization
    {

        public PortInputGroup(IPortContainer logicalOwner):base(logicalOwner)
        {
        }
    }
}
