using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    /// <summary>
    /// This extension is used in Peer Systems to get extensive data 
    /// for generating the Project, Topology, Application and Global_Template Reports
    /// </summary>
    public interface IReportGeneratorExtensions : IServerExtension
    {
        /// <summary>
        /// Compares against the domain strings, such as "Project Domain", to decide whether this
        /// extension serves the report.
        /// </summary>
        bool isSupported(string domain);

        /// <summary>
        /// Each getter returns the report data entity for the given system, one per report domain.
        /// </summary>
        IApplicationReportData GetApplicationReportData(PeSystem System);

        IGlobalTemplateReportData GetGlobalTemplatizationReportData(PeSystem System);

        ITopologyReportData GetTopologyReportData(PeSystem System);

        IProjectReportData GetProjectReportData(PeSystem System);
    }
}
