namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    /// <summary>
    /// ReportGenerator
    /// </summary>
    public class ReportGenerator
    {
        /// <summary>
        /// Generates the report.
        /// </summary>
        /// <param name="reportBuilder">The report builder.</param>
        /// <returns>
        /// Returns generated report object.
        /// </returns>
        public Report GenerateReport(ReportBuilder reportBuilder)
        {
            reportBuilder.CreateNewReport();
            reportBuilder.SetReportType();
            reportBuilder.SetReportHeader();
            reportBuilder.SetReportContentPage();
            reportBuilder.SetReportFooter();
            return reportBuilder.GetReport();
        }
    }
}
