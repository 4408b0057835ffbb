/*
 * Registers, through its attribute, a provider for the GlobalTemplate domain under the report
 * generator broker; each GetExtension call hands back a new extension instance.
 */
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;


namespace JaldeMex.ProcessExpert.Templatization.Extensions
{
    [ServerExtensionProvider("GlobalTemplateReportGeneratorExtensionProvider", "GlobalTemplate", "Base",typeof(ReportGeneratorBroker))]
    public class GlobalTemplateReportGeneratorExtensionProvider :  IServerExtensionProvider
    {
        public IServerExtension GetExtension()
        {
            return new GlobalTemplateReportGeneratorExtension();
        }
    }
}
