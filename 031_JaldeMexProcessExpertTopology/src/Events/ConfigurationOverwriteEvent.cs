/*
 * Message carrying the topology root entity from before and after a configuration overwrite; the
 * constructor sets both, and their private setters keep them fixed afterward.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Topology.Events
{
    public class ConfigurationOverwriteEvent : IMessage
    {
        public TopologyRootEntity OldEntity { get; private set; }

        public TopologyRootEntity NewEntity { get; private set; }

        public ConfigurationOverwriteEvent(TopologyRootEntity oldEntity, TopologyRootEntity newEntity)
        {
            OldEntity = oldEntity;
            NewEntity = newEntity;
        }
    }
}
