/*
 * A nested interface port type that only passes its owner and interface type to PortInterface and
 * adds no behaviour.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class PortFemaleNested : PortInterface
    {
        public PortFemaleNested(IPortContainer logicalOwner, InterfaceType type) : base(logicalOwner, type)
        {
        }
    }
}
