/*
 * Exposes the application report generator as a server extension. The attribute declares it for
 * the "Application" domain with ReportGeneratorBroker.
 */
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;

namespace JaldeMex.ProcessExpert.Application.Extension
{
    [ServerExtensionProviderAttribute("ApplicationReportGeneratorExtensionProvider", "Application", "Base", typeof(ReportGeneratorBroker))]
    public class ApplicationReportGeneratorExtensionProvider : IServerExtensionProvider
    {

        #region IExtensionProvider Members

        public IServerExtension GetExtension()
        {
            // Each call hands out a new extension instance.
            return new ApplicationReportGeneratorExtension();
        }

        #endregion
    }
}
