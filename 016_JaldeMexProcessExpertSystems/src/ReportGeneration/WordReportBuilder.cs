/*
 * Builds a Word report for one PeSystem from a ReportFeedbackReply by writing each report section
 * to its own temporary document in parallel and then merging them. The constructor keeps the reply
 * and system, creates empty notification lists and fills a report template from the reply's
 * SystemReportDetails. The overridden Set* steps copy those details into ReportProduct;
 * SetReportContentPage also picks the output path, stores it in Reply.ReportPath and runs
 * GenerateWordReport. PrintCoverPage and PrintApplicationFolders each start a hidden Word
 * instance, save one file, quit Word and release their COM objects. Failures set
 * ReportGeneratedWithWarnings, and the folder section also records messages in a shared
 * notification list.
 */
#region "Directives"

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Reflection;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

using JaldeMex.ProcessExpert.FoundationUtils;

using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;

using JaldeMex.ProcessExpert.FoundationServices.Authorization;
using NLog;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core;

using JaldeMex.ProcessExpert.Systems;

using Branding = JaldeMex.ProcessExpert.Branding;
using Microsoft.Office.Interop.Word;
#endregion
namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class WordReportBuilder : ReportBuilder
    {
        #region "Public Properties"
        /// <summary>
        /// The request being answered: its SystemReportDetails and section replies drive every
        /// step, and ReportPath and ReportGeneratedWithWarnings are written back to it.
        /// </summary>
        public ReportFeedbackReply Reply { get; set; }
        /// <summary>
        /// The system being reported on; its Namespace selects the report template and its
        /// Identifier appears on the cover page and tags each notification sent.
        /// </summary>
        public PeSystem System { get; set; }
        /// <summary>
        /// Each notification list collects messages from one report section while the section tasks
        /// run; GenerateWordReport sends them only after the merge step.
        /// </summary>
        public List<string> ApplicationNotifications { get; set; }
        public List<string> ControlProjectNotifications { get; set; }
        public List<string> SupervisionProjectNotifications { get; set; }
        public List<string> TemplateNotifications { get; set; }
        public List<string> ControllerNotifications { get; set; }
        public List<string> StationNodeNotifications { get; set; }
        public List<string> PRMNotifications { get; set; }
        public List<string> EthernetNetworkNotifications { get; set; }
        public List<string> DeviceIONotifications { get; set; }
        public List<string> STBIslandNotifications { get; set; }
        #endregion

        #region "Constructors"
        /// <summary>
        /// The lists must exist before GenerateWordReport starts its tasks, because the section
        /// printers append to them.
        /// </summary>
        public WordReportBuilder(ReportFeedbackReply reply, PeSystem system)
        {
            Reply = reply;
            this.System = system;
            ApplicationNotifications = new List<string>();
            ControlProjectNotifications = new List<string>();
            SupervisionProjectNotifications = new List<string>();
            TemplateNotifications = new List<string>();
            ControllerNotifications = new List<string>();
            StationNodeNotifications = new List<string>();
            PRMNotifications = new List<string>();
            EthernetNetworkNotifications = new List<string>();
            DeviceIONotifications = new List<string>();
            STBIslandNotifications = new List<string>();
            // Runs last because it reads Reply and System; a null reply, null SystemReportDetails
            // or null system throws here and the builder is never created.
            SaveWordTemplate();
        }
        #endregion

        #region "Public Methods"
        /// <summary>
        /// Fills the report template of the system from the reply
        /// </summary>
        private void SaveWordTemplate()
        {
            //Fetch the template for the system
            ReportTemplate template = Helper.GetReportTemplate(this.System.Namespace);

            //Assign the dto from the reply to to the db object
            if (template != null)
            {
                // A template found for the namespace has these twelve fields overwritten with the
                // reply's values and the namespace, so they always end up matching the current
                // request.
                template.CustomerName = Reply.SystemReportDetails.CustomerName;
                template.CustomerSiteName = Reply.SystemReportDetails.CustomerSiteName;
                template.Description = Reply.SystemReportDetails.Description;
                // The template's logo comes from LogoClientPath, while SetReportContentPage gives
                // ReportProduct.ImageLogo the separate ImageLogo field.
                template.ImageLogo = Reply.SystemReportDetails.LogoClientPath;
                template.Header = Reply.SystemReportDetails.Header;
                template.Footer = Reply.SystemReportDetails.Footer;
                template.Author = Reply.SystemReportDetails.Author;
                template.FileName = Reply.SystemReportDetails.FileName;
                template.PageOrientation = Reply.SystemReportDetails.PageOrientation;
                template.PageSize = Reply.SystemReportDetails.PageSize;
                template.FileFormat = Reply.SystemReportDetails.FileFormat;
                template.SystemName = this.System.Namespace;
            }
            else
            {
                // With no stored template, a new one receives the same assignments as the branch
                // above; a change to one branch has to be repeated in the other to keep them
                // alike.
                template = new ReportTemplate();
                template.CustomerName = Reply.SystemReportDetails.CustomerName;
                template.CustomerSiteName = Reply.SystemReportDetails.CustomerSiteName;
                template.Description = Reply.SystemReportDetails.Description;
                template.ImageLogo = Reply.SystemReportDetails.LogoClientPath;
                template.Header = Reply.SystemReportDetails.Header;
                template.Footer = Reply.SystemReportDetails.Footer;
                template.Author = Reply.SystemReportDetails.Author;
                template.FileName = Reply.SystemReportDetails.FileName;
                template.PageOrientation = Reply.SystemReportDetails.PageOrientation;
                template.PageSize = Reply.SystemReportDetails.PageSize;
                template.FileFormat = Reply.SystemReportDetails.FileFormat;
                template.SystemName = this.System.Namespace;
            }
        }

        public override void SetReportType()
        {
            ReportProduct.ReportType = Reply.SystemReportDetails.FileFormat;
        }

        public override void SetReportHeader()
        {
            ReportProduct.Header = Reply.SystemReportDetails.Header;
        }

        /// <summary>
        /// Besides copying page details into ReportProduct, this step builds the whole document
        /// synchronously, so it returns only after GenerateWordReport has finished or thrown.
        /// </summary>
        public override void SetReportContentPage()
        {
            ReportProduct.SystemName = Reply.SystemReportDetails.SystemName;
            ReportProduct.CustomerName = Reply.SystemReportDetails.CustomerName;
            ReportProduct.CustomerSiteName = Reply.SystemReportDetails.CustomerSiteName;
            ReportProduct.PageOrientation = Reply.SystemReportDetails.PageOrientation;
            ReportProduct.Size = Reply.SystemReportDetails.PageSize;
            ReportProduct.Description = Reply.SystemReportDetails.Description;
            ReportProduct.FileName = Reply.SystemReportDetails.FileName;
            ReportProduct.Version = Reply.SystemReportDetails.Version;
            ReportProduct.Author = Reply.SystemReportDetails.Author;
            ReportProduct.ImageLogo = Reply.SystemReportDetails.ImageLogo;
            ReportProduct.Footer = Reply.SystemReportDetails.Footer;
            // A fresh GUID file name in the configured temporary folder keeps repeated or
            // concurrent reports apart; the path is stored on the reply before generation so the
            // caller can find the output.
            Reply.ReportPath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
            GenerateWordReport(Reply.ReportPath);
        }

        /// <summary>
        /// SetReportContentPage assigns Footer again from the same source, so the order of these
        /// two steps does not change the result.
        /// </summary>
        public override void SetReportFooter()
        {
            ReportProduct.Footer = Reply.SystemReportDetails.Footer;
        }
        #endregion

        #region "Private Methods"
        /// <summary>
        /// Generates a Word report 
        /// </summary>
        /// <param name="mergedFilePath"></param>
        private void GenerateWordReport(string mergedFilePath)
        {
            // Stays null until every section task has finished, so the finally block deletes files
            // only once their full list exists.
            string[] temporaryFiles = null;

            try
            {
                // These three run on the calling thread, so their work is complete before any
                // section task starts.
                FetchProjectInfo();
                FetchChangeHistory();
                FetchTopologyInfo();

                //Step 1: Cover Page Report
                string coverPageFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                // The cover page is always printed; the other sections below start only when their
                // reply part is present, and most of them also need their own Show flag.
                Task coverPageTask = Task.Run(() => { PrintCoverPage(coverPageFilePath); });


                //Step 3: Application Parameters, Folders, Instances & InterfaceLinks
                string folderFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                // Every path is generated whether or not its section runs, so the merge list below
                // stays fixed; a skipped section simply leaves its file absent.
                string instanceFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string interfaceLinkFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string workspaceFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string parameterFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                // A null task marks a section that was not started; the nulls are filtered out
                // before waiting.
                Task parameterTask = null;
                Task folderTask = null;
                Task instanceTask = null;
                Task interfaceLinkTask = null;
                Task workspaceTask = null;
                // Folders and instances print whenever ApplicationReply exists, while parameters,
                // interface links and asset workspaces also need their flags.
                // PrintApplicationFolders still returns without a file when no folders are
                // selected.
                if (Reply.ApplicationReply != null)
                {
                    if (Reply.ApplicationReply.ShowParameters)
                    {
                        parameterTask = Task.Run(() => { PrintParameters(parameterFilePath); });
                    }
                    folderTask = Task.Run(() => { PrintApplicationFolders(folderFilePath); });

                    instanceTask = Task.Run(() => { PrintApplicationInstances(instanceFilePath); });

                    if (Reply.ApplicationReply.ShowInterfaceLinks)
                    {
                        interfaceLinkTask = Task.Run(() => { PrintInterfaceLinks(interfaceLinkFilePath); });
                    }
                    if (Reply.ApplicationReply.ShowAssetWorkSpaces)
                    {
                        workspaceTask = Task.Run(() => { PrintAssetWorkspaces(workspaceFilePath); });
                    }
                }

                //Step 4: Project instance 
                string controlFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string supervisionFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");

                Task controlTask = null;
                Task supervisionTask = null;
                // Control and supervision projects need no flag: a non-null ProjectReply starts
                // both.
                if (Reply.ProjectReply != null)
                {
                    controlTask = Task.Run(() => { PrintControlProject(controlFilePath); });
                    supervisionTask = Task.Run(() => { PrintSupervisionProject(supervisionFilePath); });
                }

                //Step 5: Topology Information
                string ethernetNetworkFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string controllerFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string stationNodeFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string prmFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string deviceIoFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string stbIslandFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                Task ethernetNetworkTask = null;
                Task controllerTask = null;
                Task stationNodeTask = null;
                Task prmTask = null;
                Task deviceIoTask = null;
                Task stbIslandTask = null;
                // Each of the six topology sections is started only by its own Show flag;
                // ShowAdvantys controls the STB island section.
                if (Reply.TopologyReply != null)
                {
                    if (Reply.TopologyReply.ShowEthernetNetwork)
                    {
                        ethernetNetworkTask = Task.Run(() => { PrintEthernetNetwork(ethernetNetworkFilePath); });
                    }
                    if (Reply.TopologyReply.ShowController)
                    {
                        controllerTask = Task.Run(() => { PrintController(controllerFilePath); });
                    }
                    if (Reply.TopologyReply.ShowStationNode)
                    {
                        stationNodeTask = Task.Run(() => { PrintStationNode(stationNodeFilePath); });
                    }
                    if (Reply.TopologyReply.ShowPRMDevice)
                    {
                        prmTask = Task.Run(() => { PrintPRMDevice(prmFilePath); });
                    }
                    if (Reply.TopologyReply.ShowDeviceIO)
                    {
                        deviceIoTask = Task.Run(() => { PrintDeviceIO(deviceIoFilePath); });
                    }
                    if (Reply.TopologyReply.ShowAdvantys)
                    {
                        stbIslandTask = Task.Run(() => { PrintSTBIsland(stbIslandFilePath); });
                    }
                }

                //Step 6: Base Templates
                string templateFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                string changeHistoryFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                Task baseTemplatesTask = null;
                Task changeHistoryTask = null;
                // Base templates print for any CatalogReply, while the change history also needs
                // ShowChangeHistory.
                if (Reply.CatalogReply != null)
                {
                    baseTemplatesTask = Task.Run(() => { PrintBaseTemplates(templateFilePath); });
                    if (Reply.CatalogReply.ShowChangeHistory)
                    {
                        changeHistoryTask = Task.Run(() => { PrintChangeHistory(changeHistoryFilePath); });
                    }
                }

                //Step 7: Blank Pages
                string waterMarkFilePath = Path.Combine(JaldeMex.ProcessExpert.FoundationUtils.Configuration.Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".doc");
                // Like the cover page, the blank-pages document is started unconditionally, and
                // its path is last in the merge list.
                Task waterMarkTask = Task.Run(() => { AddBlankPages(waterMarkFilePath); });

                // Blocks until all started sections finish, and Task.WaitAll throws if any task
                // ended with an exception, which skips the merge and notifications. For example,
                // with only ApplicationReply present and no Show flags set, it waits on the cover,
                // folder, instance and blank-page tasks.
                Task.WaitAll(new[] { coverPageTask, parameterTask, folderTask, instanceTask, interfaceLinkTask, workspaceTask, controlTask, supervisionTask, ethernetNetworkTask, controllerTask, stationNodeTask, prmTask, deviceIoTask, stbIslandTask, baseTemplatesTask, changeHistoryTask, waterMarkTask }.Where(t => t != null).ToArray());

                // The array order, not the order in which tasks finished, sets the section order
                // in the merged report: cover, application parts, projects, topology, base
                // templates, change history, blank pages.
                temporaryFiles = new string[] {
                    coverPageFilePath,
                    parameterFilePath,
                    folderFilePath,
                    instanceFilePath,
                    interfaceLinkFilePath,
                    workspaceFilePath,
                    controlFilePath,
                    supervisionFilePath,
                    ethernetNetworkFilePath,
                    controllerFilePath,
                    stationNodeFilePath,
                    prmFilePath,
                    deviceIoFilePath,
                    stbIslandFilePath,
                    templateFilePath,
                    changeHistoryFilePath,
                    waterMarkFilePath};

                //Merge the Word files
                Merge(temporaryFiles, mergedFilePath);
                // Messages go out only after the merge, in a fixed section order that puts
                // template messages last.
                ShowNotifications(ApplicationNotifications);
                ShowNotifications(ControlProjectNotifications);
                ShowNotifications(SupervisionProjectNotifications);
                ShowNotifications(EthernetNetworkNotifications);
                ShowNotifications(ControllerNotifications);
                ShowNotifications(StationNodeNotifications);
                ShowNotifications(PRMNotifications);
                ShowNotifications(DeviceIONotifications);
                ShowNotifications(STBIslandNotifications);
                ShowNotifications(TemplateNotifications);
                // These follow-up reports run one after another on the calling thread, after the
                // merge and the notifications.
                PrintControlSectionParticipantReport();
                PrintSupervisionPageReport();
                PrintSupervisionTagReport();
                PrintControllerParticipantReport();
                PrintSTBIslandParticipantReport();
            }
            catch (AbortException ab)
            {
                // AbortException passes through without marking the report as having warnings.
                throw ab;
            }
            catch (Exception ex)
            {
                // Any other failure flags the reply before rethrowing, so a caller that catches it
                // can still see ReportGeneratedWithWarnings.
                Reply.ReportGeneratedWithWarnings = true;
                throw ex;
            }
            finally
            {
                // Runs on success and on failure; paths of sections that never produced a file
                // fail the File.Exists test and are skipped.
                if (temporaryFiles != null)
                {
                    foreach (string filePath in temporaryFiles)
                    {
                        if (!String.IsNullOrEmpty(filePath) && File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends each non-empty message as an "Add" notification for the report, tagged with the
        /// system identifier. A null or empty list sends nothing and null or empty entries are
        /// skipped, so a list of three strings with one empty sends two notifications.
        /// </summary>
        private void ShowNotifications(List<string> notifications)
        {
                if (notifications != null && notifications.Any())
                {
                    foreach (var message in notifications)
                    {
                        if (!String.IsNullOrEmpty(message))
                        {
                            NotificationHelper.SendNotification("Add", "Report", message, this.System.Identifier, false);
                        }
                    }
                }
        }

        /// <summary>
        /// Prints the Cover Page
        /// </summary>
        /// <param name="coverPagePath"></param>
        private void PrintCoverPage(string coverPagePath)
        {
            //Declaration
            Microsoft.Office.Interop.Word.Application application = null;
            // Both start null so the catch and finally blocks can tell how far setup got: if
            // creating the document fails, only the application is closed and released.
            Microsoft.Office.Interop.Word.Document document = null;

            try
            {
                // Missing.Value fills the optional parameters that the Word interop methods take
                // by reference.
                Object missingValue = Missing.Value;

                // Each section gets its own hidden Word instance, so parallel section tasks do not
                // share one Word COM object.
                application = new Microsoft.Office.Interop.Word.Application();
                application.Visible = false;

                document = application.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref missingValue);

                SetPageSizeAndOrientation(document);
                SetPageMargins(document, 0f, 20f, 20f, 0f);

                PrintStartInfo(document);

                // SaveWordDocument's return value replaces missingValue, and that value is what
                // Quit receives below.
                missingValue = SaveWordDocument(document, coverPagePath, missingValue);

                // Word is closed and quit explicitly on success; releasing the COM wrappers alone
                // would leave the hidden Word instance running.
                document.Close(Type.Missing, Type.Missing, Type.Missing);
                application.Application.Quit(ref missingValue, ref missingValue, ref missingValue);
            }
            catch (AbortException ab)
            {
                // Closes the document without saving and quits Word before rethrowing; unlike the
                // branch below, it does not mark warnings.
                CloseWithoutSaving(document, application);
                throw ab;
            }
            catch (Exception ex)
            {
                // Unlike PrintApplicationFolders, a cover-page failure is rethrown, which ends the
                // task with this exception and makes Task.WaitAll in GenerateWordReport throw.
                CloseWithoutSaving(document, application);
                Reply.ReportGeneratedWithWarnings = true;
                throw ex;
            }
            finally
            {
                // Both wrappers are released on every path, the document before the application
                // that owns it.
                if (document != null) { Marshal.ReleaseComObject(document); }
                if (application != null) { Marshal.ReleaseComObject(application); }
            }
        }

        /// <summary>
        /// Prints the cover page information: banner, system, customer, description and report details
        /// </summary>
        /// <param name="document"></param>
        private void PrintStartInfo(Microsoft.Office.Interop.Word.Document document)
        {
            //Declaration
            var missingValue = Missing.Value;

            //Table1: For System Information
            var rangeTable1 = document.Content.Paragraphs.Add(ref missingValue);
            // A new paragraph at the end of the content serves as the anchor range for the table.
            rangeTable1.Range.InsertParagraphAfter();
            // Seven rows in one column: rows 1, 4 and 7 are empty spacers, row 2 is the banner,
            // row 3 the system identifier, and rows 5 and 6 the customer and site names.
            var table1 = document.Tables.Add(rangeTable1.Range, 7, 1, ref missingValue, ref missingValue);
            // Enable = 0 turns off every border, so this table only positions the centred lines.
            table1.Borders.Enable = 0;

            table1.Cell(1, 1).Range.Text = String.Empty;

            //Banner Text
            table1.Cell(2, 1).Range.Text = "ECOSTRUXURE PROCESS EXPERT REPORT";
            // Each filled cell gets the same font face, black bold text and centred alignment;
            // only the size falls from 22 for the banner to 16 for the identifier and 12 for the
            // customer lines.
            table1.Cell(2, 1).Range.Font.Name = "Times New Roman";
            table1.Cell(2, 1).Range.Font.Size = 22;
            table1.Cell(2, 1).Range.Font.Bold = 1;
            table1.Cell(2, 1).Range.Font.Color = WdColor.wdColorBlack;
            table1.Cell(2, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

            //System Identifier
            table1.Cell(3, 1).Range.Text = this.System.Identifier;
            table1.Cell(3, 1).Range.Font.Name = "Times New Roman";
            table1.Cell(3, 1).Range.Font.Size = 16;
            table1.Cell(3, 1).Range.Font.Bold = 1;
            table1.Cell(3, 1).Range.Font.Color = WdColor.wdColorBlack;
            table1.Cell(3, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

            table1.Cell(4, 1).Range.Text = string.Empty;

            //Customer Name
            table1.Cell(5, 1).Range.Text = ReportProduct.CustomerName;
            table1.Cell(5, 1).Range.Font.Name = "Times New Roman";
            table1.Cell(5, 1).Range.Font.Size = 12;
            table1.Cell(5, 1).Range.Font.Bold = 1;
            table1.Cell(5, 1).Range.Font.Color = WdColor.wdColorBlack;
            table1.Cell(5, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

            //Customer Site Name
            table1.Cell(6, 1).Range.Text = ReportProduct.CustomerSiteName;
            table1.Cell(6, 1).Range.Font.Name = "Times New Roman";
            table1.Cell(6, 1).Range.Font.Size = 12;
            table1.Cell(6, 1).Range.Font.Bold = 1;
            table1.Cell(6, 1).Range.Font.Color = WdColor.wdColorBlack;
            table1.Cell(6, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

            table1.Cell(7, 1).Range.Text = string.Empty;

            //Table2: For Report Description
            var rangeTable2 = document.Content.Paragraphs.Add(ref missingValue);
            rangeTable2.Range.InsertParagraphAfter();
            // Two rows: a bold heading that shows only its bottom border, above a fully boxed cell
            // for the free-text description.
            var table2 = document.Tables.Add(rangeTable2.Range, 2, 1, ref missingValue, ref missingValue);

            //Report Headline
            table2.Cell(1, 1).Range.Text = "Report Description: ";
            table2.Cell(1, 1).Range.Font.Name = "Times New Roman";
            table2.Cell(1, 1).Range.Font.Size = 12;
            table2.Cell(1, 1).Range.Font.Bold = 1;
            table2.Cell(1, 1).Range.Font.Color = WdColor.wdColorBlack;
            table2.Cell(1, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

            //Add Borders to Report Headline
            table2.Cell(1, 1).Range.Borders[WdBorderType.wdBorderLeft].Visible = false;
            table2.Cell(1, 1).Range.Borders[WdBorderType.wdBorderTop].Visible = false;
            table2.Cell(1, 1).Range.Borders[WdBorderType.wdBorderRight].Visible = false;
            table2.Cell(1, 1).Range.Borders[WdBorderType.wdBorderBottom].Visible = true;

            //Report Description
            table2.Cell(2, 1).Range.Text = ReportProduct.Description;
            table2.Cell(2, 1).Range.Font.Name = "Times New Roman";
            // The description uses 8-point regular text aligned to the top left, so text starts at
            // the top of the box.
            table2.Cell(2, 1).Range.Font.Size = 8;
            table2.Cell(2, 1).Range.Font.Bold = 0;
            table2.Cell(2, 1).Range.Font.Color = WdColor.wdColorBlack;
            table2.Cell(2, 1).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalTop;
            table2.Cell(2, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            // Word row heights are measured in points.
            table2.Rows[2].Height = 50;

            //Add Borders to Report Description
            table2.Cell(2, 1).Range.Borders[WdBorderType.wdBorderLeft].Visible = true;
            table2.Cell(2, 1).Range.Borders[WdBorderType.wdBorderTop].Visible = true;
            table2.Cell(2, 1).Range.Borders[WdBorderType.wdBorderRight].Visible = true;
            table2.Cell(2, 1).Range.Borders[WdBorderType.wdBorderBottom].Visible = true;

            //Table3: For Report Information
            var rangeTable3 = document.Content.Paragraphs.Add(ref missingValue);
            rangeTable3.Range.InsertParagraphAfter();
            var table3 = document.Tables.Add(rangeTable3.Range, 2, 1, ref missingValue, ref missingValue);
            // The two information lines share one format set on the whole table range instead of
            // per cell: borderless, 12-point regular black, left aligned.
            table3.Borders.Enable = 0;
            table3.Range.Font.Name = "Times New Roman";
            table3.Range.Font.Size = 12;
            table3.Range.Font.Bold = 0;
            table3.Range.Font.Color = WdColor.wdColorBlack;
            table3.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

            // Each line reads "label : value"; string.Format turns a null author into empty text
            // after the colon.
            table3.Cell(1, 1).Range.Text = string.Format("{0} : {1}", "Author name", ReportProduct.Author);
            // No culture is passed, so the month abbreviation and AM/PM designator follow the
            // current culture; the pattern gives day, abbreviated month, four-digit year, 24-hour
            // time and the designator.
            table3.Cell(2, 1).Range.Text = string.Format("{0} : {1}", "Report generation date", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss tt"));
        }

        /// <summary>
        /// Writes the selected application folders as a five-column table into its own temporary
        /// document; a failure becomes a warning and a notification instead of stopping the report.
        /// </summary>
        private void PrintApplicationFolders(string filePath)
        {
            //If there are no Selected Folder Records, exit.
            if (Reply.ApplicationReply == null || Reply.ApplicationReply.SelectedFolderRecords == null || !Reply.ApplicationReply.SelectedFolderRecords.Any()) { return; }

            //Declaration
            Microsoft.Office.Interop.Word.Application application = null;
            Microsoft.Office.Interop.Word.Document document = null;

            try
            {
                Object missingValue = Missing.Value;

                application = new Microsoft.Office.Interop.Word.Application();
                application.Visible = false;

                document = application.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref missingValue);

                SetPageSizeAndOrientation(document);
                SetPageMargins(document, 0f, 20f, 20f, 0f);

                //Break page if didn't print for parameter
                if (Reply.ApplicationReply.SelectedInstanceRecords == null || !Reply.ApplicationReply.SelectedInstanceRecords.Any(x => x.ModifiedParameters != null && x.ModifiedParameters.Any()))
                {
                    // When at least one selected instance has a non-empty ModifiedParameters list,
                    // neither the break nor the domain title is added here; with two instances
                    // holding zero and three modified parameters, both are skipped.
                    document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);
                    SetDomainTitle(document, "Application Domain");
                }

                SetTitle(document, "Folders");

                Microsoft.Office.Interop.Word.Table table1 = GetTable(document, 5);
                List<string> columns = new List<string>() { "Folder Identifier", "Location", "Alias", "Description", "Area" };
                // Row 1 holds the headings, so data rows start at row 2.
                AddHeaderRow(table1, columns);

                int row = 2;
                foreach (FolderInfo record in Reply.ApplicationReply.SelectedFolderRecords)
                {
                    // Each pass appends a row and then fills it at index row, so three folders
                    // fill rows 2, 3 and 4. A null FullPath throws on LastIndexOf and is handled
                    // below as a warning.
                    table1.Rows.Add(ref missingValue);
                    // This keeps the path up to the last backslash, for example
                    // "Plant\Area\Folder" becomes "Plant\Area". A path with no backslash has an
                    // empty location.
                    string parentPath = record.FullPath.LastIndexOf("\\") >= 0 ? record.FullPath.Substring(0, record.FullPath.LastIndexOf("\\")) : String.Empty;
                    AddCell(table1, row, 1, record.Identifier);
                    AddCell(table1, row, 2, parentPath);
                    AddCell(table1, row, 3, record.Alias);
                    AddCell(table1, row, 4, record.Description);
                    AddCell(table1, row, 5, record.Area);
                    row++;
                }

                // -1 is Word's true value here; it marks row 1 as a heading row that repeats on
                // each page the table spans.
                table1.Rows[1].HeadingFormat = -1;
                // The success message is queued before saving, so it stays in the list even if
                // saving fails and the error message is added after it.
                ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Added selected application folders to the report"));
                missingValue = SaveWordDocument(document, filePath, missingValue);

                document.Close(Type.Missing, Type.Missing, Type.Missing);
                application.Application.Quit(ref missingValue, ref missingValue, ref missingValue);
            }
            catch (AbortException ab)
            {
                CloseWithoutSaving(document, application);
                throw ab;
            }
            catch (Exception ex)
            {
                CloseWithoutSaving(document, application);
                Reply.ReportGeneratedWithWarnings = true;
                // The exception is not rethrown, so this task completes normally and
                // GenerateWordReport carries on with the other sections.
                ApplicationNotifications.Add(string.Format(CultureInfo.InvariantCulture, "Error occurred while adding selected application folders to the report"));
            }
            finally
            {
                if (document != null) { Marshal.ReleaseComObject(document); }
                if (application != null) { Marshal.ReleaseComObject(application); }
            }
        }

        /// <summary>
        /// Cleanup for the catch blocks: each step swallows COMException so a failing close cannot
        /// replace the exception being handled. Releasing the COM objects is left to the callers'
        /// finally blocks.
        /// </summary>
        private static void CloseWithoutSaving(Microsoft.Office.Interop.Word.Document document, Microsoft.Office.Interop.Word.Application application)
        {
            // wdDoNotSaveChanges discards unsaved edits both when closing the document and when
            // quitting Word.
            object doNotSave = WdSaveOptions.wdDoNotSaveChanges;
            object missing = Missing.Value;
            try { if (document != null) { document.Close(ref doNotSave, ref missing, ref missing); } } catch (COMException) { }
            // Quit runs even if closing the document failed; with a null document, only Word
            // itself is quit.
            try { if (application != null) { application.Application.Quit(ref doNotSave, ref missing, ref missing); } } catch (COMException) { }
        }
        #endregion
    }
}
