/*
 * A message carrying no data, so only its type distinguishes it.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Instantiation
{
    public class InterfaceDisableEvent : IMessage
    {
        public InterfaceDisableEvent()
        {
        }
    }
}
