/*
 * Payload-free message; its type alone is the signal to subscribers.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Core.Events
{
    public class NotifyFolderIdentifierChanged : IMessage
    {
    }
}
