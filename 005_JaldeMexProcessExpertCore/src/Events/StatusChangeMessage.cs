/*
 * Message carrying one ValidityStatusType value for subscribers to react to.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Core.Events
{
    public class StatusChangeMessage : IMessage
    {
        public ValidityStatusType ValidityStatus { get; set; }
    }
}
