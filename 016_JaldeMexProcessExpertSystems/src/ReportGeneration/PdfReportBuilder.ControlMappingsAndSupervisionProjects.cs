using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.Core;
using iTextSharp.text;
using iTextSharp.text.pdf;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class PdfReportBuilder : ReportBuilder
    {
        /// <summary>
        /// Prints the control project communication mapping.
        /// </summary>
        /// <param name="document">iTextSharp document.</param>
        /// <param name="controlProject">Control project.</param>
        /// <param name="executable">Control project executable.</param>
        private void PrintControlProjectCommunicationMapping(Document document, ControlProjectRecord controlProject, ControlExecutable executable)
        {
            // AbortException is rethrown from this block, while every other exception becomes a
            // report warning, so a bad mapping row costs only this section.
            try
            {
                // With null or empty mappings nothing is written, not even the spacer, and no
                // notification or warning is raised.
                if (executable.CommunicationMappings != null && executable.CommunicationMappings.Any())
                {
                    // A single-space paragraph serves as vertical spacing between this section and
                    // whatever was written before it.
                    document.Add(new Paragraph(" "));

                    // The heading is a borderless one-column table, not a plain paragraph. For
                    // example, project P1 and executable E1 give the heading "Communication
                    // Mappings (P1 - E1)".
                    PdfPTable communicationMappingSubHeaderTable = new PdfPTable(1);
                    PdfPCell communicationMappingSubHeaderCell = new PdfPCell(new Phrase("Communication Mappings (" + controlProject.Identifier + " - " + executable.Identifier + ")",
                                                                        subHeaderFont));
                    communicationMappingSubHeaderCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    communicationMappingSubHeaderCell.Border = PdfPCell.NO_BORDER;
                    communicationMappingSubHeaderTable.AddCell(communicationMappingSubHeaderCell);
                    document.Add(communicationMappingSubHeaderTable);

                    // PdfPTable fills cells left to right and wraps every seven, so each mapping
                    // must add exactly seven cells in header order or every later row shifts.
                    PdfPTable communicationMappingTable = new PdfPTable(7);
                    communicationMappingTable.AddCell(new Phrase("Communication Instance", font));
                    communicationMappingTable.AddCell(new Phrase("Service", font));
                    communicationMappingTable.AddCell(new Phrase("Client/Server", font));
                    communicationMappingTable.AddCell(new Phrase("Direction", font));
                    communicationMappingTable.AddCell(new Phrase("Description", font));
                    communicationMappingTable.AddCell(new Phrase("Size", font));
                    communicationMappingTable.AddCell(new Phrase("Type", font));
                    // Marking the first row as a header makes iTextSharp repeat the column titles
                    // at the top of each page when the table breaks across pages.
                    communicationMappingTable.HeaderRows = 1;

                    // Each mapping becomes one row, in the enumeration order of the collection.
                    foreach (var communicationMapping in executable.CommunicationMappings)
                    {
                        communicationMappingTable.AddCell(new Phrase(communicationMapping.CommunicationInstance, contentFont));
                        communicationMappingTable.AddCell(new Phrase(communicationMapping.Service, contentFont));
                        communicationMappingTable.AddCell(new Phrase(communicationMapping.ClientServer, contentFont));
                        communicationMappingTable.AddCell(new Phrase(communicationMapping.Direction, contentFont));
                        communicationMappingTable.AddCell(new Phrase(communicationMapping.Description, contentFont));
                        communicationMappingTable.AddCell(new Phrase(communicationMapping.Size, contentFont));
                        communicationMappingTable.AddCell(new Phrase(communicationMapping.Type, contentFont));
                    }

                    // The table is added only after all rows are built. If a row throws, the
                    // heading is already in the document but this table is never added.
                    document.Add(communicationMappingTable);

                    // The success notification is sent only once the table has actually been
                    // added.
                    NotificationHelper.SendNotification("Add", "Report", string.Format(
                        CultureInfo.InvariantCulture, "Added communication mappings for control project [{0}] executable [{1}] to the report", controlProject.Identifier, executable.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException)
            {
                // Rethrown unchanged so that an abort request is not turned into a warning by the
                // general handler below.
                throw;
            }
            catch (Exception)
            {
                // The flag marks the final reply as produced with warnings, and generation carries
                // on with the next section.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(
                    CultureInfo.InvariantCulture, "Error occurred while adding communication mappings for control project [{0}] executable [{1}] to the report", controlProject.Identifier, executable.Identifier), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Prints the control project variable mapping.
        /// </summary>
        /// <param name="document">iTextSharp document.</param>
        /// <param name="controlProject">Control project.</param>
        /// <param name="executable">Control project executable.</param>
        private void PrintControlProjectVariableMapping(Document document, ControlProjectRecord controlProject, ControlExecutable executable)
        {
            // Uses the same error policy as the communication mappings: abort is rethrown and
            // other failures become a warning.
            try
            {
                // An executable without variable mappings produces no output and no warning.
                if (executable.VariableMappings != null && executable.VariableMappings.Any())
                {
                    document.Add(new Paragraph(" "));

                    PdfPTable variableMappingSubHeaderTable = new PdfPTable(1);
                    PdfPCell variableMappingSubHeaderCell = new PdfPCell(new Phrase("Variable Mappings Editor (" + controlProject.Identifier + " - " + executable.Identifier + ")",
                                                                        subHeaderFont));
                    variableMappingSubHeaderCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    variableMappingSubHeaderCell.Border = PdfPCell.NO_BORDER;
                    variableMappingSubHeaderTable.AddCell(variableMappingSubHeaderCell);
                    document.Add(variableMappingSubHeaderTable);

                    // Five columns are used, so each variable mapping below adds exactly five
                    // cells, starting with Position.
                    PdfPTable variableMappingTable = new PdfPTable(5);
                    variableMappingTable.AddCell(new Phrase("Position", font));
                    variableMappingTable.AddCell(new Phrase("Identifier", font));
                    variableMappingTable.AddCell(new Phrase("Type", font));
                    variableMappingTable.AddCell(new Phrase("Size", font));
                    variableMappingTable.AddCell(new Phrase("Description", font));
                    // The column titles repeat on each page the table spans.
                    variableMappingTable.HeaderRows = 1;

                    foreach (var variableMapping in executable.VariableMappings)
                    {
                        variableMappingTable.AddCell(new Phrase(variableMapping.Position, contentFont));
                        variableMappingTable.AddCell(new Phrase(variableMapping.Identifier, contentFont));
                        variableMappingTable.AddCell(new Phrase(variableMapping.Type, contentFont));
                        variableMappingTable.AddCell(new Phrase(variableMapping.Size, contentFont));
                        variableMappingTable.AddCell(new Phrase(variableMapping.Description, contentFont));
                    }

                    // If building any row throws, the heading added earlier stays in the document
                    // without its table.
                    document.Add(variableMappingTable);

                    NotificationHelper.SendNotification("Add", "Report", string.Format(
                        CultureInfo.InvariantCulture, "Added variable mappings for control project [{0}] executable [{1}] to the report", controlProject.Identifier, executable.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException)
            {
                throw;
            }
            catch (Exception)
            {
                // Any failure in this section only downgrades the reply to "with warnings".
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(
                    CultureInfo.InvariantCulture, "Error occurred while adding variable mappings for control project [{0}] executable [{1}] to the report", controlProject.Identifier, executable.Identifier), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Prints the control project hardware mapping.
        /// </summary>
        /// <param name="document">iTextSharp document.</param>
        /// <param name="controlProject">Control project.</param>
        /// <param name="executable">Control project executable.</param>
        private void PrintControlProjectHardwareMapping(Document document, ControlProjectRecord controlProject, ControlExecutable executable)
        {
            // Uses the same error policy as the other mapping sections.
            try
            {
                // Nothing is written when the executable has no hardware mappings.
                if (executable.HardwareMappings != null && executable.HardwareMappings.Any())
                {
                    document.Add(new Paragraph(" "));

                    PdfPTable hardwareMappingSubHeaderTable = new PdfPTable(1);
                    PdfPCell hardwareMappingSubHeaderCell = new PdfPCell(new Phrase("Hardware Mappings (" + controlProject.Identifier + " - " + executable.Identifier + ")",
                                                                        subHeaderFont));
                    hardwareMappingSubHeaderCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    hardwareMappingSubHeaderCell.Border = PdfPCell.NO_BORDER;
                    hardwareMappingSubHeaderTable.AddCell(hardwareMappingSubHeaderCell);
                    document.Add(hardwareMappingSubHeaderTable);

                    // Four columns are used. Each hardware mapping adds four cells: hardware
                    // instance, mapping interface, application instance and application facet.
                    PdfPTable hardwareMappingTable = new PdfPTable(4);
                    hardwareMappingTable.AddCell(new Phrase("Hardware Instance", font));
                    hardwareMappingTable.AddCell(new Phrase("Hardware  Mapping Interface", font));
                    hardwareMappingTable.AddCell(new Phrase("Application Instance", font));
                    hardwareMappingTable.AddCell(new Phrase("Application Facet", font));
                    hardwareMappingTable.HeaderRows = 1;

                    // Each hardware mapping becomes one row in collection order.
                    foreach (var hardwareMapping in executable.HardwareMappings)
                    {
                        hardwareMappingTable.AddCell(new Phrase(hardwareMapping.HWInstance, contentFont));
                        hardwareMappingTable.AddCell(new Phrase(hardwareMapping.HWMappingInterface, contentFont));
                        hardwareMappingTable.AddCell(new Phrase(hardwareMapping.AppInstance, contentFont));
                        hardwareMappingTable.AddCell(new Phrase(hardwareMapping.AppFacet, contentFont));
                    }

                    // The table is added only after the loop finishes, so a failure inside the
                    // loop leaves just the heading.
                    document.Add(hardwareMappingTable);

                    NotificationHelper.SendNotification("Add", "Report", string.Format(
                        CultureInfo.InvariantCulture, "Added hardware mappings for control project [{0}] executable [{1}] to the report", controlProject.Identifier, executable.Identifier), this.System.Identifier, false);
                }
            }
            catch (AbortException)
            {
                throw;
            }
            catch (Exception)
            {
                // Failures here set the warning flag instead of stopping the report.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(
                    CultureInfo.InvariantCulture, "Error occurred while adding hardware mappings for control project [{0}] executable [{1}] to the report", controlProject.Identifier, executable.Identifier), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Prints the control section participant report.
        /// </summary>
        /// <param name="controlProject">Control project.</param>
        private void PrintControlSectionParticipantReport(ControlProjectRecord controlProject)
        {
            // Nothing is written to the PDF document here. The fetched reports are appended to
            // Reply.UnityParticipantReports for the caller to use.
            try
            {
                // When the project option is off, the method does nothing: no data is fetched, no
                // warning is set and no notification is sent.
                if (Reply.ProjectReply.ShowControlProjectSections)
                {
                    // Report data is fetched through the broker singleton for this system, keyed
                    // by the control project's Key and the system's Namespace.
                    var controlSectionReply = ReportGeneratorBroker.Instance.GetProjectReportData(this.System).GetControlSectionReport(controlProject.Key, this.System.Namespace);
                    // A null or empty result is treated as a failure to generate. It sets the
                    // warning flag, unlike the mapping sections, where an empty collection is
                    // silently skipped.
                    if (controlSectionReply != null && controlSectionReply.Any())
                    {
                        // AddRange appends to the reply's list, so calling this twice for the same
                        // project adds its reports twice.
                        Reply.UnityParticipantReports.AddRange(controlSectionReply);
                        NotificationHelper.SendNotification("Add", "Report", string.Format(
                            CultureInfo.InvariantCulture, "Successfully generated control section report for control project [{0}]", controlProject.Identifier), this.System.Identifier, false);
                    }
                    else
                    {
                        Reply.ReportGeneratedWithWarnings = true;

                        NotificationHelper.SendNotification("Add", "Report", string.Format(
                            CultureInfo.InvariantCulture, "Unable to generate control section report for control project [{0}]", controlProject.Identifier), this.System.Identifier, false);
                    }
                }
            }
            catch (AbortException)
            {
                throw;
            }
            catch (Exception)
            {
                // Exceptions from the broker or the data call also end up here as a warning.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(
                    CultureInfo.InvariantCulture, "Error occurred while generating control section report for control project [{0}]", controlProject.Identifier), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Prints the supervision project info.
        /// </summary>
        /// <param name="document">iTextSharp document.</param>
        /// <param name="supervisionProject">Supervision project.</param>
        private void PrintSupervisionProjectInfo(Document document, SupervisionProjectRecord supervisionProject)
        {
            // The supervision heading is written only if at least one of the three collections has
            // items. For example, a project with only executables still gets the heading, and the
            // page container and cluster printers then write nothing. This method has no
            // try/catch, so exceptions from the heading code reach the caller, while the called
            // section printers handle their own errors.
            if ((supervisionProject.PageContainers != null && supervisionProject.PageContainers.Any()) ||
                (supervisionProject.Clusters != null && supervisionProject.Clusters.Any()) ||
                (supervisionProject.SupervisionExecutables != null && supervisionProject.SupervisionExecutables.Any()))
            {
                // The spacer separates the supervision project heading from the previous output.
                document.Add(new Paragraph(" "));

                PdfPTable supervisionProjectSubHeaderTable = new PdfPTable(1);
                PdfPCell supervisionProjectSubHeaderCell = new PdfPCell(new Phrase("Supervision Project: " + supervisionProject.Identifier, subHeaderFont));
                supervisionProjectSubHeaderCell.HorizontalAlignment = Element.ALIGN_LEFT;
                supervisionProjectSubHeaderCell.Border = PdfPCell.NO_BORDER;
                supervisionProjectSubHeaderTable.AddCell(supervisionProjectSubHeaderCell);
                document.Add(supervisionProjectSubHeaderTable);

                // The call order sets the order in the PDF: genies first, then clusters, then
                // executables.
                PrintSupervisionProjectPageContainers(document, supervisionProject);

                PrintSupervisionProjectClusters(document, supervisionProject);

                PrintSupervisionProjectExecutables(document, supervisionProject);
            }
        }

        /// <summary>
        /// Prints the supervision project page containers.
        /// </summary>
        /// <param name="document">iTextSharp document.</param>
        /// <param name="supervisionProject">Supervision project.</param>
        private void PrintSupervisionProjectPageContainers(Document document, SupervisionProjectRecord supervisionProject)
        {
            // Abort is rethrown; any other failure while building or adding the genies table
            // becomes a warning.
            try
            {
                // Null or empty page containers produce no output and no notification.
                if (supervisionProject.PageContainers != null && supervisionProject.PageContainers.Any())
                {
                    // The flag becomes true only when at least one row is added. It decides
                    // whether anything is written at all.
                    bool isUsageFound = false;

                    // The heading and table are built but not yet added, because output is held
                    // back until the loop shows that rows exist.
                    PdfPTable pageContainersSubHeaderTable = new PdfPTable(1);
                    PdfPCell pageContainersSubHeaderCell = new PdfPCell(new Phrase("Genies (" + supervisionProject.Identifier + ")", subHeaderFont));
                    pageContainersSubHeaderCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pageContainersSubHeaderCell.Border = PdfPCell.NO_BORDER;
                    pageContainersSubHeaderTable.AddCell(pageContainersSubHeaderCell);

                    // Seven columns are used, so each facet below adds exactly seven cells.
                    PdfPTable pageContainersTable = new PdfPTable(7);
                    pageContainersTable.AddCell(new Phrase("Container", font));
                    pageContainersTable.AddCell(new Phrase("Instance", font));
                    pageContainersTable.AddCell(new Phrase("Instance Template", font));
                    pageContainersTable.AddCell(new Phrase("Facet", font));
                    pageContainersTable.AddCell(new Phrase("Assignments", font));
                    pageContainersTable.AddCell(new Phrase("Generation", font));
                    pageContainersTable.AddCell(new Phrase("State", font));
                    pageContainersTable.HeaderRows = 1;

                    foreach (var pageContainer in supervisionProject.PageContainers)
                    {
                        // The ShowSupProjectGenies option is checked inside the loop. When it is
                        // off, no container adds rows, the flag stays false and the section is
                        // left out entirely. Containers with null or empty facets are skipped.
                        if (Reply.ProjectReply.ShowSupProjectGenies && pageContainer.Facets != null && pageContainer.Facets.Any())
                        {
                            isUsageFound = true;
                            // Each facet gets its own row, with the container identifier repeated
                            // in the first column. For example, container C with facets F1 and F2
                            // yields two rows that both start with C.
                            foreach (var facet in pageContainer.Facets)
                            {
                                pageContainersTable.AddCell(new Phrase(pageContainer.Identifier, contentFont));
                                pageContainersTable.AddCell(new Phrase(facet.InstanceIdentifier, contentFont));
                                pageContainersTable.AddCell(new Phrase(facet.InstanceTemplate, contentFont));
                                pageContainersTable.AddCell(new Phrase(facet.FacetIdentifier, contentFont));
                                pageContainersTable.AddCell(new Phrase(facet.Assignment, contentFont));
                                pageContainersTable.AddCell(new Phrase(facet.Generation, contentFont));
                                pageContainersTable.AddCell(new Phrase(facet.State, contentFont));
                            }
                        }
                    }

                    // With no rows, nothing is written: no spacer, heading, table or notification,
                    // and no warning is set either.
                    if (isUsageFound)
                    {
                        // The spacer is added here instead of at the top so it appears only when
                        // the section itself does.
                        document.Add(new Paragraph(" "));
                        document.Add(pageContainersSubHeaderTable);
                        document.Add(pageContainersTable);

                        NotificationHelper.SendNotification("Add", "Report", string.Format(
                            CultureInfo.InvariantCulture, "Added page containers details for supervision project [{0}] to the report", supervisionProject.Identifier), this.System.Identifier, false);
                    }
                }
            }
            catch (AbortException)
            {
                throw;
            }
            catch (Exception)
            {
                // A failure sets the warning flag, and any heading or table already added stays in
                // the document.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(
                    CultureInfo.InvariantCulture, "Error occurred while adding page containers details for supervision project [{0}] to the report", supervisionProject.Identifier), this.System.Identifier, false);
            }
        }

        /// <summary>
        /// Prints the supervision project clusters.
        /// </summary>
        /// <param name="document">iTextSharp document.</param>
        /// <param name="supervisionProject">Supervision project.</param>
        private void PrintSupervisionProjectClusters(Document document, SupervisionProjectRecord supervisionProject)
        {
            // This method has no try/catch of its own. Each called section printer deals with its
            // own failures.
            if (supervisionProject.Clusters != null && supervisionProject.Clusters.Any())
            {
                foreach (var cluster in supervisionProject.Clusters)
                {
                    // Null clusters are skipped. A cluster gets a heading only if at least one of
                    // its six collections has items, so a cluster with only trend servers is still
                    // printed.
                    if (cluster != null && ((cluster.TagContainers != null && cluster.TagContainers.Any()) ||
                        (cluster.Clients != null && cluster.Clients.Any()) ||
                        (cluster.AlarmServers != null && cluster.AlarmServers.Any()) ||
                        (cluster.ReportServers != null && cluster.ReportServers.Any()) ||
                        (cluster.TrendServers != null && cluster.TrendServers.Any()) ||
                        (cluster.IOServers != null && cluster.IOServers.Any())))
                    {
                        // The spacer separates each printed cluster from the previous output.
                        document.Add(new Paragraph(" "));

                        PdfPTable clusterSubHeaderTable = new PdfPTable(1);
                        // For example, project S with cluster K gives the heading "Cluster: S -
                        // K".
                        PdfPCell clusterSubHeaderCell = new PdfPCell(new Phrase("Cluster: " + supervisionProject.Identifier + " - " + cluster.Identifier, subHeaderFont));
                        clusterSubHeaderCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        clusterSubHeaderCell.Border = PdfPCell.NO_BORDER;
                        clusterSubHeaderTable.AddCell(clusterSubHeaderCell);
                        document.Add(clusterSubHeaderTable);

                        // The call order sets the PDF order within a cluster: tag containers,
                        // clients, then alarm, report, trend and IO servers.
                        PrintSupervisionProjectTagContainers(document, supervisionProject, cluster);

                        PrintSupervisionProjectClients(document, supervisionProject, cluster);

                        PrintSupervisionProjectAlarmServers(document, supervisionProject, cluster);

                        PrintSupervisionProjectReportServers(document, supervisionProject, cluster);

                        PrintSupervisionProjectTrendServers(document, supervisionProject, cluster);

                        PrintSupervisionProjectIOServers(document, supervisionProject, cluster);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the supervision project tag containers.
        /// </summary>
        /// <param name="document">iTextSharp document.</param>
        /// <param name="supervisionProject">Supervision project.</param>
        /// <param name="cluster">Supervision cluster.</param>
        private void PrintSupervisionProjectTagContainers(Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            // This guard is the only empty check before the properties printer, which adds its
            // heading unconditionally.
            if (cluster.TagContainers != null && cluster.TagContainers.Any())
            {
                // Properties come before assignments, and both use the same cluster's tag
                // containers.
                PrintSupervisionProjectTagContainerProperties(document, supervisionProject, cluster);

                PrintSupervisionProjectTagContainerAssignments(document, supervisionProject, cluster);
            }
        }

        /// <summary>
        /// Prints the supervision project tag container properties.
        /// </summary>
        /// <param name="document">iTextSharp document.</param>
        /// <param name="supervisionProject">Supervision project.</param>
        /// <param name="cluster">Supervision cluster.</param>
        private void PrintSupervisionProjectTagContainerProperties(Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            // The caller has already checked that TagContainers is non-empty, so this method
            // writes its heading without checking again.
            try
            {
                // The spacer precedes the properties heading for this cluster.
                document.Add(new Paragraph(" "));

                PdfPTable tagContainerPropertiesSubHeaderTable = new PdfPTable(1);
                // For example, project S and cluster K give the heading "Tag Container Properties
                // (S - K)".
                PdfPCell tagContainerPropertiesSubHeaderCell = new PdfPCell(new Phrase("Tag Container Properties (" +
                    supervisionProject.Identifier + " - " + cluster.Identifier + ")", subHeaderFont));
                tagContainerPropertiesSubHeaderCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tagContainerPropertiesSubHeaderCell.Border = PdfPCell.NO_BORDER;
                tagContainerPropertiesSubHeaderTable.AddCell(tagContainerPropertiesSubHeaderCell);
                document.Add(tagContainerPropertiesSubHeaderTable);

                // Nine columns are used. Each tag container adds nine cells, one of them the
                // joined IO device list.
                PdfPTable tagContainerPropertiesTable = new PdfPTable(9);
                tagContainerPropertiesTable.AddCell(new Phrase("Identifier", font));
                tagContainerPropertiesTable.AddCell(new Phrase("Description", font));
                tagContainerPropertiesTable.AddCell(new Phrase("Generated On", font));
                tagContainerPropertiesTable.AddCell(new Phrase("Scan Time", font));
                tagContainerPropertiesTable.AddCell(new Phrase("Protocol", font));
                tagContainerPropertiesTable.AddCell(new Phrase("Direct TCP/IP Addressing Mode", font));
                tagContainerPropertiesTable.AddCell(new Phrase("Supports Optimized Modbus Frames", font));
                tagContainerPropertiesTable.AddCell(new Phrase("IODevices", font));
                tagContainerPropertiesTable.AddCell(new Phrase("Associated Control Project", font));
                // The column titles repeat on each page the table spans.
                tagContainerPropertiesTable.HeaderRows = 1;

                // Each tag container becomes one row in collection order.
                foreach (var tagContainer in cluster.TagContainers)
                {
                    tagContainerPropertiesTable.AddCell(new Phrase(tagContainer.TagContainerIdentifier, contentFont));
                    tagContainerPropertiesTable.AddCell(new Phrase(tagContainer.Description, contentFont));
                    tagContainerPropertiesTable.AddCell(new Phrase(tagContainer.GeneratedOn, contentFont));
                    tagContainerPropertiesTable.AddCell(new Phrase(tagContainer.ScanTime, contentFont));
                    tagContainerPropertiesTable.AddCell(new Phrase(tagContainer.Protocol, contentFont));
                    tagContainerPropertiesTable.AddCell(new Phrase(tagContainer.DirectTCPIPAddressingMode, contentFont));
                    tagContainerPropertiesTable.AddCell(new Phrase(tagContainer.SupportsOptimizedModbusFrames, contentFont));
                    // Aggregate with no seed throws on an empty sequence, so the Any check is
                    // needed before it; null or empty lists give an empty cell. For example,
                    // ["D1", "D2", "D3"] folds to "D1, D2", then "D1, D2, D3".
                    string ioDeviceNames = tagContainer.IODevices != null && tagContainer.IODevices.Any() ? tagContainer.IODevices.Aggregate((x, y) => x + ", " + y) : string.Empty;
                    tagContainerPropertiesTable.AddCell(new Phrase(ioDeviceNames, contentFont));
                    tagContainerPropertiesTable.AddCell(new Phrase(tagContainer.AssociatedControlProject, contentFont));
                }

                // The table is added after all rows are built, so a failing row leaves only the
                // heading.
                document.Add(tagContainerPropertiesTable);

                // The success notification names both the supervision project and the cluster.
                NotificationHelper.SendNotification("Add", "Report", string.Format(
                    CultureInfo.InvariantCulture, "Added tag container properties for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
            }
            catch (AbortException)
            {
                // Rethrown so the abort ends generation instead of becoming a warning.
                throw;
            }
            catch (Exception)
            {
                // Other failures set the warning flag. The assignments printer called next by the
                // caller still runs.
                Reply.ReportGeneratedWithWarnings = true;

                NotificationHelper.SendNotification("Add", "Report", string.Format(
                    CultureInfo.InvariantCulture, "Error occurred while adding tag container properties for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier), this.System.Identifier, false);
            }
        }
    }
}
