/*
 * Message with one flag telling handlers whether the project may be deleted.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Core.Events
{
    public class DeleteInformation : IMessage
    {
        public bool CanDeleteProject { get; set; }
    }
}
