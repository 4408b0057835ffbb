/*
 * Adds two sections to an iTextSharp PDF report: a table of modified instance parameters, and a
 * project domain section that walks the selected control and supervision projects. Each printing
 * method checks its source collections for null or empty before it writes anything. Where rows are
 * filtered, the heading and table are built in memory and added to the document only once a row is
 * known to exist. An AbortException is rethrown from every handler, while any other exception sets
 * Reply.ReportGeneratedWithWarnings and sends an error notification, so later sections and
 * projects still print. Control projects flow from PrintProjectExplorerInfo to
 * PrintControlProjectInfo, which prints properties, settings, container assignments and
 * executables in that order, and each executable then gets its mapping tables.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class PdfReportBuilder : ReportBuilder
    {
        #region Parameters

        /// <summary>
        /// Prints the modified-parameters table only when the reply asks for parameters and at
        /// least one selected instance has a non-empty ModifiedParameters list. Each such instance
        /// gets one row, and all of its parameters are joined into the last cell.
        /// </summary>
        private void PrintParameters(Document document)
        {
            // Any failure other than AbortException ends only this section, marks the report as
            // having warnings and leaves earlier content in the document untouched.
            try
            {
                if (Reply.ApplicationReply.ShowParameters && Reply.ApplicationReply.SelectedInstanceRecords != null)
                {
                    // This test keeps the tables from being built when nothing would be printed;
                    // the loop below applies the same test again per instance to decide which
                    // instances get rows.
                    if (Reply.ApplicationReply.SelectedInstanceRecords.Any(x => x.ModifiedParameters != null && x.ModifiedParameters.Any()))
                    {
                        // Set once any instance adds a row; the heading and table below are only
                        // added to the document when it is true, otherwise they are discarded.
                        bool atLeastone = false;

                        // set up cells
                        PdfPCell cell;
                        // A single-column borderless table serves as a left-aligned heading, the
                        // same pattern used for every heading in this class.
                        PdfPTable subHeaderTable = new PdfPTable(1);
                        cell = new PdfPCell(new Phrase("Modified Parameters", subHeaderFont));
                        cell.HorizontalAlignment = Element.ALIGN_LEFT;
                        cell.Border = PdfPCell.NO_BORDER;
                        subHeaderTable.AddCell(cell);

                        // set up table
                        PdfPTable parameterTable = new PdfPTable(7);

                        // set up widths
                        float[] widths = new float[] { 90f, 60f, 60f, 40f, 70f, 35f, 120f };
                        // The seven relative widths must stay in step with the seven columns and
                        // the seven cells added per row; the Parameters column gets 120 of the 475
                        // total, about a quarter of the table width.
                        parameterTable.SetWidths(widths);

                        // add header row
                        parameterTable.AddCell(new Phrase("Instance Identifier", font));
                        parameterTable.AddCell(new Phrase("Location", font));
                        parameterTable.AddCell(new Phrase("Template Identifier", font));
                        parameterTable.AddCell(new Phrase("Template Version", font));
                        parameterTable.AddCell(new Phrase("Description", font));
                        parameterTable.AddCell(new Phrase("Area", font));
                        parameterTable.AddCell(new Phrase("Parameters", font));
                        // Marks the first row as a header so it repeats at the top of each page
                        // when the table spans several pages.
                        parameterTable.HeaderRows = 1;

                        // Rows follow the order of SelectedInstanceRecords; instances whose
                        // ModifiedParameters is null or empty are skipped without a row.
                        foreach (ApplicationInstanceInfo instanceRecord in Reply.ApplicationReply.SelectedInstanceRecords)
                        {
                            if (instanceRecord.ModifiedParameters != null && instanceRecord.ModifiedParameters.Any())
                            {
                                atLeastone = true;

                                // get location string
                                string location = instanceRecord.FullPath.Substring(0, instanceRecord.FullPath.LastIndexOf("\\"));

                                // These six cells plus the parameters cell below make exactly one
                                // seven-cell row; adding or removing a cell here would misalign
                                // every later row.
                                parameterTable.AddCell(new Phrase(instanceRecord.Identifier, contentFont));
                                parameterTable.AddCell(new Phrase(location, contentFont));
                                parameterTable.AddCell(new Phrase(instanceRecord.TemplateIdentifier, contentFont));
                                parameterTable.AddCell(new Phrase(instanceRecord.TemplateVersion, contentFont));
                                parameterTable.AddCell(new Phrase(instanceRecord.Description, contentFont));
                                parameterTable.AddCell(new Phrase(instanceRecord.Area, contentFont));

                                // Collects every parameter of this instance into one text block
                                // for the final cell.
                                StringBuilder parameters = new StringBuilder();

                                // add each parameter details
                                for (int parameter = 0; parameter < instanceRecord.ModifiedParameters.Count; parameter++)
                                {
                                    ApplicationInstanceParameter modifiedParameter = instanceRecord.ModifiedParameters[parameter];
                                    // Null entries are skipped. When the last entry is null, the
                                    // separator already appended after the previous parameter
                                    // stays at the end of the text.
                                    if (modifiedParameter != null)
                                    {
                                        // Each parameter is rendered as "Name=X; Category=Y;
                                        // Description=Z; Value=V; " with the trailing "; " kept on
                                        // every field.
                                        parameters.Append("Name=" + modifiedParameter.Name + "; ");
                                        parameters.Append("Category=" + modifiedParameter.Category + "; ");
                                        parameters.Append("Description=" + modifiedParameter.Description + "; ");
                                        parameters.Append("Value=" + modifiedParameter.Value + "; ");
                                        // A blank line separates parameters; with two parameters A
                                        // and B the cell reads "Name=A; ...; " then two newlines
                                        // then "Name=B; ...; " with nothing after B.
                                        if (parameter != instanceRecord.ModifiedParameters.Count - 1)
                                        {
                                            parameters.Append("\n\n");
                                        }
                                    }
                                }

                                // Convert.ToString on the builder returns its accumulated text,
                                // which becomes the seventh cell of the row.
                                parameterTable.AddCell(new Phrase(Convert.ToString(parameters), contentFont));
                            }
                        }

                        // Only here does the section reach the document, after a blank spacer
                        // paragraph, so an empty section leaves no trace.
                        if (atLeastone)
                        {
                            document.Add(new Paragraph(" "));
                            document.Add(subHeaderTable);
                            document.Add(parameterTable);

                            // The success notification is sent only after the table has actually
                            // been added.
                            NotificationHelper.SendNotification("Add", "Report",
                                        String.Format(CultureInfo.InvariantCulture, "Added modified parameters information to the report"), System.Identifier, false);
                        }
                    }
                }
            }
            catch (AbortException ae)
            {
                // Rethrown so it passes the general catch below and propagates to the caller
                // instead of being recorded as a warning.
                throw ae;
            }
            catch (Exception)
            {
                // The flag tells the reply that the report is incomplete; the notification names
                // the section that failed.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report",
                                        String.Format(CultureInfo.InvariantCulture, "Error occurred while adding modified parameters information to the report"), System.Identifier, false);
            }
        }

        #endregion

        #region Project Explorer

        /// <summary>
        /// Prints the project domain section when either selected project list is non-empty:
        /// control projects first, then supervision projects, each project fetched by key and
        /// printed on its own.
        /// </summary>
        private void PrintProjectExplorerInfo(Document document)
        {
            try
            {
                // With no ProjectReply, nothing is printed and no notification is sent.
                if (Reply.ProjectReply != null)
                {
                    if ((Reply.ProjectReply.SelectedControlProjectRecords != null && Reply.ProjectReply.SelectedControlProjectRecords.Any()) ||
                        (Reply.ProjectReply.SelectedSupervisionProjectRecords != null && Reply.ProjectReply.SelectedSupervisionProjectRecords.Any()))
                    {
                        // The section always starts on a fresh page, and the "Project Domain"
                        // heading is written before any project is fetched, so it appears even if
                        // every project later fails or prints nothing.
                        document.NewPage();

                        // project domain header
                        PdfPCell cell;
                        PdfPTable headerTable = new PdfPTable(1);
                        cell = new PdfPCell(new Phrase("Project Domain", headerFont));
                        cell.HorizontalAlignment = Element.ALIGN_LEFT;
                        cell.Border = PdfPCell.NO_BORDER;
                        headerTable.AddCell(cell);
                        document.Add(headerTable);

                        // control projects
                        if (Reply.ProjectReply.SelectedControlProjectRecords != null && Reply.ProjectReply.SelectedControlProjectRecords.Any())
                        {
                            // Each selected record supplies the Key used to fetch the full project
                            // data; the selection record itself is not printed.
                            foreach (ControlProjectRecord controlRecord in Reply.ProjectReply.SelectedControlProjectRecords)
                            {
                                // A try per project means one failing project is skipped with a
                                // warning while the loop goes on to the next one.
                                try
                                {
                                    // get control project
                                    ControlProjectRecord controlProject = (ControlProjectRecord)ReportGeneratorBroker.Instance.GetProjectReportData(System).GetControlProject(controlRecord.Key, System.Namespace);

                                    // A null result is skipped silently, with no warning and no
                                    // notification.
                                    if (controlProject != null)
                                    {
                                        // Document output comes first; the participant report is
                                        // then given only the project and not the document.
                                        PrintControlProjectInfo(document, controlProject);
                                        PrintControlSectionParticipantReport(controlProject);
                                    }
                                }
                                catch (AbortException ae)
                                {
                                    // Rethrown past the per-project handler; the outer handler
                                    // rethrows it again, so an abort stops the whole section.
                                    throw ae;
                                }
                                catch (Exception)
                                {
                                    // The message uses the identifier of the selected record,
                                    // because the fetched project may not exist when the fetch
                                    // itself failed.
                                    Reply.ReportGeneratedWithWarnings = true;
                                    NotificationHelper.SendNotification("Add", "Report",
                                                            String.Format(CultureInfo.InvariantCulture, "Error occurred while adding control project [{0}] to the report", controlRecord.Identifier), System.Identifier, false);
                                }
                            }
                        }

                        // supervision projects
                        if (Reply.ProjectReply.SelectedSupervisionProjectRecords != null && Reply.ProjectReply.SelectedSupervisionProjectRecords.Any())
                        {
                            // Supervision projects follow the same pattern as control projects:
                            // fetch by key, skip on null, and warn per project on failure.
                            foreach (SupervisionProjectRecord supervisionRecord in Reply.ProjectReply.SelectedSupervisionProjectRecords)
                            {
                                try
                                {
                                    // get supervision project
                                    SupervisionProjectRecord supervisionProject = (SupervisionProjectRecord)ReportGeneratorBroker.Instance.GetProjectReportData(System).GetSupervisionProject(supervisionRecord.Key, System.Namespace);

                                    if (supervisionProject != null)
                                    {
                                        // The project info goes to the document first, then the
                                        // page report and the tag report, each given only the
                                        // project.
                                        PrintSupervisionProjectInfo(document, supervisionProject);
                                        PrintSupervisionPageReport(supervisionProject);
                                        PrintSupervisionTagReport(supervisionProject);
                                    }
                                }
                                catch (AbortException ae)
                                {
                                    throw ae;
                                }
                                catch (Exception)
                                {
                                    Reply.ReportGeneratedWithWarnings = true;
                                    NotificationHelper.SendNotification("Add", "Report",
                                                            String.Format(CultureInfo.InvariantCulture, "Error occurred while adding supervision project [{0}] to the report", supervisionRecord.Identifier), System.Identifier, false);
                                }
                            }
                        }
                    }
                }
            }
            catch (AbortException ae)
            {
                // Rethrown to the caller, matching the other handlers in this class.
                throw ae;
            }
            catch (Exception)
            {
                // Reached for failures outside the per-project handlers, such as while writing the
                // page break or the heading.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report",
                                        String.Format(CultureInfo.InvariantCulture, "Error occurred while adding project explorer information to the report"), System.Identifier, false);
            }
        }
                
        /// <summary>
        /// Writes the control project heading and its four subsections when at least one has
        /// content. There is no try here, so a failure goes to the per-project catch and skips the
        /// rest of this project.
        /// </summary>
        private void PrintControlProjectInfo(Document document, ControlProjectRecord controlProject)
        {
            // The condition mirrors the outer checks of the four sub-methods but does not look at
            // facets or executable mappings, so the heading can still appear with nothing printed
            // beneath it.
            if ((controlProject.Properties != null && controlProject.Properties.Any()) ||
                (controlProject.Settings != null && controlProject.Settings.Any()) ||
                (Reply.ProjectReply.ShowControlProjectAssignments && controlProject.Containers != null && controlProject.Containers.Any()) ||
                (controlProject.ControlExecutables != null && controlProject.ControlExecutables.Any()))
            {
                document.Add(new Paragraph(" "));

                // control project header
                PdfPCell cell;
                PdfPTable headerTable = new PdfPTable(1);
                cell = new PdfPCell(new Phrase("Control Project: " + controlProject.Identifier, subHeaderFont));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = PdfPCell.NO_BORDER;
                headerTable.AddCell(cell);
                document.Add(headerTable);

                // Fixed order: properties, settings, assignments, executables. Each sub-method
                // applies its own guard before printing.
                PrintControlProjectProperties(document, controlProject);
                PrintControlProjectSettings(document, controlProject);
                PrintControlProjectContainers(document, controlProject);
                PrintControlProjectExecutables(document, controlProject);
            }
        }
        
        /// <summary>
        /// Prints one three-column row per property under a heading naming the project. Its own try
        /// keeps a failure here from stopping the settings, assignments and executables that
        /// follow.
        /// </summary>
        private void PrintControlProjectProperties(Document document, ControlProjectRecord controlProject)
        {
            try
            {
                // Unlike the parameters table, no row is filtered out, so the heading can be
                // written straight away.
                if (controlProject.Properties != null && controlProject.Properties.Any())
                {
                    document.Add(new Paragraph(" "));

                    // properties header
                    PdfPCell cell;
                    PdfPTable subHeaderTable = new PdfPTable(1);
                    cell = new PdfPCell(new Phrase("Properties (" + controlProject.Identifier + ")", subHeaderFont));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = PdfPCell.NO_BORDER;
                    subHeaderTable.AddCell(cell);
                    document.Add(subHeaderTable);

                    // No widths are set, so the three columns share the table width equally.
                    PdfPTable propertyTable = new PdfPTable(3);
                    propertyTable.AddCell(new Phrase("Identifier", font));
                    propertyTable.AddCell(new Phrase("Description", font));
                    propertyTable.AddCell(new Phrase("Controller Family", font));
                    propertyTable.HeaderRows = 1;

                    // Every property yields one row, in list order.
                    foreach (ControlProjectProperty property in controlProject.Properties)
                    {
                        propertyTable.AddCell(new Phrase(property.Identifier, contentFont));
                        propertyTable.AddCell(new Phrase(property.Description, contentFont));
                        propertyTable.AddCell(new Phrase(property.ControllerFamily, contentFont));
                    }

                    document.Add(propertyTable);

                    // Sent after the table is in the document.
                    NotificationHelper.SendNotification("Add", "Report",
                                    String.Format(CultureInfo.InvariantCulture, "Added properties of control project [{0}] to the report", controlProject.Identifier), System.Identifier, false);
                }
            }
            catch (AbortException ae)
            {
                throw ae;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report",
                                        String.Format(CultureInfo.InvariantCulture, "Error occurred while adding properties of control project [{0}] to the report", controlProject.Identifier), System.Identifier, false);
            }
        }
        
        /// <summary>
        /// Prints one five-column row per setting under a heading naming the project; failures
        /// become a warning for this subsection only.
        /// </summary>
        private void PrintControlProjectSettings(Document document, ControlProjectRecord controlProject)
        {
            try
            {
                if (controlProject.Settings != null && controlProject.Settings.Any())
                {
                    document.Add(new Paragraph(" "));

                    // settings header
                    PdfPCell cell;
                    PdfPTable subHeaderTable = new PdfPTable(1);
                    cell = new PdfPCell(new Phrase("Settings (" + controlProject.Identifier + ")", subHeaderFont));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = PdfPCell.NO_BORDER;
                    subHeaderTable.AddCell(cell);
                    document.Add(subHeaderTable);

                    // The five header cells fix the column order for the setting values added
                    // below; as with properties, the columns are of equal width.
                    PdfPTable settingsTable = new PdfPTable(5);
                    settingsTable.AddCell(new Phrase("Container Naming Rules", font));
                    settingsTable.AddCell(new Phrase("Expression Description", font));
                    settingsTable.AddCell(new Phrase("Auto Assignment", font));
                    settingsTable.AddCell(new Phrase("Auto Generation", font));
                    settingsTable.AddCell(new Phrase("Project Analysis", font));
                    settingsTable.HeaderRows = 1;

                    // Each setting value is placed as text in its own cell, in the same order as
                    // the header.
                    foreach (ControlProjectSetting setting in controlProject.Settings)
                    {
                        settingsTable.AddCell(new Phrase(setting.ContainerNamingRules, contentFont));
                        settingsTable.AddCell(new Phrase(setting.ExpressionDescription, contentFont));
                        settingsTable.AddCell(new Phrase(setting.AutoAssignment, contentFont));
                        settingsTable.AddCell(new Phrase(setting.AutoGeneration, contentFont));
                        settingsTable.AddCell(new Phrase(setting.ProjectAnalysis, contentFont));
                    }

                    document.Add(settingsTable);

                    NotificationHelper.SendNotification("Add", "Report",
                                    String.Format(CultureInfo.InvariantCulture, "Added settings of control project [{0}] to the report", controlProject.Identifier), System.Identifier, false);
                }
            }
            catch (AbortException ae)
            {
                throw ae;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report",
                                        String.Format(CultureInfo.InvariantCulture, "Error occurred while adding settings of control project [{0}] to the report", controlProject.Identifier), System.Identifier, false);
            }
        }

        /// <summary>
        /// Prints the assignments table only when the reply asks for assignments; each facet of
        /// each container becomes one seven-column row.
        /// </summary>
        private void PrintControlProjectContainers(Document document, ControlProjectRecord controlProject)
        {
            try
            {
                if (Reply.ProjectReply.ShowControlProjectAssignments && controlProject.Containers != null && controlProject.Containers.Any())
                {
                    // Containers without facets add no rows, so adding the heading and table waits
                    // until a row exists.
                    bool atLeastone = false;

                    // assignment header
                    PdfPCell cell;
                    PdfPTable subHeaderTable = new PdfPTable(1);
                    cell = new PdfPCell(new Phrase("Assignments (" + controlProject.Identifier + ")", subHeaderFont));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = PdfPCell.NO_BORDER;
                    subHeaderTable.AddCell(cell);

                    // assignment table
                    PdfPTable assignmentTable = new PdfPTable(7);
                    assignmentTable.AddCell(new Phrase("Container", font));
                    assignmentTable.AddCell(new Phrase("Instance", font));
                    assignmentTable.AddCell(new Phrase("Instance Template", font));
                    assignmentTable.AddCell(new Phrase("Facet", font));
                    assignmentTable.AddCell(new Phrase("Assignments", font));
                    assignmentTable.AddCell(new Phrase("Generation", font));
                    assignmentTable.AddCell(new Phrase("State", font));
                    assignmentTable.HeaderRows = 1;

                    // Containers whose Facets list is null or empty contribute nothing.
                    foreach (UnityContainer unityContainer in controlProject.Containers)
                    {
                        IList<ControlFacet> facets = unityContainer.Facets;
                        if (facets != null && facets.Any())
                        {
                            atLeastone = true;

                            foreach (ControlFacet facet in facets)
                            {
                                // The container identifier is repeated on every facet row; a
                                // container C1 with facets F1 and F2 gives two rows, both starting
                                // with C1.
                                assignmentTable.AddCell(new Phrase(unityContainer.Identifier, contentFont));
                                assignmentTable.AddCell(new Phrase(facet.InstanceIdentifier, contentFont));
                                assignmentTable.AddCell(new Phrase(facet.InstanceTemplate, contentFont));
                                assignmentTable.AddCell(new Phrase(facet.FacetIdentifier, contentFont));
                                assignmentTable.AddCell(new Phrase(facet.Assignment, contentFont));
                                assignmentTable.AddCell(new Phrase(facet.Generation, contentFont));
                                assignmentTable.AddCell(new Phrase(facet.State, contentFont));
                            }
                        }
                    }

                    // Only now are the spacer, heading and table added, so a project whose
                    // containers all lack facets shows no assignments section.
                    if (atLeastone)
                    {
                        document.Add(new Paragraph(" "));
                        document.Add(subHeaderTable);
                        document.Add(assignmentTable);

                        // The notification speaks of section details although the table lists
                        // assignments.
                        NotificationHelper.SendNotification("Add", "Report",
                                        String.Format(CultureInfo.InvariantCulture, "Added section details for control project [{0}] to the report", controlProject.Identifier), System.Identifier, false);
                    }
                }
            }
            catch (AbortException ae)
            {
                throw ae;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report",
                                        String.Format(CultureInfo.InvariantCulture, "Error occurred while adding section details for control project [{0}] to the report", controlProject.Identifier), System.Identifier, false);
            }
        }
        
        /// <summary>
        /// Prints, for each executable that has at least one non-empty mapping list, a heading
        /// naming the project and executable, followed by its mapping tables. There is no try here,
        /// so a failure ends this project via the per-project catch.
        /// </summary>
        private void PrintControlProjectExecutables(Document document, ControlProjectRecord controlProject)
        {
            if (controlProject.ControlExecutables != null && controlProject.ControlExecutables.Any())
            {
                foreach (ControlExecutable executable in controlProject.ControlExecutables)
                {
                    // An executable with all four mapping lists null or empty produces nothing,
                    // not even its heading.
                    if ((executable.ServiceMappings != null && executable.ServiceMappings.Any()) ||
                        (executable.CommunicationMappings != null && executable.CommunicationMappings.Any()) ||
                        (executable.VariableMappings != null && executable.VariableMappings.Any()) ||
                        (executable.HardwareMappings != null && executable.HardwareMappings.Any()))
                    {
                        document.Add(new Paragraph(" "));

                        // control executable header
                        PdfPCell cell;
                        PdfPTable headerTable = new PdfPTable(1);
                        cell = new PdfPCell(new Phrase("Control Executable: " + controlProject.Identifier + " - " + executable.Identifier, subHeaderFont));
                        cell.HorizontalAlignment = Element.ALIGN_LEFT;
                        cell.Border = PdfPCell.NO_BORDER;
                        headerTable.AddCell(cell);
                        document.Add(headerTable);

                        // The mapping tables are printed in a fixed order: service, communication,
                        // variable, hardware.
                        PrintControlProjectServiceMapping(document, controlProject, executable);
                        PrintControlProjectCommunicationMapping(document, controlProject, executable);
                        PrintControlProjectVariableMapping(document, controlProject, executable);
                        PrintControlProjectHardwareMapping(document, controlProject, executable);
                    }
                }
            }
        }

        /// <summary>
        /// Prints a two-column table pairing each service with its engine for one executable; a
        /// failure marks the report with warnings and lets the remaining mapping tables print.
        /// </summary>
        private void PrintControlProjectServiceMapping(Document document, ControlProjectRecord controlProject, ControlExecutable executable)
        {
            try
            {
                if (executable.ServiceMappings != null && executable.ServiceMappings.Any())
                {
                    document.Add(new Paragraph(" "));

                    // service mapping header
                    PdfPCell cell;
                    PdfPTable subHeaderTable = new PdfPTable(1);
                    cell = new PdfPCell(new Phrase("Service Mappings (" + controlProject.Identifier + " - " + executable.Identifier + ")", subHeaderFont));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = PdfPCell.NO_BORDER;
                    subHeaderTable.AddCell(cell);
                    document.Add(subHeaderTable);

                    // Two columns of equal width; the header row repeats on each page.
                    PdfPTable serviceTable = new PdfPTable(2);
                    serviceTable.AddCell(new Phrase("Service", font));
                    serviceTable.AddCell(new Phrase("Engine", font));
                    serviceTable.HeaderRows = 1;

                    foreach (ControlServiceMapping serviceMapping in executable.ServiceMappings)
                    {
                        serviceTable.AddCell(new Phrase(serviceMapping.Service, contentFont));
                        serviceTable.AddCell(new Phrase(serviceMapping.Engine, contentFont));
                    }

                    document.Add(serviceTable);

                    // The message names both the project and the executable so that multiple
                    // executables of one project can be told apart.
                    NotificationHelper.SendNotification("Add", "Report",
                                    String.Format(CultureInfo.InvariantCulture, "Added service mappings for control project [{0}] executable [{1}] to the report", controlProject.Identifier, executable.Identifier), System.Identifier, false);
                }
            }
            catch (AbortException ae)
            {
                throw ae;
            }
            catch (Exception)
            {
                // Only this mapping table is lost; the caller goes on to the communication,
                // variable and hardware mappings.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report",
                                        String.Format(CultureInfo.InvariantCulture, "Error occurred while adding service mappings for control project [{0}] executable [{1}] to the report", controlProject.Identifier, executable.Identifier), System.Identifier, false);
            }
        }

        #endregion
    }
}
