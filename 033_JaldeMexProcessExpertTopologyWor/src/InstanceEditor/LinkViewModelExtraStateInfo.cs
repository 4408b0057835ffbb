/*
 * Construction state for link view models, carrying the topology entity whose InterfaceLinks list
 * the link came from.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    public class LinkViewModelExtraStateInfo : IExtraConstructionStateInfo
    {
        public ITemplatizedTopologyEntity SourceInstance { get; set; }
    }
}
