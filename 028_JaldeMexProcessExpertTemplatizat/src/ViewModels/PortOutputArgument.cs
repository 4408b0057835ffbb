/*
 * Canvas port for an output argument that turns edge creation on in its constructor.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class PortOutputArgument:PortTemplatization
    {
        public PortOutputArgument(IPortContainer logicalOwner) : base(logicalOwner)
        {
            InternalAllowEdgeCreation = true;
        }
    }
}
