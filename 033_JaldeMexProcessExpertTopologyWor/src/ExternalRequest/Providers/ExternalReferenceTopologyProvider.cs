using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.ExternalRequest.ViewModels;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.ExternalRequest.Providers
{
    /// <summary>
    /// ExternalReferenceTopologyProvider class
    /// </summary>
    public class ExternalReferenceTopologyProvider : ExternalReferenceCreatorProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalReferenceTopologyProvider" /> class.
        /// </summary>
        public ExternalReferenceTopologyProvider()
        {
            // This mapping makes the creator build the external reference entries for topology
            // instances.
            Mapper.Add(typeof(TopologyInstance), typeof(ExternalReferenceTopologyCreator));
        }
    }
}
