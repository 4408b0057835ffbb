/*
 * Nested interface port type, a counterpart to the female one, passing owner and interface type to
 * PortInterface unchanged.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class PortMaleNested : PortInterface
    {
        public PortMaleNested(IPortContainer logicalOwner, InterfaceType type) : base(logicalOwner, type)
        {
        }
    }
}
