/*
 * Renders the topology part of a PDF report as optional titled tables on an iTextSharp Document:
 * station nodes and their services, PRM devices, device IOs and STB islands. Each category follows
 * the same two-step path. A details method looks up each selected record from
 * this.Reply.TopologyReply by Id and this.System.Namespace through ReportGeneratorBroker, fills a
 * table and returns the resolved records. A properties method then puts those returned records
 * into a second table. A failure on one record sets Reply.ReportGeneratedWithWarnings and sends an
 * error notification, while AbortException is rethrown to stop the run. A section is written only
 * when at least one data row was added, so a table with labels and no rows never reaches the
 * document.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    /// <summary>
    /// Implementation class for PdfReportBuilder
    /// </summary>
    public partial class PdfReportBuilder : ReportBuilder
    {
        /// <summary>
        /// Helps to print the station node details on the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        /// <returns>The selected station node records if exists, otherwise null</returns>
        private List<StationNodeRecord> PrintStationNodeDetails(Document document)
        {
            // Set only when a node with Properties has added a row. It alone decides whether this
            // section is written.
            bool isPropertiesPresent = false;
            // Collects every node the lookup resolved, including nodes without Properties, so
            // PrintStationNodeServices can still list their equipment. The list is never null; it
            // is empty when nothing resolved or every lookup failed.
            List<StationNodeRecord> stationNodeDataRecords = new List<StationNodeRecord>();

            // A one-column borderless table serves as the section title, so it flows with the data
            // table added after it.
            PdfPTable detailsHeaderTable = new PdfPTable(1);
            PdfPCell headerCell = new PdfPCell(new Phrase("Station Nodes", this.subHeaderFont));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            detailsHeaderTable.AddCell(headerCell);

            // iTextSharp fills cells row by row, so each node must add exactly four cells to keep
            // later rows under the right labels.
            PdfPTable detailsTable = new PdfPTable(4);
            detailsTable.AddCell(new Phrase("Instance", this.font));
            detailsTable.AddCell(new Phrase("Description", this.font));
            detailsTable.AddCell(new Phrase("Area", this.font));
            detailsTable.AddCell(new Phrase("Computer Name", this.font));
            // Marks the label row as the header row, which iTextSharp repeats at the top of each
            // page the table spans.
            detailsTable.HeaderRows = 1;

            // The selected records are used only for their Id and StationNodeName; the displayed
            // data comes from the lookup below.
            foreach (StationNodeRecord stationNode in this.Reply.TopologyReply.SelectedStationNodeRecords)
            {
                try
                {
                    // Looks up the node by Id within the system namespace. A null result adds
                    // nothing and sends no notification for that node.
                    StationNodeRecord selectedStationNodeData = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetStationNode(stationNode.Id, this.System.Namespace);
                    if (selectedStationNodeData != null)
                    {
                        stationNodeDataRecords.Add(selectedStationNodeData);
                        // A node without Properties stays in the returned list but gets no row in
                        // this table.
                        if (selectedStationNodeData.Properties != null)
                        {
                            isPropertiesPresent = true;
                            detailsTable.AddCell(new Phrase(selectedStationNodeData.Properties.Identifier, this.contentFont));
                            detailsTable.AddCell(new Phrase(selectedStationNodeData.Properties.Description, this.contentFont));
                            detailsTable.AddCell(new Phrase(selectedStationNodeData.Properties.Area, this.contentFont));
                            detailsTable.AddCell(new Phrase(selectedStationNodeData.Properties.ComputerName, this.contentFont));
                            // The progress message names the node by the selection's
                            // StationNodeName, not by the fetched record.
                            NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added details of station node [{0}] to the report", stationNode.StationNodeName), this.System.Identifier, false);
                        }
                    }
                }
                catch (AbortException e)
                {
                    // An abort leaves the loop and the method at once, so later nodes are not
                    // looked up and this section is not added to the document.
                    throw e;
                }
                catch (Exception)
                {
                    // Any other failure skips only this node and the loop goes on. The warning
                    // flag is never set back to false in this code, so one failure marks the whole
                    // report.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of station node [{0}] to the report", stationNode.StationNodeName), this.System.Identifier, false);
                }
            }

            // The spacer, title and table are added in this order so the title sits directly above
            // its rows. These document.Add calls are outside the per-node try, so a failure here
            // reaches the caller.
            if (isPropertiesPresent)
            {
                // The single-space paragraph adds vertical space between this section and the
                // content before it.
                document.Add(new Paragraph(" "));
                document.Add(detailsHeaderTable);
                document.Add(detailsTable);
            }

            // Returned whether or not the table was written, so the services step still runs for
            // nodes that had no Properties.
            return stationNodeDataRecords;
        }

        /// <summary>
        /// Helps to print the station node services on the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        /// <param name="stationNodeRecords">A collection of selected station node records</param>
        private void PrintStationNodeServices(Document document, List<StationNodeRecord> stationNodeRecords)
        {
            // True once any node has at least one equipment. Nodes without equipment add nothing
            // and send no notification.
            bool isEquipmentPresent = false;

            PdfPTable detailsHeaderTable = new PdfPTable(1);
            PdfPCell headerCell = new PdfPCell(new Phrase("Station Node Services", this.subHeaderFont));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            detailsHeaderTable.AddCell(headerCell);

            // Six columns, the first repeating the owning node's name on each equipment row.
            // Example: node A with three equipments and node B with none give three rows of six
            // cells under the label row, and one notification, for A.
            PdfPTable detailsTable = new PdfPTable(6);
            detailsTable.AddCell(new Phrase("Station Node Name", this.font));
            detailsTable.AddCell(new Phrase("Instance", this.font));
            detailsTable.AddCell(new Phrase("Template", this.font));
            detailsTable.AddCell(new Phrase("Version", this.font));
            detailsTable.AddCell(new Phrase("State", this.font));
            detailsTable.AddCell(new Phrase("Description", this.font));
            detailsTable.HeaderRows = 1;

            // Goes over the records passed in, not the reply's selection, so it sees only nodes
            // that PrintStationNodeDetails resolved.
            foreach (StationNodeRecord record in stationNodeRecords)
            {
                try
                {
                    // A null equipment collection and an empty one are both treated as no
                    // services.
                    if (record.Equipments != null && record.Equipments.Any())
                    {
                        isEquipmentPresent = true;
                        foreach (EquipmentRecord equipmentRecord in record.Equipments)
                        {
                            detailsTable.AddCell(new Phrase(record.StationNodeName, this.contentFont));
                            detailsTable.AddCell(new Phrase(equipmentRecord.Instance, this.contentFont));
                            detailsTable.AddCell(new Phrase(equipmentRecord.Template, this.contentFont));
                            detailsTable.AddCell(new Phrase(equipmentRecord.Version, this.contentFont));
                            detailsTable.AddCell(new Phrase(equipmentRecord.State, this.contentFont));
                            detailsTable.AddCell(new Phrase(equipmentRecord.Description, this.contentFont));
                        }
                        // Sent once per node after all of its equipment rows, not once per
                        // equipment.
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added services of station node [{0}] to the report", record.StationNodeName), this.System.Identifier, false);
                    }
                }
                catch (AbortException e)
                {
                    // Abort stops the remaining nodes and leaves the services section unwritten.
                    throw e;
                }
                catch (Exception)
                {
                    // A failure skips the rest of this node's equipment. Rows already added for it
                    // stay in the table.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding services of station node [{0}] to the report", record.StationNodeName), this.System.Identifier, false);
                }
            }

            // Only written when at least one equipment row exists, using the same spacer, title
            // and table order as the other sections.
            if (isEquipmentPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(detailsHeaderTable);
                document.Add(detailsTable);
            }
        }

        /// <summary>
        /// Helps to print the PRM Device information in the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        private void PrintPRMDevice(Document document)
        {
            // One guard covers the whole PRM output. A failure that escapes the helpers, such as
            // from document.Add, skips what is left of the PRM sections and becomes a warning.
            try
            {
                // Nothing is printed unless the PRM option is on and the selection is non-null and
                // non-empty.
                if (this.Reply.TopologyReply.ShowPRMDevice && this.Reply.TopologyReply.SelectedPRMRecords != null && this.Reply.TopologyReply.SelectedPRMRecords.Any())
                {
                    // Gets every resolved PRM record, with or without equipment. The properties
                    // table can therefore appear even when the details table was not written.
                    List<TopologyEntityRecord> selectedPRMRecords = PrintPRMDetails(document);

                    // An empty list means no PRM resolved, and the properties table is skipped.
                    if (selectedPRMRecords != null && selectedPRMRecords.Any())
                    {
                        PrintPRMProperties(document, selectedPRMRecords);
                    }
                }
            }
            catch (AbortException e)
            {
                // Abort propagates to the caller unchanged, unlike every other exception in this
                // method.
                throw e;
            }
            catch (Exception)
            {
                // Also catches failures from PrintPRMProperties, so a partly written PRM part
                // still ends as a warning rather than an error.
                this.Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding prm information to the report"), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Helps to print the prm details on the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        /// <returns>The selected prm records if exists, otherwise null</returns>
        private List<TopologyEntityRecord> PrintPRMDetails(Document document)
        {
            // Set when any resolved PRM has equipment. It decides whether the details table is
            // added.
            bool isEquipmentPresent = false;
            // Receives each non-null lookup result, equipment or not. It is never null.
            List<TopologyEntityRecord> prmRecords = new List<TopologyEntityRecord>();

            PdfPTable detailsHeaderTable = new PdfPTable(1);
            PdfPCell headerCell = new PdfPCell(new Phrase("PRM Devices", this.subHeaderFont));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            detailsHeaderTable.AddCell(headerCell);

            // Five columns; each equipment adds exactly five cells, one row per equipment.
            PdfPTable detailsTable = new PdfPTable(5);
            detailsTable.AddCell(new Phrase("Instance", this.font));
            detailsTable.AddCell(new Phrase("Template", this.font));
            detailsTable.AddCell(new Phrase("Version", this.font));
            detailsTable.AddCell(new Phrase("State", this.font));
            detailsTable.AddCell(new Phrase("Description", this.font));
            detailsTable.HeaderRows = 1;

            // Each selected record supplies its Id for the lookup and its Identifier for the
            // messages.
            foreach (TopologyEntityRecord topologyEntityRecord in this.Reply.TopologyReply.SelectedPRMRecords)
            {
                try
                {
                    // The lookup uses the selection's Id within this.System.Namespace. A null
                    // result leaves the PRM out of both tables.
                    TopologyEntityRecord prmEntityRecord = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetPRMDevice(topologyEntityRecord.Id, this.System.Namespace);

                    if (prmEntityRecord != null)
                    {
                        // Added before the equipment check, so a PRM with no equipment can still
                        // appear in the properties table.
                        prmRecords.Add(prmEntityRecord);
                        // A null equipment collection and an empty one both mean no rows and no
                        // notification for this PRM.
                        if (prmEntityRecord.Equipments != null && prmEntityRecord.Equipments.Any())
                        {
                            isEquipmentPresent = true;
                            foreach (EquipmentRecord equipmentRecord in prmEntityRecord.Equipments)
                            {
                                detailsTable.AddCell(new Phrase(equipmentRecord.Instance, this.contentFont));
                                detailsTable.AddCell(new Phrase(equipmentRecord.Template, this.contentFont));
                                detailsTable.AddCell(new Phrase(equipmentRecord.Version, this.contentFont));
                                detailsTable.AddCell(new Phrase(equipmentRecord.State, this.contentFont));
                                detailsTable.AddCell(new Phrase(equipmentRecord.Description, this.contentFont));
                            }
                            // Sent once per PRM after all of its equipment rows.
                            NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added details of prm [{0}] to the report", topologyEntityRecord.Identifier), this.System.Identifier, false);
                        }
                    }
                }
                catch (AbortException e)
                {
                    // Abort stops the loop; PrintPRMDevice rethrows it further.
                    throw e;
                }
                catch (Exception)
                {
                    // Only this PRM is skipped; a record added to prmRecords before the failure is
                    // still returned.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of prm [{0}] to the report", topologyEntityRecord.Identifier), this.System.Identifier, false);
                }
            }

            // The title and table are written only if at least one equipment row was added.
            if (isEquipmentPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(detailsHeaderTable);
                document.Add(detailsTable);
            }

            // Returned even when the details table was not written, so PrintPRMDevice can still
            // print the properties.
            return prmRecords;
        }

        /// <summary>
        /// Helps to print the PRM properties on the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        /// <param name="prmRecords">A collection of prm records</param>
        private void PrintPRMProperties(Document document, List<TopologyEntityRecord> prmRecords)
        {
            // Set when any record has Properties; otherwise the section is omitted.
            bool isPropertiesPresent = false;
            PdfPTable detailsHeaderTable = new PdfPTable(1);
            PdfPCell headerCell = new PdfPCell(new Phrase("PRM Device Properties", this.subHeaderFont));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            detailsHeaderTable.AddCell(headerCell);

            // Four columns, filled from Identifier, Description, Area and ControllerFamily of each
            // record's Properties.
            PdfPTable detailsTable = new PdfPTable(4);
            detailsTable.AddCell(new Phrase("Instance", this.font));
            detailsTable.AddCell(new Phrase("Description", this.font));
            detailsTable.AddCell(new Phrase("Area", this.font));
            detailsTable.AddCell(new Phrase("Controller Family", this.font));
            detailsTable.HeaderRows = 1;

            // Goes over the records PrintPRMDetails returned, one properties row per record at
            // most.
            foreach (TopologyEntityRecord record in prmRecords)
            {
                try
                {
                    // Records without Properties are skipped silently, with no row and no
                    // notification.
                    if (record != null && record.Properties != null)
                    {
                        isPropertiesPresent = true;
                        detailsTable.AddCell(new Phrase(record.Properties.Identifier, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Properties.Description, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Properties.Area, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Properties.ControllerFamily, this.contentFont));
                        // This message uses the fetched record's Identifier, whereas the details
                        // step names the PRM by the selection's Identifier.
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added properties of prm [{0}] to the report", record.Identifier), this.System.Identifier, false);
                    }
                }
                catch (AbortException e)
                {
                    // Abort stops the loop and leaves the properties section unwritten.
                    throw e;
                }
                catch (Exception)
                {
                    // A failure affects only this record's row; the loop continues with the next
                    // record.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding properties of prm [{0}] to the report", record.Identifier), this.System.Identifier, false);
                }
            }

            // The title and table are added only when at least one row exists.
            if (isPropertiesPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(detailsHeaderTable);
                document.Add(detailsTable);
            }
        }

        /// <summary>
        /// Helps to print the deviceIO information in the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        private void PrintDeviceIO(Document document)
        {
            // One guard covers both device IO sections. Failures escaping the helpers skip the
            // rest and become a warning.
            try
            {
                // Requires the device IO option and a non-null, non-empty selection.
                if (this.Reply.TopologyReply.ShowDeviceIO && this.Reply.TopologyReply.SelectedDeviceIORecords != null && this.Reply.TopologyReply.SelectedDeviceIORecords.Any())
                {
                    // Gets every device IO the lookup resolved. Each of them also got a row in the
                    // details table.
                    List<DeviceIORecord> selectedDeviceIORecords = PrintDeviceIODetails(document);

                    // With no resolved device IO, the properties step is skipped.
                    if (selectedDeviceIORecords != null && selectedDeviceIORecords.Any())
                    {
                        PrintDeviceIOProperties(document, selectedDeviceIORecords);
                    }
                }
            }
            catch (AbortException e)
            {
                // Abort propagates to the caller.
                throw e;
            }
            catch (Exception)
            {
                // Also covers document.Add failures from either helper.
                this.Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding Device IO information to the report"), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Helps to print the Device IO details on the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        /// <returns>The selected deviceIO records if exists, otherwise null</returns>
        private List<DeviceIORecord> PrintDeviceIODetails(Document document)
        {
            // Unlike the station node and PRM methods, a resolved device IO is itself one row, so
            // any non-null lookup result sets this flag.
            bool isDeviceIOPresent = false;
            // Holds exactly the records that produced a row in the details table. It is never
            // null.
            List<DeviceIORecord> ioRecords = new List<DeviceIORecord>();

            PdfPTable detailsHeaderTable = new PdfPTable(1);
            PdfPCell headerCell = new PdfPCell(new Phrase("DeviceIOs", this.subHeaderFont));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            detailsHeaderTable.AddCell(headerCell);

            // Five columns; each resolved device IO adds exactly five cells.
            PdfPTable detailsTable = new PdfPTable(5);
            detailsTable.AddCell(new Phrase("Instance", this.font));
            detailsTable.AddCell(new Phrase("Template", this.font));
            detailsTable.AddCell(new Phrase("Version", this.font));
            detailsTable.AddCell(new Phrase("State", this.font));
            detailsTable.AddCell(new Phrase("Description", this.font));
            detailsTable.HeaderRows = 1;

            // The selection supplies the Id for the lookup and the Identifier for the messages.
            foreach (DeviceIORecord record in this.Reply.TopologyReply.SelectedDeviceIORecords)
            {
                try
                {
                    // The lookup uses Id within the system namespace; a null result adds neither a
                    // row nor a list entry.
                    DeviceIORecord deviceIORecord = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetDeviceIO(record.Id, this.System.Namespace);
                    if (deviceIORecord != null)
                    {
                        isDeviceIOPresent = true;
                        ioRecords.Add(deviceIORecord);
                        // Cells come straight from the record's own fields, not from Properties or
                        // an equipment list.
                        detailsTable.AddCell(new Phrase(deviceIORecord.Instance, this.contentFont));
                        detailsTable.AddCell(new Phrase(deviceIORecord.Template, this.contentFont));
                        detailsTable.AddCell(new Phrase(deviceIORecord.Version, this.contentFont));
                        detailsTable.AddCell(new Phrase(deviceIORecord.State, this.contentFont));
                        detailsTable.AddCell(new Phrase(deviceIORecord.Description, this.contentFont));
                        // One message per device IO, naming it by the selection's Identifier.
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added details of device IO [{0}] to the report", record.Identifier), this.System.Identifier, false);
                    }
                }
                catch (AbortException e)
                {
                    // Abort stops the remaining device IOs.
                    throw e;
                }
                catch (Exception)
                {
                    // This device IO is skipped; if the lookup succeeded but a later step threw,
                    // it may already be in the list.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of device IO [{0}] to the report", record.Identifier), this.System.Identifier, false);
                }
            }

            // The title and table are written only if a row was added.
            if (isDeviceIOPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(detailsHeaderTable);
                document.Add(detailsTable);
            }

            // The result is passed to PrintDeviceIOProperties by PrintDeviceIO.
            return ioRecords;
        }

        /// <summary>
        /// Helps to print the DeviceIO properties on the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        /// <param name="deviceIORecords">A collection of deviceIO records</param>
        private void PrintDeviceIOProperties(Document document, List<DeviceIORecord> deviceIORecords)
        {
            // Set when any record has Properties; otherwise the section is omitted.
            bool isPropertiesPresent = false;
            PdfPTable detailsHeaderTable = new PdfPTable(1);
            PdfPCell headerCell = new PdfPCell(new Phrase("DeviceIO Properties", this.subHeaderFont));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            detailsHeaderTable.AddCell(headerCell);

            // Five columns covering name, description, area and the network settings in IPAddress
            // and SubnetMask.
            PdfPTable detailsTable = new PdfPTable(5);
            detailsTable.AddCell(new Phrase("Instance", this.font));
            detailsTable.AddCell(new Phrase("Description", this.font));
            detailsTable.AddCell(new Phrase("Area", this.font));
            detailsTable.AddCell(new Phrase("IP Address", this.font));
            detailsTable.AddCell(new Phrase("Subnet Mask", this.font));
            detailsTable.HeaderRows = 1;

            foreach (DeviceIORecord record in deviceIORecords)
            {
                try
                {
                    // Null records and records without Properties are skipped with no row.
                    if (record != null && record.Properties != null)
                    {
                        isPropertiesPresent = true;
                        // The Instance column is filled from Properties.Name, while the other
                        // properties tables here use Properties.Identifier.
                        detailsTable.AddCell(new Phrase(record.Properties.Name, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Properties.Description, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Properties.Area, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Properties.IPAddress, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Properties.SubnetMask, this.contentFont));
                        // This message uses the fetched record's Identifier.
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added properties of device IO [{0}] to the report", record.Identifier), this.System.Identifier, false);
                    }
                }
                catch (AbortException e)
                {
                    // Abort stops the loop and the section is not written.
                    throw e;
                }
                catch (Exception)
                {
                    // Only this record is skipped; the loop goes on with the next.
                    this.Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding properties of device IO [{0}] to the report", record.Identifier), this.System.Identifier, false);
                }
            }

            // The title and table are written only if at least one row exists.
            if (isPropertiesPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(detailsHeaderTable);
                document.Add(detailsTable);
            }
        }

        /// <summary>
        /// Helps to print the stb island information to the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        private void PrintSTBIsland(Document document)
        {
            // One guard covers all islands and the participant report. An exception that escapes
            // one island skips the remaining islands and the participant report.
            try
            {
                // Requires the Advantys option and a non-null, non-empty island selection.
                if (this.Reply.TopologyReply.ShowAdvantys && this.Reply.TopologyReply.SelectedSTBIslandRecords != null && this.Reply.TopologyReply.SelectedSTBIslandRecords.Any())
                {
                    // Each island is printed in full, details and then properties, before the next
                    // one. The sections therefore alternate per island, and the participant report
                    // call runs once after all of them.
                    foreach (TopologyEntityRecord stbIsland in this.Reply.TopologyReply.SelectedSTBIslandRecords)
                    {
                        // Returns the fetched island record or null. Errors for this island are
                        // absorbed inside the call.
                        TopologyEntityRecord stbIslandRecord = PrintSTBIslandDetails(document, stbIsland);
                        // Only a resolved island gets a properties section, which also ensures the
                        // non-null record that PrintSTBIslandProperties needs.
                        if (stbIslandRecord != null)
                        {
                            PrintSTBIslandProperties(document, stbIslandRecord);
                        }
                    }

                    //Print STB Island Participant Report
                    PrintSTBIslandParticipantReport();
                }
            }
            catch (AbortException e)
            {
                // Abort skips the remaining islands and the participant report.
                throw e;
            }
            catch (Exception)
            {
                // One warning covers any escaped failure in the island loop or the participant
                // report.
                this.Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding STB island information to the report"), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Helps to print the STB island details on the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        /// <param name="stbIsland">The selected stb island record</param>
        /// <returns>The selected stb islands record if exists, otherwise null</returns>
        private TopologyEntityRecord PrintSTBIslandDetails(Document document, TopologyEntityRecord stbIsland)
        {
            // Set when the fetched island has equipment. It decides whether the details section is
            // written.
            bool isEquipmentPresent = false;
            // Stays null when the lookup returns null or throws. Otherwise the fetched record is
            // returned even without equipment, so its properties can still be printed.
            TopologyEntityRecord stbIslandRecord = null;
            PdfPTable detailsHeaderTable = new PdfPTable(1);
            // The title includes the island's Identifier, so each island gets its own titled
            // section.
            PdfPCell headerCell = new PdfPCell(new Phrase("STB Islands: " + stbIsland.Identifier, this.subHeaderFont));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            detailsHeaderTable.AddCell(headerCell);

            // Five columns; each equipment adds exactly five cells.
            PdfPTable detailsTable = new PdfPTable(5);
            detailsTable.AddCell(new Phrase("Instance", this.font));
            detailsTable.AddCell(new Phrase("Template", this.font));
            detailsTable.AddCell(new Phrase("Version", this.font));
            detailsTable.AddCell(new Phrase("State", this.font));
            detailsTable.AddCell(new Phrase("Description", this.font));
            detailsTable.HeaderRows = 1;
            // One try covers the single island. A failure after the lookup still returns the
            // record that was fetched.
            try
            {
                // The lookup uses the selection's Id within the system namespace.
                stbIslandRecord = ReportGeneratorBroker.Instance.GetTopologyReportData(this.System).GetSTBIsland(stbIsland.Id, this.System.Namespace);
                // A null record, a null equipment collection and an empty one all leave the table
                // without rows.
                if (stbIslandRecord != null && stbIslandRecord.Equipments != null && stbIslandRecord.Equipments.Any())
                {
                    isEquipmentPresent = true;
                    foreach (EquipmentRecord record in stbIslandRecord.Equipments)
                    {
                        detailsTable.AddCell(new Phrase(record.Instance, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Template, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Version, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.State, this.contentFont));
                        detailsTable.AddCell(new Phrase(record.Description, this.contentFont));
                    }
                    // Sent once after all of the island's equipment rows.
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added details of STB island [{0}] to the report", stbIsland.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException e)
            {
                // Abort reaches PrintSTBIsland, which rethrows it.
                throw e;
            }
            catch (Exception)
            {
                // The failure marks the report with warnings and the method still returns
                // normally.
                this.Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of STB island [{0}] to the report", stbIsland.Identifier), this.System.Identifier, false);
            }

            // The title and table are written only when equipment rows exist.
            if (isEquipmentPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(detailsHeaderTable);
                document.Add(detailsTable);
            }

            // May be null; PrintSTBIsland checks it before printing properties.
            return stbIslandRecord;
        }

        /// <summary>
        /// Helps to print the STB island properties on the pdf document here
        /// </summary>
        /// <param name="document">Document object</param>
        /// <param name="stbIslandRecord">The STB island record</param>
        private void PrintSTBIslandProperties(Document document, TopologyEntityRecord stbIslandRecord)
        {
            // Set when the record has Properties. At most one row is ever added.
            bool isPropertiesPresent = false;
            PdfPTable detailsHeaderTable = new PdfPTable(1);
            // Reads stbIslandRecord.Identifier before the null check below, so callers must pass a
            // non-null record, as PrintSTBIsland does.
            PdfPCell headerCell = new PdfPCell(new Phrase("STB Island Properties: " + stbIslandRecord.Identifier, this.subHeaderFont));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            detailsHeaderTable.AddCell(headerCell);

            // Same five columns as the device IO properties table, with the Instance column taken
            // from Properties.Identifier.
            PdfPTable detailsTable = new PdfPTable(5);
            detailsTable.AddCell(new Phrase("Instance", this.font));
            detailsTable.AddCell(new Phrase("Description", this.font));
            detailsTable.AddCell(new Phrase("Area", this.font));
            detailsTable.AddCell(new Phrase("IP Address", this.font));
            detailsTable.AddCell(new Phrase("Subnet Mask", this.font));
            detailsTable.HeaderRows = 1;

            try
            {
                // A record without Properties produces no section and no notification.
                if (stbIslandRecord != null && stbIslandRecord.Properties != null)
                {
                    isPropertiesPresent = true;
                    detailsTable.AddCell(new Phrase(stbIslandRecord.Properties.Identifier, this.contentFont));
                    detailsTable.AddCell(new Phrase(stbIslandRecord.Properties.Description, this.contentFont));
                    detailsTable.AddCell(new Phrase(stbIslandRecord.Properties.Area, this.contentFont));
                    detailsTable.AddCell(new Phrase(stbIslandRecord.Properties.IPAddress, this.contentFont));
                    detailsTable.AddCell(new Phrase(stbIslandRecord.Properties.SubnetMask, this.contentFont));
                    // One message per island once its single row is added.
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added properties of STB island [{0}] to the report", stbIslandRecord.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException e)
            {
                // Abort reaches PrintSTBIsland, which rethrows it.
                throw e;
            }
            catch (Exception)
            {
                // This message also reads stbIslandRecord.Identifier, so it depends on the same
                // non-null precondition.
                this.Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding properties of STB island [{0}] to the report", stbIslandRecord.Identifier), this.System.Identifier, false);
            }

            // The title and table are written only when the row was added.
            if (isPropertiesPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(detailsHeaderTable);
                document.Add(detailsTable);
            }
        }
    }
}
