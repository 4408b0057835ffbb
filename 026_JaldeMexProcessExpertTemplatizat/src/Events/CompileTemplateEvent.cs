/*
 * Declares a message type with no members, so its type alone carries meaning.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Templatization.Events
{
    public class CompileTemplateEvent : IMessage
    {
    }
}
