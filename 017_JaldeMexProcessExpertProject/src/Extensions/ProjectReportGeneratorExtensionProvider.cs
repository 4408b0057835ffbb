/*
 * Registers this provider with the report generator broker under the Project domain; each
 * GetExtension call returns a new extension instance.
 */
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;

namespace JaldeMex.ProcessExpert.Project.Extensions
{
    [ServerExtensionProvider("ProjectReportGeneratorExtensionProvider", "Project", "Base", typeof(ReportGeneratorBroker))]
    public class ProjectReportGeneratorExtensionProvider : IServerExtensionProvider
    {
        public IServerExtension GetExtension()
        {
            IServerExtension extension = new ProjectReportGeneratorExtension();
            return extension;
        }
    }
}
