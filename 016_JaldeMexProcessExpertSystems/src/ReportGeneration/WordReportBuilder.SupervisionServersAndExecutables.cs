/*
 * Writes the supervision-project sections of a Word report and gathers page and tag report data
 * for the selected supervision projects. For a cluster it writes a trend-server table, then, for
 * each IO server, a one-row server table followed by that server's boards, per-board ports and IO
 * devices. For each executable it writes service-mapping and communication-mapping tables. Every
 * table method follows the same steps: title, table sized to its header list, header row, one
 * appended row per item, repeating heading row, blank line, then a message in
 * SupervisionProjectNotifications. Failures are caught per section, IO server, board or project;
 * they set Reply.ReportGeneratedWithWarnings and record an error message, while AbortException is
 * rethrown to the caller.
 */
using Microsoft.Office.Interop.Word;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationServices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    /// <summary>
    /// Class WordReportBuilder.
    /// </summary>
    public partial class WordReportBuilder : ReportBuilder
    {
        /// <summary>
        /// Prints the supervision project trend servers.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        private void PrintSupervisionProjectTrendServers(Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            // One try covers the whole trend-server table, so a failure on any row drops the rest
            // of this table and only adds a warning; other sections still print.
            try
            {
                // A null or empty TrendServers list writes nothing, not even a title, and adds no
                // notification.
                if (cluster.TrendServers != null && cluster.TrendServers.Any())
                {
                    // The title names both the project and the cluster, because this method runs
                    // once per cluster and a project can produce several trend-server tables.
                    this.SetTitle(document, "Trend Servers (" + supervisionProject.Identifier + " - " + cluster.Identifier + ")");
                    // The column count passed to GetTable must match the five headers and the
                    // highest column index used in AddCell below; adding a column means changing
                    // all three together.
                    Microsoft.Office.Interop.Word.Table table = this.GetTable(document, 5);
                    List<string> headers = new List<string>() { "Identifier", "Description", "Port", "Legacy Port", "Mode" };
                    this.AddHeaderRow(table, headers);
                    // Word table rows are 1-based and row 1 holds the headers, so data starts at
                    // row 2; with three trend servers the rows written are 2, 3 and 4, and
                    // rowCursor ends at 5.
                    int rowCursor = 2;

                    foreach (var trendServer in cluster.TrendServers)
                    {
                        // A row is appended before its cells are written, so the table grows in
                        // step with rowCursor; writing a cell without this append would address a
                        // row that does not exist.
                        table.Rows.Add();
                        this.AddCell(table, rowCursor, 1, trendServer.Identifier);
                        this.AddCell(table, rowCursor, 2, trendServer.Description);
                        this.AddCell(table, rowCursor, 3, trendServer.Port);
                        this.AddCell(table, rowCursor, 4, trendServer.LegacyPort);
                        this.AddCell(table, rowCursor, 5, trendServer.Mode);
                        rowCursor++;
                    }

                    // In Word interop -1 means true; this marks row 1 as a heading row, so Word
                    // repeats it at the top of each page when the table spans pages.
                    table.Rows[1].HeadingFormat = -1;
                    // The blank line keeps the next title or table from joining onto this one.
                    this.AddNewLine(document);

                    // The success message is added only after every row is written, so a partial
                    // table gets the error message instead of this one.
                    this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added trend servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
                }
            }
            catch (FoundationEssentials.Exceptions.AbortException ex)
            {
                // AbortException is caught before the general handler so that it leaves this
                // method instead of being turned into a warning.
                throw ex;
            }
            catch (Exception)
            {
                // The warning flag is only ever set to true here, never cleared, so one failed
                // section marks the whole reply as generated with warnings.
                this.Reply.ReportGeneratedWithWarnings = true;
                this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding trend servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
            }
        }

        /// <summary>
        /// Prints the supervision project io servers.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        private void PrintSupervisionProjectIOServers(Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            // Without IO servers nothing is written, and boards, ports and IO devices are skipped
            // as well, because they are only reached through each server.
            if (cluster.IOServers != null && cluster.IOServers.Any())
            {
                // The try sits inside the loop, so one failing IO server is logged and the loop
                // moves on to the next server.
                foreach (var ioServer in cluster.IOServers)
                {
                    try
                    {
                        // The title carries the project and cluster but not the server identifier;
                        // the server identifier appears in the table's first cell.
                        this.SetTitle(document, "IOServer (" + supervisionProject.Identifier + " - " + cluster.Identifier + ")");
                        Microsoft.Office.Interop.Word.Table table = this.GetTable(document, 4);
                        List<string> headers = new List<string>() { "Identifier", "Description", "Port", "Legacy Port" };
                        this.AddHeaderRow(table, headers);

                        // Each server gets its own table with exactly one data row, so the row
                        // index is fixed at 2 rather than tracked with a cursor.
                        table.Rows.Add();
                        this.AddCell(table, 2, 1, ioServer.Identifier);
                        this.AddCell(table, 2, 2, ioServer.Description);
                        this.AddCell(table, 2, 3, ioServer.Port);
                        this.AddCell(table, 2, 4, ioServer.LegacyPort);

                        this.AddNewLine(document);

                        // The success message is added before boards and devices are printed, so
                        // it only reports the server table itself.
                        this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added IOServer [{0}] for supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier));

                        // Boards, with their ports, print first and IO devices second; this order
                        // fixes where those sections appear under each server. Both callees catch
                        // their own failures, so an error there does not trigger this server's
                        // error message.
                        this.PrintSupervisionProjectBoards(document, supervisionProject, ioServer, cluster);
                        this.PrintSupervisionProjectIODevices(document, supervisionProject, ioServer, cluster);
                    }
                    catch (FoundationEssentials.Exceptions.AbortException ex)
                    {
                        // An AbortException raised in the server table or passed up from the
                        // board, port or device methods leaves the loop here, so the remaining
                        // servers are not printed.
                        throw ex;
                    }
                    catch (Exception)
                    {
                        // Reaching this handler means the server's own title or table failed; the
                        // loop still continues with the next server.
                        this.Reply.ReportGeneratedWithWarnings = true;
                        this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding IOServer [{0}] for supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier));
                    }
                }
            }
        }

        /// <summary>
        /// Prints the supervision project boards.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="ioServer">The io server.</param>
        private void PrintSupervisionProjectBoards(Document document, SupervisionProjectRecord supervisionProject, SupervisionIOServer ioServer, SupervisionCluster cluster)
        {
            // The null and empty check here is what lets PrintSupervisionProjectPorts walk
            // ioServer.Boards without checking it again.
            if (ioServer.Boards != null && ioServer.Boards.Any())
            {
                // The port tables are printed inside this try, but PrintSupervisionProjectPorts
                // catches its own errors per board, so this handler mainly covers failures in the
                // boards table.
                try
                {
                    // The title names project, cluster and IO server, so board tables from
                    // different servers can be told apart in the document.
                    this.SetTitle(document, "Boards (" + supervisionProject.Identifier + " - " + cluster.Identifier + " - " + ioServer.Identifier + ")");
                    Microsoft.Office.Interop.Word.Table table = this.GetTable(document, 4);
                    List<string> headers = new List<string>() { "Identifier", "Description", "Protocol", "Address" };
                    this.AddHeaderRow(table, headers);
                    // Same row layout as the other tables: header in row 1, first board in row 2.
                    int rowCursor = 2;

                    foreach (var board in ioServer.Boards)
                    {
                        table.Rows.Add();
                        this.AddCell(table, rowCursor, 1, board.Identifier);
                        this.AddCell(table, rowCursor, 2, board.Description);
                        this.AddCell(table, rowCursor, 3, board.Protocol);
                        this.AddCell(table, rowCursor, 4, board.Address);
                        rowCursor++;
                    }

                    // Repeats the header row on every page the boards table spans.
                    table.Rows[1].HeadingFormat = -1;
                    this.AddNewLine(document);

                    this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added boards for IOServer [{0}] supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier));

                    // Ports are printed only after the whole boards table has succeeded; if that
                    // table fails, no port tables appear for this server.
                    this.PrintSupervisionProjectPorts(document, supervisionProject, ioServer, cluster);
                }
                catch (FoundationEssentials.Exceptions.AbortException ex)
                {
                    // Rethrowing here also passes on an AbortException from the port tables, which
                    // then reaches the IO server loop.
                    throw ex;
                }
                catch (Exception)
                {
                    // A failed boards table sets the warning flag and skips every port table for
                    // this server.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding boards for IOServer [{0}] supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier));
                }
            }
        }

        /// <summary>
        /// Prints the supervision port.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="ioServer">The io server.</param>
        private void PrintSupervisionProjectPorts(Document document, SupervisionProjectRecord supervisionProject, SupervisionIOServer ioServer, SupervisionCluster cluster)
        {
            // Callers must pass a server whose Boards list is not null; the only call in this file
            // comes after that check.
            foreach (var board in ioServer.Boards)
            {
                // The try is per board, so one board's failed port table is logged and the
                // remaining boards still get their port tables.
                try
                {
                    // Boards with no ports produce neither a title nor a table, and no message.
                    if (board.Ports != null && board.Ports.Any())
                    {
                        // The title names project, cluster, server and board, because one port
                        // table is written for each board.
                        this.SetTitle(document, "Ports (" + supervisionProject.Identifier + " - " + cluster.Identifier + " - " + ioServer.Identifier + " - " + board.Identifier + ")");
                        // Five columns match the five headers; the last column holds the joined IO
                        // device list.
                        Microsoft.Office.Interop.Word.Table table = this.GetTable(document, 5);
                        List<string> headers = new List<string>() { "Identifier", "Description", "Port Number", "Special Opt", "IODevice" };
                        this.AddHeaderRow(table, headers);
                        int rowCursor = 2;

                        foreach (var port in board.Ports)
                        {
                            table.Rows.Add();
                            this.AddCell(table, rowCursor, 1, port.Identifier);
                            this.AddCell(table, rowCursor, 2, port.Description);
                            this.AddCell(table, rowCursor, 3, port.PortNumber);
                            this.AddCell(table, rowCursor, 4, port.SpecialOpt);
                            // Joins the port's IO device entries with commas, so entries A, B and
                            // C become "A, B, C"; a single entry appears as it is, and a null or
                            // empty list gives an empty cell.
                            var ioDevices = port.IODevices != null && port.IODevices.Any() ? port.IODevices.Aggregate((x, y) => x + ", " + y) : string.Empty;
                            this.AddCell(table, rowCursor, 5, ioDevices);
                            rowCursor++;
                        }

                        table.Rows[1].HeadingFormat = -1;
                        this.AddNewLine(document);

                        // The message names the board first, then the server, project and cluster,
                        // in that argument order.
                        this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added ports for board [{0}] IoServer [{1}] supervision project [{2}] cluster [{3}] to the report", board.Identifier, ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier));
                    }
                }
                catch (FoundationEssentials.Exceptions.AbortException ex)
                {
                    // An AbortException stops the board loop and travels up through the boards
                    // handler.
                    throw ex;
                }
                catch (Exception)
                {
                    // The error message names the failing board so it can be traced in the
                    // notifications.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding ports for board [{0}] IoServer [{1}] supervision project [{2}] cluster [{3}] to the report", board.Identifier, ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier));
                }
            }
        }

        /// <summary>
        /// Prints the supervision project io devices.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="ioServer">The io server.</param>
        private void PrintSupervisionProjectIODevices(Document document, SupervisionProjectRecord supervisionProject, SupervisionIOServer ioServer, SupervisionCluster cluster)
        {
            // Unlike boards, the null check sits inside the try, so the whole device section,
            // check included, is covered by one handler.
            try
            {
                // Servers with no IO devices write nothing and add no message.
                if (ioServer.IODevices != null && ioServer.IODevices.Any())
                {
                    this.SetTitle(document, "IODevices (" + supervisionProject.Identifier + " - " + cluster.Identifier + " - " + ioServer.Identifier + ")");
                    // Seven columns match the seven headers, the widest table in this file; column
                    // indexes in AddCell below run from 1 to 7.
                    Microsoft.Office.Interop.Word.Table table = this.GetTable(document, 7);
                    List<string> headers = new List<string>() { "Identifier", "Address", "Startup Mode", "Priority", "Memory", "Tag Containers", "Ports" };
                    this.AddHeaderRow(table, headers);
                    // Devices fill rows 2 onward, one per device, in the order of
                    // ioServer.IODevices.
                    int rowCursor = 2;

                    foreach (var ioDevice in ioServer.IODevices)
                    {
                        table.Rows.Add();
                        this.AddCell(table, rowCursor, 1, ioDevice.Identifier);
                        this.AddCell(table, rowCursor, 2, ioDevice.Address);
                        this.AddCell(table, rowCursor, 3, ioDevice.StartupMode);
                        this.AddCell(table, rowCursor, 4, ioDevice.Priority);
                        this.AddCell(table, rowCursor, 5, ioDevice.Memory);
                        // The Tag Containers column is filled from the TagContainer property, and
                        // the Ports column from Port.
                        this.AddCell(table, rowCursor, 6, ioDevice.TagContainer);
                        this.AddCell(table, rowCursor, 7, ioDevice.Port);
                        rowCursor++;
                    }

                    // Marks the header row to repeat across pages, as in the other multi-row
                    // tables.
                    table.Rows[1].HeadingFormat = -1;
                    this.AddNewLine(document);

                    // The success message is added only when the device table was written.
                    this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added IODevices for IoServer [{0}] supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier));
                }
            }
            catch (FoundationEssentials.Exceptions.AbortException ex)
            {
                // AbortException goes back to PrintSupervisionProjectIOServers, which rethrows it
                // again.
                throw ex;
            }
            catch (Exception)
            {
                // A failed device table sets the warning flag; the board and port tables already
                // printed for this server stay in the document.
                this.Reply.ReportGeneratedWithWarnings = true;
                this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding IODevices for IoServer [{0}] supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier));
            }
        }

        /// <summary>
        /// Prints the supervision project executables.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        private void PrintSupervisionProjectExecutables(Document document, SupervisionProjectRecord supervisionProject)
        {
            // This method has no try of its own; only the two mapping methods it calls catch their
            // errors, so a failure in the title written here goes to the caller.
            if (supervisionProject.SupervisionExecutables != null && supervisionProject.SupervisionExecutables.Any())
            {
                // Each executable is handled on its own, in the order held by the project.
                foreach (var supervisionExe in supervisionProject.SupervisionExecutables)
                {
                    // The executable title is written only when at least one of the two mapping
                    // lists has items, so executables with nothing to show leave no empty heading.
                    if ((supervisionExe.ServiceMappings != null && supervisionExe.ServiceMappings.Any()) || (supervisionExe.CommunicationMappings != null && supervisionExe.CommunicationMappings.Any()))
                    {
                        // This title introduces the executable, and the mapping methods below add
                        // their own sub-titles under it.
                        this.SetTitle(document, "Supervision Executable: " + supervisionProject.Identifier + " - " + supervisionExe.Identifier);

                        // Each mapping method checks its own list again, so an executable with
                        // only communication mappings gets just that table under its title.
                        this.PrintSupervisionProjectServiceMapping(document, supervisionProject, supervisionExe);
                        this.PrintSupervisionProjectCommunicationMapping(document, supervisionProject, supervisionExe);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the supervision project service mapping.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="executable">The executable.</param>
        private void PrintSupervisionProjectServiceMapping(Document document, SupervisionProjectRecord supervisionProject, SupervisionExecutable executable)
        {
            // The null check and the table are in one try, so any failure leaves at most a partial
            // service-mapping table and a warning.
            try
            {
                if (executable.ServiceMappings != null && executable.ServiceMappings.Any())
                {
                    this.SetTitle(document, "Service Mappings (" + supervisionProject.Identifier + " - " + executable.Identifier + ")");
                    // Two columns match the Service and Engine headers.
                    Microsoft.Office.Interop.Word.Table table = this.GetTable(document, 2);
                    List<string> headers = new List<string>() { "Service", "Engine" };
                    this.AddHeaderRow(table, headers);
                    // Each service mapping takes one row, starting at row 2 under the header.
                    int rowCursor = 2;

                    foreach (var service in executable.ServiceMappings)
                    {
                        table.Rows.Add();
                        this.AddCell(table, rowCursor, 1, service.Service);
                        this.AddCell(table, rowCursor, 2, service.Engine);
                        rowCursor++;
                    }

                    // Row 1 repeats as the heading if the mapping table spans pages.
                    table.Rows[1].HeadingFormat = -1;
                    this.AddNewLine(document);

                    // The message names the project and executable, because this table is written
                    // once per executable.
                    this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added service mappings for supervision project [{0}] executable [{1}] to the report", supervisionProject.Identifier, executable.Identifier));
                }
            }
            catch (FoundationEssentials.Exceptions.AbortException ex)
            {
                // AbortException leaves here; it is not caught in
                // PrintSupervisionProjectExecutables, so it reaches that method's caller.
                throw ex;
            }
            catch (Exception)
            {
                // A failure here still lets the communication mappings print, since that is a
                // separate call with its own try.
                this.Reply.ReportGeneratedWithWarnings = true;
                this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding service mappings for supervision project [{0}] executable [{1}] to the report", supervisionProject.Identifier, executable.Identifier));
            }
        }

        /// <summary>
        /// Prints the supervision project communication mapping.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="executable">The executable.</param>
        private void PrintSupervisionProjectCommunicationMapping(Document document, SupervisionProjectRecord supervisionProject, SupervisionExecutable executable)
        {
            // Same structure as the service mappings: one try around the check and the table.
            try
            {
                if (executable.CommunicationMappings != null && executable.CommunicationMappings.Any())
                {
                    this.SetTitle(document, "Communication Mappings (" + supervisionProject.Identifier + " - " + executable.Identifier + ")");
                    // Four columns match the IODevice, Topological Entity, Data Server and Modbus
                    // Unit ID headers.
                    Microsoft.Office.Interop.Word.Table table = this.GetTable(document, 4);
                    List<string> headers = new List<string>() { "IODevice", "Topological Entity", "Data Server", "Modbus Unit ID" };
                    this.AddHeaderRow(table, headers);
                    // One row per communication mapping, starting at row 2.
                    int rowCursor = 2;

                    foreach (var comMapping in executable.CommunicationMappings)
                    {
                        table.Rows.Add();
                        this.AddCell(table, rowCursor, 1, comMapping.IODevice);
                        this.AddCell(table, rowCursor, 2, comMapping.TopologicalEntity);
                        this.AddCell(table, rowCursor, 3, comMapping.DataServer);
                        this.AddCell(table, rowCursor, 4, comMapping.ModbusUnitID);
                        rowCursor++;
                    }

                    // Repeats the header row when the table crosses a page break.
                    table.Rows[1].HeadingFormat = -1;
                    this.AddNewLine(document);

                    // The success message is added after all mapping rows are written.
                    this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added communication mappings for supervision project [{0}] executable [{1}] to the report", supervisionProject.Identifier, executable.Identifier));
                }
            }
            catch (FoundationEssentials.Exceptions.AbortException ex)
            {
                // AbortException passes out of the executable loop to the caller.
                throw ex;
            }
            catch (Exception)
            {
                // The warning flag and message record the failure; the remaining executables are
                // still processed.
                this.Reply.ReportGeneratedWithWarnings = true;
                this.SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding communication mappings for supervision project [{0}] executable [{1}] to the report", supervisionProject.Identifier, executable.Identifier));
            }
        }

        /// <summary>
        /// Prints the citect main page report.
        /// </summary>
        private void PrintSupervisionPageReport()
        {
            // Runs only when a project reply exists and its ShowSupProjectPages flag is on;
            // otherwise nothing is fetched and no notification is sent.
            if (this.Reply.ProjectReply != null && this.Reply.ProjectReply.ShowSupProjectPages)
            {
                // With no selected supervision projects the method does nothing.
                if (this.Reply.ProjectReply.SelectedSupervisionProjectRecords != null && this.Reply.ProjectReply.SelectedSupervisionProjectRecords.Any())
                {
                    foreach (var supervisionProject in this.Reply.ProjectReply.SelectedSupervisionProjectRecords)
                    {
                        // The try is per project, so a failed fetch for one project is reported
                        // and the next project is still tried.
                        try
                        {
                            // Page report data comes from the broker's project report data for
                            // this system, looked up by the project's key and the system
                            // namespace; nothing is written to the Word document here.
                            var supervisionPageReport = ReportGeneratorBroker.Instance.GetProjectReportData(this.System).GetSupervisionPageReport(supervisionProject.Key, this.System.Namespace);

                            // A null result counts as a failure and goes to the warning branch
                            // below.
                            if (supervisionPageReport != null)
                            {
                                // An empty but non-null result is skipped without a warning or any
                                // notification, unlike the tag report, which warns on empty.
                                if (supervisionPageReport.Any())
                                {
                                    // Results build up across projects in selection order:
                                    // projects returning 3 and 4 pages leave 7 entries in
                                    // CitectParticipantPageReports.
                                    this.Reply.CitectParticipantPageReports.AddRange(supervisionPageReport);
                                    //// Display success notification.
                                    JaldeMex.ProcessExpert.Core.NotificationHelper.SendNotification(
                                    "Add",
                                    "Report",
                                    string.Format(CultureInfo.InvariantCulture, "Successfully generated supervision page report for supervision project [{0}]", supervisionProject.Identifier),
                                    this.System.Identifier,
                                    false);
                                }
                            }
                            else
                            {
                                // These outcomes are reported through NotificationHelper rather
                                // than SupervisionProjectNotifications, but the warning flag is
                                // shared with the table sections.
                                this.Reply.ReportGeneratedWithWarnings = true;

                                JaldeMex.ProcessExpert.Core.NotificationHelper.SendNotification(
                                "Add",
                                "Report",
                                string.Format(CultureInfo.InvariantCulture, "Unable to generate supervision page report  for supervision project [{0}]", supervisionProject.Identifier),
                                this.System.Identifier,
                                false);
                            }
                        }
                        catch (FoundationEssentials.Exceptions.AbortException ex)
                        {
                            // An AbortException stops the project loop, so projects after the
                            // current one get no page data.
                            throw ex;
                        }
                        catch (Exception)
                        {
                            // Any other failure, including one from the broker lookup, is turned
                            // into a warning and a notification, and the loop goes on.
                            this.Reply.ReportGeneratedWithWarnings = true;

                            JaldeMex.ProcessExpert.Core.NotificationHelper.SendNotification(
                            "Add",
                            "Report",
                            string.Format(CultureInfo.InvariantCulture, "Error occurred while generating supervision page report for supervision project [{0}]", supervisionProject.Identifier),
                            this.System.Identifier,
                            false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints the citect main tag report.
        /// </summary>
        private void PrintSupervisionTagReport()
        {
            // Runs only when a project reply exists and its ShowSupProjectTags flag is on.
            if (this.Reply.ProjectReply != null && this.Reply.ProjectReply.ShowSupProjectTags)
            {
                // With no selected supervision projects nothing is fetched.
                if (this.Reply.ProjectReply.SelectedSupervisionProjectRecords != null && this.Reply.ProjectReply.SelectedSupervisionProjectRecords.Any())
                {
                    foreach (var supervisionProject in this.Reply.ProjectReply.SelectedSupervisionProjectRecords)
                    {
                        // One try per project keeps a failing project from blocking the others.
                        try
                        {
                            // Tag report data comes from the same broker object as the page
                            // report, keyed by project key and system namespace.
                            var supervisionTagReport = ReportGeneratorBroker.Instance.GetProjectReportData(this.System).GetSupervisionTagReport(supervisionProject.Key, this.System.Namespace);

                            // Here null and empty are treated the same: both fall to the warning
                            // branch, so a project with no tags marks the reply as having
                            // warnings.
                            if (supervisionTagReport != null && supervisionTagReport.Any())
                            {
                                // Tag entries from all selected projects build up in
                                // CitectParticipantTagReports in selection order.
                                this.Reply.CitectParticipantTagReports.AddRange(supervisionTagReport);
                                //// Display success notification.
                                JaldeMex.ProcessExpert.Core.NotificationHelper.SendNotification(
                                "Add",
                                "Report",
                                string.Format(CultureInfo.InvariantCulture, "Successfully generated supervision tag report for supervision project [{0}]", supervisionProject.Identifier),
                                this.System.Identifier,
                                false);
                            }
                            else
                            {
                                // The warning is raised both when no data is returned and when an
                                // empty list comes back.
                                this.Reply.ReportGeneratedWithWarnings = true;

                                JaldeMex.ProcessExpert.Core.NotificationHelper.SendNotification(
                                "Add",
                                "Report",
                                string.Format(CultureInfo.InvariantCulture, "Unable to generate supervision tag report  for supervision project [{0}]", supervisionProject.Identifier),
                                this.System.Identifier,
                                false);
                            }
                        }
                        catch (FoundationEssentials.Exceptions.AbortException ex)
                        {
                            // AbortException ends the loop and passes to the caller.
                            throw ex;
                        }
                        catch (Exception)
                        {
                            // Other exceptions set the warning flag and send an error
                            // notification; the loop continues with the next project.
                            this.Reply.ReportGeneratedWithWarnings = true;

                            JaldeMex.ProcessExpert.Core.NotificationHelper.SendNotification(
                            "Add",
                            "Report",
                            string.Format(CultureInfo.InvariantCulture, "Error occurred while generating supervision tag report for supervision project [{0}]", supervisionProject.Identifier),
                            this.System.Identifier,
                            false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the change history records.
        /// </summary>
        /// <value>The change history records.</value>
        public IList<ChangeHistoryRecord> ChangeHistoryRecords { get; set; }
    }
}
