/*
 * Records one tool connector process by name, id, session and start time. It can only be set up
 * through the constructor, because the setters are private. The DataContract serializer can still
 * write to private setters when it reads a message.
 */
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    public class ToolConnectorProcessInfo
    {
        [DataMember]
        public string ProcessName { get; private set; }

        [DataMember]
        public int ProcessId { get; private set; }

        [DataMember]
        public int SessionId { get; private set; }

        [DataMember]
        public DateTime ProcessStartTime { get; private set; }

        public ToolConnectorProcessInfo(string processName, int processId, int sessionId, DateTime processStartTime)
        {
            ProcessName = processName;
            ProcessId = processId;
            SessionId = sessionId;
            ProcessStartTime = processStartTime;
        }
    }
}
