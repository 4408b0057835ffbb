/*
 * Writes the supervision part of a PDF report for one supervision project cluster: tag container
 * assignments, clients, alarm servers, report servers, trend servers and IO servers, with the
 * boards and ports of each IO server. Each section follows the same pattern: a blank paragraph as
 * spacer, a borderless one-column table holding the section title in subHeaderFont, then a data
 * table whose first row holds column titles in font and whose other rows hold one record each in
 * contentFont. A section is written only when its collection is non-null and non-empty, and a
 * notification is sent after each section is added. Any AbortException is rethrown. Any other
 * exception is swallowed after setting Reply.ReportGeneratedWithWarnings and sending an error
 * notification, so one failing section does not stop the rest of the report. The IO server method
 * calls the boards method for each server, and the boards method then calls the ports method.
 */
using System;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    /// <summary>
    /// This class creates the Pdf document based on the Settings 
    /// </summary>
    public partial class PdfReportBuilder : ReportBuilder
	{
        /// <summary>
        /// This method prints the assignment of facets to containers
        /// </summary>
        /// <param name="document">the PDF document</param>
        /// <param name="supervisionProject">the supervision project information</param>
        /// <param name="cluster">the supervision cluster</param>
        private void PrintSupervisionProjectTagContainerAssignments(iTextSharp.text.Document document, FoundationEssentials.Reporting.SupervisionProjectRecord supervisionProject, FoundationEssentials.Reporting.SupervisionCluster cluster)
        {
            // Unlike the other sections, the header and the data table are built before the method
            // knows whether there is anything to show. Nothing reaches the document until
            // isUsageFound is checked, so an empty section leaves no spacer or title behind.
            try
            {
                // Becomes true once at least one container contributes rows. It is the only
                // condition that decides whether this section is written.
                bool isUsageFound = false;

                var headerTable = new iTextSharp.text.pdf.PdfPTable(1);
                // The title names the project and the cluster, for example "Tag Container
                // Assignments (P1 - C2)" for project identifier P1 and cluster identifier C2.
                var headerCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Format("Tag Container Assignments ({0} - {1})", supervisionProject.Identifier, cluster.Identifier), subHeaderFont));
                headerCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                headerCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                headerTable.AddCell(headerCell);

                // The table has eight columns and cells fill row by row. The eight header cells
                // below form the title row, and the eight cells added per facet form one data row.
                // Adding or removing a column means changing this count, the header cells and the
                // per-facet cells together, or values will shift into the wrong columns.
                var table = new iTextSharp.text.pdf.PdfPTable(8);
                table.AddCell(new iTextSharp.text.Phrase("Container", font));
                table.AddCell(new iTextSharp.text.Phrase("Cluster", font));
                table.AddCell(new iTextSharp.text.Phrase("Instance", font));
                table.AddCell(new iTextSharp.text.Phrase("Instance Template", font));
                table.AddCell(new iTextSharp.text.Phrase("Facet", font));
                table.AddCell(new iTextSharp.text.Phrase("Assignments", font));
                table.AddCell(new iTextSharp.text.Phrase("Generation", font));
                table.AddCell(new iTextSharp.text.Phrase("State", font));

                // Marks the first row as a header, so iTextSharp repeats it at the top of each
                // page when the table spans pages.
                table.HeaderRows = 1;

                // Iterated without a null check, so cluster.TagContainers is expected to be
                // non-null. A null collection throws here, and the general catch below turns that
                // into a warning.
                foreach (FoundationEssentials.Reporting.SupervisionTagContainer tagContainer in cluster.TagContainers)
                {
                    // The report option is checked for every container, not once up front. When
                    // the option is off, no rows are added, isUsageFound stays false and the
                    // section is skipped. Containers with null or empty Facets are skipped
                    // individually.
                    if (Reply.ProjectReply.ShowSupProjectAssignments && tagContainer.Facets != null && tagContainer.Facets.Any())
                    {
                        isUsageFound = true;
                        // One row per facet. The container and cluster identifiers repeat on each
                        // row, so a container with three facets yields three rows with the same
                        // first two columns.
                        foreach (var facet in tagContainer.Facets)
                        {
                            // These eight cells must stay in the same order as the eight header
                            // cells above.
                            table.AddCell(new iTextSharp.text.Phrase(tagContainer.TagContainerIdentifier, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(tagContainer.ClusterIdentifier, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(facet.InstanceIdentifier, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(facet.InstanceTemplate, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(facet.FacetIdentifier, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(facet.Assignment, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(facet.Generation, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(facet.State, contentFont));
                        }
                    }
                }

                // Document writes happen only here. A failure while building rows therefore leaves
                // the document untouched, and only a warning is recorded.
                if (isUsageFound)
                {
                    // The single-space paragraph adds vertical space between this section and
                    // whatever precedes it.
                    document.Add(new iTextSharp.text.Paragraph(" "));
                    document.Add(headerTable);
                    document.Add(table);
                    // The success notification is sent only after all three elements have been
                    // added to the document.
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added tag container assignments for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException)
            {
                // AbortException passes through unchanged so that report generation can be
                // stopped. Catching it in the general handler below would turn a stop request into
                // a mere warning.
                throw;
            }
            catch (Exception)
            {
                // Any other failure is absorbed. The report is flagged as generated with warnings
                // and the caller continues with the next section.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding tag container assignments for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
            }
        }
		#region Communication / Supervision

        /// <summary>
        /// Print the supervision project clients
        /// </summary>
        /// <param name="document">the PDF document</param>
        /// <param name="supervisionProject">the supervision project information</param>
        /// <param name="cluster">he supervision cluster</param>
        private void PrintSupervisionProjectClients(iTextSharp.text.Document document, FoundationEssentials.Reporting.SupervisionProjectRecord supervisionProject, FoundationEssentials.Reporting.SupervisionCluster cluster)
        {
            // Unlike the tag container section, the spacer and the title are written to the
            // document before the rows are built. If an exception occurs after that, those
            // elements stay in the document, and the general catch only records a warning.
            try
            {
                // A null or empty client list produces no output and no notification.
                if (cluster.Clients != null && cluster.Clients.Any())
                {
                    document.Add(new iTextSharp.text.Paragraph(" "));

                    // The title is written through its own one-column table without a border, so
                    // it aligns with the data table below it.
                    var headerTable = new iTextSharp.text.pdf.PdfPTable(1);
                    var headerCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Format("Clients ({0} - {1})", supervisionProject.Identifier, cluster.Identifier), subHeaderFont));
                    headerCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    headerCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    headerTable.AddCell(headerCell);
                    document.Add(headerTable);

                    // Two columns: each client adds exactly two cells, one identifier and one
                    // description, to form a row.
                    var table = new iTextSharp.text.pdf.PdfPTable(2);
                    table.AddCell(new iTextSharp.text.Phrase("Identifier", font));
                    table.AddCell(new iTextSharp.text.Phrase("Description", font));
                    // The column-title row repeats on every page the client table spans.
                    table.HeaderRows = 1;

                    foreach (var client in cluster.Clients)
                    {
                        table.AddCell(new iTextSharp.text.Phrase(client.Identifier, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(client.Description, contentFont));
                    }

                    // The table is added only after every client row has been appended. A failure
                    // inside the loop leaves the spacer and the title in the document without a
                    // table.
                    document.Add(table);
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added clients for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException)
            {
                // Rethrown so that a stop request ends report generation instead of being recorded
                // as a warning.
                throw;
            }
            catch (Exception)
            {
                // Sets the warning flag shared with the rest of the report build, then reports
                // which project and cluster failed.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding clients for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Print the supervision project alarmservers
        /// </summary>
        /// <param name="document">the PDF document</param>
        /// <param name="supervisionProject">the supervision project information</param>
        /// <param name="cluster">the supervision cluster</param>
        private void PrintSupervisionProjectAlarmServers(iTextSharp.text.Document document, FoundationEssentials.Reporting.SupervisionProjectRecord supervisionProject, FoundationEssentials.Reporting.SupervisionCluster cluster)
        {
            // Same section pattern as the clients: spacer and title are written first, then the
            // table. Output that has already been added stays in the document if a later step
            // throws.
            try
            {
                // The section is written only when the cluster has at least one alarm server.
                if (cluster.AlarmServers != null && cluster.AlarmServers.Any())
                {
                    document.Add(new iTextSharp.text.Paragraph(" "));

                    var headerTable = new iTextSharp.text.pdf.PdfPTable(1);
                    var headerCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Format("Alarm Servers ({0} - {1})", supervisionProject.Identifier, cluster.Identifier), subHeaderFont));
                    headerCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    headerCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    headerTable.AddCell(headerCell);
                    document.Add(headerTable);

                    // Seven columns, matched by the seven header cells and the seven cells added
                    // per alarm server. The three count values must change together.
                    var table = new iTextSharp.text.pdf.PdfPTable(7);
                    table.AddCell(new iTextSharp.text.Phrase("Identifier", font));
                    table.AddCell(new iTextSharp.text.Phrase("Description", font));
                    table.AddCell(new iTextSharp.text.Phrase("Port", font));
                    table.AddCell(new iTextSharp.text.Phrase("Legacy Port", font));
                    table.AddCell(new iTextSharp.text.Phrase("Database Port", font));
                    table.AddCell(new iTextSharp.text.Phrase("Mode", font));
                    table.AddCell(new iTextSharp.text.Phrase("Extended Memory", font));
                    table.HeaderRows = 1;

                    // Each alarm server becomes one row, in the order of cluster.AlarmServers. The
                    // values are passed straight to Phrase, so the fields are used as text as they
                    // stand.
                    foreach (var alarmServer in cluster.AlarmServers)
                    {
                        table.AddCell(new iTextSharp.text.Phrase(alarmServer.Identifier, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(alarmServer.Description, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(alarmServer.Port, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(alarmServer.LegacyPort, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(alarmServer.DatabasePort, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(alarmServer.Mode, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(alarmServer.ExtendedMemory, contentFont));
                    }

                    // Added after all rows are built, followed by the success notification.
                    document.Add(table);
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added alarm servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException)
            {
                // AbortException leaves the method unchanged.
                throw;
            }
            catch (Exception)
            {
                // Other failures mark the report as generated with warnings, and the cluster's
                // remaining sections are still attempted by the caller.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding alarm servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Print the supervision project reportservers
        /// </summary>
        /// <param name="document">the PDF document</param>
        /// <param name="supervisionProject">the supervision project information</param>
        /// <param name="cluster">he supervision cluster</param>
        private void PrintSupervisionProjectReportServers(iTextSharp.text.Document document, FoundationEssentials.Reporting.SupervisionProjectRecord supervisionProject, FoundationEssentials.Reporting.SupervisionCluster cluster)
        {
            // Same pattern as the alarm server section, but with a narrower five-column table.
            try
            {
                // A cluster without report servers gets no report server section at all.
                if (cluster.ReportServers != null && cluster.ReportServers.Any())
                {
                    document.Add(new iTextSharp.text.Paragraph(" "));

                    var headerTable = new iTextSharp.text.pdf.PdfPTable(1);
                    var headerCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Format("Report Servers ({0} - {1})", supervisionProject.Identifier, cluster.Identifier), subHeaderFont));
                    headerCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    headerCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    headerTable.AddCell(headerCell);
                    document.Add(headerTable);

                    // Five columns: identifier, description, port, legacy port and mode. Each
                    // server below adds exactly five cells.
                    var table = new iTextSharp.text.pdf.PdfPTable(5);
                    table.AddCell(new iTextSharp.text.Phrase("Identifier", font));
                    table.AddCell(new iTextSharp.text.Phrase("Description", font));
                    table.AddCell(new iTextSharp.text.Phrase("Port", font));
                    table.AddCell(new iTextSharp.text.Phrase("Legacy Port", font));
                    table.AddCell(new iTextSharp.text.Phrase("Mode", font));
                    table.HeaderRows = 1;

                    // One row per report server, with cells in the same order as the header cells.
                    foreach (var reportServer in cluster.ReportServers)
                    {
                        table.AddCell(new iTextSharp.text.Phrase(reportServer.Identifier, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(reportServer.Description, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(reportServer.Port, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(reportServer.LegacyPort, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(reportServer.Mode, contentFont));
                    }

                    document.Add(table);
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added report servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException)
            {
                throw;
            }
            catch (Exception)
            {
                // The failure is recorded as a warning on the reply instead of ending report
                // generation.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding report servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Print the supervision project trendservers
        /// </summary>
        /// <param name="document">the PDF document</param>
        /// <param name="supervisionProject">the supervision project information</param>
        /// <param name="cluster">he supervision cluster</param>
        private void PrintSupervisionProjectTrendServers(iTextSharp.text.Document document, FoundationEssentials.Reporting.SupervisionProjectRecord supervisionProject, FoundationEssentials.Reporting.SupervisionCluster cluster)
        {
            // Trend servers use the same five-column layout as report servers. Header cells and
            // row cells must stay aligned in count and order.
            try
            {
                // The section is skipped when TrendServers is null or empty.
                if (cluster.TrendServers != null && cluster.TrendServers.Any())
                {
                    document.Add(new iTextSharp.text.Paragraph(" "));

                    var headerTable = new iTextSharp.text.pdf.PdfPTable(1);
                    var headerCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Format("Trend Servers ({0} - {1})", supervisionProject.Identifier, cluster.Identifier), subHeaderFont));
                    headerCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    headerCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    headerTable.AddCell(headerCell);
                    document.Add(headerTable);

                    // Five header cells complete the first row. The five cells per trend server
                    // then form one data row each.
                    var table = new iTextSharp.text.pdf.PdfPTable(5);
                    table.AddCell(new iTextSharp.text.Phrase("Identifier", font));
                    table.AddCell(new iTextSharp.text.Phrase("Description", font));
                    table.AddCell(new iTextSharp.text.Phrase("Port", font));
                    table.AddCell(new iTextSharp.text.Phrase("Legacy Port", font));
                    table.AddCell(new iTextSharp.text.Phrase("Mode", font));
                    table.HeaderRows = 1;

                    // Rows keep the order of cluster.TrendServers.
                    foreach (var trendServer in cluster.TrendServers)
                    {
                        table.AddCell(new iTextSharp.text.Phrase(trendServer.Identifier, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(trendServer.Description, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(trendServer.Port, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(trendServer.LegacyPort, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(trendServer.Mode, contentFont));
                    }

                    document.Add(table);
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added trend servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException)
            {
                throw;
            }
            catch (Exception)
            {
                // Other errors set the warning flag and are reported, while AbortException is
                // rethrown above.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding trend servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Print the supervision project IoServers
        /// </summary>
        /// <param name="document">the PDF document</param>
        /// <param name="supervisionProject">the supervision project information</param>
        /// <param name="cluster">the supervision cluster</param>
        private void PrintSupervisionProjectIOServers(iTextSharp.text.Document document, FoundationEssentials.Reporting.SupervisionProjectRecord supervisionProject, FoundationEssentials.Reporting.SupervisionCluster cluster)
        {
            // There is no try around this check, so an exception from reading cluster.IOServers
            // leaves the method. Errors inside the loop are handled per server.
            if (cluster.IOServers != null && cluster.IOServers.Any())
            {
                // Each IO server gets its own spacer, title and one-row table, followed by its
                // boards and its devices. For a cluster with two servers the output is server 1,
                // its boards and ports, its devices, then server 2 and its parts.
                foreach (var ioServer in cluster.IOServers)
                {
                    // The try is inside the loop, so a failure on one IO server is recorded as a
                    // warning and the loop continues with the next server.
                    try
                    {
                        document.Add(new iTextSharp.text.Paragraph(" "));

                        var headerTable = new iTextSharp.text.pdf.PdfPTable(1);
                        // The title names only the project and the cluster, not the server. The
                        // server's identifier appears in the first cell of the table below.
                        var headerCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Format("IOServer ({0} - {1})", supervisionProject.Identifier, cluster.Identifier), subHeaderFont));
                        headerCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                        headerCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                        headerTable.AddCell(headerCell);
                        document.Add(headerTable);

                        // Four columns with one header row and one data row, filled from the
                        // current server only.
                        var table = new iTextSharp.text.pdf.PdfPTable(4);
                        table.AddCell(new iTextSharp.text.Phrase("Identifier", font));
                        table.AddCell(new iTextSharp.text.Phrase("Description", font));
                        table.AddCell(new iTextSharp.text.Phrase("Port", font));
                        table.AddCell(new iTextSharp.text.Phrase("Legacy Port", font));
                        table.HeaderRows = 1;

                        // These four cells complete the single data row for this server.
                        table.AddCell(new iTextSharp.text.Phrase(ioServer.Identifier, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(ioServer.Description, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(ioServer.Port, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(ioServer.LegacyPort, contentFont));
                        document.Add(table);

                        // The notification for the server is sent before its boards and devices
                        // are written, so it reports the server table alone.
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added IOServer [{0}] for supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                        // Boards come first, and the boards method in turn writes the ports of
                        // each board. Device output therefore follows all board and port tables of
                        // this server.
                        this.PrintSupervisionProjectBoards(document, supervisionProject, ioServer, cluster);
                        // Runs after the boards section has returned. The boards method catches
                        // its own general failures, so a board error does not prevent this call.
                        this.PrintSupervisionProjectIODevices(document, supervisionProject, ioServer, cluster);
                    }
                    catch (AbortException)
                    {
                        // Rethrown so that a stop request ends the loop over IO servers and the
                        // report build.
                        throw;
                    }
                    catch (Exception)
                    {
                        // Records a warning for this server only. The loop then moves to the next
                        // IO server.
                        Reply.ReportGeneratedWithWarnings = true;
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding IOServer [{0}] for supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                    }
                }
            }
        }

        /// <summary>
        /// Print the supervision project boards
        /// </summary>
        /// <param name="document">the PDF document</param>
        /// <param name="supervisionProject">the supervision project information</param>
        /// <param name="ioServer">the ioserver information</param>
        /// <param name="cluster">the supervision cluster</param>
        private void PrintSupervisionProjectBoards(iTextSharp.text.Document document, FoundationEssentials.Reporting.SupervisionProjectRecord supervisionProject, FoundationEssentials.Reporting.SupervisionIOServer ioServer, FoundationEssentials.Reporting.SupervisionCluster cluster)
        {
            // The check is outside the try, and it is the only guard against null Boards before
            // the ports method enumerates ioServer.Boards.
            if (ioServer.Boards != null && ioServer.Boards.Any())
            {
                // One try covers the whole boards section, including the call that writes the
                // ports. Port errors are handled per board inside the ports method, so they
                // normally do not reach this catch.
                try
                {
                    document.Add(new iTextSharp.text.Paragraph(" "));

                    var headerTable = new iTextSharp.text.pdf.PdfPTable(1);
                    // The title carries three levels: project, cluster and IO server, for example
                    // "Boards (P1 - C2 - IO3)".
                    var headerCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Format("Boards ({0} - {1} - {2})", supervisionProject.Identifier, cluster.Identifier, ioServer.Identifier), subHeaderFont));
                    headerCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    headerCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    headerTable.AddCell(headerCell);
                    document.Add(headerTable);

                    // Four columns, each board adding four cells: identifier, description,
                    // protocol and address.
                    var table = new iTextSharp.text.pdf.PdfPTable(4);
                    table.AddCell(new iTextSharp.text.Phrase("Identifier", font));
                    table.AddCell(new iTextSharp.text.Phrase("Description", font));
                    table.AddCell(new iTextSharp.text.Phrase("Protocol", font));
                    table.AddCell(new iTextSharp.text.Phrase("Address", font));
                    table.HeaderRows = 1;

                    // One row per board, in the order of ioServer.Boards.
                    foreach (var board in ioServer.Boards)
                    {
                        table.AddCell(new iTextSharp.text.Phrase(board.Identifier, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(board.Description, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(board.Protocol, contentFont));
                        table.AddCell(new iTextSharp.text.Phrase(board.Address, contentFont));
                    }

                    document.Add(table);

                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added boards for IOServer [{0}] supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                    // Called only after the boards table has been added and only when Boards is
                    // non-empty, which is the precondition the ports method relies on. The port
                    // tables therefore appear directly below the boards table.
                    this.PrintSupervisionProjectPorts(document, supervisionProject, ioServer, cluster);
                }
                catch (AbortException)
                {
                    // A stop request passes up through the IO server method, which rethrows it
                    // again.
                    throw;
                }
                catch (Exception)
                {
                    // The warning names the IO server whose boards failed. Elements already added
                    // before the failure stay in the document.
                    Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding boards for IOServer [{0}] supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                }
            }
        }

        /// <summary>
        /// Print the supervision project ports
        /// </summary>
        /// <param name="document">the PDF document</param>
        /// <param name="supervisionProject">the supervision project information</param>
        /// <param name="ioServer">the ioserver information</param>
        /// <param name="cluster">the supervision cluster</param>
        private void PrintSupervisionProjectPorts(iTextSharp.text.Document document, FoundationEssentials.Reporting.SupervisionProjectRecord supervisionProject, FoundationEssentials.Reporting.SupervisionIOServer ioServer, FoundationEssentials.Reporting.SupervisionCluster cluster)
        {
            // No null check is done here. The method depends on its caller having confirmed that
            // ioServer.Boards is non-null and non-empty.
            foreach (var board in ioServer.Boards)
            {
                // The try is per board, so one board's failing port table does not stop the port
                // tables of the following boards.
                try
                {
                    // Boards without ports are skipped silently, with no title and no
                    // notification.
                    if (board.Ports != null && board.Ports.Any())
                    {
                        document.Add(new iTextSharp.text.Paragraph(" "));

                        var headerTable = new iTextSharp.text.pdf.PdfPTable(1);
                        // The title carries four levels, ending with the board, for example "Ports
                        // (P1 - C2 - IO3 - B4)".
                        var headerCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Format("Ports ({0} - {1} - {2} - {3})", supervisionProject.Identifier, cluster.Identifier, ioServer.Identifier, board.Identifier), subHeaderFont));
                        headerCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                        headerCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                        headerTable.AddCell(headerCell);
                        document.Add(headerTable);

                        // Five columns. The last one holds all devices of a port joined into one
                        // cell.
                        var table = new iTextSharp.text.pdf.PdfPTable(5);
                        table.AddCell(new iTextSharp.text.Phrase("Identifier", font));
                        table.AddCell(new iTextSharp.text.Phrase("Description", font));
                        table.AddCell(new iTextSharp.text.Phrase("Port Number", font));
                        table.AddCell(new iTextSharp.text.Phrase("Special Opt", font));
                        table.AddCell(new iTextSharp.text.Phrase("IODevice", font));
                        table.HeaderRows = 1;

                        // One row per port, in the order of board.Ports.
                        foreach (var port in board.Ports)
                        {
                            table.AddCell(new iTextSharp.text.Phrase(port.Identifier, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(port.Description, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(port.PortNumber, contentFont));
                            table.AddCell(new iTextSharp.text.Phrase(port.SpecialOpt, contentFont));
                            // Joins the device names with a comma and a space, for example ["D1",
                            // "D2", "D3"] becomes "D1, D2, D3" and ["D1"] stays "D1". Aggregate
                            // without a seed throws on an empty sequence, so the Any check is
                            // needed, and null or empty lists yield an empty string instead.
                            var ioDevices = port.IODevices != null && port.IODevices.Any() ? port.IODevices.Aggregate((string x, string y) => x + ", " + y) : string.Empty;
                            // The cell is added even when the text is empty, keeping five cells
                            // per row so later ports stay in their own rows.
                            table.AddCell(new iTextSharp.text.Phrase(ioDevices, contentFont));
                        }

                        // Written only after every port row of this board has been built. The
                        // notification then names the board, the IO server, the project and the
                        // cluster.
                        document.Add(table);
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added ports for board [{0}] IoServer [{1}] supervision project [{2}] cluster [{3}] to the report", board.Identifier, ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                    }
                }
                catch (AbortException)
                {
                    // Rethrown so that a stop request passes through the boards method and the IO
                    // server method.
                    throw;
                }
                catch (Exception)
                {
                    // The failure is recorded as a warning for this board only, and the loop
                    // continues with the next board of the same IO server.
                    Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding ports for board [{0}] IoServer [{1}] supervision project [{2}] cluster [{3}] to the report", board.Identifier, ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
                }
            }
        }

        #endregion
    }
}
