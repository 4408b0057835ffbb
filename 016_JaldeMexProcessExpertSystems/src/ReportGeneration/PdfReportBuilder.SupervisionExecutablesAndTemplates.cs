/*
 * Writes the supervision and global-template sections of a PDF report with iTextSharp tables, and
 * gathers supervision page and tag report lines into the shared Reply. Most table sections follow
 * one pattern: return when the source list is null or empty, add a spacer paragraph, add a
 * borderless one-cell title table, then add a data table whose first row is a repeating header,
 * and finally send a notification. Failures other than AbortException set
 * Reply.ReportGeneratedWithWarnings and send an error notification, so generation continues.
 * AbortException is rethrown so the caller can stop the whole report.
 * PrintSupervisionProjectExecutables drives the two mapping methods for each executable, and
 * PrintGlobalTemplatesInfo starts a new page before calling PrintBaseTemplates and
 * PrintChangeHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Globalization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationServices.Backup.Data;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class PdfReportBuilder : ReportBuilder 
    {
        #region Supervision related reporting

        #region Supervision IODevices

        /// <summary>
        /// Method to print Supervision IODevices in document
        /// </summary>
        private void PrintSupervisionProjectIODevices(Document document, SupervisionProjectRecord supervisionProject, SupervisionIOServer ioServer, SupervisionCluster cluster)
        {
            // Any failure while building this section is handled by the catch blocks below, so one
            // faulty I/O server does not stop the rest of the report.
            try
            {
                //If there is no iodevices in io server, print nothing
                if (!(ioServer.IODevices != null && ioServer.IODevices.Any()))
                {
                    // A null or empty device list adds nothing at all: no spacer, no title and no
                    // notification.
                    return;
                }

                // The single-space paragraph gives vertical spacing between this section and the
                // content before it.
                document.Add(new Paragraph(" "));

                //Header
                PdfPTable iodeviceHeaderTable = new PdfPTable(1);

                // With project "P1", cluster "C1" and server "S1", the title reads "IODevices (P1
                // - C1 - S1)".
                PdfPCell iodeviceheaderCell = new PdfPCell(new Phrase("IODevices" + " (" + supervisionProject.Identifier + " - " + cluster.Identifier + " - " + ioServer.Identifier + ")", subHeaderFont));

                iodeviceheaderCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // Removing the border makes the one-cell table look like a plain title line rather
                // than a grid.
                iodeviceheaderCell.Border = 0;

                iodeviceHeaderTable.AddCell(iodeviceheaderCell);

                document.Add(iodeviceHeaderTable);

                // PdfPTable fills cells left to right and starts a new row after every seventh
                // cell, so each device must add exactly seven cells or later rows shift into the
                // wrong columns.
                PdfPTable iodeviceTable = new PdfPTable(7);

                iodeviceTable.AddCell(new Phrase("Identifier", font));
                iodeviceTable.AddCell(new Phrase("Address", font));
                iodeviceTable.AddCell(new Phrase("Startup Mode", font));
                iodeviceTable.AddCell(new Phrase("Priority", font));
                iodeviceTable.AddCell(new Phrase("Memory", font));
                iodeviceTable.AddCell(new Phrase("Tag Containers", font));
                iodeviceTable.AddCell(new Phrase("Ports", font));
                // Marks the seven label cells as the header row, which iTextSharp repeats at the
                // top of each page the table spans.
                iodeviceTable.HeaderRows = 1;

                foreach (SupervisionIODevice iodevice in ioServer.IODevices)
                {
                    // Rows appear in the order of ioServer.IODevices.
                    iodeviceTable.AddCell(new Phrase(iodevice.Identifier, contentFont));
                    iodeviceTable.AddCell(new Phrase(iodevice.Address, contentFont));
                    iodeviceTable.AddCell(new Phrase(iodevice.StartupMode, contentFont));
                    iodeviceTable.AddCell(new Phrase(iodevice.Priority, contentFont));
                    iodeviceTable.AddCell(new Phrase(iodevice.Memory, contentFont));
                    iodeviceTable.AddCell(new Phrase(iodevice.TagContainer, contentFont));
                    iodeviceTable.AddCell(new Phrase(iodevice.Port, contentFont));
                }

                // The data table is added to the document only after every row has been built.
                document.Add(iodeviceTable);

                // The message is formatted with the invariant culture, so its text does not depend
                // on the machine's regional settings.
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added IODevices for IoServer [{0}] supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier), this.System.Identifier);
            }
            catch (AbortException ex)
            {
                // This catch must stay before the general Exception catch, which would otherwise
                // absorb the abort and let generation continue.
                throw ex;
            }
            catch (Exception ex)
            {
                // Setting the flag records that the report finished with gaps. The method then
                // returns normally, so the caller goes on to the next section.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding IODevices for IoServer [{0}] supervision project [{1}] cluster [{2}] to the report", ioServer.Identifier, supervisionProject.Identifier, cluster.Identifier), this.System.Identifier);
            }
        }
        #endregion

        #region Supervision executables
        /// <summary>
        /// For each executable that has mappings, adds a title and then delegates to the service
        /// and communication mapping printers. This method has no try block of its own, so an
        /// exception while adding a title reaches the caller. The two mapping printers handle their
        /// own errors.
        /// </summary>
        private void PrintSupervisionProjectExecutables(Document document, SupervisionProjectRecord supervisionProject)
        {
            //If there is no executables in supervision project, print nothing
            if (!(supervisionProject.SupervisionExecutables != null && supervisionProject.SupervisionExecutables.Any()))
            {
                // A null or empty executable list prints nothing.
                return;
            }

            foreach (SupervisionExecutable supervisionExecutable in supervisionProject.SupervisionExecutables)
            {
                // Because && binds tighter than ||, this reads as "service mappings non-empty, or
                // communication mappings non-empty". An executable with neither gets no title.
                // Each mapping printer re-checks its own list, so an executable with only one kind
                // gets only that table.
                if (supervisionExecutable.ServiceMappings != null && supervisionExecutable.ServiceMappings.Any() || supervisionExecutable.CommunicationMappings != null && supervisionExecutable.CommunicationMappings.Any())
                {
                    document.Add(new Paragraph(" "));

                    PdfPTable executableHeaderTable = new PdfPTable(1);

                    // Project "P1" and executable "E1" give "Supervision Executable: P1 - E1".
                    PdfPCell executableheaderCell = new PdfPCell(new Phrase("Supervision Executable: " + supervisionProject.Identifier + " - " + supervisionExecutable.Identifier, subHeaderFont));

                    executableheaderCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    executableheaderCell.Border = 0;

                    executableHeaderTable.AddCell(executableheaderCell);

                    document.Add(executableHeaderTable);

                    // Service mappings are always printed before communication mappings under the
                    // same executable title.
                    PrintSupervisionProjectServiceMapping(document, supervisionProject, supervisionExecutable);

                    PrintSupervisionProjectCommunicationMapping(document, supervisionProject, supervisionExecutable);
                }
            }
        }

        #region Supervision service mapping

        /// <summary>
        /// Method to print supervision service mapping in report
        /// </summary>
        private void PrintSupervisionProjectServiceMapping(Document document, SupervisionProjectRecord supervisionProject, SupervisionExecutable executable)
        {
            // Errors are contained here so that the communication mappings for the same executable
            // can still be printed.
            try
            {
                //If there is no service mapping in io supervision executable, print nothing
                if (!(executable.ServiceMappings != null && executable.ServiceMappings.Any()))
                {
                    // Repeats the caller's check, so the method can be called on any executable
                    // without adding an empty table.
                    return;
                }

                document.Add(new Paragraph(" "));

                //Header
                PdfPTable smHeaderTable = new PdfPTable(1);

                // Project "P1" and executable "E1" give "Service Mappings (P1 - E1)".
                PdfPCell smheaderCell = new PdfPCell(new Phrase("Service Mappings" + " (" + supervisionProject.Identifier + " - " + executable.Identifier + ")", subHeaderFont));

                smheaderCell.HorizontalAlignment = Element.ALIGN_LEFT;

                smheaderCell.Border = 0;

                smHeaderTable.AddCell(smheaderCell);

                document.Add(smHeaderTable);

                // Two columns, so each mapping adds exactly two cells to keep Service and Engine
                // aligned.
                PdfPTable smTable = new PdfPTable(2);

                smTable.AddCell(new Phrase("Service", font));
                smTable.AddCell(new Phrase("Engine", font));
                // The Service/Engine label row repeats on every page the table spans.
                smTable.HeaderRows = 1;

                foreach (SupervisionServiceMapping serviceMapping in executable.ServiceMappings)
                {
                    smTable.AddCell(new Phrase(serviceMapping.Service, contentFont));
                    smTable.AddCell(new Phrase(serviceMapping.Engine, contentFont));
                }

                document.Add(smTable);

                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added service mappings for supervision project [{0}] executable [{1}] to the report", supervisionProject.Identifier, executable.Identifier), this.System.Identifier);
            }
            catch (AbortException ex)
            {
                // Rethrown ahead of the general catch so that an abort stops the report.
                throw ex;
            }
            catch (Exception ex)
            {
                // Marks the report as having warnings; the caller's loop continues with the next
                // executable.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding service mappings for supervision project [{0}] executable [{1}] to the report", supervisionProject.Identifier, executable.Identifier), this.System.Identifier);
            }
        }

        #endregion

        #region Supervision communication mapping

        /// <summary>
        /// Method to print supervision communication mapping in report
        /// </summary>
        private void PrintSupervisionProjectCommunicationMapping(Document document, SupervisionProjectRecord supervisionProject, SupervisionExecutable executable)
        {
            // Errors are contained here so that later executables still get their sections.
            try
            {
                //If there is no communication mapping in io supervision executable, print nothing
                if (!(executable.CommunicationMappings != null && executable.CommunicationMappings.Any()))
                {
                    // A null or empty list leaves only the executable title printed by the caller.
                    return;
                }

                document.Add(new Paragraph(" "));

                //Header
                PdfPTable cmHeaderTable = new PdfPTable(1);

                // Project "P1" and executable "E1" give "Communication Mappings (P1 - E1)".
                PdfPCell cmheaderCell = new PdfPCell(new Phrase("Communication Mappings" + " (" + supervisionProject.Identifier + " - " + executable.Identifier + ")", subHeaderFont));

                cmheaderCell.HorizontalAlignment = Element.ALIGN_LEFT;

                cmheaderCell.Border = 0;

                cmHeaderTable.AddCell(cmheaderCell);

                document.Add(cmHeaderTable);

                // Four columns, so each mapping must add exactly four cells.
                PdfPTable cmTable = new PdfPTable(4);

                cmTable.AddCell(new Phrase("IODevice", font));
                cmTable.AddCell(new Phrase("Topological Entity", font));
                cmTable.AddCell(new Phrase("Data Server", font));
                cmTable.AddCell(new Phrase("Modbus Unit ID", font));
                // The four label cells form the header row repeated on each page.
                cmTable.HeaderRows = 1;

                foreach (SupervisionCommunicationMapping communicationMapping in executable.CommunicationMappings)
                {
                    cmTable.AddCell(new Phrase(communicationMapping.IODevice, contentFont));
                    cmTable.AddCell(new Phrase(communicationMapping.TopologicalEntity, contentFont));
                    cmTable.AddCell(new Phrase(communicationMapping.DataServer, contentFont));
                    cmTable.AddCell(new Phrase(communicationMapping.ModbusUnitID, contentFont));
                }

                document.Add(cmTable);

                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added communication mappings for supervision project [{0}] executable [{1}] to the report", supervisionProject.Identifier, executable.Identifier), this.System.Identifier);
            }
            catch (AbortException ex)
            {
                // Same abort handling as the other sections.
                throw ex;
            }
            catch (Exception ex)
            {
                // Marks the report as having warnings and lets generation continue.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding communication mappings for supervision project [{0}] executable [{1}] to the report", supervisionProject.Identifier, executable.Identifier), this.System.Identifier);
            }
        }

        #endregion

        #endregion
        
        #region Supervision Page

        /// <summary>
        /// Method to print Supervision Page report
        /// </summary>
        private void PrintSupervisionPageReport(SupervisionProjectRecord supervisionProject)
        {
            // Writes nothing to the PDF. It appends the page report lines fetched from the broker
            // to Reply.CitectParticipantPageReports and reports whether the fetch looks complete.
            try
            {
                // Runs only when the page option is on and the project has page containers.
                // Otherwise it returns quietly without a warning.
                if (Reply.ProjectReply.ShowSupProjectPages && supervisionProject.PageContainers != null && supervisionProject.PageContainers.Any())
                {
                    // The data is looked up by the project's Key and the system's Namespace.
                    List<string> supervisionPageReport = ReportGeneratorBroker.Instance.GetProjectReportData(System).GetSupervisionPageReport(supervisionProject.Key, this.System.Namespace);

                    if (supervisionPageReport != null)
                    {

                        // Lines are appended before the completeness check, so they stay in the
                        // reply even when the check below fails.
                        if (supervisionPageReport.Any())
                        {
                            Reply.CitectParticipantPageReports.AddRange(supervisionPageReport);
                        }

                        //Validate exported all pages
                        if (supervisionProject.PageContainers.Count == supervisionPageReport.Count)
                        {
                            NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Successfully generated supervision page report for supervision project [{0}]", supervisionProject.Identifier), this.System.Identifier);
                        }
                        else
                        {
                            Reply.ReportGeneratedWithWarnings = true;

                            NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Unable to generate supervision page report  for supervision project [{0}]", supervisionProject.Identifier), this.System.Identifier);
                        }
                    }
                    else
                    {
                        // A null result is treated as a failed export and flagged as a warning.
                        Reply.ReportGeneratedWithWarnings = true;
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Unable to generate supervision page report  for supervision project [{0}]", supervisionProject.Identifier), this.System.Identifier);    
                    }
                }
            }
            catch (AbortException ex)
            {
                // Aborts pass through so the caller can stop the report.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other error becomes a warning, and no page lines are appended past the point
                // of failure.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while generating supervision page report for supervision project [{0}]", supervisionProject.Identifier), this.System.Identifier);
            }
        }

        #endregion

        #region Supervision subscription

        #region Supervision tag
        /// <summary>
        /// Collects supervision tag report lines into Reply.CitectParticipantTagReports when tags
        /// are requested. Unlike the page report, it does not first check the project's contents. A
        /// null or empty result counts as a failure and raises a warning.
        /// </summary>
        private void PrintSupervisionTagReport(SupervisionProjectRecord supervisionProject)
        {
            try
            {
                // With the tag option off, the method does nothing and raises no warning.
                if (Reply.ProjectReply.ShowSupProjectTags)
                {
                    List<string> supervisionTagReport = ReportGeneratorBroker.Instance.GetProjectReportData(System).GetSupervisionTagReport(supervisionProject.Key, this.System.Namespace);

                    if (supervisionTagReport != null && supervisionTagReport.Any())
                    {
                        // The lines are appended only when the list has at least one entry.
                        Reply.CitectParticipantTagReports.AddRange(supervisionTagReport);
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Successfully generated supervision tag report for supervision project [{0}]", supervisionProject.Identifier), this.System.Identifier);
                    }
                    else
                    {
                        Reply.ReportGeneratedWithWarnings = true;

                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Unable to generate supervision tag report  for supervision project [{0}]", supervisionProject.Identifier), this.System.Identifier);
                    }
                }
            }
            catch (AbortException ex)
            {
                // Aborts pass through unchanged.
                throw ex;
            }
            catch (Exception ex)
            {
                // Other errors are turned into a warning so that the report still completes.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while generating supervision tag report for supervision project [{0}]", supervisionProject.Identifier), this.System.Identifier);
            }
        }

        #endregion

        #endregion

        #endregion

        #region Templates use, domain, and history 

        #region Templates

        /// <summary>
        /// Adds the "Global Templates Domain" section on a new page. This happens when template
        /// records were selected or change history was requested. A null CatalogReply skips the
        /// whole section without a warning.
        /// </summary>
        private void PrintGlobalTemplatesInfo(iTextSharp.text.Document document)
        {
            try
            {
                if (Reply.CatalogReply != null)
                {
                    // Precedence groups this as "selected records non-empty" or ShowChangeHistory.
                    // Change history alone is enough to produce the page and its title.
                    if (Reply.CatalogReply.SelectedBaseTemplateRecords != null && Reply.CatalogReply.SelectedBaseTemplateRecords.Any() || Reply.CatalogReply.ShowChangeHistory)
                    {
                        // Starts the section on a fresh page.
                        document.NewPage();

                        PdfPTable headerTable = new PdfPTable(1);

                        PdfPCell headerCell = new PdfPCell(new Phrase("Global Templates Domain", headerFont));

                        headerCell.HorizontalAlignment = Element.ALIGN_LEFT;

                        headerCell.Border = 0;

                        headerTable.AddCell(headerCell);

                        document.Add(headerTable);
                        
                        // Base templates come before change history. PrintBaseTemplates returns
                        // early when no records are selected, so a history-only report gets just
                        // the title followed by the history.
                        PrintBaseTemplates(document);

                        PrintChangeHistory(document);
                    }
                }
            }
            catch (AbortException ex)
            {
                // Aborts pass through to stop the report.
                throw ex;
            }
            catch (Exception ex)
            {
                // An error here, including one from either sub-printer that escapes its own
                // handling, becomes a warning.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding global template information to the report"), this.System.Identifier);
            }
        }

        /// <summary>
        /// Reads Reply.CatalogReply without checking it for null. It relies on
        /// PrintGlobalTemplatesInfo having done that check first. Prints either the used templates
        /// only or all selected templates with their usage, depending on ShowUsedTemplates.
        /// </summary>
        private void PrintBaseTemplates(iTextSharp.text.Document document)
        {
            try
            {
                // With no selected records, neither layout is printed.
                if (Reply.CatalogReply.SelectedBaseTemplateRecords == null || !Reply.CatalogReply.SelectedBaseTemplateRecords.Any())
                {
                    return;
                }

                // When true, only records marked as used are listed in five columns. Otherwise all
                // records are listed, with a sixth "used" column.
                if (Reply.CatalogReply.ShowUsedTemplates)
                {
                    document.Add(new Paragraph(" "));

                    PdfPTable usedTemplateHeaderTable = new PdfPTable(1);

                    PdfPCell usedTemplateHeader = new PdfPCell(new Phrase("Global Templates", subHeaderFont));

                    usedTemplateHeader.HorizontalAlignment = Element.ALIGN_LEFT;

                    usedTemplateHeader.Border = 0;

                    usedTemplateHeaderTable.AddCell(usedTemplateHeader);

                    document.Add(usedTemplateHeaderTable);

                    PdfPTable usedTemplateTable = new PdfPTable(5);
                    // SetWidths treats these as relative proportions. They total 435, so
                    // Identifier gets 125/435, about 29% of the table width.
                    float[] columnWidths = new float[] { 125f, 55f, 45f, 75f, 135f };
                    usedTemplateTable.SetWidths(columnWidths);

                    usedTemplateTable.AddCell(new Phrase("Identifier", font));
                    usedTemplateTable.AddCell(new Phrase("Type", font));
                    usedTemplateTable.AddCell(new Phrase("Version", font));
                    usedTemplateTable.AddCell(new Phrase("State", font));
                    usedTemplateTable.AddCell(new Phrase("Description", font));


                    usedTemplateTable.HeaderRows = 1;

                    // Keeps only records whose Used value is exactly "Yes" (case-sensitive) and
                    // groups them by Location. GroupBy keeps first-appearance order, so records
                    // A(X, Yes), B(Y, No), C(X, Yes) yield one group, X, containing A then C. If
                    // no record matches, the table holds only its header row.
                    var tempByLocation = from record in Reply.CatalogReply.SelectedBaseTemplateRecords.Where(x => x.Used == "Yes") group record by record.Location into gr select new { Location = gr.Key, BaseTemplates = gr.ToList() };


                    foreach (var recordByLocation in tempByLocation)
                    {
                        // Colspan 5 makes this cell span the full row, so it acts as a group label
                        // above that location's templates.
                        PdfPCell phrase = new PdfPCell(new Phrase("Global Templates" + recordByLocation.Location, font));
                        phrase.Colspan = 5;
                        usedTemplateTable.AddCell(phrase);
                        // Each template adds five cells, matching the five columns.
                        foreach (BaseTemplateRecord usedTemplate in recordByLocation.BaseTemplates)
                        {
                            usedTemplateTable.AddCell(new Phrase(usedTemplate.Identifier, contentFont));
                            usedTemplateTable.AddCell(new Phrase(usedTemplate.Type, contentFont));
                            usedTemplateTable.AddCell(new Phrase(usedTemplate.Version, contentFont));
                            usedTemplateTable.AddCell(new Phrase(usedTemplate.State, contentFont));
                            usedTemplateTable.AddCell(new Phrase(usedTemplate.Description, contentFont));
                        }
                    }

                    // The table is added after all groups are built.
                    document.Add(usedTemplateTable);

                    // Sent only on the used-templates path; the other path sends its own message.
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added used global template details to the report"), this.System.Identifier);
                }
                else
                {
                    document.Add(new Paragraph(" "));

                    PdfPTable templateHeaderTable = new PdfPTable(1);

                    PdfPCell templateheader = new PdfPCell(new Phrase("Global Templates", subHeaderFont));

                    templateheader.HorizontalAlignment = Element.ALIGN_LEFT;

                    templateheader.Border = 0;

                    templateHeaderTable.AddCell(templateheader);

                    document.Add(templateHeaderTable);

                    PdfPTable templateTable = new PdfPTable(6);
                    // Six relative widths totalling 510. The extra 75 is for the usage column.
                    float[] columnWidths = new float[] { 125f, 55f, 45f, 75f, 135f, 75f };
                    templateTable.SetWidths(columnWidths);

                    templateTable.AddCell(new Phrase("Identifier", font));
                    templateTable.AddCell(new Phrase("Type", font));
                    templateTable.AddCell(new Phrase("Version", font));
                    templateTable.AddCell(new Phrase("State", font));
                    templateTable.AddCell(new Phrase("Description", font));
                    templateTable.AddCell(new Phrase("Template used in System", font));
                    templateTable.HeaderRows = 1;


                    // No filter here: every selected record is grouped by Location, in
                    // first-appearance order.
                    var tempByLocation = from record in Reply.CatalogReply.SelectedBaseTemplateRecords group record by record.Location into gr select new { Location = gr.Key, BaseTemplates = gr.ToList() };


                    foreach (var recordByLocation in tempByLocation)
                    {
                        PdfPCell phrase = new PdfPCell(new Phrase("Global Templates" + recordByLocation.Location, font));
                        // Spans all six columns so the location label fills a whole row.
                        phrase.Colspan = 6;
                        templateTable.AddCell(phrase);
                        foreach (BaseTemplateRecord baseTemplate in recordByLocation.BaseTemplates)
                        {
                            templateTable.AddCell(new Phrase(baseTemplate.Identifier, contentFont));
                            templateTable.AddCell(new Phrase(baseTemplate.Type, contentFont));
                            templateTable.AddCell(new Phrase(baseTemplate.Version, contentFont));
                            templateTable.AddCell(new Phrase(baseTemplate.State, contentFont));
                            templateTable.AddCell(new Phrase(baseTemplate.Description, contentFont));
                            // Shows the raw Used value, for example "Yes", rather than filtering
                            // on it.
                            templateTable.AddCell(new Phrase(baseTemplate.Used, contentFont));
                        }
                    }


                    // The complete table is added in one step after grouping.
                    document.Add(templateTable);

                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added all global template details to the report"), this.System.Identifier);
                }
            }
            catch (AbortException ex)
            {
                // Aborts are rethrown so that the caller's handlers, and
                // PrintGlobalTemplatesInfo's own, pass them on.
                throw ex;
            }
            catch (Exception ex)
            {
                // Handled here, so PrintGlobalTemplatesInfo still goes on to print change history
                // after a base-template error.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding global template details to the report"), this.System.Identifier);
            }
        }

        #endregion
        #endregion
    }
}
