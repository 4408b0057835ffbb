/*
 * Canvas port for an output group that, unlike the input group, allows edge creation.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class PortOutputGroup:PortTemplatization
    {
        public PortOutputGroup(IPortContainer logicalOwner):base(logicalOwner)
        {
            InternalAllowEdgeCreation = true;
        }
    }
}
