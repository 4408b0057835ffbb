/*
 * Canvas port for an input argument that allows edges to be created from it, set in the
 * constructor.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class PortInputArgument:PortTemplatization
    {
        public PortInputArgument(IPortContainer logicalOwner) : base(logicalOwner)
        {
            InternalAllowEdgeCreation = true;
        }
    }
}
