/*
 * Message carrying the instance interface to be disabled; the property is publicly settable after
 * construction.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Topology.Events
{
    public class InterfaceDisableEvent : IMessage
    {
        public InstanceInterface DisableInterface { get; set; }
    }
}
