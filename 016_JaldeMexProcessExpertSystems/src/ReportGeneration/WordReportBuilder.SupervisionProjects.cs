/*
 * Writes the selected supervision projects into one hidden Word document, saves it to the given
 * path and shuts Word down. PrintSupervisionProject owns the Word application and document. It
 * hands the document down a chain of Print methods: project, then its page containers and
 * clusters, then each cluster's tag containers, clients, alarm servers and report servers, with
 * trend and IO servers last. Each section method adds a title, a table whose row 1 is the header
 * and a trailing new line. Failures are caught at project or section level, set
 * Reply.ReportGeneratedWithWarnings and add to SupervisionProjectNotifications, so the rest of the
 * report still prints. AbortException is always rethrown to stop the whole report.
 */
using Microsoft.Office.Interop.Word;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static Microsoft.Office.Interop.Word.WdBreakType;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class WordReportBuilder : ReportBuilder
    {
        #region Supervision Project

        /// <summary>
        /// Prints all the currently selected supervision project to an MS Word document.
        /// </summary>
        /// <param name="filePath">The file path of the document to create and print content to.</param>
        private void PrintSupervisionProject(string filePath)
        {
            // A null or empty record list returns at once, so Word is never started and no file is
            // written.
            if (SupervisionProjectRecords != null && SupervisionProjectRecords.Any())
            {
                // These are declared outside the try so the finally block can quit and release
                // whatever was created before a failure. wordQuit records whether the normal Quit
                // call completed.
                Microsoft.Office.Interop.Word.Application wordApplication = null;
                Microsoft.Office.Interop.Word.Document document = null;
                bool wordQuit = false;
                try
                {
                    // Missing.Value is passed by reference for each optional COM parameter that
                    // Word should treat as not supplied.
                    object missingValue = global::System.Reflection.Missing.Value;
                    wordApplication = new Microsoft.Office.Interop.Word.Application();
                    wordApplication.Visible = false;

                    // The document that is saved and closed later is the one returned by
                    // Documents.Add.
                    document = wordApplication.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref missingValue);
                    // Page size, orientation and margins are set on the empty document before any
                    // content is added, so every section printed below uses this layout.
                    SetPageSizeAndOrientation(document);
                    SetPageMargins(document, 0f, (float)20, (float)20, 0f);
                    // The page break and domain title are written here only when there are no
                    // control project records.
                    if (ControlProjectRecords == null || !ControlProjectRecords.Any())
                    {
                        document.Words.Last.InsertBreak(wdPageBreak);
                        SetDomainTitle(document, "Project Domain"); // no project identifier so just create title for a supervision project
                    }
                    // Go thru each Supervision project and print it to the end of the same WORD document.
                    foreach (SupervisionProjectRecord supervisionProject in SupervisionProjectRecords)
                    {
                        // Each project has its own try, so one failing project adds a warning
                        // naming its identifier and the loop moves on to the next. Content that
                        // project already wrote stays in the document.
                        try
                        {
                            PrintSupervisionProjectInfo(document, supervisionProject);
                        }
                        catch (AbortException ex)
                        {
                            // AbortException escapes the loop and reaches the outer handler, which
                            // rethrows it again. The finally block still quits Word, and the
                            // document is not saved.
                            throw ex;
                        }
                        catch (Exception)
                        {
                            Reply.ReportGeneratedWithWarnings = true;
                            SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding supervision project [{0}] to the report", supervisionProject.Identifier));

                        }
                    }
                    // The value SaveWordDocument returns replaces missingValue and is what gets
                    // passed by reference to Quit below.
                    missingValue = SaveWordDocument(document, filePath, missingValue);
                    // Close comes before Quit, and wordQuit is set only after Quit returns. If
                    // Close or Quit throws, wordQuit stays false and the finally block calls
                    // QuitWord.
                    document.Close();
                    wordApplication.Application.Quit(ref missingValue, ref missingValue, ref missingValue);
                    // Setting this flag stops the finally block from quitting Word a second time.
                    wordQuit = true;
                }
                catch (AbortException ex)
                {
                    // The abort is rethrown to the caller after the finally block runs its
                    // cleanup.
                    throw ex;
                }
                catch (Exception)
                {
                    // Any failure outside the per-project handling, such as starting Word, adding
                    // the document or saving, lands here. Close and Quit are skipped on this
                    // path; the finally block quits Word without saving.
                    Reply.ReportGeneratedWithWarnings = true;
                    // This message carries no project identifier because the failure is not tied
                    // to a single project.
                    SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding supervision project information to the report"));
                }
                finally
                {
                    // Word is shut down without saving if it was not already quit above.
                    if (!wordQuit)
                    {
                        // wordApplication can still be null here when the Application constructor
                        // itself threw.
                        QuitWord(wordApplication);
                    }

                    // The document reference is released before the application reference. Each is
                    // checked for null because creation may have failed part way.
                    if (document != null)
                        global::System.Runtime.InteropServices.Marshal.ReleaseComObject(document);

                    if (wordApplication != null)
                        global::System.Runtime.InteropServices.Marshal.ReleaseComObject(wordApplication);
                }
            }
        }

        /// <summary>
        /// Prints all the info regarding the supervision project to an MS Word document.
        /// </summary>
        /// <param name="document">The document to print content to.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        private void PrintSupervisionProjectInfo(Microsoft.Office.Interop.Word.Document document, SupervisionProjectRecord supervisionProject)
        {
            // The project heading is written when at least one of page containers, clusters or
            // executables is non-empty. For example, a project with only page containers and
            // ShowSupProjectGenies off still gets its heading, but the genies section below adds
            // nothing under it.
            if ((supervisionProject.PageContainers != null && supervisionProject.PageContainers.Any()) || ((supervisionProject.Clusters != null && supervisionProject.Clusters.Any()) || ((supervisionProject.SupervisionExecutables != null) && (supervisionProject.SupervisionExecutables.Any()))))
            {
                SetTitle(document, "Supervision Project: " + supervisionProject.Identifier);

                // The order of these three calls fixes the order of the sections under the project
                // heading.
                PrintSupervisionProjectPageContainers(document, supervisionProject);
                PrintSupervisionProjectClusters(document, supervisionProject);
                PrintSupervisionProjectExecutables(document, supervisionProject);
            }
        }

        /// <summary>
        /// Prints the page containers info regarding the supervision project to an MS Word document.
        /// </summary>
        /// <param name="document">The document to print content to.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        private void PrintSupervisionProjectPageContainers(Microsoft.Office.Interop.Word.Document document, SupervisionProjectRecord supervisionProject)
        {
            // The whole genies section is guarded by one try. A failure part way leaves any rows
            // already written in the document and records a warning for this project.
            try
            {
                if ((supervisionProject.PageContainers != null) && (supervisionProject.PageContainers.Any()))
                {
                    // A first pass checks whether any container would produce at least one row.
                    // This way the title and table are created only when they will have content.
                    // When ShowSupProjectGenies is false the section is skipped entirely.
                    bool geniesRequired = false;
                    foreach (SupervisionPageContainer pageContainer in supervisionProject.PageContainers)
                    {
                        if (Reply.ProjectReply.ShowSupProjectGenies && pageContainer.Facets != null && pageContainer.Facets.Any())
                        {
                            geniesRequired = true;
                            break;
                        }
                    }
                    if (geniesRequired)
                    {
                        SetTitle(document, "Genies (" + supervisionProject.Identifier + ")");

                        // The table has seven columns, matching the seven header names below and
                        // the column indexes 1 to 7 used in AddCell.
                        Microsoft.Office.Interop.Word.Table table = GetTable(document, 7);
                        //Add header row name
                        List<string> headerList = new List<string>
                        {
                            "Container", "Instance", "Instance Template", "Facet", "Assignments", "Generation", "State"
                        };

                        AddHeaderRow(table, headerList);

                        // Data starts at row 2 because row 1 holds the header. For example,
                        // container A with two facets and container B with one fill rows 2, 3 and
                        // 4.
                        int row = 2;

                        foreach (SupervisionPageContainer pageContainer in supervisionProject.PageContainers)
                        {
                            // The same condition as the first pass is repeated, so containers with
                            // no facets add no rows even though the section is shown.
                            if (Reply.ProjectReply.ShowSupProjectGenies && pageContainer.Facets != null && pageContainer.Facets.Any())
                            {
                                foreach (SupervisionFacet facet in pageContainer.Facets)
                                {
                                    // A row is added before its cells are written, so the row
                                    // counter must stay in step with the number of added rows.
                                    table.Rows.Add();
                                    AddCell(table, row, 1, pageContainer.Identifier);
                                    AddCell(table, row, 2, facet.InstanceIdentifier);
                                    AddCell(table, row, 3, facet.InstanceTemplate);
                                    AddCell(table, row, 4, facet.FacetIdentifier);
                                    AddCell(table, row, 5, facet.Assignment);
                                    AddCell(table, row, 6, facet.Generation);
                                    AddCell(table, row, 7, facet.State);

                                    row++;
                                }
                            }
                        }

                        // HeadingFormat set to -1, Word's true value, makes the header row repeat
                        // at the top of each page when the table spans several pages.
                        table.Rows[1].HeadingFormat = -1;
                        AddNewLine(document);
                        // The success notification is added only after every row has been written.
                        SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added page containers details for supervision project [{0}] to the report", supervisionProject.Identifier));
                    }
                }
            }
            catch (AbortException ex)
            {
                // AbortException passes through unchanged, so a section-level catch never swallows
                // an abort.
                throw ex;
            }
            catch (Exception)
            {
                // Any other error marks the report as having warnings and names the project.
                // PrintSupervisionProjectInfo then goes on to the clusters.
                Reply.ReportGeneratedWithWarnings = true;
                SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding page containers details for supervision project [{0}] to the report", supervisionProject.Identifier));
            }
        }

        /// <summary>
        /// Prints the clusters info regarding the supervision project to an MS Word document.
        /// </summary>
        /// <param name="document">The document to print content to.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        private void PrintSupervisionProjectClusters(Microsoft.Office.Interop.Word.Document document, SupervisionProjectRecord supervisionProject)
        {
            // This method has no try of its own. Each section method it calls handles its own
            // errors, apart from the two whose handling is not in this file.
            if ((supervisionProject.Clusters != null) && (supervisionProject.Clusters.Any()))
            {
                foreach (SupervisionCluster cluster in supervisionProject.Clusters)
                {
                    // Null entries in the cluster list are skipped without any notification.
                    if (cluster != null)
                    {
                        // The cluster heading is written only when at least one of its six
                        // collections is non-null and non-empty. A cluster with all six empty adds
                        // nothing to the report.
                        if ((cluster.TagContainers != null && cluster.TagContainers.Any()) || ((cluster.Clients != null && cluster.Clients.Any()) || ((cluster.AlarmServers != null) && (cluster.AlarmServers.Any()) || (cluster.ReportServers != null && (cluster.ReportServers.Any())) || ((cluster.TrendServers != null) && (cluster.TrendServers.Any()) || ((cluster.IOServers != null) && (cluster.IOServers.Any()))))))
                        {
                            // The heading combines the project and cluster identifiers, for
                            // example "Cluster: P1 - C2".
                            SetTitle(document, "Cluster: " + supervisionProject.Identifier + " - " + cluster.Identifier);

                            // Call order fixes section order within the cluster: tag containers,
                            // clients, alarm servers, report servers, trend servers, then IO
                            // servers.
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
        }

        /// <summary>
        /// Prints the tag containers info regarding the supervision project to an MS Word document.
        /// </summary>
        /// <param name="document">The document to print content to.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="cluster">The cluster.</param>
        private void PrintSupervisionProjectTagContainers(Microsoft.Office.Interop.Word.Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            // This guard is what protects the two calls below. Neither of them checks
            // TagContainers for null before iterating it.
            if ((cluster.TagContainers != null) && (cluster.TagContainers.Any()))
            {
                // Properties are printed before assignments, so each cluster's properties table
                // always comes first.
                PrintSupervisionProjectTagContainerProperties(document, supervisionProject, cluster);
                PrintSupervisionProjectTagContainerAssignments(document, supervisionProject, cluster);
            }
        }

        /// <summary>
        /// Prints the tag container properties info regarding the supervision project to an MS Word document.
        /// </summary>
        /// <param name="document">The document to print content to.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="cluster">The cluster.</param>
        private void PrintSupervisionProjectTagContainerProperties(Microsoft.Office.Interop.Word.Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            try
            {
                // Unlike the assignments section, this table is not controlled by any Reply flag.
                // Every tag container gets a row.
                SetTitle(document, "Tag Container Properties (" + supervisionProject.Identifier + " - " + cluster.Identifier + ")");

                // Nine columns, matching the nine header names and the AddCell indexes 1 to 9.
                Microsoft.Office.Interop.Word.Table table = GetTable(document, 9);
                //Add header row name
                List<string> headerList = new List<string>
                {
                    "Identifier", "Description", "Generated On", "Scan Time", "Protocol", "Direct TCP/IP Addressing Mode", "Supports Optimized Modbus Frames", "IODevices", "Associated Control Project"
                };
                AddHeaderRow(table, headerList);

                int row = 2;

                foreach (SupervisionTagContainer tagContainer in cluster.TagContainers)
                {
                    table.Rows.Add();
                    AddCell(table, row, 1, tagContainer.TagContainerIdentifier);
                    AddCell(table, row, 2, tagContainer.Description);
                    AddCell(table, row, 3, tagContainer.GeneratedOn);
                    AddCell(table, row, 4, tagContainer.ScanTime);
                    AddCell(table, row, 5, tagContainer.Protocol);
                    AddCell(table, row, 6, tagContainer.DirectTCPIPAddressingMode);
                    AddCell(table, row, 7, tagContainer.SupportsOptimizedModbusFrames);
                    // Aggregate throws on an empty sequence, so null or empty IODevices become an
                    // empty string instead. For example, ["D1","D2","D3"] becomes "D1, D2, D3",
                    // and a single "D1" stays "D1".
                    string ioDevices = tagContainer.IODevices != null && tagContainer.IODevices.Any() ? tagContainer.IODevices.Aggregate((x, y) => x + ", " + y) : string.Empty;
                    AddCell(table, row, 8, ioDevices);
                    AddCell(table, row, 9, tagContainer.AssociatedControlProject);
                    row++;
                }
                // As in the other tables, the header row is marked to repeat on each page.
                table.Rows[1].HeadingFormat = -1;
                AddNewLine(document);
                SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added tag container properties for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                // A failure here does not stop the assignments section, which
                // PrintSupervisionProjectTagContainers still calls next.
                SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding tag container properties for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
            }
        }

        /// <summary>
        /// Prints the tag container assignments info regarding the supervision project to an MS Word document.
        /// </summary>
        /// <param name="document">The document to print content to.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="cluster">The cluster.</param>
        private void PrintSupervisionProjectTagContainerAssignments(Microsoft.Office.Interop.Word.Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            try
            {
                // This first pass mirrors the genies check but uses ShowSupProjectAssignments and
                // the tag containers' facets. It decides whether the section appears at all.
                bool assignmentsRequired = false;
                foreach (SupervisionTagContainer tagContainer in cluster.TagContainers)
                {
                    if (Reply.ProjectReply.ShowSupProjectAssignments && tagContainer.Facets != null && tagContainer.Facets.Any())
                    {
                        assignmentsRequired = true;
                        break;
                    }
                }
                if (assignmentsRequired)
                {
                    SetTitle(document, "Tag Container Assignments (" + supervisionProject.Identifier + " - " + cluster.Identifier + ")");

                    // Eight columns. Compared with the genies table, a Cluster column is inserted
                    // at index 2.
                    Microsoft.Office.Interop.Word.Table table = GetTable(document, 8);
                    //Add header row name
                    List<string> headerList = new List<string>
                    {
                        "Container", "Cluster", "Instance", "Instance Template", "Facet", "Assignments", "Generation", "State"
                    };
                    AddHeaderRow(table, headerList);

                    int row = 2;

                    foreach (SupervisionTagContainer tagContainer in cluster.TagContainers)
                    {
                        // Containers without facets are skipped, so the row counter advances only
                        // for each facet written.
                        if (Reply.ProjectReply.ShowSupProjectAssignments && tagContainer.Facets != null && tagContainer.Facets.Any())
                        {
                            foreach (SupervisionFacet facet in tagContainer.Facets)
                            {
                                table.Rows.Add();
                                AddCell(table, row, 1, tagContainer.TagContainerIdentifier);
                                // The Cluster column is taken from each tag container's own
                                // ClusterIdentifier, not from the cluster passed in.
                                AddCell(table, row, 2, tagContainer.ClusterIdentifier);
                                AddCell(table, row, 3, facet.InstanceIdentifier);
                                AddCell(table, row, 4, facet.InstanceTemplate);
                                AddCell(table, row, 5, facet.FacetIdentifier);
                                AddCell(table, row, 6, facet.Assignment);
                                AddCell(table, row, 7, facet.Generation);
                                AddCell(table, row, 8, facet.State);

                                row++;
                            }
                        }
                    }
                    // The header row is marked to repeat at the top of each page.
                    table.Rows[1].HeadingFormat = -1;
                    AddNewLine(document);
                    SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added tag container assignments for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
                }
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding tag container assignments for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
            }
        }

        /// <summary>
        /// Prints the clients info regarding the supervision project to an MS Word document.
        /// </summary>
        /// <param name="document">The document to print content to.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="cluster">The cluster.</param>
        private void PrintSupervisionProjectClients(Microsoft.Office.Interop.Word.Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            try
            {
                // An empty or null client list adds no title or table for this cluster.
                if ((cluster.Clients != null) && (cluster.Clients.Any()))
                {
                    SetTitle(document, "Clients (" + supervisionProject.Identifier + " - " + cluster.Identifier + ")");

                    // Two columns, one per header name. Each client fills one row starting at row
                    // 2.
                    Microsoft.Office.Interop.Word.Table table = GetTable(document, 2);
                    //Add header row name
                    List<string> headerList = new List<string>
                    {
                        "Identifier", "Description"
                    };
                    AddHeaderRow(table, headerList);

                    int row = 2;

                    foreach (SupervisionClient client in cluster.Clients)
                    {
                        table.Rows.Add();
                        AddCell(table, row, 1, client.Identifier);
                        AddCell(table, row, 2, client.Description);
                        row++;
                    }
                    // The header row is marked to repeat at the top of each page.
                    table.Rows[1].HeadingFormat = -1;
                    AddNewLine(document);
                    SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added clients for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
                }
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                // The warning names both the project and the cluster, so the user can tell which
                // cluster's clients are missing.
                SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding clients for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
            }
        }

        /// <summary>
        /// Prints the alarm server info regarding the supervision project to an MS Word document.
        /// </summary>
        /// <param name="document">The document to print content to.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="cluster">The cluster.</param>
        private void PrintSupervisionProjectAlarmServers(Microsoft.Office.Interop.Word.Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            try
            {
                // The section is omitted when the cluster has no alarm servers.
                if ((cluster.AlarmServers != null) && (cluster.AlarmServers.Any()))
                {
                    SetTitle(document, "Alarm Servers (" + supervisionProject.Identifier + " - " + cluster.Identifier + ")");

                    // Seven columns, matching the seven header names and AddCell indexes 1 to 7.
                    Microsoft.Office.Interop.Word.Table table = GetTable(document, 7);
                    //Add header row name
                    List<string> headerList = new List<string>
                    {
                        "Identifier", "Description", "Port", "Legacy Port", "Database Port", "Mode", "Extended Memory"
                    };
                    AddHeaderRow(table, headerList);

                    int row = 2;

                    foreach (SupervisionAlarmServer alarmServer in cluster.AlarmServers)
                    {
                        // One row per alarm server. Rows run from 2 to the server count plus 1.
                        table.Rows.Add();
                        AddCell(table, row, 1, alarmServer.Identifier);
                        AddCell(table, row, 2, alarmServer.Description);
                        AddCell(table, row, 3, alarmServer.Port);
                        AddCell(table, row, 4, alarmServer.LegacyPort);
                        AddCell(table, row, 5, alarmServer.DatabasePort);
                        AddCell(table, row, 6, alarmServer.Mode);
                        AddCell(table, row, 7, alarmServer.ExtendedMemory);
                        row++;
                    }
                    // The header row is marked to repeat at the top of each page.
                    table.Rows[1].HeadingFormat = -1;
                    AddNewLine(document);
                    SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added alarm servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
                }
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                // After this warning, control returns to PrintSupervisionProjectClusters, which
                // continues with report servers.
                SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding alarm servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
            }
        }

        /// <summary>
        /// Prints the report servers info regarding the supervision project to an MS Word document.
        /// </summary>
        /// <param name="document">The document to print content to.</param>
        /// <param name="supervisionProject">The supervision project.</param>
        /// <param name="cluster">The cluster.</param>
        private void PrintSupervisionProjectReportServers(Microsoft.Office.Interop.Word.Document document, SupervisionProjectRecord supervisionProject, SupervisionCluster cluster)
        {
            try
            {
                // The section is omitted when the cluster has no report servers.
                if ((cluster.ReportServers != null) && (cluster.ReportServers.Any()))
                {
                    SetTitle(document, "Report Servers (" + supervisionProject.Identifier + " - " + cluster.Identifier + ")");

                    // Five columns, matching the five header names and AddCell indexes 1 to 5.
                    Microsoft.Office.Interop.Word.Table table = GetTable(document, 5);
                    //Add header row name
                    List<string> headerList = new List<string>
                    {
                        "Identifier", "Description", "Port", "Legacy Port", "Mode"
                    };
                    AddHeaderRow(table, headerList);

                    int row = 2;

                    foreach (SupervisionReportServer reportServer in cluster.ReportServers)
                    {
                        // One row per report server, filled in list order starting at row 2.
                        table.Rows.Add();
                        AddCell(table, row, 1, reportServer.Identifier);
                        AddCell(table, row, 2, reportServer.Description);
                        AddCell(table, row, 3, reportServer.Port);
                        AddCell(table, row, 4, reportServer.LegacyPort);
                        AddCell(table, row, 5, reportServer.Mode);
                        row++;
                    }
                    // The header row is marked to repeat at the top of each page.
                    table.Rows[1].HeadingFormat = -1;
                    AddNewLine(document);
                    SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added report servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
                }
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (Exception)
            {
                Reply.ReportGeneratedWithWarnings = true;
                // The warning names the project and cluster. Trend and IO server sections for the
                // same cluster are still attempted afterwards.
                SupervisionProjectNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding report servers for supervision project [{0}] cluster [{1}] to the report", supervisionProject.Identifier, cluster.Identifier));
            }
        }
        #endregion
    }
}
