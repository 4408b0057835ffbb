/*
 * Writes the change-history and topology sections of a PDF report into an iTextSharp Document. It
 * reads the user's selections and flags from the shared Reply object and fetches the full records
 * through ReportGeneratorBroker for the current System. PrintTopologyExplorerInfo opens a new page
 * with a heading, then calls the section printers in a fixed order. Each section builds its
 * heading table and content table in memory and adds them to the document only when at least one
 * row was filled, so an empty section leaves no orphan heading. An AbortException is always
 * rethrown; any other exception sets Reply.ReportGeneratedWithWarnings and sends a notification,
 * so generation carries on past the failing item or section.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    #region PdfReportBuilder
    /// <summary>
    /// Class to generate PDF report
    /// </summary>
    public partial class PdfReportBuilder : ReportBuilder
    {
        #region Private Methods

        /// <summary>
        /// Print change history.
        /// </summary>
        /// <param name="document">The pdf document.</param>
        private void PrintChangeHistory(Document document)
        {
            try
            {
                // When the catalog reply does not ask for change history, nothing is written and
                // no notification is sent.
                if (Reply.CatalogReply.ShowChangeHistory)
                {
                    // Fetches every change-history record of the global templates for this System;
                    // the loop below keeps only those that match the selected templates.
                    IList<ChangeHistoryRecord> changeHistoryRecords =
                        ReportGeneratorBroker.Instance.GetGlobalTemplateReportData(System).GetChangeHistoryRecords();

                    // Starts empty, so if no base templates are selected the list stays empty and
                    // the section is skipped.
                    List<ChangeHistoryRecord> filteredChangeHistoryRecords = new List<ChangeHistoryRecord>();

                    if (Reply.CatalogReply.SelectedBaseTemplateRecords != null &&
                        (Reply.CatalogReply.SelectedBaseTemplateRecords).Any())
                    {
                        // When ShowUsedTemplates is set, only templates whose Used string equals
                        // "Yes" exactly (ordinal, case-sensitive) are kept. Where is lazy, so the
                        // filter runs again on each Any call below.
                        IEnumerable<BaseTemplateRecord> baseTemplateRecords =
                            Reply.CatalogReply.ShowUsedTemplates
                                ? (Reply.CatalogReply.SelectedBaseTemplateRecords).Where(x => x.Used == "Yes")
                                : (Reply.CatalogReply.SelectedBaseTemplateRecords);

                        // This is never null, since it comes either from Where or from the
                        // already-checked list. The Any check matters when the "Yes" filter
                        // removes every template.
                        if (baseTemplateRecords != null && baseTemplateRecords.Any())
                        {
                            // If the broker returns null, this foreach throws
                            // NullReferenceException, which the bare catch turns into a warning.
                            foreach (ChangeHistoryRecord record in changeHistoryRecords)
                            {
                                // A history record is kept only when some selected template
                                // matches both Identifier and Version. For example, if template A
                                // version 2 is selected, history rows A/2 are kept but A/1 rows
                                // are dropped. The records keep the order the broker returned them
                                // in.
                                if (baseTemplateRecords.Any(x => x.Identifier == record.Identifier && x.Version == record.Version))
                                {
                                    filteredChangeHistoryRecords.Add(record);
                                }
                            }
                        }
                    }

                    // The null test cannot fail because the list is constructed above; Any alone
                    // decides whether the section appears.
                    if (filteredChangeHistoryRecords != null && filteredChangeHistoryRecords.Any())
                    {
                        // A paragraph holding a single space works as vertical spacing before the
                        // section heading.
                        document.Add(new Paragraph(" "));

                        // The heading is a one-column borderless table rather than a plain
                        // paragraph, the same pattern every section in this class uses.
                        PdfPTable subHeaderTable = new PdfPTable(1);
                        PdfPCell subHeaderCell = new PdfPCell(new Phrase("Change History", subHeaderFont));
                        subHeaderCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        subHeaderCell.Border = 0;
                        subHeaderTable.AddCell(subHeaderCell);

                        document.Add(subHeaderTable);

                        // Cells fill the seven columns in row-major order, so each record must add
                        // exactly seven cells or every later value lands in the wrong column.
                        PdfPTable contentTable = new PdfPTable(7);

                        contentTable.AddCell(new Phrase("Identifier", font));
                        contentTable.AddCell(new Phrase("Action", font));
                        contentTable.AddCell(new Phrase("Description", font));
                        contentTable.AddCell(new Phrase("Version", font));
                        contentTable.AddCell(new Phrase("State", font));
                        contentTable.AddCell(new Phrase("Author", font));
                        contentTable.AddCell(new Phrase("Date", font));
                        // Marks the first row as a header, so iTextSharp repeats the column titles
                        // when the table breaks across pages.
                        contentTable.HeaderRows = 1;

                        foreach (ChangeHistoryRecord record in filteredChangeHistoryRecords)
                        {
                            contentTable.AddCell(new Phrase(record.Identifier, contentFont));
                            contentTable.AddCell(new Phrase(record.Action, contentFont));
                            contentTable.AddCell(new Phrase(record.Description, contentFont));
                            contentTable.AddCell(new Phrase(record.Version, contentFont));
                            contentTable.AddCell(new Phrase(record.State, contentFont));
                            contentTable.AddCell(new Phrase(record.Author, contentFont));
                            contentTable.AddCell(new Phrase(record.Date, contentFont));
                        }

                        document.Add(contentTable);

                        // The success notification is sent only after the table has been added to
                        // the document.
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added global template change history to the report"), System.Identifier);
                    }
                }
            }
            catch (AbortException exp)
            {
                // AbortException is let through so that an abort stops the whole report instead of
                // being downgraded to a warning.
                throw exp;
            }
            catch
            {
                // Any other failure only marks the reply as generated with warnings, so the report
                // is still produced without this section.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding global template change history to the report"), System.Identifier);
            }
        }


        /// <summary>
        /// Print topology explorer info.
        /// </summary>
        /// <param name="document">The pdf document.</param>
        private void PrintTopologyExplorerInfo(Document document)
        {
            try
            {
                // With no topology reply at all, the report gets no topology page.
                if (Reply.TopologyReply != null)
                {
                    // The page and heading appear when any one of the six selection lists is
                    // non-empty. The Show flags are not checked here; each sub-printer checks its
                    // own, so the heading can appear even if every sub-section then writes
                    // nothing.
                    if ((Reply.TopologyReply.SelectedControllerRecords != null &&
                         (Reply.TopologyReply.SelectedControllerRecords).Any()) ||
                         (Reply.TopologyReply.SelectedStationNodeRecords != null && (Reply.TopologyReply.SelectedStationNodeRecords).Any()) ||
                         (Reply.TopologyReply.SelectedPRMRecords != null && (Reply.TopologyReply.SelectedPRMRecords).Any()) ||
                          (Reply.TopologyReply.SelectedEthernetNetworkRecords != null && (Reply.TopologyReply.SelectedEthernetNetworkRecords).Any()) ||
                          (Reply.TopologyReply.SelectedDeviceIORecords != null && (Reply.TopologyReply.SelectedDeviceIORecords).Any()) ||
                        ((Reply.TopologyReply.SelectedSTBIslandRecords != null && (Reply.TopologyReply.SelectedSTBIslandRecords).Any())))
                    {
                        // Forces the topology domain onto a fresh page.
                        document.NewPage();
                        PdfPTable subHeaderTable = new PdfPTable(1);
                        // Uses headerFont rather than subHeaderFont, so this heading ranks above
                        // the per-section headings printed beneath it.
                        PdfPCell subHeaderCell = new PdfPCell(new Phrase("Topology Domain", headerFont));
                        subHeaderCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        subHeaderCell.Border = 0;
                        subHeaderTable.AddCell(subHeaderCell);

                        document.Add(subHeaderTable);

                        // This call order is the order of the sections in the PDF. The shown
                        // sub-printers catch their own non-abort exceptions, so a failure in one
                        // does not skip the ones after it.
                        PrintEthernetNetwork(document);
                        PrintController(document);
                        PrintStationNode(document);
                        PrintPRMDevice(document);
                        PrintDeviceIO(document);
                        PrintSTBIsland(document);
                    }
                }
            }
            catch (AbortException exp)
            {
                throw exp;
            }
            catch
            {
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding topology explorer information to the report"), System.Identifier);
            }
        }

        /// <summary>
        /// Prints the ethernet network details.
        /// </summary>
        /// <param name="document">The document.</param>
        private void PrintEthernetNetwork(Document document)
        {
            try
            {
                // A section needs both its Show flag and at least one selected record; otherwise
                // it is silently omitted.
                if (Reply.TopologyReply.ShowEthernetNetwork && Reply.TopologyReply.SelectedEthernetNetworkRecords != null &&
                    (Reply.TopologyReply.SelectedEthernetNetworkRecords).Any())
                {
                    // Writes the networks table itself and returns only the networks the broker
                    // resolved, which are then used for the connections table.
                    List<EthernetNetworkRecord> ethernetNetworkRecords = PrintEthernetNetworkDetails(document);

                    if (ethernetNetworkRecords != null)
                    {
                        // The connections section is printed only if at least one resolved network
                        // has physical connections.
                        if (ethernetNetworkRecords.Any(x => x.PhysicalConnections != null && x.PhysicalConnections.Any()))
                        {
                            PrintPhysicalConnections(document, ethernetNetworkRecords);
                        }
                    }
                }
            }
            catch (AbortException exp)
            {
                throw exp;
            }
            catch
            {
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding ethernet network information to the report"), System.Identifier);
            }
        }

        /// <summary>
        /// Prints the ethernet network details.
        /// </summary>
        /// <param name="document">The document.</param>
        private List<EthernetNetworkRecord> PrintEthernetNetworkDetails(Document document)
        {
            // Records whether any row was added; the heading and table are written only when it is
            // true.
            bool isEquipmentPresent = false;
            List<EthernetNetworkRecord> ethernetNetworkRecords = new List<EthernetNetworkRecord>();

            PdfPTable subHeaderTable = new PdfPTable(1);
            PdfPCell subHeaderCell = new PdfPCell(new Phrase("Ethernet Networks", subHeaderFont));
            subHeaderCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            subHeaderCell.Border = 0;
            subHeaderTable.AddCell(subHeaderCell);

            PdfPTable contentTable = new PdfPTable(6);

            contentTable.AddCell(new Phrase("Instance", font));
            contentTable.AddCell(new Phrase("Template", font));
            contentTable.AddCell(new Phrase("Version", font));
            contentTable.AddCell(new Phrase("State", font));
            contentTable.AddCell(new Phrase("Description", font));
            contentTable.AddCell(new Phrase("Area", font));
            contentTable.HeaderRows = 1;

            // The selected records supply only the Id for the lookup and the Instance for
            // messages; the printed values come from the record fetched from the broker.
            foreach (EthernetNetworkRecord detailsRecord in Reply.TopologyReply.SelectedEthernetNetworkRecords)
            {
                // Errors are handled per network, so one failing lookup drops only that network's
                // row and sets the warning flag.
                try
                {
                    // Looks up the full network by Id within System.Namespace. A null result is
                    // skipped with no warning and no notification.
                    EthernetNetworkRecord ethernetNetworkRecord = ReportGeneratorBroker.Instance.GetTopologyReportData(System)
                                                            .GetEthernetNetwork(detailsRecord.Id, System.Namespace);
                    if (ethernetNetworkRecord != null)
                    {
                        isEquipmentPresent = true;
                        ethernetNetworkRecords.Add(ethernetNetworkRecord);
                        contentTable.AddCell(new Phrase(ethernetNetworkRecord.Instance, contentFont));
                        contentTable.AddCell(new Phrase(ethernetNetworkRecord.Template, contentFont));
                        contentTable.AddCell(new Phrase(ethernetNetworkRecord.Version, contentFont));
                        contentTable.AddCell(new Phrase(ethernetNetworkRecord.State, contentFont));
                        contentTable.AddCell(new Phrase(ethernetNetworkRecord.Description, contentFont));
                        contentTable.AddCell(new Phrase(ethernetNetworkRecord.Area, contentFont));

                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added details of ethernet network [{0}] to the report", detailsRecord.Instance), System.Identifier);
                    }
                }
                catch (AbortException exp)
                {
                    throw exp;
                }
                catch
                {
                    Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of ethernet network [{0}] to the report", detailsRecord.Instance), System.Identifier);
                }
            }

            // If every lookup returned null or failed, nothing is added, not even the spacing
            // paragraph.
            if (isEquipmentPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(subHeaderTable);
                document.Add(contentTable);
            }

            // Never null; the list is empty when no network resolved, so the caller's null check
            // never fires.
            return ethernetNetworkRecords;
        }

        /// <summary>
        /// Prints the physical connection.
        /// </summary>
        /// <param name="document">The document.</param>
        private void PrintPhysicalConnections(Document document, List<EthernetNetworkRecord> ethernetNetworkRecords)
        {
            // Tracks whether any network contributed rows, so the section is dropped when none has
            // connections.
            bool isPhysicalConnectionPresent = false;
            PdfPTable subHeaderTable = new PdfPTable(1);
            PdfPCell subHeaderCell = new PdfPCell(new Phrase("Physical Connections", subHeaderFont));
            subHeaderCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            subHeaderCell.Border = 0;
            subHeaderTable.AddCell(subHeaderCell);

            // There is one row per physical connection, and its first column repeats the owning
            // network's Instance. For example, a network with two connections gives two rows that
            // both start with its Instance.
            PdfPTable contentTable = new PdfPTable(3);

            contentTable.AddCell(new Phrase("Ethernet Network Identifier", font));
            contentTable.AddCell(new Phrase("Destination Instance", font));
            contentTable.AddCell(new Phrase("Interface", font));
            contentTable.HeaderRows = 1;

            foreach (EthernetNetworkRecord ethernetNetworkRecord in ethernetNetworkRecords)
            {
                try
                {
                    // Networks with a null or empty connection list add no rows and send no
                    // notification.
                    if (ethernetNetworkRecord.PhysicalConnections != null && ethernetNetworkRecord.PhysicalConnections.Any())
                    {
                        isPhysicalConnectionPresent = true;

                        foreach (PhysicalConnectionsRecord physicalConnectionRecord in ethernetNetworkRecord.PhysicalConnections)
                        {
                            contentTable.AddCell(new Phrase(ethernetNetworkRecord.Instance, contentFont));
                            contentTable.AddCell(new Phrase(physicalConnectionRecord.DestinationInstance, contentFont));
                            contentTable.AddCell(new Phrase(physicalConnectionRecord.Interface, contentFont));
                        }

                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added physical connections of ethernet network [{0}] to the report", ethernetNetworkRecord.Instance), System.Identifier);
                    }
                }
                catch (AbortException exp)
                {
                    throw exp;
                }
                catch (Exception)
                {
                    Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding physical connections of ethernet network [{0}] to the report", ethernetNetworkRecord.Instance), System.Identifier);
                }
            }

            if (isPhysicalConnectionPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(subHeaderTable);
                document.Add(contentTable);
            }
        }

        /// <summary>
        /// Prints the controller details.
        /// </summary>
        /// <param name="document">The document.</param>
        private void PrintController(Document document)
        {
            try
            {
                // As with the other sections, the Show flag and a non-empty selection are both
                // required.
                if (Reply.TopologyReply.ShowController && Reply.TopologyReply.SelectedControllerRecords != null &&
                    (Reply.TopologyReply.SelectedControllerRecords).Any())
                {
                    // For each controller, its equipment table and then its properties table are
                    // printed, so the two tables interleave controller by controller.
                    foreach (TopologyEntityRecord detailsRecord in Reply.TopologyReply.SelectedControllerRecords)
                    {
                        // Returns the fetched record even when it has no equipment. It is null
                        // only when the broker returned null or the lookup threw.
                        TopologyEntityRecord controllerRecord = PrintControllerDetails(document, detailsRecord);

                        if (controllerRecord != null)
                        {
                            // Properties are printed even if the equipment table was skipped
                            // because the controller had no equipment.
                            PrintControllerProperties(document, controllerRecord);
                        }
                    }

                    // After all tables, a participant report is requested for every selected
                    // controller, whether or not its details were printed.
                    PrintControllerParticipantReport();
                }
            }
            catch (AbortException exp)
            {
                throw exp;
            }
            catch
            {
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding controller information to the report"), System.Identifier);
            }
        }

        /// <summary>
        /// Prints the controller details.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="controller">The controller record.</param>
        private TopologyEntityRecord PrintControllerDetails(Document document, TopologyEntityRecord controller)
        {
            bool isEquipmentPresent = false;
            TopologyEntityRecord controllerRecord = null;
            PdfPTable subHeaderTable = new PdfPTable(1);
            // The heading uses the selected record's Identifier, not the fetched record's, so it
            // is available even if the lookup fails.
            PdfPCell subHeaderCell = new PdfPCell(new Phrase("Controller: " + controller.Identifier, subHeaderFont));
            subHeaderCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            subHeaderCell.Border = 0;
            subHeaderTable.AddCell(subHeaderCell);

            PdfPTable contentTable = new PdfPTable(5);

            contentTable.AddCell(new Phrase("Instance", font));
            contentTable.AddCell(new Phrase("Template", font));
            contentTable.AddCell(new Phrase("Version", font));
            contentTable.AddCell(new Phrase("State", font));
            contentTable.AddCell(new Phrase("Description", font));
            contentTable.HeaderRows = 1;

            try
            {
                controllerRecord = ReportGeneratorBroker.Instance.GetTopologyReportData(System)
                                                                .GetController(controller.Id, System.Namespace);
                // A controller that is missing or has no equipment produces no table, no
                // notification and no warning; the fetched record is still returned.
                if (controllerRecord != null && controllerRecord.Equipments != null && controllerRecord.Equipments.Any())
                {
                    // Each piece of equipment becomes one five-cell row, matching the five header
                    // columns.
                    isEquipmentPresent = true;

                    foreach (EquipmentRecord equipment in controllerRecord.Equipments)
                    {
                        contentTable.AddCell(new Phrase(equipment.Instance, contentFont));
                        contentTable.AddCell(new Phrase(equipment.Template, contentFont));
                        contentTable.AddCell(new Phrase(equipment.Version, contentFont));
                        contentTable.AddCell(new Phrase(equipment.State, contentFont));
                        contentTable.AddCell(new Phrase(equipment.Description, contentFont));
                    }

                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added details of controller [{0}] to the report", controller.Identifier), System.Identifier);
                }
            }
            catch (AbortException exp)
            {
                throw exp;
            }
            catch
            {
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of controller [{0}] to the report", controller.Identifier), System.Identifier);
            }

            // Heading and table are added together only when equipment rows exist, and only after
            // the try, so a failure never leaves a heading without its table.
            if (isEquipmentPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(subHeaderTable);
                document.Add(contentTable);
            }

            return controllerRecord;
        }

        /// <summary>
        /// Prints the controller properties.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="controllerRecord">The controller record.</param>
        private void PrintControllerProperties(Document document, TopologyEntityRecord controllerRecord)
        {
            bool isPropertiesPresent = false;
            PdfPTable subHeaderTable = new PdfPTable(1);

            // This heading uses the fetched record's Identifier, whereas the equipment heading
            // uses the selected record's.
            PdfPCell subHeaderCell = new PdfPCell(new Phrase("Controller Properties: " + controllerRecord.Identifier,
                                                             subHeaderFont));
            subHeaderCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            subHeaderCell.Border = 0;
            subHeaderTable.AddCell(subHeaderCell);

            PdfPTable contentTable = new PdfPTable(6);

            contentTable.AddCell(new Phrase("Instance", font));
            contentTable.AddCell(new Phrase("Description", font));
            contentTable.AddCell(new Phrase("Area", font));
            contentTable.AddCell(new Phrase("Controller Family", font));
            contentTable.AddCell(new Phrase("Password Protection", font));
            contentTable.AddCell(new Phrase("Safety Password Protection", font));
            contentTable.HeaderRows = 1;

            try
            {
                // Callers pass only a non-null record; a null Properties object means no section
                // and no warning.
                if (controllerRecord != null && controllerRecord.Properties != null)
                {
                    // Properties always produce exactly one data row of six cells.
                    isPropertiesPresent = true;

                    contentTable.AddCell(new Phrase(controllerRecord.Properties.Identifier, contentFont));
                    contentTable.AddCell(new Phrase(controllerRecord.Properties.Description, contentFont));
                    contentTable.AddCell(new Phrase(controllerRecord.Properties.Area, contentFont));
                    contentTable.AddCell(new Phrase(controllerRecord.Properties.ControllerFamily, contentFont));
                    contentTable.AddCell(new Phrase(controllerRecord.Properties.PasswordProtection, contentFont));
                    contentTable.AddCell(new Phrase(controllerRecord.Properties.SafetyPasswordProtection, contentFont));

                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added properties of controller [{0}] to the report", controllerRecord.Identifier), System.Identifier);
                }
            }
            catch (AbortException exp)
            {
                throw exp;
            }
            catch
            {
                Reply.ReportGeneratedWithWarnings = true;
                // The catch reads controllerRecord.Identifier, which requires a non-null record;
                // callers guarantee one.
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding properties of controller [{0}] to the report", controllerRecord.Identifier), System.Identifier);
            }

            if (isPropertiesPresent)
            {
                document.Add(new Paragraph(" "));
                document.Add(subHeaderTable);
                document.Add(contentTable);
            }
        }

        /// <summary>
        /// Prints the controller participant report.
        /// </summary>
        private void PrintControllerParticipantReport()
        {
            // Writes nothing to the PDF. Instead it collects file paths of separately generated
            // controller reports into Reply.ControllerParticipantReports, one attempt per selected
            // controller.
            foreach (TopologyEntityRecord detailsRecord in Reply.TopologyReply.SelectedControllerRecords)
            {
                try
                {
                    string reportFilePath = ReportGeneratorBroker.Instance.GetTopologyReportData(System)
                                                            .GetControllerReport(detailsRecord.Id, System.Namespace);

                    // A null or empty path counts as a failure: the warning flag is set and no
                    // path is added.
                    if (!string.IsNullOrEmpty(reportFilePath))
                    {
                        Reply.ControllerParticipantReports.Add(reportFilePath);

                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Successfully generated report for controller [{0}]", detailsRecord.Identifier), System.Identifier);
                    }
                    else
                    {
                        Reply.ReportGeneratedWithWarnings = true;
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Unable to generate report for controller [{0}]", detailsRecord.Identifier), System.Identifier);
                    }
                }
                catch (AbortException exp)
                {
                    throw exp;
                }
                catch
                {
                    // A failure for one controller does not stop reports for the remaining
                    // controllers.
                    Reply.ReportGeneratedWithWarnings = true;
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while generating report for controller [{0}]", detailsRecord.Identifier), System.Identifier);
                }
            }
        }

        /// <summary>
        /// Prints the station node details.
        /// </summary>
        /// <param name="document">The document.</param>
        private void PrintStationNode(Document document)
        {
            try
            {
                // Station nodes follow the same gate as the other sections: the Show flag plus a
                // non-empty selection.
                if (Reply.TopologyReply.ShowStationNode && Reply.TopologyReply.SelectedStationNodeRecords != null &&
                    (Reply.TopologyReply.SelectedStationNodeRecords).Any())
                {
                    // Like the networks helper, this writes the station node table and returns the
                    // resolved records for the follow-up section.
                    List<StationNodeRecord> stationNodeRecords = PrintStationNodeDetails(document);

                    if (stationNodeRecords != null)
                    {
                        // The services section is printed only when at least one resolved station
                        // node has equipment.
                        if (stationNodeRecords.Any(x => x.Equipments != null && x.Equipments.Any()))
                        {
                            PrintStationNodeServices(document, stationNodeRecords);
                        }
                    }
                }
            }
            catch (AbortException exp)
            {
                throw exp;
            }
            catch
            {
                // A failure anywhere in the station node section only sets the warning flag; the
                // PRM, device IO and STB island sections still run afterwards.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding station node information to the report"), System.Identifier);
            }
        }

        #endregion
    }
    #endregion
}
