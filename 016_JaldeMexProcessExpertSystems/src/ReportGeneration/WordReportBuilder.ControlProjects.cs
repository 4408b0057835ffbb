/*
 * Writes the control-project part of a report into a Word document through Office interop, and
 * separately gathers control section participant data. PrintControlProject starts a hidden Word
 * instance, sets up the page, and passes each ControlProjectRecord to PrintControlProjectInfo.
 * That method fans out to the properties, settings, container and executable printers, and the
 * executable printer fans out again to four mapping printers. Every printer skips null or empty
 * input, builds a table with a header row, adds one row per item and logs to
 * ControlProjectNotifications. Failures other than AbortException are absorbed: they set
 * Reply.ReportGeneratedWithWarnings so later sections still print, while AbortException is
 * rethrown outward. PrintControlSectionParticipantReport does not touch Word; it appends
 * broker-supplied lines to Reply.UnityParticipantReports.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using static System.String;
using Application = Microsoft.Office.Interop.Word.Application;
using BreakType = Microsoft.Office.Interop.Word.WdBreakType;
using Document = Microsoft.Office.Interop.Word.Document;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class WordReportBuilder : ReportBuilder
    {
        #region ControlProject Report

        /// <summary>
        /// Does nothing when there are no records, so no file is written in that case. Word and the
        /// document are held in locals declared outside the try so the finally block can quit and
        /// release whatever was actually created. Every record is appended to one document, which
        /// is saved once at filePath after all records are processed.
        /// </summary>
        private void PrintControlProject(string filePath)
        {
            if (ControlProjectRecords != null && ControlProjectRecords.Any())
            {
                // Stays null if starting Word throws, so the finally block skips quitting and
                // releasing it.
                Microsoft.Office.Interop.Word.Application wordApp = null;
                // Stays null if Documents.Add fails, which the finally block checks before
                // releasing it.
                Document document = null;
                // Tracks whether the normal Quit already ran, so the finally block does not call
                // Quit a second time.
                var wordQuit = false;
                try
                {
                    // Create a new instance of Word and start a new document
                    object missingValue = Missing.Value;
                    // Any COM failure while starting Word, here or later in the try, falls to the
                    // generic catch below, which only records a warning.
                    wordApp = new Microsoft.Office.Interop.Word.Application();
                    // Only the document returned from Documents.Add is saved, closed and released below.

                    wordApp.Visible = false;
                    // The interop signature takes ref object parameters, so Missing.Value is
                    // passed for each optional argument to keep Word's defaults.
                    document = wordApp.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref missingValue);
                    SetPageSizeAndOrientation(document);
                    SetPageMargins(document, 0f, 20f, 20f, 0f);

                    // Add page break at the end of the title page
                    document.Words.Last.InsertBreak(BreakType.wdPageBreak);

                    // Written after the page break that ends the title page, before any record
                    // content.
                    SetDomainTitle(document, "Project Domain");
                    // Adds control project records to document under its own heading and title
                    foreach (var record in ControlProjectRecords)
                    {
                        // The try wraps each record on its own, so a failure in one record only
                        // adds a warning and the loop moves on to the next record.
                        try
                        {
                            // Exceptions raised here come mostly from the title or executable
                            // parts, because the property, settings, container and mapping
                            // printers catch their own failures.
                            PrintControlProjectInfo(document, record);
                        }
                        catch (AbortException exception)
                        {
                            // Rethrown so a cancellation escapes this loop and then the outer
                            // catch, which rethrows it again; the finally block still quits Word
                            // on that path.
                            throw exception;
                        }
                        catch (Exception)
                        {
                            // The report is still saved; the flag and the message are the only
                            // trace left by the failed record.
                            Reply.ReportGeneratedWithWarnings = true;
                            // Messages are added to the shared ControlProjectNotifications list in
                            // the order the records and sections are processed.
                            ControlProjectNotifications.Add(
                                $"Error occurred while adding control project [{record.Identifier}] to the report");
                        }
                    }

                    // Saves the word document
                    missingValue = SaveWordDocument(document, filePath, missingValue);

                    // Closes the word document
                    document.Close(Missing.Value, Missing.Value, Missing.Value);

                    // Quit consumes all the resources and clears the cache
                    wordApp.Quit(ref missingValue, ref missingValue, ref missingValue);
                    // Set only after Quit returns. If Save, Close or Quit throws first, the flag
                    // stays false and the finally block quits Word without saving.
                    wordQuit = true;
                }
                catch (AbortException exception)
                {
                    // Lets an abort leave the method after the finally block has cleaned up Word.
                    throw exception;
                }
                catch (Exception)
                {
                    // Mark report with warnings and continue
                    Reply.ReportGeneratedWithWarnings = true;
                    // Reached when setup, saving, closing or quitting fails. The method then
                    // returns normally, and the file at filePath may be missing or incomplete.
                    ControlProjectNotifications.Add(
                        $"Error occurred while adding control project information to the report");
                }
                finally
                {
                    // ReleaseComObject runs whether or not the save succeeded, so the runtime
                    // callable wrappers are dropped on every path. If an exception occurs before
                    // Quit, the Word process is quit here without saving changes.
                    if (document != null) Marshal.ReleaseComObject(document);
                    // The document wrapper has already been released just above; the application
                    // is handled last because Quit still has to be called on it.
                    if (wordApp != null)
                    {
                        // Only true when the try block failed before its own Quit completed.
                        if (!wordQuit)
                        {
                            // Quit is wrapped because Word may already be unusable after the
                            // earlier failure.
                            try
                            {
                                // Discards unsaved changes so the fallback Quit cannot prompt or
                                // write a partial file.
                                object doNotSave = WdSaveOptions.wdDoNotSaveChanges;
                                object missingArg = Missing.Value;
                                // This fallback Quit is the only cleanup call that discards
                                // changes; the normal path saves before it quits.
                                wordApp.Quit(ref doNotSave, ref missingArg, ref missingArg);
                            }
                            catch (COMException)
                            {
                                // Only COMException is caught here; any other exception type
                                // thrown by Quit would leave the finally block and replace the
                                // original outcome.
                                Reply.ReportGeneratedWithWarnings = true;
                            }
                        }
                        // Released on every path where Word was started, after any Quit attempt.
                        Marshal.ReleaseComObject(wordApp);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a record's title only when at least one section below will probably add content.
        /// Because &amp;&amp; binds tighter than ||, ShowControlProjectAssignments gates only the
        /// container test. The container printer also requires at least one facet, so this title
        /// can appear with no assignments table under it. The method has no try, so a failure in
        /// SetTitle or in the executable printer reaches PrintControlProject's per-record catch.
        /// </summary>
        private void PrintControlProjectInfo(Document document, ControlProjectRecord controlProject)
        {
            // Report generated only if info has properties, settings, executables, containers[controlproject assignment]
            if (
                controlProject.Properties != null && controlProject.Properties.Any() ||
                controlProject.Settings != null && controlProject.Settings.Any() ||
                Reply.ProjectReply.ShowControlProjectAssignments &&
                controlProject.Containers != null && controlProject.Containers.Any() ||
                controlProject.ControlExecutables != null && controlProject.ControlExecutables.Any()
                )
            {
                // Main title 
                SetTitle(document, "Control Project: " + controlProject.Identifier);

                // Sub content for each report type called
                PrintControlProjectProperties(document, controlProject);
                // The order of these four calls sets the order of the sections under the record's
                // title. Each section checks its own data again before writing anything.
                PrintControlProjectSettings(document, controlProject);
                // Applies the same assignment flag this method already tested.
                PrintControlProjectContainers(document, controlProject);
                // Has no catch of its own, unlike the three calls above it, so one executable that
                // fails stops the rest of this record's executables.
                PrintControlProjectExecutables(document, controlProject);
            }
        }

        #region Properties
        /// <summary>
        /// Writes a three-column table with one row for each property. The header takes row 1, and
        /// rowNumber moves forward once per Rows.Add, so the n-th property goes in row n+1. For
        /// example, three properties fill rows 2, 3 and 4.
        /// </summary>
        private void PrintControlProjectProperties(Document document, ControlProjectRecord controlProject)
        {
            // Any failure ends this table only. The title and any rows already written stay in the
            // document.
            try
            {
                if (
                    controlProject.Properties != null && controlProject.Properties.Any()
                    )
                {
                    SetTitle(document, "Properties (" + controlProject.Identifier + ")"); // Sub title

                    // The column count must match the number of header strings and the highest
                    // column index passed to AddCell.
                    Table table = GetTable(document, 3); // 3 Columns for table

                    List<string> rows = new List<string>
                    {
                        "Identifier",
                        "Description",
                        "Controller Family"
                    };

                    // Gives the table its header as row 1, which is why data rows start at 2.
                    AddHeaderRow(table, rows); // Add Header Column - first Row

                    // Must start at 2 to stay in step with the row appended on each pass of the
                    // loop below.
                    var rowNumber = 2; //Reserve first row for header

                    // Each pass calls Rows.Add before it fills cells, so the row addressed by
                    // rowNumber exists before AddCell writes to it.
                    foreach (var property in controlProject.Properties)
                    {
                        // Population of table
                        table.Rows.Add();
                        AddCell(table, rowNumber, 1, property.Identifier);
                        AddCell(table, rowNumber, 2, property.Description);
                        AddCell(table, rowNumber, 3, property.ControllerFamily);
                        rowNumber++;
                    }
                    // In Word interop, -1 means true. It marks the header row as a heading row
                    // that repeats at the top of each page when the table spans pages.
                    table.Rows[1].HeadingFormat = -1;
                    // Puts space between this table and the next title.
                    AddNewLine(document);
                    // Logged only once the whole table is built, so a failure partway through
                    // leads only to the error message.
                    ControlProjectNotifications.Add(
                        $"Added properties of control project [{controlProject.Identifier}] to the report");
                }
            }
            catch (AbortException exception)
            {
                // Rethrown so an abort ends the whole report instead of counting as a section
                // warning.
                throw exception;
            }
            catch (Exception)
            {
                // The report is marked as having warnings, but the caller goes on to the next
                // section.
                Reply.ReportGeneratedWithWarnings = true;
                ControlProjectNotifications.Add(
                    $"Error occurred while adding properties of control project [{controlProject.Identifier}] to the report");
            }
        }
        #endregion
        #region Settings
        /// <summary>
        /// Uses the same table pattern as the properties section: five columns, a header in row 1,
        /// and one row per settings entry from row 2 on.
        /// </summary>
        private void PrintControlProjectSettings(Document document, ControlProjectRecord controlProject)
        {
            try
            {
                if (controlProject.Settings != null && controlProject.Settings.Any())
                {
                    SetTitle(document, "Settings (" + controlProject.Identifier + ")"); // Sub title

                    // Five columns, matching the five header strings and AddCell indexes 1 to 5.
                    Table table = GetTable(document, 5); // 5 Columns for table

                    List<string> rows = new List<string>
                    {
                        "Container Naming Rules",
                        "Expression Description",
                        "Auto Assignment",
                        "Auto Generation",
                        "Project Analysis"
                    };

                    AddHeaderRow(table, rows); // Add Header Column - first Row

                    // The header occupies row 1, so data starts at row 2.
                    var rowNumber = 2;

                    foreach (var setting in controlProject.Settings)
                    {
                        // Population of table
                        table.Rows.Add();
                        AddCell(table, rowNumber, 1, setting.ContainerNamingRules);
                        AddCell(table, rowNumber, 2, setting.ExpressionDescription);
                        AddCell(table, rowNumber, 3, setting.AutoAssignment);
                        AddCell(table, rowNumber, 4, setting.AutoGeneration);
                        AddCell(table, rowNumber, 5, setting.ProjectAnalysis);
                        rowNumber++;
                    }
                    // Repeats the header row on each page the table spans.
                    table.Rows[1].HeadingFormat = -1;
                    AddNewLine(document);
                    ControlProjectNotifications.Add(
                        $"Added settings of control project [{controlProject.Identifier}] to the report");
                }
            }
            catch (AbortException exception)
            {
                // Rethrown so an abort ends the whole report.
                throw exception;
            }
            catch (Exception)
            {
                // Only this section is lost; the other sections for the record still run.
                Reply.ReportGeneratedWithWarnings = true;
                ControlProjectNotifications.Add(
                    $"Error occurred while adding settings of control project [{controlProject.Identifier}] to the report");
            }
        }
        #endregion
        #region Sections
        /// <summary>
        /// Runs in two passes. The first checks whether any container has a facet, so no title or
        /// empty table is written when none do. The second writes one row per facet and repeats the
        /// container identifier in column 1. For example, container A with two facets, B with none
        /// and C with one fill rows 2 to 4, and B adds nothing.
        /// </summary>
        private void PrintControlProjectContainers(Document document, ControlProjectRecord controlProject)
        {
            try
            {
                // Checks the user option again here as well as in PrintControlProjectInfo, so this
                // method does nothing when assignments are hidden.
                if (Reply.ProjectReply.ShowControlProjectAssignments &&
                    controlProject.Containers != null && controlProject.Containers.Any())
                {
                    var hasFacets = false;
                    // The foreach casts each element to UnityContainer; an element of another type
                    // throws InvalidCastException, which the generic catch below handles.
                    foreach (UnityContainer unityContainer in controlProject.Containers)
                    {
                        IList<ControlFacet> controlFacets = unityContainer.Facets;
                        if (controlFacets != null && controlFacets.Any())
                        {
                            hasFacets = true;
                            // One facet is enough to decide that the table is needed.
                            break;
                        }
                    }

                    if (hasFacets)
                    {
                        SetTitle(document, "Assignments (" + controlProject.Identifier + ")"); // Sub title

                        // Seven columns: the container identifier followed by six facet fields.
                        Table table = GetTable(document, 7); // 7 Columns for table

                        List<string> rows = new List<string> {
                                "Container",
                                "Instance",
                                "Instance Template",
                                "Facet",
                                "Assignments",
                                "Generation",
                                "State"
                        };
                        AddHeaderRow(table, rows); // Add Header Column - first Row

                        // Counts over all containers together, so rows stay in sequence across
                        // container boundaries.
                        var rowNumber = 2; // Reserve first row for header column

                        foreach (UnityContainer unityContainer in controlProject.Containers)
                        {
                            IList<ControlFacet> controlFacets = unityContainer.Facets;
                            // Containers with null or empty facet lists are skipped and add no
                            // rows.
                            if (controlFacets != null && controlFacets.Any())
                            {
                                foreach (ControlFacet controlFacet in controlFacets)
                                {
                                    // Population of table
                                    table.Rows.Add();
                                    AddCell(table, rowNumber, 1, unityContainer.Identifier);
                                    AddCell(table, rowNumber, 2, controlFacet.InstanceIdentifier);
                                    AddCell(table, rowNumber, 3, controlFacet.InstanceTemplate);
                                    AddCell(table, rowNumber, 4, controlFacet.FacetIdentifier);
                                    AddCell(table, rowNumber, 5, controlFacet.Assignment);
                                    AddCell(table, rowNumber, 6, controlFacet.Generation);
                                    AddCell(table, rowNumber, 7, controlFacet.State);
                                    rowNumber++;
                                }
                            }
                        }
                        // Repeats the header row on each page the table spans.
                        table.Rows[1].HeadingFormat = -1;
                        AddNewLine(document);

                        ControlProjectNotifications.Add(
                            $"Added section details for control project [{controlProject.Identifier}] to the report");
                    }
                }
            }
            catch (AbortException exception)
            {
                // Rethrown so an abort ends the whole report.
                throw exception;
            }
            catch (Exception)
            {
                // Rows already written stay in the table; only the warning and the message record
                // the failure.
                Reply.ReportGeneratedWithWarnings = true;
                ControlProjectNotifications.Add(
                    $"Error occurred while adding section details for control project [{controlProject.Identifier}] to the report");
            }
        }
        #endregion
        #region Executables
        /// <summary>
        /// Each executable gets its own title and mapping tables, but only when at least one of its
        /// four mapping lists has entries. There is no try here, so an exception in the checks or
        /// in SetTitle reaches the caller and skips the remaining executables of this project.
        /// </summary>
        private void PrintControlProjectExecutables(Document document, ControlProjectRecord controlProject)
        {
            if (controlProject.ControlExecutables != null && controlProject.ControlExecutables.Any())
            {
                // If Executables has element then print all the sub mappings
                foreach (ControlExecutable controlExecutable in controlProject.ControlExecutables)
                {
                    // Report generated only if service or comm or variable or hardware mappings are present
                    if (
                        controlExecutable.ServiceMappings != null && controlExecutable.ServiceMappings.Any() ||
                        controlExecutable.CommunicationMappings != null && controlExecutable.CommunicationMappings.Any() ||
                        controlExecutable.VariableMappings != null && controlExecutable.VariableMappings.Any() ||
                        controlExecutable.HardwareMappings != null && controlExecutable.HardwareMappings.Any()
                        )
                    {
                        // Main title
                        SetTitle(document, "Control Executable: " + controlProject.Identifier + " - " + controlExecutable.Identifier);
                        // Sub Content for report generation
                        PrintControlProjectServiceMapping(document, controlProject, controlExecutable);
                        // Like the other mapping printers, this one catches its own errors, so a
                        // failed mapping table does not stop the tables after it.
                        PrintControlProjectCommunicationMapping(document, controlProject, controlExecutable);
                        PrintControlProjectVariableMapping(document, controlProject, controlExecutable);
                        // The four mapping tables appear in this fixed order under each
                        // executable's title.
                        PrintControlProjectHardwareMapping(document, controlProject, controlExecutable);
                    }
                }
            }
        }
        #region Service Mappings
        /// <summary>
        /// Writes a two-column table with one row per service mapping. The list is read before the
        /// try, so an exception from that read is not caught here.
        /// </summary>
        private void PrintControlProjectServiceMapping(Document document, ControlProjectRecord controlProject, ControlExecutable executable)
        {
            var serviceMappings = executable.ServiceMappings;
            try        
            {
                // Report generated only if  mappings are present
                if (
                    serviceMappings != null && serviceMappings.Any()
                    )
                {
                    SetTitle(document, "Service Mappings (" + controlProject.Identifier + " - " + executable.Identifier +")");

                    // Two columns, matching the Service and Engine headers.
                    Table table = GetTable(document, 2);

                    List<string> rows = new List<string>
                    {
                        "Service",
                        "Engine",
                    };

                    AddHeaderRow(table, rows);

                    // Data starts below the header in row 1.
                    var rowNumber = 2;
                    
                    foreach (var mappingValues in serviceMappings)
                    {
                        // Population of table
                        table.Rows.Add();
                        AddCell(table, rowNumber, 1, mappingValues.Service);
                        AddCell(table, rowNumber, 2, mappingValues.Engine);
                        rowNumber++;
                    }
                    table.Rows[1].HeadingFormat = -1;
                    AddNewLine(document);
                    // Uses string.Format with the invariant culture, so the message does not
                    // depend on the current thread culture.
                    ControlProjectNotifications.Add(string.Format(
                        CultureInfo.InvariantCulture,
                        "Added service mappings for control project [{0}] executable [{1}] to the report",
                        controlProject.Identifier, executable.Identifier));
                }
            }
            catch (AbortException exception)
            {
                // Rethrown so an abort ends the whole report.
                throw exception;
            }
            catch (Exception)
            {
                // Only this table is affected; the communication, variable and hardware tables
                // still run.
                Reply.ReportGeneratedWithWarnings = true;
                ControlProjectNotifications.Add(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Error occurred while adding service mappings for control project [{0}] executable [{1}] to the report",
                        controlProject.Identifier, executable.Identifier));
            }
        }
        #endregion
        #region Communication Mappings
        /// <summary>
        /// Writes a seven-column table with one row per communication mapping. It has the same
        /// structure and error handling as the service mapping table.
        /// </summary>
        private void PrintControlProjectCommunicationMapping(Document document, ControlProjectRecord controlProject, ControlExecutable executable)
        {
            var communicationMappings = executable.CommunicationMappings;
            try
            {
                // Report generated only if mappings are present
                if (
                    communicationMappings != null && communicationMappings.Any()
                    )
                {
                    SetTitle(document, "Communication Mappings (" + controlProject.Identifier + " - " + executable.Identifier + ")");

                    // Seven columns, matching the seven header strings.
                    Table table = GetTable(document, 7);

                    List<string> rows = new List<string>
                    {
                        "Communication Instance",
                        "Service",
                        "Client/Server",
                        "Direction",
                        "Description",
                        "Size",
                        "Type"
                    };

                    AddHeaderRow(table, rows);

                    // Data starts at row 2 because the header is row 1.
                    var rowNumber = 2;
                    foreach (var mappingValues in communicationMappings)
                    {
                        // Population of table
                        table.Rows.Add();
                        AddCell(table, rowNumber, 1, mappingValues.CommunicationInstance);
                        AddCell(table, rowNumber, 2, mappingValues.Service);
                        AddCell(table, rowNumber, 3, mappingValues.ClientServer);
                        AddCell(table, rowNumber, 4, mappingValues.Direction);
                        AddCell(table, rowNumber, 5, mappingValues.Description);
                        AddCell(table, rowNumber, 6, mappingValues.Size);
                        AddCell(table, rowNumber, 7, mappingValues.Type);
                        rowNumber++;
                    }
                    table.Rows[1].HeadingFormat = -1;
                    AddNewLine(document);

                    ControlProjectNotifications.Add(string.Format(
                        CultureInfo.InvariantCulture,
                        "Added communication mappings for control project [{0}] executable [{1}] to the report",
                        controlProject.Identifier, executable.Identifier));
                }
            }
            catch (AbortException exception)
            {
                // Rethrown so an abort ends the whole report.
                throw exception;
            }
            catch (Exception)
            {
                // The report is marked as having warnings, and the next mapping table is still
                // attempted.
                Reply.ReportGeneratedWithWarnings = true;
                ControlProjectNotifications.Add(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Error occurred while adding communication mappings for control project [{0}] executable [{1}] to the report",
                        controlProject.Identifier, executable.Identifier));
            }
        }
        #endregion
        #region Variable Mappings
        /// <summary>
        /// Writes a five-column table with one row per variable mapping, in the order of the list.
        /// Its title text is different from the other mapping sections.
        /// </summary>
        private void PrintControlProjectVariableMapping(Document document, ControlProjectRecord controlProject, ControlExecutable executable)
        { 
            var variableMappings = executable.VariableMappings;
            try
            {
                // Report generated only if some mappings are present
                if (
                    variableMappings != null &&
                    variableMappings.Any() 
                    )
                {
                    SetTitle(document, "Variable Mappings Editor (" + controlProject.Identifier + " - " + executable.Identifier + ")");

                    // Five columns, matching the five header strings.
                    Table table = GetTable(document, 5);

                    List<string> rows = new List<string>
                    {
                        "Position",
                        "Identifier",
                        "Type",
                        "Size",
                        "Description"
                    };

                    AddHeaderRow(table, rows);

                    var rowNumber = 2; //Reserve first row for header
                    foreach (var mappingValues in variableMappings)
                    {
                        // Population of table
                        table.Rows.Add();
                        AddCell(table, rowNumber, 1, mappingValues.Position);
                        AddCell(table, rowNumber, 2, mappingValues.Identifier);
                        AddCell(table, rowNumber, 3, mappingValues.Type);
                        AddCell(table, rowNumber, 4, mappingValues.Size);
                        AddCell(table, rowNumber, 5, mappingValues.Description);
                        rowNumber++;
                    }
                    // Repeats the header row on each page the table spans.
                    table.Rows[1].HeadingFormat = -1;
                    AddNewLine(document);
                    ControlProjectNotifications.Add(string.Format(
                        CultureInfo.InvariantCulture,
                        "Added variable mappings for control project [{0}] executable [{1}] to the report",
                        controlProject.Identifier, executable.Identifier));
                }
            }
            catch (AbortException exception)
            {
                // Rethrown so an abort ends the whole report.
                throw exception;
            }
            catch (Exception)
            {
                // Only the variable table is affected; the hardware table is still attempted next.
                Reply.ReportGeneratedWithWarnings = true;
                ControlProjectNotifications.Add(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Error occurred while adding variable mappings for control project [{0}] executable [{1}] to the report",
                        controlProject.Identifier, executable.Identifier));
            }
        }
        #endregion
        #region Hardware Mappings
        /// <summary>
        /// Writes a four-column table with one row per hardware mapping. It is the last table
        /// written for an executable.
        /// </summary>
        private void PrintControlProjectHardwareMapping(Document document, ControlProjectRecord controlProject, ControlExecutable executable)
        {
            var hardwareMappings = executable.HardwareMappings;
            try
            {
                // Report generated only if some mappings are present
                if (
                    hardwareMappings != null && hardwareMappings.Any()
                    )
                {
                    SetTitle(document, "Hardware Mappings (" + controlProject.Identifier + " - " + executable.Identifier + ")");

                    // Four columns, matching the four header strings.
                    Table table = GetTable(document, 4);

                    List<string> rows = new List<string>
                    {
                        "Hardware Instance",
                        "Hardware  Mapping Interface",
                        "Application Instance",
                        "Application Facet"
                    };

                    AddHeaderRow(table, rows);

                    var rowNumber = 2; //Reserve first row for header
                    foreach (var mappingValues in hardwareMappings)
                    {
                        // Population of table
                        table.Rows.Add();
                        AddCell(table, rowNumber, 1, mappingValues.HWInstance);
                        AddCell(table, rowNumber, 2, mappingValues.HWMappingInterface);
                        AddCell(table, rowNumber, 3, mappingValues.AppInstance);
                        AddCell(table, rowNumber, 4, mappingValues.AppFacet);
                        rowNumber++;
                    }
                    // Repeats the header row on each page the table spans.
                    table.Rows[1].HeadingFormat = -1;
                    AddNewLine(document);
                    ControlProjectNotifications.Add(string.Format(
                        CultureInfo.InvariantCulture,
                        "Added hardware mappings for control project [{0}] executable [{1}] to the report",
                        controlProject.Identifier, executable.Identifier));
                }
            }
            catch (AbortException exception)
            {
                // Rethrown so an abort ends the whole report.
                throw exception;
            }
            catch (Exception)
            {
                // The report is marked as having warnings; the caller moves on to the next
                // executable.
                Reply.ReportGeneratedWithWarnings = true;
                ControlProjectNotifications.Add(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Error occurred while adding hardware mappings for control project [{0}] executable [{1}] to the report",
                        controlProject.Identifier, executable.Identifier));
            }
                
        }
        #endregion
        #endregion
        #endregion

        #region ControlSectionReport
        /// <summary>
        /// Collects control section reports for the selected control projects. It runs only when
        /// ProjectReply exists, ShowControlProjectSections is set and at least one record is
        /// selected. Nothing is written to the Word document. Lines are appended to
        /// Reply.UnityParticipantReports, and messages go through NotificationHelper rather than
        /// ControlProjectNotifications.
        /// </summary>
        private void PrintControlSectionParticipantReport()
        {
            if (Reply.ProjectReply != null && Reply.ProjectReply.ShowControlProjectSections &&
                Reply.ProjectReply.SelectedControlProjectRecords != null && Reply.ProjectReply.SelectedControlProjectRecords.Any())
            {
                // Control Section Report only if SelectedControlProjectRecords Exists and ShowControlProjectSections is checked
                foreach (var record in Reply.ProjectReply.SelectedControlProjectRecords)
                {
                    // Each record is handled in its own try, so one failure does not stop the
                    // remaining selections.
                    try
                    {
                        // The report data object for System is looked up on each pass; each lookup
                        // passes the record's Key and the system's namespace.
                        List<string> unityParticipantReport =
                            ReportGeneratorBroker.Instance.GetProjectReportData(System)
                                .GetControlSectionReport(record.Key, System.Namespace);
                        
                        // A null or empty result is treated as a warning, not as a success.
                        if (unityParticipantReport != null && unityParticipantReport.Any())
                        {
                            // Appends rather than replaces, so lines from all selected records
                            // build up in selection order.
                            Reply.UnityParticipantReports.AddRange(unityParticipantReport);
                            NotificationHelper.SendNotification(
                                "Add", 
                                "Report",
                                string.Format(CultureInfo.InvariantCulture,
                                "Successfully generated control section report for control project [{0}]",
                                record.Identifier),
                                System.Identifier,
                                false);
                        }
                        else
                        {
                            // No lines are added for this record, but the report is marked as
                            // having warnings.
                            Reply.ReportGeneratedWithWarnings = true;
                            NotificationHelper.SendNotification(
                                "Add",
                                "Report",
                                string.Format(CultureInfo.InvariantCulture,
                                "Unable to generate control section report for control project [{0}]",
                                record.Identifier),
                                System.Identifier,
                                false);
                        }
                    }
                    catch (AbortException exception)
                    {
                        // Rethrown so an abort stops processing the remaining records.
                        throw exception;
                    }
                    catch (Exception)
                    {
                        // Mark report with warnings and continue
                        Reply.ReportGeneratedWithWarnings = true;
                        // A failed lookup is handled like an empty result, except for the wording
                        // of the message.
                        NotificationHelper.SendNotification(
                            "Add",
                            "Report",
                            string.Format(CultureInfo.InvariantCulture,
                                "Error occurred while generating control section report for control project [{0}]",
                                record.Identifier),
                            System.Identifier,
                            false);
                    }
                }
            }
        }

        #endregion
    }
}
