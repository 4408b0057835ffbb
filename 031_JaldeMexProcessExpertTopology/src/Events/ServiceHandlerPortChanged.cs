/*
 * Message carrying a service handler's previous and new port numbers; the constructor assigns them
 * once and they are read-only afterward.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Topology.Events
{
    public class ServiceHandlerPortChanged : IMessage
    {
        public int OldPort { get; private set; }

        public int NewPort { get; private set; }

        public ServiceHandlerPortChanged(int oldPort, int newPort)
        {
            OldPort = oldPort;
            NewPort = newPort;
        }
    }
}
