/*
 * Builds the application-domain sections of a Word report and gathers project records for the
 * project sections. Each Print method writes one section (instances, interface links, asset
 * workspaces or modified parameters) into its own hidden Word document saved at the given path.
 * Each one runs the same steps: check the data in Reply, start an invisible Word instance, add a
 * blank document, set the page, optionally add a page break and domain heading, add a title and a
 * header row, append one table row per record, save, close and quit. Any failure other than
 * AbortException becomes a report warning plus a notification, and the finally block releases the
 * COM objects. The Fetch methods fill ControlProjectRecords and SupervisionProjectRecords through
 * the report broker and record a warning for each project that cannot be loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Globalization;
using Microsoft.Office.Interop.Word;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationServices.Environment;
using JaldeMex.ProcessExpert.FoundationServices.License;


namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    /// <summary>
    /// Report Builder tailored for Word Documents
    /// </summary>
    public partial class WordReportBuilder : ReportBuilder
    {
        #region Application Methods

        #region Application Instance Printing

        /// <summary>
        /// Prints application instance information
        /// </summary>
        /// <param name="filePath">file path to print application instances</param>
        private void PrintApplicationInstances(string filePath)
        {
            // Nothing is created, saved or reported unless at least one instance is selected, so
            // an empty selection leaves no file at filePath and adds no notification.
            if (Reply.ApplicationReply != null && Reply.ApplicationReply.SelectedInstanceRecords != null &&
                Reply.ApplicationReply.SelectedInstanceRecords.Any())
            {
                // Both COM references are declared outside the try so that the finally block can
                // reach them when Word start-up, table building or saving throws part-way.
                Microsoft.Office.Interop.Word.Application application = null;
                Document document = null;

                try
                {
                    // Missing.Value fills the optional COM parameters of Documents.Add, Rows.Add
                    // and Quit, which are passed by ref and so need a variable rather than a
                    // literal.
                    object missingValue = Missing.Value;

                    // Create Word application
                    application = new Microsoft.Office.Interop.Word.Application { Visible = false };

                    // Create new document
                    document = application.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref missingValue);

                    // Set page size and orientation
                    SetPageSizeAndOrientation(document);

                    // Set page margins
                    SetPageMargins(document, 0f, 20f, 20f, 0f);

                    // The domain page break and heading are written here only when no selected
                    // instance has modified parameters and no folder is selected. When any
                    // instance has modified parameters, PrintParameters always writes that break
                    // and heading itself.
                    if (!Reply.ApplicationReply.SelectedInstanceRecords.Any(x => x.ModifiedParameters != null && x.ModifiedParameters.Any()))
                    {
                        if (Reply.ApplicationReply.SelectedFolderRecords == null || !Reply.ApplicationReply.SelectedFolderRecords.Any())
                        {
                            document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);
                            SetDomainTitle(document, "Application Domain");
                        }
                    }

                    // This title and the table are written whether or not the domain heading was
                    // added above.
                    SetTitle(document, "Instances");

                    // Create new application instance table
                    Table table = GetTable(document, 6);

                    // Add header row
                    List<string> headerRows = new List<string>
                    {
                        "Instance Identifier",
                        "Location",
                        "Template Identifier",
                        "Template Version",
                        "Description",
                        "Area"
                    };
                    AddHeaderRow(table, headerRows);

                    // Word table rows are numbered from 1 and row 1 holds the header, so data
                    // starts at row 2. The counter moves in step with Rows.Add, so row N always
                    // exists before AddCell writes to it.
                    int currentRow = 2;

                    foreach (ApplicationInstanceInfo instance in Reply.ApplicationReply.SelectedInstanceRecords)
                    {
                        // A row is appended before its cells are filled. Skipping this step would
                        // make AddCell target a row index past the end of the table.
                        table.Rows.Add(ref missingValue);

                        // Location is FullPath up to its last backslash. For example,
                        // "Plant\Line1\Pump7" gives "Plant\Line1". If FullPath has no backslash,
                        // LastIndexOf returns -1, Substring throws, and the general catch below
                        // turns the whole section into a warning.
                        string location = instance.FullPath.Substring(0, instance.FullPath.LastIndexOf("\\"));

                        // Fill row
                        AddCell(table, currentRow, 1, instance.Identifier);
                        AddCell(table, currentRow, 2, location);
                        AddCell(table, currentRow, 3, instance.TemplateIdentifier);
                        AddCell(table, currentRow, 4, instance.TemplateVersion);
                        AddCell(table, currentRow, 5, instance.Description);
                        AddCell(table, currentRow, 6, instance.Area);

                        currentRow++;
                    }

                    // In Word interop, -1 is the COM value for true. It marks row 1 as a heading
                    // row, so Word repeats it at the top of each page the table spans.
                    table.Rows[1].HeadingFormat = -1;

                    ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added selected application instances to the report"));

                    // Save document
                    missingValue = SaveWordDocument(document, filePath, missingValue);

                    // After saving, the document is closed before Word quits. The wrapper is still
                    // released in finally because document stays non-null.
                    document.Close();

                    // On success Word is quit and released here and application is set to null, so
                    // the finally block only releases the document and does not quit Word a second
                    // time.
                    application.Application.Quit(ref missingValue, ref missingValue, ref missingValue);
                    Marshal.ReleaseComObject(application);
                    application = null;
                }
                catch (AbortException abortException)
                {
                    // AbortException is re-thrown so that a cancellation stops report generation
                    // instead of being downgraded to a warning like the other exceptions.
                    throw abortException;
                }
                catch (Exception)
                {
                    // Any other failure leaves this section out of the report but lets generation
                    // continue. The flag marks the whole report as produced with warnings, and the
                    // notification says which section failed.
                    Reply.ReportGeneratedWithWarnings = true;
                    ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding selected application instances to the report"));
                }
                finally
                {
                    // Runs on success and on failure. The document wrapper is released even though
                    // Close was called, because closing does not free the runtime wrapper.
                    if (document != null)
                    {
                        Marshal.ReleaseComObject(document);
                    }

                    // application is non-null here only when the try block did not reach its own
                    // Quit, that is, after an exception. QuitWord shuts down the hidden Word
                    // process so that it is not left running.
                    if (application != null)
                    {
                        QuitWord(application);

                        Marshal.ReleaseComObject(application);
                    }
                }
            }
        }

        #endregion

        #region Interface Links Printing

        /// <summary>
        /// Adds interface links table
        /// </summary>
        /// <param name="filePath">file path to print report</param>
        private void PrintInterfaceLinks(string filePath)
        {
            // The section is written only when the reply asks for interface links and a selection
            // exists. The inner check below then requires at least one instance to have a
            // non-empty link list.
            if (Reply.ApplicationReply != null && Reply.ApplicationReply.ShowInterfaceLinks && Reply.ApplicationReply.SelectedInstanceRecords != null)
            {
                if (Reply.ApplicationReply.SelectedInstanceRecords.Any(x => x.InterfaceLinks != null && x.InterfaceLinks.Any()))
                {
                    Microsoft.Office.Interop.Word.Application application = null;
                    Document document = null;

                    try
                    {
                        object missingValue = Missing.Value;

                        // Create Word application
                        application = new Microsoft.Office.Interop.Word.Application { Visible = false };

                        // Create new document
                        document = application.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref missingValue);

                        // Set page size and orientation
                        SetPageSizeAndOrientation(document);

                        // Set page margins
                        SetPageMargins(document, 0f, 20f, 20f, 0f);

                        // Set when an instance contributes link rows, and used to decide whether
                        // the success notification is added.
                        bool foundAnyInterface = false;

                        SetTitle(document, "Interface Links");

                        // Create new interface link table
                        Table table = GetTable(document, 4);

                        // Add header row
                        List<string> headerRows = new List<string>
                        {
                            "Source Instance Identifier",
                            "Source Interface Identifier",
                            "Destination Instance Identifier",
                            "Destination Interface Identifier"
                        };

                        AddHeaderRow(table, headerRows);

                        int currentRow = 2;

                        // Rows are flattened across instances: each link of each selected instance
                        // becomes one row. For example, instances with 2 and 3 links give rows 2
                        // to 6 under the header.
                        foreach (ApplicationInstanceInfo applicationInstanceInfo in Reply.ApplicationReply.SelectedInstanceRecords)
                        {
                            // Instances with a null or empty link list add no rows.
                            if (applicationInstanceInfo.InterfaceLinks != null && applicationInstanceInfo.InterfaceLinks.Any())
                            {
                                foundAnyInterface = true;

                                foreach (InterfaceLink interfaceLink in applicationInstanceInfo.InterfaceLinks)
                                {
                                    table.Rows.Add(ref missingValue);

                                    // Fill row
                                    AddCell(table, currentRow, 1, interfaceLink.SourceInstanceName);
                                    AddCell(table, currentRow, 2, interfaceLink.SourceInterfaceIdentifier);
                                    AddCell(table, currentRow, 3, interfaceLink.DestinationInstanceName);
                                    AddCell(table, currentRow, 4, interfaceLink.DestinationInterfaceIdentifier);

                                    currentRow++;
                                }
                            }
                        }

                        // Row 1 is marked as a repeating heading row, the same way as in
                        // PrintApplicationInstances.
                        table.Rows[1].HeadingFormat = -1;

                        // The success notification is added only after at least one link row has
                        // been written.
                        if (foundAnyInterface)
                        {
                            ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added interface links to the report"));
                        }

                        // Save document
                        missingValue = SaveWordDocument(document, filePath, missingValue);

                        document.Close();

                        application.Application.Quit(ref missingValue, ref missingValue, ref missingValue);
                        Marshal.ReleaseComObject(application);
                        application = null;
                    }
                    catch (AbortException abortException)
                    {
                        throw abortException;
                    }
                    catch (Exception)
                    {
                        Reply.ReportGeneratedWithWarnings = true;
                        ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding interface links to the report"));
                    }
                    finally
                    {
                        if (document != null)
                        {
                            Marshal.ReleaseComObject(document);
                        }

                        if (application != null)
                        {
                            QuitWord(application);

                            Marshal.ReleaseComObject(application);
                        }
                    }
                }
            }
        }

        #endregion

        #region Asset Workspace Printing

        /// <summary>
        /// Prints asset workspace information
        /// </summary>
        /// <param name="filePath">file path to print asset workspace</param>
        private void PrintAssetWorkspaces(string filePath)
        {
            // This section needs both the ShowAssetWorkSpaces flag and a non-empty workspace
            // selection. Otherwise no document is created.
            if (Reply.ApplicationReply != null && Reply.ApplicationReply.ShowAssetWorkSpaces && Reply.ApplicationReply.SelectedWorkSpaceRecords != null &&
                Reply.ApplicationReply.SelectedWorkSpaceRecords.Any())
            {
                Microsoft.Office.Interop.Word.Application application = null;
                Document document = null;

                try
                {
                    object missingValue = Missing.Value;

                    // Create Word application
                    application = new Microsoft.Office.Interop.Word.Application { Visible = false };

                    // Create new document
                    document = application.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref missingValue);

                    // Set page size and orientation
                    SetPageSizeAndOrientation(document);

                    // Set page margins
                    SetPageMargins(document, 0f, 20f, 20f, 0f);

                    // The domain page break and heading are added only when neither folders nor
                    // instances are selected.
                    if (Reply.ApplicationReply.SelectedFolderRecords == null || !Reply.ApplicationReply.SelectedFolderRecords.Any())
                    {
                        if (Reply.ApplicationReply.SelectedInstanceRecords == null || !Reply.ApplicationReply.SelectedInstanceRecords.Any())
                        {
                            document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);
                            SetDomainTitle(document, "Application Domain");
                        }
                    }

                    SetTitle(document, "Workspaces");

                    // Create new asset workspace table
                    Table table = GetTable(document, 6);

                    // Add header row
                    List<string> headerRows = new List<string>
                    {
                        "WorkSpace Identifier",
                        "Location",
                        "Instance Identifier",
                        "Template Identifier",
                        "Hide Disabled",
                        "Hide Unbound"
                    };

                    AddHeaderRow(table, headerRows);

                    int currentRow = 2;

                    // Each workspace contributes one row per application instance it contains. A
                    // workspace with no instances still gets a single row, so that it appears in
                    // the table.
                    foreach (AssetWorkSpace assetWorkSpace in Reply.ApplicationReply.SelectedWorkSpaceRecords)
                    {
                        IList<ApplicationInstanceInfo> applicatinInstances = assetWorkSpace.ApplicationInstances;

                        // A null or empty instance list takes the else branch, which writes the
                        // workspace identifier and location with the four instance columns left
                        // blank.
                        if (applicatinInstances != null && applicatinInstances.Any())
                        {
                            foreach (ApplicationInstanceInfo applicationInstance in applicatinInstances)
                            {
                                table.Rows.Add(ref missingValue);

                                // Fill row
                                AddCell(table, currentRow, 1, assetWorkSpace.Identifier);
                                AddCell(table, currentRow, 2, assetWorkSpace.Location);
                                AddCell(table, currentRow, 3, applicationInstance.Identifier);
                                AddCell(table, currentRow, 4, applicationInstance.TemplateIdentifier);
                                // Convert.ToString on the two filter flags writes "True" or
                                // "False" into the Hide Disabled and Hide Unbound columns.
                                AddCell(table, currentRow, 5, Convert.ToString(applicationInstance.IsDisabledFiltered));
                                AddCell(table, currentRow, 6, Convert.ToString(applicationInstance.IsUnlinkedFiltered));

                                currentRow++;
                            }
                        }
                        else
                        {
                            // This single row for an empty workspace keeps currentRow in step with
                            // the table, just as the per-instance rows do.
                            table.Rows.Add(ref missingValue);

                            // Fill row
                            AddCell(table, currentRow, 1, assetWorkSpace.Identifier);
                            AddCell(table, currentRow, 2, assetWorkSpace.Location);
                            AddCell(table, currentRow, 3, string.Empty);
                            AddCell(table, currentRow, 4, string.Empty);
                            AddCell(table, currentRow, 5, string.Empty);
                            AddCell(table, currentRow, 6, string.Empty);

                            currentRow++;
                        }

                        // One notification is added per workspace, whatever number of rows it
                        // produced. If a later workspace fails, the notifications for earlier ones
                        // remain even though the catch drops the whole section.
                        ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added details of asset workspace [{0}] to the report", assetWorkSpace.Identifier));
                    }

                    table.Rows[1].HeadingFormat = -1;

                    // Save document
                    missingValue = SaveWordDocument(document, filePath, missingValue);

                    document.Close();

                    application.Application.Quit(ref missingValue, ref missingValue, ref missingValue);
                    Marshal.ReleaseComObject(application);
                    application = null;
                }
                catch (AbortException abortException)
                {
                    throw abortException;
                }
                catch (Exception)
                {
                    Reply.ReportGeneratedWithWarnings = true;
                    ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of asset workspace to the report"));
                }
                finally
                {
                    if (document != null)
                    {
                        Marshal.ReleaseComObject(document);
                    }

                    if (application != null)
                    {
                        QuitWord(application);

                        Marshal.ReleaseComObject(application);
                    }
                }
            }
        }

        #endregion

        #region Modified Parameter Printing

        /// <summary>
        /// Adds modified parameter information
        /// </summary>
        /// <param name="filePath">file path to print report</param>
        private void PrintParameters(string filePath)
        {
            // Requires the ShowParameters flag and a selection. The next check also requires at
            // least one instance with a non-empty ModifiedParameters list, so this document exists
            // only when there is a parameter to show.
            if (Reply.ApplicationReply != null && Reply.ApplicationReply.ShowParameters && Reply.ApplicationReply.SelectedInstanceRecords != null)
            {
                if (Reply.ApplicationReply.SelectedInstanceRecords.Any(x => x.ModifiedParameters != null && x.ModifiedParameters.Any()))
                {
                    Microsoft.Office.Interop.Word.Application application = null;
                    Document document = null;

                    try
                    {
                        object missingValue = Missing.Value;

                        // Create Word application
                        application = new Microsoft.Office.Interop.Word.Application { Visible = false };

                        // Create new document
                        document = application.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref missingValue);

                        // Set page size and orientation
                        SetPageSizeAndOrientation(document);

                        // Set page margins
                        SetPageMargins(document, 0f, 20f, 20f, 0f);

                        bool foundAnyParameter = false;

                        // Unlike the other sections, this one adds the page break and domain
                        // heading without any condition. PrintApplicationInstances relies on this:
                        // it skips its own heading when any instance has modified parameters.
                        document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);
                        SetDomainTitle(document, "Application Domain");
                        SetTitle(document, "Modified Parameters");

                        // Create new parameters table
                        Table table = GetTable(document, 7);

                        // Add header row
                        List<string> headerRows = new List<string>
                        {
                            "Instance Identifier",
                            "Location",
                            "Template Identifier",
                            "Template Version",
                            "Description",
                            "Area",
                            "Parameters"
                        };

                        AddHeaderRow(table, headerRows);

                        int currentRow = 2;

                        foreach (ApplicationInstanceInfo instance in Reply.ApplicationReply.SelectedInstanceRecords)
                        {
                            // Only instances that have modified parameters get a row. Instances
                            // without any are skipped and do not advance currentRow.
                            if (instance.ModifiedParameters != null && instance.ModifiedParameters.Any())
                            {
                                foundAnyParameter = true;

                                table.Rows.Add(ref missingValue);

                                // Location is taken as in PrintApplicationInstances, up to the
                                // last backslash of FullPath, with the same exception path when no
                                // backslash is present.
                                string location = instance.FullPath.Substring(0, instance.FullPath.LastIndexOf("\\"));

                                // Fill row
                                AddCell(table, currentRow, 1, instance.Identifier);
                                AddCell(table, currentRow, 2, location);
                                AddCell(table, currentRow, 3, instance.TemplateIdentifier);
                                AddCell(table, currentRow, 4, instance.TemplateVersion);
                                AddCell(table, currentRow, 5, instance.Description);
                                AddCell(table, currentRow, 6, instance.Area);

                                // All modified parameters of the instance are packed into the
                                // single Parameters cell, one "Name=...; Category=...;
                                // Description=...; Value=...; " block per parameter.
                                global::System.Text.StringBuilder parameters = new global::System.Text.StringBuilder();

                                for (int index = 0; index < instance.ModifiedParameters.Count; index++)
                                {
                                    ApplicationInstanceParameter parameter = instance.ModifiedParameters[index];

                                    // Null entries in the parameter list are skipped and add
                                    // nothing to the cell.
                                    if (parameter != null)
                                    {
                                        parameters.Append("Name=" + parameter.Name + "; ");
                                        parameters.Append("Category=" + parameter.Category + "; ");
                                        parameters.Append("Description=" + parameter.Description + "; ");
                                        parameters.Append("Value=" + parameter.Value + "; ");

                                        // Blocks are separated by "\n\n", which is not appended
                                        // after the last index. For example, two parameters give
                                        // "Name=A; ... Value=1; " followed by a blank line and
                                        // "Name=B; ... Value=2; ".
                                        if (index != instance.ModifiedParameters.Count - 1)
                                        {
                                            parameters.Append("\n\n");
                                        }
                                    }
                                }

                                // Convert.ToString on the StringBuilder yields its accumulated
                                // text, which becomes the seventh cell.
                                AddCell(table, currentRow, 7, Convert.ToString(parameters));

                                currentRow++;
                            }
                        }

                        table.Rows[1].HeadingFormat = -1;

                        if (foundAnyParameter)
                        {
                            ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added modified parameters information to the report"));
                        }

                        // Save document
                        missingValue = SaveWordDocument(document, filePath, missingValue);

                        document.Close();

                        application.Application.Quit(ref missingValue, ref missingValue, ref missingValue);
                        Marshal.ReleaseComObject(application);
                        application = null;
                    }
                    catch (AbortException abortException)
                    {
                        throw abortException;
                    }
                    catch (Exception)
                    {
                        Reply.ReportGeneratedWithWarnings = true;
                        ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding modified parameters information to the report"));
                    }
                    finally
                    {
                        if (document != null)
                        {
                            Marshal.ReleaseComObject(document);
                        }

                        if (application != null)
                        {
                            QuitWord(application);

                            Marshal.ReleaseComObject(application);
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Project Methods
        
        #region Project Information Fetching

        /// <summary>
        /// Gets or sets control project record details
        /// </summary>
        public IList<ControlProjectRecord> ControlProjectRecords { get; set; }

        /// <summary>
        /// Gets or sets supervision project record details
        /// </summary>
        public IList<SupervisionProjectRecord> SupervisionProjectRecords { get; set; }

        /// <summary>
        /// Fetches control and supervision project information
        /// </summary>
        private void FetchProjectInfo()
        {
            // Both fetches dereference Reply.ProjectReply without their own null check, so they
            // must only be reached through this guard.
            if (Reply.ProjectReply != null)
            {
                // Fetch control project information
                FetchControlProjectInfo();

                // Fetch supervision project information
                FetchSupervisionProjectInfo();
            }
        }

        /// <summary>
        /// Fetches control project information
        /// </summary>
        private void FetchControlProjectInfo()
        {
            // With no selected control projects, ControlProjectRecords is left as it was and is
            // not replaced with an empty list.
            if (Reply.ProjectReply.SelectedControlProjectRecords != null && Reply.ProjectReply.SelectedControlProjectRecords.Any())
            {
                // A new list is created each time there is a selection, so records from an earlier
                // fetch are not carried over.
                ControlProjectRecords = new List<ControlProjectRecord>();

                foreach (ControlProjectRecord cpr in Reply.ProjectReply.SelectedControlProjectRecords)
                {
                    try
                    {
                        // Each project is loaded by its Key within the system's Namespace, and the
                        // result is cast to ControlProjectRecord. Identifier is used only in the
                        // messages.
                        ControlProjectRecord controlProjectRecord = ((ControlProjectRecord)ReportGeneratorBroker.Instance.GetProjectReportData(System).GetControlProject(cpr.Key, System.Namespace));

                        // A null result is handled like a failed fetch: that project is left out,
                        // the report is flagged as having warnings and the next project is still
                        // processed.
                        if (controlProjectRecord != null)
                        {
                            ControlProjectRecords.Add(controlProjectRecord);
                        }
                        else
                        {
                            Reply.ReportGeneratedWithWarnings = true;
                            ControlProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding control project [{0}] to the report", cpr.Identifier));
                        }
                    }
                    catch (AbortException abortException)
                    {
                        // Cancellation is propagated at once and ends the loop. Projects fetched
                        // before it stay in ControlProjectRecords.
                        throw abortException;
                    }
                    catch (Exception)
                    {
                        // Any other exception affects only this project. Later projects are still
                        // fetched, so a single bad key does not drop the other control projects
                        // from the report.
                        Reply.ReportGeneratedWithWarnings = true;
                        ControlProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding control project [{0}] to the report", cpr.Identifier));
                    }
                }
            }
        }
        
        /// <summary>
        /// Fetches supervision project information
        /// </summary>
        private void FetchSupervisionProjectInfo()
        {
            // Works the same way as FetchControlProjectInfo, but for supervision projects. Without
            // a selection, SupervisionProjectRecords keeps its earlier value.
            if (Reply.ProjectReply.SelectedSupervisionProjectRecords != null && Reply.ProjectReply.SelectedSupervisionProjectRecords.Any())
            {
                // The list is rebuilt on every fetch that has a selection, so it holds only the
                // projects loaded successfully in this call.
                SupervisionProjectRecords = new List<SupervisionProjectRecord>();

                foreach (SupervisionProjectRecord spr in Reply.ProjectReply.SelectedSupervisionProjectRecords)
                {
                    try
                    {
                        // The lookup uses the project's Key and the system Namespace. A null
                        // result or an exception adds a warning and a supervision notification
                        // that names spr.Identifier, and the loop then continues with the next
                        // project.
                        SupervisionProjectRecord supervisionProjectRecord = ((SupervisionProjectRecord)ReportGeneratorBroker.Instance.GetProjectReportData(System).GetSupervisionProject(spr.Key, System.Namespace));

                        if (supervisionProjectRecord != null)
                        {
                            SupervisionProjectRecords.Add(supervisionProjectRecord);
                        }
                        else
                        {
                            Reply.ReportGeneratedWithWarnings = true;
                            SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding supervision project [{0}] to the report", spr.Identifier));
                        }
                    }
                    catch (AbortException abortException)
                    {
                        throw abortException;
                    }
                    catch (Exception)
                    {
                        Reply.ReportGeneratedWithWarnings = true;
                        SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding supervision project [{0}] to the report", spr.Identifier));
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
