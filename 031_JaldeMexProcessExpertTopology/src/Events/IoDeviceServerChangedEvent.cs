/*
 * Message recording a unit identifier change as the old and new identifier strings, both fixed by
 * the constructor because their setters are private.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Topology.Events
{
    public class IoDeviceServerChangedEvent : IMessage
    {
        public string OldUnitId { get; private set; }

        public string NewUnitId { get; private set; }

        public IoDeviceServerChangedEvent(string oldUnitId, string newUnitId)
        {
            OldUnitId = oldUnitId;
            NewUnitId = newUnitId;
        }
    }
}
