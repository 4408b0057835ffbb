/*
 * Registered by its attribute for the Topology domain with ReportGeneratorBroker. Each
 * GetExtension call returns a new TopologyReportGeneratorExtension, and the returned instances
 * share no state.
 */
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;

namespace JaldeMex.ProcessExpert.Templatization.Extensions
{
    [ServerExtensionProvider("TopologyReportGeneratorExtensionProvider", "Topology", "Base", typeof(ReportGeneratorBroker))]
    public class TopologyReportGeneratorExtensionProvider : IServerExtensionProvider
    {
        public IServerExtension GetExtension()
        {
            return new TopologyReportGeneratorExtension();
        }
    }
}
