/*
 * Builds the template and topology parts of a Word report from the selections in the reply. The
 * change history is filtered down to the selected templates. Each print method then starts a
 * hidden Word instance, builds one table-based document, saves it to the given path and quits
 * Word. The topology fetches request a detailed record for each selected controller, station node,
 * PRM, Ethernet network and device IO, one at a time, and store the results in the public list
 * properties. Failures other than AbortException only set ReportGeneratedWithWarnings and add a
 * notification, so the rest of the report still builds. FetchChangeHistory has to run before
 * PrintChangeHistory, which reads ChangeHistoryRecords.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationServices.Server;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class WordReportBuilder : ReportBuilder
    {
        #region Template

        /// <summary>
        /// Keeps only the global change-history records whose Identifier and Version both match a
        /// selected base template. When ShowUsedTemplates is set, only templates whose Used is
        /// exactly "Yes" (case-sensitive) count. For example, with template T at version 2 selected
        /// and global records T/1 and T/2, only T/2 is kept. Runs only when CatalogReply exists and
        /// ShowChangeHistory is on; otherwise ChangeHistoryRecords is left untouched.
        /// </summary>
        private void FetchChangeHistory()
        {
            if (this.Reply.CatalogReply != null
                && this.Reply.CatalogReply.ShowChangeHistory)
            {
                try
                {
                    // The whole global list is fetched and then filtered here. If this call
                    // throws, the assignment below is skipped and ChangeHistoryRecords keeps its
                    // previous value.
                    IList<ChangeHistoryRecord> globalRecords = ReportGeneratorBroker.Instance.GetGlobalTemplateReportData(this.System).GetChangeHistoryRecords();
                    List<ChangeHistoryRecord> localRecords = new List<ChangeHistoryRecord>();
                    if (this.Reply.CatalogReply.SelectedBaseTemplateRecords != null
                        && this.Reply.CatalogReply.SelectedBaseTemplateRecords.Any())
                    {
                        // The used-only Where is deferred, so it is evaluated again on each Any
                        // call in the loop below. It can yield nothing when no selected template
                        // is marked used, and then no records are collected.
                        IEnumerable<BaseTemplateRecord> templates = !this.Reply.CatalogReply.ShowUsedTemplates
                                                                                ? this.Reply.CatalogReply.SelectedBaseTemplateRecords
                                                                                : this.Reply.CatalogReply.SelectedBaseTemplateRecords.Where(x => x.Used == "Yes");
                        if (templates != null
                            && templates.Any())
                        {
                            // Each global record is tested against every template, so the work
                            // grows with the product of the two counts. Duplicate global records
                            // are each added.
                            foreach (ChangeHistoryRecord record in globalRecords)
                            {
                                if (templates.Any(x =>
                                    x.Identifier == record.Identifier
                                    && x.Version == record.Version))
                                {
                                    localRecords.Add(record);
                                }
                            }
                        }
                    }
                    // Assigned even when empty, so an empty or non-matching selection clears
                    // earlier records and PrintChangeHistory then writes nothing.
                    this.ChangeHistoryRecords = localRecords;
                }
                catch (AbortException abortException)
                {
                    // AbortException is rethrown so a cancellation stops the whole build; every
                    // other exception is turned into a warning below.
                    throw abortException;
                }
                catch (Exception ex)
                {
                    // The report still completes; the flag and the notification text are the only
                    // trace of this failure in the reply.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    this.TemplateNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding global template change history to the report"));
                }
            }
        }

        /// <summary>
        /// Writes a separate Word document at filePath with the Global Templates table, grouped by
        /// Location. With ShowUsedTemplates it lists only templates whose Used is "Yes", in five
        /// columns. Otherwise it lists every selected template, with a sixth column showing Used.
        /// Nothing is written when no base templates are selected.
        /// </summary>
        private void PrintBaseTemplates(string filePath)
        {
            if (this.Reply.CatalogReply != null
                    && this.Reply.CatalogReply.SelectedBaseTemplateRecords != null
                    && this.Reply.CatalogReply.SelectedBaseTemplateRecords.Any())
            {
                // Declared outside the try so the catch and finally blocks can reach the Word
                // objects when a step fails partway, including before they are created (then they
                // are null).
                Microsoft.Office.Interop.Word.Application wordApplication = null;
                Document document = null;

                try
                {
                    // Missing.Value is passed by ref for the optional COM parameters so Word uses
                    // its defaults for them.
                    Object oMissing = Missing.Value;

                    wordApplication = new Microsoft.Office.Interop.Word.Application();
                    wordApplication.Visible = false;

                    document = wordApplication.Documents.Add(ref oMissing, ref oMissing, ref oMissing, ref oMissing);

                    this.SetPageSizeAndOrientation(document);

                    SetPageMargins(document, 0, 20, 20, 0);

                    // Starts the domain section on a new page; the domain title and then the
                    // section title follow it.
                    document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);

                    this.SetDomainTitle(document, "Global Templates Domain");

                    if (this.Reply.CatalogReply.ShowUsedTemplates)
                    {
                        this.SetTitle(document, "Global Templates");

                        // The column count must match the five header titles and the Split(1, 5)
                        // used for template rows.
                        Table table = this.GetTable(document, 5);

                        List<string> headerTitle = new List<string> { "Identifier", "Type", "Version", "State", "Description" };

                        this.AddHeaderRow(table, headerTitle);

                        // Groups the used templates by Location so each location gets one heading
                        // row followed by its templates. Groups come out in the order their first
                        // template appears in the selection.
                        var templatesByLocation = this.Reply.CatalogReply.SelectedBaseTemplateRecords
                                                        .Where(x => x.Used == "Yes")
                                                        .GroupBy(temp => temp.Location)
                                                        .Select(record => new { Location = record.Key, BaseTemplates = record.ToList() });

                        // Row 1 is the header, so i starts at 1 and is increased before each
                        // appended row. For example, location A with two templates and B with one
                        // gives: A's heading in row 2, its templates in rows 3 and 4, B's heading
                        // in row 5, and B's template in row 6.
                        int i = 1;

                        bool splitNextRow = false;

                        foreach (var item in templatesByLocation)
                        {
                            i++;
                            table.Rows.Add(Type.Missing);

                            // Each Merge joins cell 1 with the cell to its right. Four merges
                            // collapse the five columns into one cell spanning the row, which
                            // holds the location heading. The number of merges has to be one less
                            // than the column count.
                            table.Rows[i].Cells[1].Merge(table.Rows[i].Cells[2]);
                            table.Rows[i].Cells[1].Merge(table.Rows[i].Cells[2]);
                            table.Rows[i].Cells[1].Merge(table.Rows[i].Cells[2]);
                            table.Rows[i].Cells[1].Merge(table.Rows[i].Cells[2]);

                            this.AddCell(table, i, 1, "Global Templates" + item.Location);

                            // Marks that the first template row after a heading must be split back
                            // into five cells. The flag is cleared after that single split, so
                            // later rows in the same group are not split again.
                            splitNextRow = true;

                            foreach (BaseTemplateRecord template in item.BaseTemplates)
                            {
                                i++;
                                table.Rows.Add(Type.Missing);

                                if (splitNextRow)
                                {
                                    table.Rows[i].Cells[1].Split(1, 5);
                                    splitNextRow = false;
                                }

                                this.AddCell(table, i, 1, template.Identifier);
                                this.AddCell(table, i, 2, template.Type);
                                this.AddCell(table, i, 3, template.Version);
                                this.AddCell(table, i, 4, template.State);
                                this.AddCell(table, i, 5, template.Description);
                            }
                        }

                        // -1 is Word's true value; it sets the header row to repeat at the top of
                        // each page the table spans.
                        table.Rows[1].HeadingFormat = -1;

                        this.TemplateNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added used global template details to the report"));
                    }
                    else
                    {
                        this.SetTitle(document, "Global Templates");

                        // Six columns: the same five as the used-only table plus whether the
                        // template is used in the system.
                        Table table = this.GetTable(document, 6);

                        List<string> headerTitle = new List<string> { "Identifier", "Type", "Version", "State", "Description", "Template used in System" };

                        this.AddHeaderRow(table, headerTitle);

                        // No Used filter here, so every selected template appears, grouped by
                        // Location in first-appearance order.
                        var templatesByLocation = this.Reply.CatalogReply.SelectedBaseTemplateRecords
                                                        .GroupBy(temp => temp.Location)
                                                        .Select(record => new { Location = record.Key, BaseTemplates = record.ToList() });

                        int i = 1;

                        bool splitNextRow = false;

                        foreach (var item in templatesByLocation)
                        {
                            i++;
                            table.Rows.Add(Type.Missing);

                            // Five merges collapse the six columns into one heading cell, again
                            // one less than the column count.
                            table.Rows[i].Cells[1].Merge(table.Rows[i].Cells[2]);
                            table.Rows[i].Cells[1].Merge(table.Rows[i].Cells[2]);
                            table.Rows[i].Cells[1].Merge(table.Rows[i].Cells[2]);
                            table.Rows[i].Cells[1].Merge(table.Rows[i].Cells[2]);
                            table.Rows[i].Cells[1].Merge(table.Rows[i].Cells[2]);

                            this.AddCell(table, i, 1, "Global Templates" + item.Location);

                            splitNextRow = true;

                            foreach (BaseTemplateRecord template in item.BaseTemplates)
                            {
                                i++;
                                table.Rows.Add(Type.Missing);

                                if (splitNextRow)
                                {
                                    // Restores six cells for the first template row after a
                                    // heading, matching the six header titles.
                                    table.Rows[i].Cells[1].Split(1, 6);
                                    splitNextRow = false;
                                }

                                this.AddCell(table, i, 1, template.Identifier);
                                this.AddCell(table, i, 2, template.Type);
                                this.AddCell(table, i, 3, template.Version);
                                this.AddCell(table, i, 4, template.State);
                                this.AddCell(table, i, 5, template.Description);
                                this.AddCell(table, i, 6, template.Used);
                            }
                        }

                        table.Rows[1].HeadingFormat = -1;

                        this.TemplateNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added all global template details to the report"));
                    }

                    // SaveWordDocument's return value replaces oMissing and is then passed to
                    // Quit.
                    oMissing = SaveWordDocument(document, filePath, oMissing);

                    // Close and Quit run only when every earlier step succeeded. If an exception
                    // occurs, control jumps to the catch blocks, which call QuitWord instead.
                    document.Close(Missing.Value, Missing.Value, Missing.Value);
                    wordApplication.Application.Quit(ref oMissing, ref oMissing, ref oMissing);
                }
                catch (AbortException abortException)
                {
                    // QuitWord gets the instance before the abort is rethrown; it is still null if
                    // creating Word failed.
                    QuitWord(wordApplication);
                    throw abortException;
                }
                catch (Exception ex)
                {
                    // The report continues with a warning. If the failure came before
                    // SaveWordDocument, nothing is saved at filePath.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    this.TemplateNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding global template details to the report"));
                    QuitWord(wordApplication);
                }
                finally
                {
                    // The references are released even when building the table failed; when an
                    // exception is thrown before Quit, the catch blocks above quit Word.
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
        /// Writes ChangeHistoryRecords as a seven-column table in its own Word document at
        /// filePath, using the same create, build, save and quit sequence as PrintBaseTemplates.
        /// Depends on FetchChangeHistory having filled the list; does nothing when the list is null
        /// or empty.
        /// </summary>
        private void PrintChangeHistory(string filePath)
        {
            if (this.ChangeHistoryRecords != null && this.ChangeHistoryRecords.Any())
            {
                Microsoft.Office.Interop.Word.Application wordApplication = null;
                Document document = null;

                try
                {
                    Object oMissing = Missing.Value;

                    wordApplication = new Microsoft.Office.Interop.Word.Application();
                    wordApplication.Visible = false;

                    document = wordApplication.Documents.Add(ref oMissing, ref oMissing, ref oMissing, ref oMissing);

                    this.SetPageSizeAndOrientation(document);

                    SetPageMargins(document, 0, 20, 20, 0);

                    // The page break and domain title are added only when no base templates were
                    // selected. In that case PrintBaseTemplates wrote nothing, so this table opens
                    // the domain. When CatalogReply is null, no domain heading is written.
                    if (this.Reply.CatalogReply != null
                        && (this.Reply.CatalogReply.SelectedBaseTemplateRecords == null || !this.Reply.CatalogReply.SelectedBaseTemplateRecords.Any()))
                    {
                        document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);

                        this.SetDomainTitle(document, "Global Templates Domain");
                    }

                    this.SetTitle(document, "Change History");

                    // The seven columns must match the seven header titles and the seven AddCell
                    // calls per record.
                    Table table = this.GetTable(document, 7);

                    List<string> headerTitle = new List<string> { "Identifier", "Action", "Description", "Version", "State", "Author", "Date" };

                    this.AddHeaderRow(table, headerTitle);

                    // Each pass appends a row and fills row i, so the first record lands in row 2
                    // under the header. Records appear in the order of the filtered global list.
                    int i = 2;

                    foreach (ChangeHistoryRecord record in this.ChangeHistoryRecords)
                    {
                        table.Rows.Add(Type.Missing);
                        this.AddCell(table, i, 1, record.Identifier);
                        this.AddCell(table, i, 2, record.Action);
                        this.AddCell(table, i, 3, record.Description);
                        this.AddCell(table, i, 4, record.Version);
                        this.AddCell(table, i, 5, record.State);
                        this.AddCell(table, i, 6, record.Author);
                        this.AddCell(table, i, 7, record.Date);
                        i++;
                    }

                    table.Rows[1].HeadingFormat = -1;

                    this.TemplateNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added global template change history to the report"));

                    oMissing = SaveWordDocument(document, filePath, oMissing);

                    document.Close(Missing.Value, Missing.Value, Missing.Value);
                    wordApplication.Application.Quit(ref oMissing, ref oMissing, ref oMissing);
                }
                catch (AbortException abortException)
                {
                    // The abort path mirrors PrintBaseTemplates: QuitWord, then rethrow, with the
                    // finally block still releasing the COM references.
                    QuitWord(wordApplication);
                    throw abortException;
                }
                catch (Exception ex)
                {
                    // A failure here only affects the change-history document; the base template
                    // document written earlier is untouched.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    this.TemplateNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding global template change history to the report"));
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

        #endregion Template

        #region Topology

        /// <summary>
        /// Filled by FetchControllers. Replaced only when controllers are shown and at least one is
        /// selected; otherwise it keeps its previous value, which may be null.
        /// </summary>
        public IList<TopologyEntityRecord> ControllerRecords { get; set; }

        /// <summary>
        /// Filled by FetchStationNodes under the same show-and-selected rule.
        /// </summary>
        public IList<StationNodeRecord> StationNodeRecords { get; set; }

        /// <summary>
        /// Filled by FetchPRM under the same show-and-selected rule.
        /// </summary>
        public IList<TopologyEntityRecord> PRMRecords { get; set; }

        /// <summary>
        /// Filled by FetchEthernetNetworks under the same show-and-selected rule.
        /// </summary>
        public IList<EthernetNetworkRecord> EthernetNetworkRecords { get; set; }

        /// <summary>
        /// Filled by FetchDeviceIO under the same show-and-selected rule.
        /// </summary>
        public IList<DeviceIORecord> DeviceIORecords { get; set; }

        public IList<TopologyEntityRecord> STBIslandRecords { get; set; }

        /// <summary>
        /// This guard is the only null check on TopologyReply; the Fetch methods read TopologyReply
        /// directly, so they depend on being called after it. Each fetch handles its own failures,
        /// so one category failing does not skip the ones after it, except for AbortException.
        /// </summary>
        private void FetchTopologyInfo()
        {
            if (this.Reply.TopologyReply != null)
            {
                this.FetchEthernetNetworks();
                this.FetchControllers();
                this.FetchStationNodes();
                this.FetchPRM();
                this.FetchDeviceIO();
                this.FetchSTBIslands();
            }
        }

        /// <summary>
        /// Requests each selected controller's detailed record by Id within the system's Namespace,
        /// with one broker call per controller. A null result or a failure for one controller adds
        /// a warning naming its Identifier and moves on. The list therefore holds only the
        /// controllers that were retrieved, in selection order.
        /// </summary>
        private void FetchControllers()
        {
            if (this.Reply.TopologyReply.ShowController
                && this.Reply.TopologyReply.SelectedControllerRecords != null
                && this.Reply.TopologyReply.SelectedControllerRecords.Any())
            {
                this.ControllerRecords = new List<TopologyEntityRecord>();

                foreach (TopologyEntityRecord controller in this.Reply.TopologyReply.SelectedControllerRecords)
                {
                    // The try sits inside the loop so one failing controller does not stop the
                    // others from being fetched.
                    try
                    {
                        TopologyEntityRecord controllerDetail = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetController(controller.Id, this.System.Namespace);

                        if (controllerDetail != null)
                        {
                            this.ControllerRecords.Add(controllerDetail);
                        }
                        else
                        {
                            this.Reply.ReportGeneratedWithWarnings = true;
                            this.ControllerNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of controller [{0}] to the report", controller.Identifier));
                        }
                    }
                    catch (AbortException abortException)
                    {
                        // An abort ends the loop immediately; controllers already added stay in
                        // ControllerRecords.
                        throw abortException;
                    }
                    catch (Exception ex)
                    {
                        this.Reply.ReportGeneratedWithWarnings = true;
                        this.ControllerNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of controller [{0}] to the report", controller.Identifier));
                    }
                }
            }
        }

        /// <summary>
        /// Same per-record pattern as FetchControllers for station nodes. Failures are reported by
        /// StationNodeName rather than Identifier.
        /// </summary>
        private void FetchStationNodes()
        {
            if (this.Reply.TopologyReply.ShowStationNode
                && this.Reply.TopologyReply.SelectedStationNodeRecords != null
                && this.Reply.TopologyReply.SelectedStationNodeRecords.Any())
            {
                this.StationNodeRecords = new List<StationNodeRecord>();

                foreach (StationNodeRecord stationNode in this.Reply.TopologyReply.SelectedStationNodeRecords)
                {
                    try
                    {
                        // A null detail is treated the same as an exception: a warning and a
                        // notification, with no entry in the list.
                        StationNodeRecord stationNodeDetail = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetStationNode(stationNode.Id, this.System.Namespace);

                        if (stationNodeDetail != null)
                        {
                            this.StationNodeRecords.Add(stationNodeDetail);
                        }
                        else
                        {
                            this.Reply.ReportGeneratedWithWarnings = true;
                            this.StationNodeNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of station node [{0}] to the report", stationNode.StationNodeName));
                        }
                    }
                    catch (AbortException abortException)
                    {
                        throw abortException;
                    }
                    catch (Exception ex)
                    {
                        this.Reply.ReportGeneratedWithWarnings = true;
                        this.StationNodeNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of station node [{0}] to the report", stationNode.StationNodeName));
                    }
                }
            }
        }

        /// <summary>
        /// Same per-record pattern for PRM devices, filling PRMRecords and reporting failures by
        /// Identifier in PRMNotifications.
        /// </summary>
        private void FetchPRM()
        {
            if (this.Reply.TopologyReply.ShowPRMDevice
                && this.Reply.TopologyReply.SelectedPRMRecords != null
                && this.Reply.TopologyReply.SelectedPRMRecords.Any())
            {
                this.PRMRecords = new List<TopologyEntityRecord>();

                foreach (TopologyEntityRecord prm in this.Reply.TopologyReply.SelectedPRMRecords)
                {
                    try
                    {
                        TopologyEntityRecord prmDetail = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetPRMDevice(prm.Id, this.System.Namespace);

                        if (prmDetail != null)
                        {
                            this.PRMRecords.Add(prmDetail);
                        }
                        else
                        {
                            this.Reply.ReportGeneratedWithWarnings = true;
                            this.PRMNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of prm [{0}] to the report", prm.Identifier));
                        }
                    }
                    catch (AbortException abortException)
                    {
                        throw abortException;
                    }
                    catch (Exception ex)
                    {
                        this.Reply.ReportGeneratedWithWarnings = true;
                        this.PRMNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of prm [{0}] to the report", prm.Identifier));
                    }
                }
            }
        }

        /// <summary>
        /// Same per-record pattern for Ethernet networks. Failures are reported by the record's
        /// Instance value rather than an Identifier.
        /// </summary>
        private void FetchEthernetNetworks()
        {
            if (this.Reply.TopologyReply.ShowEthernetNetwork
                 && this.Reply.TopologyReply.SelectedEthernetNetworkRecords != null
                 && this.Reply.TopologyReply.SelectedEthernetNetworkRecords.Any())
            {
                this.EthernetNetworkRecords = new List<EthernetNetworkRecord>();

                foreach (EthernetNetworkRecord ethernet in this.Reply.TopologyReply.SelectedEthernetNetworkRecords)
                {
                    try
                    {
                        EthernetNetworkRecord ethernetDetail = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetEthernetNetwork(ethernet.Id, this.System.Namespace);

                        if (ethernetDetail != null)
                        {
                            this.EthernetNetworkRecords.Add(ethernetDetail);
                        }
                        else
                        {
                            this.Reply.ReportGeneratedWithWarnings = true;
                            this.EthernetNetworkNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of ethernet network [{0}] to the report", ethernet.Instance));
                        }
                    }
                    catch (AbortException abortException)
                    {
                        throw abortException;
                    }
                    catch (Exception ex)
                    {
                        this.Reply.ReportGeneratedWithWarnings = true;
                        this.EthernetNetworkNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of ethernet network [{0}] to the report", ethernet.Instance));
                    }
                }
            }
        }

        /// <summary>
        /// Same per-record pattern for device IO, filling DeviceIORecords and reporting failures by
        /// Identifier in DeviceIONotifications.
        /// </summary>
        private void FetchDeviceIO()
        {
            if (this.Reply.TopologyReply.ShowDeviceIO
                 && this.Reply.TopologyReply.SelectedDeviceIORecords != null
                 && this.Reply.TopologyReply.SelectedDeviceIORecords.Any())
            {
                this.DeviceIORecords = new List<DeviceIORecord>();

                foreach (DeviceIORecord device in this.Reply.TopologyReply.SelectedDeviceIORecords)
                {
                    try
                    {
                        // As in the other fetches, GetTopologyReportData(this.System) is called
                        // again for every record inside the loop.
                        DeviceIORecord deviceIODetail = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetDeviceIO(device.Id, this.System.Namespace);

                        if (deviceIODetail != null)
                        {
                            this.DeviceIORecords.Add(deviceIODetail);
                        }
                        else
                        {
                            this.Reply.ReportGeneratedWithWarnings = true;
                            this.DeviceIONotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of device IO [{0}] to the report", device.Identifier));
                        }
                    }
                    catch (AbortException abortException)
                    {
                        throw abortException;
                    }
                    catch (Exception ex)
                    {
                        this.Reply.ReportGeneratedWithWarnings = true;
                        this.DeviceIONotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of device IO [{0}] to the report", device.Identifier));
                    }
                }
            }
        }

        #endregion Topology
    }
}
