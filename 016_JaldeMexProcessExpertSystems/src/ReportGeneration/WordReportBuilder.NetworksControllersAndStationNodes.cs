/*
 * Writes the topology sections of a Word report and gathers the records and per-controller reports
 * they need. FetchSTBIslands re-reads the selected STB islands from the report broker.
 * PrintControllerParticipantReport stores one report string per selected controller in the reply.
 * Each Print method that takes a file path starts a hidden Word instance, fills a new document
 * with titled tables through the shared table helpers, saves it to that path, then closes the
 * document and quits Word. The "Topology Domain" page break and title go into the Ethernet file if
 * there are Ethernet records, else the controller file if there are controllers, else the station
 * node file. A failing record sets Reply.ReportGeneratedWithWarnings and adds a message, while an
 * AbortException is always rethrown so generation stops.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using NLog;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class WordReportBuilder : ReportBuilder
    {
        #region Private methods

        /// <summary>
        /// Runs only when the Advantys option is on and at least one island is selected. Each
        /// selected island is fetched again by its Id within System.Namespace. A null result or a
        /// non-abort exception marks the reply as having warnings and adds a message naming the
        /// island's Identifier, and the loop moves on to the next island.
        /// </summary>
        private void FetchSTBIslands()
        {
            if (Reply.TopologyReply.ShowAdvantys && Reply.TopologyReply.SelectedSTBIslandRecords != null && Reply.TopologyReply.SelectedSTBIslandRecords.Any())
            {
                // The list is replaced only inside the guard. When the guard fails,
                // STBIslandRecords keeps whatever value it held before, which may be null.
                STBIslandRecords = new List<TopologyEntityRecord>();
                foreach (TopologyEntityRecord selectedSTBIslandRecord in Reply.TopologyReply.SelectedSTBIslandRecords)
                {
                    try
                    {
                        // The broker's topology data object is requested again for every island
                        // rather than once before the loop.
                        TopologyEntityRecord stbIslandRecord = ReportGeneratorBroker.Instance.GetTopologyReportData(System).GetSTBIsland(selectedSTBIslandRecord.Id, System.Namespace);
                        if (stbIslandRecord != null)
                        {
                            STBIslandRecords.Add(stbIslandRecord);
                        }
                        else
                        {
                            Reply.ReportGeneratedWithWarnings = true;
                            STBIslandNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of STB island [{0}] to the report", selectedSTBIslandRecord.Identifier));
                        }
                    }
                    catch (AbortException exception)
                    {
                        // This catch must come before the general Exception catch below, or a
                        // cancellation would be recorded as a warning and generation would carry
                        // on. The same pattern is used in every method here.
                        throw exception;
                    }
                    catch (Exception)
                    {
                        Reply.ReportGeneratedWithWarnings = true;
                        STBIslandNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of STB island [{0}] to the report", selectedSTBIslandRecord.Identifier));
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when there are no Ethernet records, so no Word instance is started and no
        /// file is written to filePath.
        /// </summary>
        private void PrintEthernetNetwork(string filePath)
        {
            if (EthernetNetworkRecords != null && EthernetNetworkRecords.Any())
            {
                Microsoft.Office.Interop.Word.Application wordApplication = null;
                Microsoft.Office.Interop.Word.Document document = null;
                try
                {
                    // Missing.Value fills the optional COM parameters of Documents.Add and Quit.
                    object missing = global::System.Reflection.Missing.Value;
                    wordApplication = new Microsoft.Office.Interop.Word.Application();
                    wordApplication.Visible = false;
                    document = wordApplication.Documents.Add(ref missing, ref missing, ref missing, ref missing);

                    SetPageSizeAndOrientation(document);
                    SetPageMargins(document, 0, 20, 20, 0);

                    // The break goes after the last word of the new document, so the domain title
                    // starts on a new page. Only this section writes the title unconditionally,
                    // and the controller and station node sections check for Ethernet records
                    // before writing it themselves.
                    document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);
                    SetDomainTitle(document, "Topology Domain");

                    PrintEthernetNetworkDetails(document);

                    // The connections table is added only when at least one network has
                    // connections, so a table holding just a header row is never produced.
                    if (EthernetNetworkRecords.Any(x => x.PhysicalConnections != null && x.PhysicalConnections.Any()))
                    {
                        PrintPhysicalConnections(document);
                    }

                    // The document is closed and Word is quit here on the success path. If an
                    // exception occurs earlier, the catch blocks quit Word without saving.
                    missing = SaveWordDocument(document, filePath, missing);

                    ((_Document)document).Close();
                    // The value returned by SaveWordDocument, not the original Missing.Value, is
                    // what gets passed to Quit here.
                    wordApplication.Application.Quit(ref missing, ref missing, ref missing);
                }
                catch (AbortException exception)
                {
                    // Word is shut down before the abort propagates, so the hidden instance does
                    // not stay running.
                    QuitWord(wordApplication);
                    throw exception;
                }
                catch (Exception)
                {
                    // A failure outside the per-row handlers produces one generic message for the
                    // whole section instead of a message per network.
                    Reply.ReportGeneratedWithWarnings = true;
                    EthernetNetworkNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding ethernet network information to the report"));
                    QuitWord(wordApplication);
                }
                finally
                {
                    // Runs on success, on the abort path and on the general failure path. Each
                    // reference is assigned only after its COM object is created, so the null
                    // checks cover a failure inside the Application constructor or Documents.Add.
                    if (document != null)
                    {
                        Marshal.ReleaseComObject(document);
                    }
                    if (wordApplication != null)
                    {
                        Marshal.ReleaseComObject(wordApplication);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one six-column row per network. A failing network gets an error message, and its
        /// row work stops there while the remaining networks are still written.
        /// </summary>
        private void PrintEthernetNetworkDetails(Microsoft.Office.Interop.Word.Document document)
        {
            SetTitle(document, "Ethernet Networks");
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 6);
            List<string> headings = new List<string> { "Instance", "Template", "Version", "State", "Description", "Area" };
            AddHeaderRow(table, headings);

            // Row 1 holds the headings, so data rows start at 2. For example, three networks fill
            // rows 2, 3 and 4. The index advances only after all six cells of a row are written.
            int i = 2;
            foreach (EthernetNetworkRecord ethernetNetworkRecord in EthernetNetworkRecords)
            {
                try
                {
                    table.Rows.Add();
                    AddCell(table, i, 1, ethernetNetworkRecord.Instance);
                    AddCell(table, i, 2, ethernetNetworkRecord.Template);
                    AddCell(table, i, 3, ethernetNetworkRecord.Version);
                    AddCell(table, i, 4, ethernetNetworkRecord.State);
                    AddCell(table, i, 5, ethernetNetworkRecord.Description);
                    AddCell(table, i, 6, ethernetNetworkRecord.Area);

                    i = i + 1;

                    // The success message is added only after the whole row is written.
                    EthernetNetworkNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added details of ethernet network [{0}] to the report", ethernetNetworkRecord.Instance));
                }
                catch (AbortException exception)
                {
                    throw exception;
                }
                catch (Exception)
                {
                    Reply.ReportGeneratedWithWarnings = true;
                    EthernetNetworkNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of ethernet network [{0}] to the report", ethernetNetworkRecord.Instance));
                }
            }
            // In Word's COM model, -1 means true. This marks the heading row to repeat at the top
            // of each page the table spans, and it is set after all rows are added.
            table.Rows[1].HeadingFormat = -1;
            AddNewLine(document);
        }

        /// <summary>
        /// Flattens the connections of every network into one table and repeats the network
        /// Instance in column 1. For example, network A with two connections and B with one fill
        /// rows 2 and 3 for A and row 4 for B. A network without connections adds no rows and no
        /// message.
        /// </summary>
        private void PrintPhysicalConnections(Microsoft.Office.Interop.Word.Document document)
        {
            SetTitle(document, "Physical Connections");
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 3);
            List<string> headings = new List<string> { "Ethernet Network Identifier", "Destination Instance", "Interface" };
            AddHeaderRow(table, headings);

            // The index is shared across all networks, so each network's rows follow the previous
            // network's rows.
            int i = 2;
            foreach (EthernetNetworkRecord ethernetNetworkRecord in EthernetNetworkRecords)
            {
                try
                {
                    if (ethernetNetworkRecord.PhysicalConnections != null && ethernetNetworkRecord.PhysicalConnections.Any())
                    {
                        foreach (PhysicalConnectionsRecord physicalConnectionsRecord in ethernetNetworkRecord.PhysicalConnections)
                        {
                            table.Rows.Add();
                            AddCell(table, i, 1, ethernetNetworkRecord.Instance);
                            AddCell(table, i, 2, physicalConnectionsRecord.DestinationInstance);
                            AddCell(table, i, 3, physicalConnectionsRecord.Interface);
                            i = i + 1;
                        }
                        // The message is added once per network, after all of that network's
                        // connection rows are written.
                        EthernetNetworkNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added physical connections of ethernet network [{0}] to the report", ethernetNetworkRecord.Instance));
                    }
                }
                catch (AbortException exception)
                {
                    throw exception;
                }
                catch (Exception)
                {
                    Reply.ReportGeneratedWithWarnings = true;
                    EthernetNetworkNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding physical connections of ethernet network [{0}] to the report", ethernetNetworkRecord.Instance));
                }
            }
            table.Rows[1].HeadingFormat = -1;
        }

        /// <summary>
        /// Does nothing when there are no controller records. Each controller gets an equipment
        /// table only if it has equipment, and it always gets a properties table.
        /// </summary>
        private void PrintController(string filePath)
        {
            if (ControllerRecords != null && ControllerRecords.Any())
            {
                Microsoft.Office.Interop.Word.Application wordApplication = null;
                Microsoft.Office.Interop.Word.Document document = null;
                try
                {
                    object missing = global::System.Reflection.Missing.Value;
                    wordApplication = new Microsoft.Office.Interop.Word.Application();
                    wordApplication.Visible = false;
                    document = wordApplication.Documents.Add(ref missing, ref missing, ref missing, ref missing);

                    SetPageSizeAndOrientation(document);
                    SetPageMargins(document, 0, 20, 20, 0);

                    // The domain title is written here only when the Ethernet section had no
                    // records to write it.
                    if (EthernetNetworkRecords == null || !EthernetNetworkRecords.Any())
                    {
                        document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);
                        SetDomainTitle(document, "Topology Domain");
                    }
                    foreach (TopologyEntityRecord controllerRecord in ControllerRecords)
                    {
                        if (controllerRecord.Equipments != null && controllerRecord.Equipments.Any())
                        {
                            PrintControllerDetails(document, controllerRecord);
                        }
                        // This runs even when Properties is null, and in that case the table has
                        // only its heading row.
                        PrintControllerProperties(document, controllerRecord);
                    }
                    missing = SaveWordDocument(document, filePath, missing);

                    ((_Document)document).Close();
                    wordApplication.Application.Quit(ref missing, ref missing, ref missing);
                }
                catch (AbortException exception)
                {
                    QuitWord(wordApplication);
                    throw exception;
                }
                catch (Exception)
                {
                    Reply.ReportGeneratedWithWarnings = true;
                    ControllerNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding controller information to the report"));
                    QuitWord(wordApplication);
                }
                finally
                {
                    if (document != null)
                    {
                        Marshal.ReleaseComObject(document);
                    }
                    if (wordApplication != null)
                    {
                        Marshal.ReleaseComObject(wordApplication);
                    }
                }
            }
        }

        /// <summary>
        /// A single try surrounds the whole equipment loop. One failing item therefore stops the
        /// remaining rows for this controller and gives one error message for the controller, not
        /// one per item.
        /// </summary>
        private void PrintControllerDetails(Microsoft.Office.Interop.Word.Document document, TopologyEntityRecord controllerRecord)
        {
            SetTitle(document, "Controller: " + controllerRecord.Identifier);
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 5);
            List<string> headings = new List<string> { "Instance", "Template", "Version", "State", "Description" };
            AddHeaderRow(table, headings);

            int i = 2;
            try
            {
                // This repeats the caller's equipment check, so called on its own the method still
                // outputs a titled table with only headings when there is no equipment.
                if (controllerRecord.Equipments != null && controllerRecord.Equipments.Any())
                {
                    foreach (var item in controllerRecord.Equipments)
                    {
                        table.Rows.Add();
                        AddCell(table, i, 1, item.Instance);
                        AddCell(table, i, 2, item.Template);
                        AddCell(table, i, 3, item.Version);
                        AddCell(table, i, 4, item.State);
                        AddCell(table, i, 5, item.Description);
                        i = i + 1;
                    }
                    ControllerNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added details of controller [{0}] to the report", controllerRecord.Identifier));
                }
            }
            catch (AbortException exception)
            {
                throw exception;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                ControllerNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of controller [{0}] to the report", controllerRecord.Identifier));
            }
            // The heading row repeats on each page even when no data rows were added.
            table.Rows[1].HeadingFormat = -1;
            AddNewLine(document);
        }

        /// <summary>
        /// Writes at most one data row taken from controllerRecord.Properties. When Properties is
        /// null, the table keeps only its headings and no message is added.
        /// </summary>
        private void PrintControllerProperties(Microsoft.Office.Interop.Word.Document document, TopologyEntityRecord controllerRecord)
        {
            SetTitle(document, "Controller Properties: " + controllerRecord.Identifier);
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 6);
            List<string> headings = new List<string> { "Instance", "Description", "Area", "Controller Family", "Password Protection", "Safety Password Protection" };
            AddHeaderRow(table, headings);

            int i = 2;
            try
            {
                if (controllerRecord.Properties != null)
                {
                    table.Rows.Add();
                    AddCell(table, i, 1, controllerRecord.Properties.Identifier);
                    AddCell(table, i, 2, controllerRecord.Properties.Description);
                    AddCell(table, i, 3, controllerRecord.Properties.Area);
                    AddCell(table, i, 4, controllerRecord.Properties.ControllerFamily);
                    AddCell(table, i, 5, controllerRecord.Properties.PasswordProtection);
                    AddCell(table, i, 6, controllerRecord.Properties.SafetyPasswordProtection);
                    i = i + 1;
                    ControllerNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added properties of controller [{0}] to the report", controllerRecord.Identifier));
                }
            }
            catch (AbortException exception)
            {
                throw exception;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                ControllerNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding properties of controller [{0}] to the report", controllerRecord.Identifier));
            }
            table.Rows[1].HeadingFormat = -1;
            AddNewLine(document);
        }

        /// <summary>
        /// Uses no Word document. For each selected controller, a report string is fetched by Id
        /// and added to Reply.ControllerParticipantReports. Results go out through
        /// NotificationHelper under System.Identifier instead of a notification list. This guard
        /// also checks that TopologyReply is not null, while FetchSTBIslands does not.
        /// </summary>
        private void PrintControllerParticipantReport()
        {
            if (Reply.TopologyReply != null && Reply.TopologyReply.ShowController && Reply.TopologyReply.SelectedControllerRecords != null && Reply.TopologyReply.SelectedControllerRecords.Any())
            {
                foreach (TopologyEntityRecord controllerRecord in Reply.TopologyReply.SelectedControllerRecords)
                {
                    try
                    {
                        string report = ReportGeneratorBroker.Instance.GetTopologyReportData(System).GetControllerReport(controllerRecord.Id, System.Namespace);
                        // A null or empty report is treated as a failure. The reply is marked as
                        // having warnings, and nothing is added to the report list.
                        if (!string.IsNullOrEmpty(report))
                        {
                            Reply.ControllerParticipantReports.Add(report);
                            NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Successfully generated report for controller [{0}]", controllerRecord.Identifier), System.Identifier, false);
                        }
                        else
                        {
                            Reply.ReportGeneratedWithWarnings = true;
                            NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Unable to generate report for controller [{0}]", controllerRecord.Identifier), System.Identifier, false);
                        }
                    }
                    catch (AbortException exception)
                    {
                        throw exception;
                    }
                    catch (Exception)
                    {
                        Reply.ReportGeneratedWithWarnings = true;
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while generating report for controller [{0}]", controllerRecord.Identifier), System.Identifier, false);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when there are no station node records. The details table is always
        /// written, and the services table is added only when at least one node has equipment.
        /// </summary>
        private void PrintStationNode(string filePath)
        {
            if (StationNodeRecords != null && StationNodeRecords.Any())
            {
                Microsoft.Office.Interop.Word.Application wordApplication = null;
                Microsoft.Office.Interop.Word.Document document = null;
                try
                {
                    object missing = global::System.Reflection.Missing.Value;
                    wordApplication = new Microsoft.Office.Interop.Word.Application();
                    wordApplication.Visible = false;
                    document = wordApplication.Documents.Add(ref missing, ref missing, ref missing, ref missing);

                    SetPageSizeAndOrientation(document);
                    SetPageMargins(document, 0, 20, 20, 0);

                    // The nested checks write the domain title only when neither the Ethernet nor
                    // the controller section had records, since either of those would already have
                    // written it.
                    if (EthernetNetworkRecords == null || !EthernetNetworkRecords.Any())
                    {
                        if (ControllerRecords == null || !ControllerRecords.Any())
                        {
                            document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);
                            SetDomainTitle(document, "Topology Domain");
                        }
                    }

                    PrintStationNodeDetails(document);

                    if (StationNodeRecords.Any(x => x.Equipments != null && x.Equipments.Any()))
                    {
                        PrintStationNodeServices(document);
                    }

                    missing = SaveWordDocument(document, filePath, missing);

                    ((_Document)document).Close();
                    wordApplication.Application.Quit(ref missing, ref missing, ref missing);
                }
                catch (AbortException exception)
                {
                    QuitWord(wordApplication);
                    throw exception;
                }
                catch (Exception)
                {
                    Reply.ReportGeneratedWithWarnings = true;
                    StationNodeNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding station node information to the report"));
                    QuitWord(wordApplication);
                }
                finally
                {
                    if (document != null)
                    {
                        Marshal.ReleaseComObject(document);
                    }
                    if (wordApplication != null)
                    {
                        Marshal.ReleaseComObject(wordApplication);
                    }
                }
            }
        }

        /// <summary>
        /// One row per node, taken from the node's Properties. A node with null Properties is
        /// skipped with no row and no message. Column 1 shows Properties.Identifier, while the
        /// messages name the node by StationNodeName.
        /// </summary>
        private void PrintStationNodeDetails(Microsoft.Office.Interop.Word.Document document)
        {
            SetTitle(document, "Station Nodes");
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 4);
            List<string> headings = new List<string> { "Instance", "Description", "Area", "Computer Name" };
            AddHeaderRow(table, headings);

            // Skipped nodes do not advance the index, so the remaining rows stay contiguous from
            // row 2.
            int i = 2;
            foreach (StationNodeRecord stationNodeRecord in StationNodeRecords)
            {
                try
                {
                    if (stationNodeRecord.Properties != null)
                    {
                        table.Rows.Add();
                        AddCell(table, i, 1, stationNodeRecord.Properties.Identifier);
                        AddCell(table, i, 2, stationNodeRecord.Properties.Description);
                        AddCell(table, i, 3, stationNodeRecord.Properties.Area);
                        AddCell(table, i, 4, stationNodeRecord.Properties.ComputerName);
                        i = i + 1;
                        StationNodeNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added details of station node [{0}] to the report", stationNodeRecord.StationNodeName));
                    }
                }
                catch (AbortException exception)
                {
                    throw exception;
                }
                catch (Exception)
                {
                    Reply.ReportGeneratedWithWarnings = true;
                    StationNodeNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of station node [{0}] to the report", stationNodeRecord.StationNodeName));
                }
            }
            table.Rows[1].HeadingFormat = -1;
            AddNewLine(document);
        }

        /// <summary>
        /// Flattens each node's equipment into one table and repeats StationNodeName in column 1 of
        /// every row. For example, node N1 with two services fills rows 2 and 3, and the next node
        /// starts at row 4.
        /// </summary>
        private void PrintStationNodeServices(Microsoft.Office.Interop.Word.Document document)
        {
            SetTitle(document, "Station Node Services");
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 6);
            List<string> headings = new List<string> { "Station Node Name", "Instance", "Template", "Version", "State", "Description" };
            AddHeaderRow(table, headings);

            int i = 2;
            foreach (StationNodeRecord stationNodeRecord in StationNodeRecords)
            {
                try
                {
                    // Nodes without equipment add no rows and no message. PrintStationNode only
                    // calls this method when at least one node has equipment.
                    if (stationNodeRecord.Equipments != null && stationNodeRecord.Equipments.Any())
                    {
                        foreach (var item in stationNodeRecord.Equipments)
                        {
                            table.Rows.Add();
                            AddCell(table, i, 1, stationNodeRecord.StationNodeName);
                            AddCell(table, i, 2, item.Instance);
                            AddCell(table, i, 3, item.Template);
                            AddCell(table, i, 4, item.Version);
                            AddCell(table, i, 5, item.State);
                            AddCell(table, i, 6, item.Description);
                            i = i + 1;
                        }
                        // The message is added once per node, after all of that node's service
                        // rows are written.
                        StationNodeNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added services of station node [{0}] to the report", stationNodeRecord.StationNodeName));
                    }
                }
                catch (AbortException exception)
                {
                    throw exception;
                }
                catch (Exception)
                {
                    Reply.ReportGeneratedWithWarnings = true;
                    StationNodeNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding services of station node [{0}] to the report", stationNodeRecord.StationNodeName));
                }
            }
            // Set after the loop so the repeated heading applies to the finished table.
            table.Rows[1].HeadingFormat = -1;
        }

        #endregion
    }
}
