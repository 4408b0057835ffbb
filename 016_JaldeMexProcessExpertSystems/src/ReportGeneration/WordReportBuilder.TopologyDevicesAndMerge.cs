/*
 * Builds the topology-domain sections of a Word report for PRM devices, device IOs and STB
 * islands, each saved as its own Word document at a given path, and merges a list of such files
 * into one output document with a header and footer. Each section method starts a hidden Word
 * instance, applies the shared page size and margins, and writes titles and tables through the
 * builder's helpers. It then saves, closes and quits Word, and releases the COM references in a
 * finally block. Rows are written inside guarded steps: an AbortException is rethrown and ends the
 * run, while any other error sets Reply.ReportGeneratedWithWarnings and adds a message to that
 * section's notification list. A section whose record list is null or empty produces no file, and
 * STB island participant reports are fetched separately and collected on the reply.
 */
namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    using Microsoft.Office.Interop.Word;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;

    public partial class WordReportBuilder : ReportBuilder
    {
        /// <summary>
        /// Writes the PRM section to filePath as a standalone Word document, and creates nothing
        /// when PRMRecords is null or empty. Failures other than AbortException become a warning
        /// plus a PRMNotifications entry, so the exception does not reach the caller.
        /// </summary>
        private void PrintPRMDevice(string filePath)
        {
            if (this.PRMRecords == null || !this.PRMRecords.Any<TopologyEntityRecord>())
            {
                return;
            }
            Microsoft.Office.Interop.Word.Application application = null;
            Microsoft.Office.Interop.Word.Document document = null;
            try
            {
                object missing = Missing.Value;
                // Each section starts its own Word instance and keeps it hidden. It is quit after
                // saving, or through QuitWord on failure.
                application = new Microsoft.Office.Interop.Word.Application();
                application.Visible = false;
                // Passing Missing.Value for every argument makes Documents.Add create a blank
                // document from the default template.
                document = application.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                // Page setup is applied before any content. The other section methods and Merge
                // use the same calls, so the generated documents share one page size and margin
                // setting.
                this.SetPageSizeAndOrientation(document);
                SetPageMargins(document, 0.0f, 20f, 20f, 0.0f);
                // The page break and "Topology Domain" title are written only when the Ethernet
                // network, controller and station node lists are all null or empty. If any of them
                // has records, this document starts directly with the PRM tables. PrintDeviceIO
                // and PrintSTBIsland extend this test with the PRM list and then the device IO
                // list.
                if (((this.EthernetNetworkRecords == null) || !this.EthernetNetworkRecords.Any<EthernetNetworkRecord>()) && ((this.ControllerRecords == null) || !this.ControllerRecords.Any<TopologyEntityRecord>()) && ((this.StationNodeRecords == null) || !this.StationNodeRecords.Any<StationNodeRecord>()))
                {
                    object breakType = WdBreakType.wdPageBreak;
                    document.Words.Last.InsertBreak(ref breakType);
                    this.SetDomainTitle(document, "Topology Domain");
                }
                // The details table is skipped when no PRM record has at least one equipment, so
                // no titled table with only a header row is produced. The properties table below
                // is written unconditionally, even if every record lacks Properties.
                if (this.PRMRecords.Any<TopologyEntityRecord>(x => (x.Equipments != null) && x.Equipments.Any<EquipmentRecord>()))
                {
                    this.PrintPRMDetails(document);
                }
                this.PrintPRMProperties(document);
                // Reached only if no exception escaped the steps above. The value returned by
                // SaveWordDocument is reused as the first argument to Quit.
                missing = SaveWordDocument(document, filePath, missing);
                document.Close();
                application.Application.Quit(ref missing, ref missing, ref missing);
            }
            catch (AbortException exception)
            {
                // Word is quit without saving before the abort propagates, so the instance started
                // here does not outlive the cancelled run.
                QuitWord(application);
                throw exception;
            }
            catch (Exception)
            {
                // Any other failure becomes a warning: the reply is flagged, a generic message is
                // added to PRMNotifications and Word is quit. The exception is not rethrown, and a
                // document that was not yet saved is discarded.
                this.Reply.ReportGeneratedWithWarnings = true;
                this.PRMNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding prm device information to the report", new object[0]));
                QuitWord(application);
            }
            finally
            {
                // Both COM references are released on every exit path, the document before the
                // application, whether or not quitting Word succeeded.
                if (document != null)
                {
                    Marshal.ReleaseComObject(document);
                }
                if (application != null)
                {
                    Marshal.ReleaseComObject(application);
                }
            }
        }

        /// <summary>
        /// Quits a Word instance without saving its open documents, and ignores a null instance. A
        /// COMException from Quit is swallowed so that cleanup inside a catch block does not
        /// replace the exception being handled, or stop an AbortException from being rethrown.
        /// </summary>
        private static void QuitWord(Microsoft.Office.Interop.Word.Application application)
        {
            if (application == null)
            {
                return;
            }
            object saveChanges = WdSaveOptions.wdDoNotSaveChanges;
            object missing = Missing.Value;
            try
            {
                application.Application.Quit(ref saveChanges, ref missing, ref missing);
            }
            catch (COMException)
            {
            }
        }

        /// <summary>
        /// Writes a five-column table with one row per equipment across all PRM records, in record
        /// order and then equipment order. Records without equipments add no rows and no message.
        /// For example, two records with 2 and 3 equipments fill rows 2 to 6.
        /// </summary>
        private void PrintPRMDetails(Microsoft.Office.Interop.Word.Document document)
        {
            SetTitle(document, "PRM Devices");
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 5);
            List<string> headers = new List<string> { "Instance", "Template", "Version", "State", "Description" };
            AddHeaderRow(table, headers);
            // Row 1 holds the headers added by AddHeaderRow, so data rows start at 2. rowIndex is
            // shared across records, so each record's equipments continue directly below the
            // previous record's rows.
            int rowIndex = 2;
            foreach (TopologyEntityRecord record in this.PRMRecords)
            {
                // Each record has its own try block. A failure in one record adds a warning and an
                // error message, and the loop moves on to the next record; an AbortException still
                // ends the whole section.
                try
                {
                    if ((record.Equipments != null) && record.Equipments.Any<EquipmentRecord>())
                    {
                        foreach (EquipmentRecord equipmentRecord in record.Equipments)
                        {
                            // Rows.Add with a missing argument appends a row at the end of the
                            // table, which is the row that rowIndex points to.
                            object missing = Type.Missing;
                            table.Rows.Add(ref missing);
                            AddCell(table, rowIndex, 1, equipmentRecord.Instance);
                            AddCell(table, rowIndex, 2, equipmentRecord.Template);
                            AddCell(table, rowIndex, 3, equipmentRecord.Version);
                            AddCell(table, rowIndex, 4, equipmentRecord.State);
                            AddCell(table, rowIndex, 5, equipmentRecord.Description);
                            rowIndex++;
                        }
                        // The success message is added once per record, after all of its equipment
                        // rows.
                        this.PRMNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added details of prm [{0}] to the report", new object[] { record.Identifier }));
                    }
                }
                catch (AbortException exception)
                {
                    throw exception;
                }
                catch (Exception)
                {
                    this.Reply.ReportGeneratedWithWarnings = true;
                    this.PRMNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of prm [{0}] to the report", new object[] { record.Identifier }));
                }
            }
            // In Word, -1 means True, so the header row is marked as a heading row and repeats at
            // the top of each page the table spans.
            table.Rows[1].HeadingFormat = -1;
            // A blank line separates this table from the properties table that follows.
            AddNewLine(document);
        }

        /// <summary>
        /// Writes one row per PRM record that has Properties, showing its identifier, description,
        /// area and controller family. Records whose Properties is null are skipped without a
        /// message. No blank line follows this table, which ends the PRM document.
        /// </summary>
        private void PrintPRMProperties(Microsoft.Office.Interop.Word.Document document)
        {
            SetTitle(document, "PRM Device Properties");
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 4);
            List<string> headers = new List<string> { "Instance", "Description", "Area", "Controller Family" };
            AddHeaderRow(table, headers);
            // rowIndex advances only for rows actually written, so skipped records leave no gaps.
            // With three records where the second has no Properties, rows 2 and 3 are filled.
            int rowIndex = 2;
            foreach (TopologyEntityRecord record in this.PRMRecords)
            {
                try
                {
                    if (record.Properties != null)
                    {
                        object missing = Type.Missing;
                        table.Rows.Add(ref missing);
                        AddCell(table, rowIndex, 1, record.Properties.Identifier);
                        AddCell(table, rowIndex, 2, record.Properties.Description);
                        AddCell(table, rowIndex, 3, record.Properties.Area);
                        AddCell(table, rowIndex, 4, record.Properties.ControllerFamily);
                        rowIndex++;
                        this.PRMNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added properties of prm [{0}] to the report", new object[] { record.Identifier }));
                    }
                }
                catch (AbortException exception)
                {
                    throw exception;
                }
                catch (Exception)
                {
                    this.Reply.ReportGeneratedWithWarnings = true;
                    this.PRMNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding properties of prm [{0}] to the report", new object[] { record.Identifier }));
                }
            }
            table.Rows[1].HeadingFormat = -1;
        }

        /// <summary>
        /// Writes the device IO section to filePath in the same way as PrintPRMDevice. Both tables
        /// are written whenever DeviceIORecords has any entry, and errors are reported in
        /// DeviceIONotifications.
        /// </summary>
        private void PrintDeviceIO(string filePath)
        {
            if (this.DeviceIORecords == null || !this.DeviceIORecords.Any<DeviceIORecord>())
            {
                return;
            }
            Microsoft.Office.Interop.Word.Application application = null;
            Microsoft.Office.Interop.Word.Document document = null;
            try
            {
                object missing = Missing.Value;
                application = new Microsoft.Office.Interop.Word.Application();
                application.Visible = false;
                document = application.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                this.SetPageSizeAndOrientation(document);
                SetPageMargins(document, 0.0f, 20f, 20f, 0.0f);
                // The domain opening is written here only when the Ethernet network, controller,
                // station node and PRM lists are all null or empty.
                if (((this.EthernetNetworkRecords == null) || !this.EthernetNetworkRecords.Any<EthernetNetworkRecord>()) && ((this.ControllerRecords == null) || !this.ControllerRecords.Any<TopologyEntityRecord>()) && ((this.StationNodeRecords == null) || !this.StationNodeRecords.Any<StationNodeRecord>()) && ((this.PRMRecords == null) || !this.PRMRecords.Any<TopologyEntityRecord>()))
                {
                    object breakType = WdBreakType.wdPageBreak;
                    document.Words.Last.InsertBreak(ref breakType);
                    this.SetDomainTitle(document, "Topology Domain");
                }
                this.PrintDeviceIODetails(document);
                this.PrintDeviceIOProperties(document);
                missing = SaveWordDocument(document, filePath, missing);
                document.Close();
                application.Application.Quit(ref missing, ref missing, ref missing);
            }
            catch (AbortException exception)
            {
                QuitWord(application);
                throw exception;
            }
            catch (Exception)
            {
                this.Reply.ReportGeneratedWithWarnings = true;
                this.DeviceIONotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding device IO information to the report", new object[0]));
                QuitWord(application);
            }
            finally
            {
                if (document != null)
                {
                    Marshal.ReleaseComObject(document);
                }
                if (application != null)
                {
                    Marshal.ReleaseComObject(application);
                }
            }
        }

        /// <summary>
        /// Unlike the PRM details, every device IO record is written as one row from its own
        /// Instance, Template, Version, State and Description, with no filtering.
        /// </summary>
        private void PrintDeviceIODetails(Microsoft.Office.Interop.Word.Document document)
        {
            SetTitle(document, "DeviceIOs");
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 5);
            List<string> headers = new List<string> { "Instance", "Template", "Version", "State", "Description" };
            AddHeaderRow(table, headers);
            // Rows start at 2, below the header. For example, four records fill rows 2 to 5.
            int rowIndex = 2;
            foreach (DeviceIORecord record in this.DeviceIORecords)
            {
                // Because each record has its own try block, a failing record only adds a warning
                // and an error message, and the next record is still written.
                try
                {
                    object missing = Type.Missing;
                    table.Rows.Add(ref missing);
                    AddCell(table, rowIndex, 1, record.Instance);
                    AddCell(table, rowIndex, 2, record.Template);
                    AddCell(table, rowIndex, 3, record.Version);
                    AddCell(table, rowIndex, 4, record.State);
                    AddCell(table, rowIndex, 5, record.Description);
                    rowIndex++;
                    this.DeviceIONotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added details of device IO [{0}] to the report", new object[] { record.Identifier }));
                }
                catch (AbortException exception)
                {
                    throw exception;
                }
                catch (Exception)
                {
                    this.Reply.ReportGeneratedWithWarnings = true;
                    this.DeviceIONotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of device IO [{0}] to the report", new object[] { record.Identifier }));
                }
            }
            table.Rows[1].HeadingFormat = -1;
            AddNewLine(document);
        }

        /// <summary>
        /// Writes a five-column properties table for device IO records whose Properties is not
        /// null. The Instance column is filled from Properties.Name, and the IP address and subnet
        /// mask also come from Properties.
        /// </summary>
        private void PrintDeviceIOProperties(Microsoft.Office.Interop.Word.Document document)
        {
            SetTitle(document, "DeviceIO Properties");
            Microsoft.Office.Interop.Word.Table oTable = GetTable(document, 5);
            List<string> headers = new List<string> { "Instance", "Description", "Area", "IP Address", "Subnet Mask" };
            AddHeaderRow(oTable, headers);
            int rowIndex = 2;
            foreach (DeviceIORecord record in this.DeviceIORecords)
            {
                try
                {
                    if (record.Properties != null)
                    {
                        object missing = Type.Missing;
                        oTable.Rows.Add(ref missing);
                        AddCell(oTable, rowIndex, 1, record.Properties.Name);
                        AddCell(oTable, rowIndex, 2, record.Properties.Description);
                        AddCell(oTable, rowIndex, 3, record.Properties.Area);
                        AddCell(oTable, rowIndex, 4, record.Properties.IPAddress);
                        AddCell(oTable, rowIndex, 5, record.Properties.SubnetMask);
                        rowIndex++;
                        this.DeviceIONotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added properties of device IO [{0}] to the report", new object[] { record.Identifier }));
                    }
                }
                catch (AbortException exception)
                {
                    throw exception;
                }
                catch (Exception)
                {
                    this.Reply.ReportGeneratedWithWarnings = true;
                    this.DeviceIONotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding properties of device IO [{0}] to the report", new object[] { record.Identifier }));
                }
            }
            // The header row repeats on every page, as in the other tables. No blank line follows
            // because this is the last table of the device IO document.
            oTable.Rows[1].HeadingFormat = -1;
        }

        /// <summary>
        /// Writes the STB island section to filePath. For each island in STBIslandRecords, in
        /// order, it writes a details table when the island has equipments and always writes a
        /// properties table, both titled with the island's Identifier. Errors go to
        /// STBIslandNotifications.
        /// </summary>
        private void PrintSTBIsland(string filePath)
        {
            if (this.STBIslandRecords == null || !this.STBIslandRecords.Any<TopologyEntityRecord>())
            {
                return;
            }
            Microsoft.Office.Interop.Word.Application application = null;
            Microsoft.Office.Interop.Word.Document document = null;
            try
            {
                object missing = Missing.Value;
                application = new Microsoft.Office.Interop.Word.Application();
                application.Visible = false;
                document = application.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                this.SetPageSizeAndOrientation(document);
                SetPageMargins(document, 0.0f, 20f, 20f, 0.0f);
                // The domain opening is written only when every earlier topology list tested here
                // (Ethernet networks, controllers, station nodes, PRM and device IO) is null or
                // empty.
                if (((this.EthernetNetworkRecords == null) || !this.EthernetNetworkRecords.Any<EthernetNetworkRecord>()) && 
                    ((this.ControllerRecords == null) || !this.ControllerRecords.Any<TopologyEntityRecord>()) && 
                    ((this.StationNodeRecords == null) || !this.StationNodeRecords.Any<StationNodeRecord>()) && 
                    ((this.PRMRecords == null) || !this.PRMRecords.Any<TopologyEntityRecord>()) && 
                    ((this.DeviceIORecords == null) || !this.DeviceIORecords.Any<DeviceIORecord>()))
                {
                    object breakType = WdBreakType.wdPageBreak;
                    document.Words.Last.InsertBreak(ref breakType);
                    this.SetDomainTitle(document, "Topology Domain");
                }
                // The loop has no try block of its own, because per-island row errors are handled
                // inside the two helpers. An AbortException, or an error from a helper's title,
                // table or heading calls outside its try, leaves the loop and reaches the catch
                // blocks below.
                foreach (TopologyEntityRecord record in this.STBIslandRecords)
                {
                    if ((record.Equipments != null) && record.Equipments.Any<EquipmentRecord>())
                    {
                        this.PrintSTBIslandDetails(document, record);
                    }
                    this.PrintSTBIslandProperties(document, record);
                }
                missing = SaveWordDocument(document, filePath, missing);
                document.Close();
                application.Application.Quit(ref missing, ref missing, ref missing);
            }
            catch (AbortException exception)
            {
                QuitWord(application);
                throw exception;
            }
            catch (Exception)
            {
                this.Reply.ReportGeneratedWithWarnings = true;
                this.STBIslandNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding STB island information to the report", new object[0]));
                QuitWord(application);
            }
            finally
            {
                if (document != null)
                {
                    Marshal.ReleaseComObject(document);
                }
                if (application != null)
                {
                    Marshal.ReleaseComObject(application);
                }
            }
        }

        /// <summary>
        /// Writes the equipment table for a single island, one row per equipment. The whole loop
        /// sits in one try block, so an error on one equipment stops the remaining rows for that
        /// island and records one warning for it, unlike the PRM details where the guard is per
        /// record.
        /// </summary>
        private void PrintSTBIslandDetails(Microsoft.Office.Interop.Word.Document document, TopologyEntityRecord stbIslandRecord)
        {
            SetTitle(document, "STB Islands: " + stbIslandRecord.Identifier);
            Microsoft.Office.Interop.Word.Table table = GetTable(document, 5);
            List<string> headers = new List<string> { "Instance", "Template", "Version", "State", "Description" };
            AddHeaderRow(table, headers);
            int rowIndex = 2;
            try
            {
                if ((stbIslandRecord.Equipments != null) && stbIslandRecord.Equipments.Any<EquipmentRecord>())
                {
                    foreach (EquipmentRecord record in stbIslandRecord.Equipments)
                    {
                        object missing = Type.Missing;
                        table.Rows.Add(ref missing);
                        AddCell(table, rowIndex, 1, record.Instance);
                        AddCell(table, rowIndex, 2, record.Template);
                        AddCell(table, rowIndex, 3, record.Version);
                        AddCell(table, rowIndex, 4, record.State);
                        AddCell(table, rowIndex, 5, record.Description);
                        rowIndex++;
                    }
                    // The success message is added once per island, after all of its rows.
                    this.STBIslandNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added details of STB island [{0}] to the report", new object[] { stbIslandRecord.Identifier }));
                }
            }
            catch (AbortException exception)
            {
                throw exception;
            }
            catch (Exception)
            {
                this.Reply.ReportGeneratedWithWarnings = true;
                this.STBIslandNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of STB island [{0}] to the report", new object[] { stbIslandRecord.Identifier }));
            }
            table.Rows[1].HeadingFormat = -1;
            AddNewLine(document);
        }

        /// <summary>
        /// Writes a properties table with at most one data row, describing the island itself:
        /// identifier, description, area, IP address and subnet mask from its Properties. If
        /// Properties is null, the table has only its header row.
        /// </summary>
        private void PrintSTBIslandProperties(Microsoft.Office.Interop.Word.Document document, TopologyEntityRecord stbIslandRecord)
        {
            SetTitle(document, "STB Island Properties: " + stbIslandRecord.Identifier);
            Microsoft.Office.Interop.Word.Table oTable = GetTable(document, 5);
            List<string> headers = new List<string> { "Instance", "Description", "Area", "IP Address", "Subnet Mask" };
            AddHeaderRow(oTable, headers);
            int rowIndex = 2;
            try
            {
                if (stbIslandRecord.Properties != null)
                {
                    object missing = Type.Missing;
                    oTable.Rows.Add(ref missing);
                    AddCell(oTable, rowIndex, 1, stbIslandRecord.Properties.Identifier);
                    AddCell(oTable, rowIndex, 2, stbIslandRecord.Properties.Description);
                    AddCell(oTable, rowIndex, 3, stbIslandRecord.Properties.Area);
                    AddCell(oTable, rowIndex, 4, stbIslandRecord.Properties.IPAddress);
                    AddCell(oTable, rowIndex, 5, stbIslandRecord.Properties.SubnetMask);
                    rowIndex++;
                    this.STBIslandNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added properties of STB island [{0}] to the report", new object[] { stbIslandRecord.Identifier }));
                }
            }
            catch (AbortException exception)
            {
                throw exception;
            }
            catch (Exception)
            {
                this.Reply.ReportGeneratedWithWarnings = true;
                this.STBIslandNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding properties of STB island [{0}] to the report", new object[] { stbIslandRecord.Identifier }));
            }
            oTable.Rows[1].HeadingFormat = -1;
            // Unlike the PRM and device IO property tables, a blank line follows here, separating
            // this island's tables from the next island's title.
            AddNewLine(document);
        }

        /// <summary>
        /// Collects a separate participant report for each selected STB island into
        /// Reply.AdvantysParticipantReports. It runs only when TopologyReply exists, ShowAdvantys
        /// is set and SelectedSTBIslandRecords has entries. It writes no Word document, and results
        /// are sent through NotificationHelper rather than a notification list.
        /// </summary>
        private void PrintSTBIslandParticipantReport()
        {
            if (((this.Reply.TopologyReply != null) && this.Reply.TopologyReply.ShowAdvantys) && ((this.Reply.TopologyReply.SelectedSTBIslandRecords != null) && this.Reply.TopologyReply.SelectedSTBIslandRecords.Any<TopologyEntityRecord>()))
            {
                foreach (TopologyEntityRecord record in this.Reply.TopologyReply.SelectedSTBIslandRecords)
                {
                    try
                    {
                        // The report text is requested per island, by its Id within the system's
                        // Namespace. A null or empty result is treated as a failure to generate,
                        // not as an exception.
                        string stbIslandReport = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetSTBIslandReport(record.Id, this.System.Namespace);
                        if (!string.IsNullOrEmpty(stbIslandReport))
                        {
                            // Reports are appended in the order of SelectedSTBIslandRecords, one
                            // per island that returned text.
                            this.Reply.AdvantysParticipantReports.Add(stbIslandReport);
                            NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Successfully generated report for STB island [{0}]", new object[] { record.Identifier }), this.System.Identifier, false);
                        }
                        else
                        {
                            // An empty result flags the reply as having warnings but does not stop
                            // the remaining islands.
                            this.Reply.ReportGeneratedWithWarnings = true;
                            NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Unable to generate report for STB island [{0}]", new object[] { record.Identifier }), this.System.Identifier, false);
                        }
                    }
                    catch (AbortException exception)
                    {
                        throw exception;
                    }
                    catch (Exception)
                    {
                        // Any exception for one island other than AbortException becomes a warning
                        // and a notification, and the loop continues with the next island.
                        this.Reply.ReportGeneratedWithWarnings = true;
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while generating report for STB island [{0}]", new object[] { record.Identifier }), this.System.Identifier, false);
                    }
                }
            }
        }

        /// <summary>
        /// Applies ReportProduct.Size and ReportProduct.PageOrientation to the document. Only the
        /// sizes "A3" or "A4" combined with the orientations "Portrait" or "Landscape" change
        /// anything; any other value, or null, leaves the page setup as it is. In each case,
        /// orientation is set before paper size.
        /// </summary>
        private void SetPageSizeAndOrientation(Microsoft.Office.Interop.Word.Document document)
        {
            string size = ReportProduct.Size;
            if (size != null)
            {
                // The negated test sends "A3" to the else branch. A size that is neither "A3" nor
                // "A4" returns here, and "A4" falls through to the block after the else.
                if (!(size == "A3"))
                {
                    if (size != "A4")
                    {
                        return;
                    }
                }
                else
                {
                    // For example, Size "A3" with PageOrientation "Landscape" skips the Portrait
                    // branch, passes the Landscape check, and reaches the landscape A3
                    // assignments.
                    size = ReportProduct.PageOrientation;
                    if (size != null)
                    {
                        if (!(size == "Portrait"))
                        {
                            if (size != "Landscape")
                            {
                                return;
                            }
                        }
                        else
                        {
                            document.PageSetup.Orientation = WdOrientation.wdOrientPortrait;
                            document.PageSetup.PaperSize = WdPaperSize.wdPaperA3;
                            return;
                        }
                        document.PageSetup.Orientation = WdOrientation.wdOrientLandscape;
                        document.PageSetup.PaperSize = WdPaperSize.wdPaperA3;
                    }
                    // This return is reached even when the orientation is null, so an A3 size
                    // never reaches the A4 block below.
                    return;
                }
                // The A4 case mirrors the A3 block. For example, Size "A4" with PageOrientation
                // "Portrait" sets portrait A4 and returns, while an unknown orientation returns
                // with no change.
                size = ReportProduct.PageOrientation;
                if (size != null)
                {
                    if (!(size == "Portrait"))
                    {
                        if (size != "Landscape")
                        {
                            return;
                        }
                    }
                    else
                    {
                        document.PageSetup.Orientation = WdOrientation.wdOrientPortrait;
                        document.PageSetup.PaperSize = WdPaperSize.wdPaperA4;
                        return;
                    }
                    document.PageSetup.Orientation = WdOrientation.wdOrientLandscape;
                    document.PageSetup.PaperSize = WdPaperSize.wdPaperA4;
                }
            }
        }

        /// <summary>
        /// Combines existing Word files into outputFilename. It creates a blank document with the
        /// shared page setup and the system header, inserts each file in array order, then adds the
        /// footer and saves. Unlike the section methods, a failure other than AbortException is
        /// rethrown after the warning flag is set, so the caller sees merge errors.
        /// </summary>
        public void Merge(string[] filesToMerge, string outputFilename)
        {
            Microsoft.Office.Interop.Word.Application application = null;
            Microsoft.Office.Interop.Word.Document document = null;
            try
            {
                object missing = Missing.Value;
                application = new Microsoft.Office.Interop.Word.Application();
                application.Visible = false;
                document = application.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                this.SetPageSizeAndOrientation(document);
                SetPageMargins(document, 0.0f, 20f, 20f, 0.0f);
                // The header text and logo come from Reply.SystemReportDetails and are added
                // before any file content.
                AddHeader(document, this.Reply.SystemReportDetails.Header, this.Reply.SystemReportDetails.ImageLogo);
                // Each file is inserted at the current selection of this Word instance.
                Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                foreach (string fileToMerge in filesToMerge)
                {
                    // Paths that do not exist are skipped with no warning flag or notification, so
                    // a path without a file does not fail the merge.
                    if (File.Exists(fileToMerge))
                    {
                        selection.InsertFile(fileToMerge, ref missing, ref missing, ref missing, ref missing);
                    }
                }
                // The footer is added after all the file content has been inserted.
                AddFooter(document, this.Reply.SystemReportDetails.Footer);
                missing = SaveWordDocument(document, outputFilename, missing);
                document.Close();
                application.Application.Quit(ref missing, ref missing, ref missing);
            }
            catch (AbortException exception)
            {
                QuitWord(application);
                throw exception;
            }
            catch (Exception exception)
            {
                // Before rethrowing, the reply is flagged and Word is quit without saving, so an
                // unsaved merged document is discarded.
                this.Reply.ReportGeneratedWithWarnings = true;
                QuitWord(application);
                throw exception;
            }
            finally
            {
                // As in the section methods, both COM references are released on every exit path.
                if (document != null)
                {
                    Marshal.ReleaseComObject(document);
                }
                if (application != null)
                {
                    Marshal.ReleaseComObject(application);
                }
            }
        }
    }
}
