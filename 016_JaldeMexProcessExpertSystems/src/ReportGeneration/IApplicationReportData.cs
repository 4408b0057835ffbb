using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    /// <summary>
    /// Entity that holds the data for the application report of one system.
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface IApplicationReportData : IEntity, IExternalizable
    {
        /// <summary>
        /// This method is to get all the application report data for the system
        /// </summary>
        ApplicationReportItems ApplicationReportItems { get; set; }

        /// <summary>
        /// This method will load all the required data for the application report
        /// </summary>
        void LoadApplicationReportData();
    }
}
