/*
 * Builds STB island participant reports: for each selected STB island, it fetches report text
 * through the broker and appends non-empty results to the reply's Advantys participant list, with
 * a notification either way. An empty result or a non-abort exception sets the reply's warning
 * flag and moves on to the next island. An AbortException propagates and ends the loop.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;


namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    /// <summary>
    /// Concreate PdfReportBuilder for generating PDF report documents
    /// </summary>
    public partial class PdfReportBuilder : ReportBuilder
    {
        /// <summary>
        /// Obtains and records report data for all STB Islands within the project
        /// </summary>
        private void PrintSTBIslandParticipantReport()
        {
            // Only selected islands are reported; an empty selection adds nothing and leaves the
            // warning flag unchanged.
            foreach (TopologyEntityRecord stbIsland in Reply.TopologyReply.SelectedSTBIslandRecords)
            {
                try
                {
                    string stbIslandReportData = ReportGeneratorBroker.Instance.GetTopologyReportData(System).GetSTBIslandReport(stbIsland.Id, System.Namespace);
                    // Null or empty text counts as a failure: nothing is added, but the warning
                    // flag is set.
                    if (string.IsNullOrEmpty(stbIslandReportData) == false)
                    {
                        Reply.AdvantysParticipantReports.Add(stbIslandReportData);
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Successfully generated report for STB island [{0}]", stbIsland.Identifier), System.Identifier, false);
                    }
                    else
                    {
                        Reply.ReportGeneratedWithWarnings = true;
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Unable to generate report for STB island [{0}]", stbIsland.Identifier), System.Identifier, false);
                    }
                }
                catch (AbortException ex)
                {
                   // Rethrown so that an abort stops the remaining islands instead of becoming a
                   // warning.
                   throw ex;
                }
                catch (Exception)
                {
                    // Any other failure affects only this island, and the loop continues.
                    Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while generating report for STB island [{0}]", stbIsland.Identifier), System.Identifier, false);
                }
            }
        }
    }
}
