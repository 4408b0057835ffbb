/*
 * Builds a PDF report with iTextSharp from the request in Reply and the system in System, and
 * hands the file path back through Reply.ReportPath. The constructor copies the request's report
 * details onto a ReportTemplate looked up by the system namespace, or onto a new one. The
 * overridden ReportBuilder steps then copy those details into the inherited ReportProduct, and
 * SetReportContentPage writes the whole PDF to a temporary file. The document gets a start
 * section, then an application section made of folder, instance, interface link and workspace
 * tables, then the other explorer sections. Each section catches its own non-abort errors, marks
 * the reply as generated with warnings and sends a notification, so one failed section does not
 * stop the rest; AbortException is always rethrown.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO.Compression;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationServices;
using FE = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class PdfReportBuilder:ReportBuilder
    {
        #region Fonts
        ///<summary>
        ///Title Font used in Report
        ///</summary>
        private Font titleFont = new Font(Font.FontFamily.TIMES_ROMAN, 22, Font.BOLD, BaseColor.BLACK);
        ///<summary>
        ///SubTitle Font used in Report
        ///</summary>
        private Font subTitleFont = new Font(Font.FontFamily.TIMES_ROMAN, 16, Font.BOLD, BaseColor.BLACK);
        ///<summary>
        ///Font used in Report
        ///</summary>
        private Font font = new Font(Font.FontFamily.TIMES_ROMAN, 8, Font.BOLD, BaseColor.BLACK);
        ///<summary>
        ///Font used for Report Contents
        ///</summary>
        private Font contentFont = new Font(Font.FontFamily.TIMES_ROMAN, 8, Font.NORMAL, BaseColor.BLACK);
        ///<summary>
        ///Header Font used in Report
        ///</summary>
        private Font headerFont = new Font(Font.FontFamily.TIMES_ROMAN, 12, Font.BOLD, BaseColor.BLACK);
        ///<summary>
        ///Content Font used in Report
        ///</summary>
        private Font headerContentFont = new Font(Font.FontFamily.TIMES_ROMAN, 12, Font.NORMAL, BaseColor.BLACK);
        ///<summary>
        ///SubHeader Font used in Report
        ///</summary>
        private Font subHeaderFont = new Font(Font.FontFamily.TIMES_ROMAN, 10, Font.BOLD, BaseColor.BLACK);
        #endregion

        #region Properties
        /// <summary>
        /// Serves as both input and output: SystemReportDetails and ApplicationReply are read,
        /// while ReportPath and ReportGeneratedWithWarnings are written while the PDF is built.
        /// </summary>
        public ReportFeedbackReply Reply { get; set; }
        /// <summary>
        /// Namespace is the key for the template lookup, and Identifier is printed under the title
        /// and passed with every notification.
        /// </summary>
        public PeSystem System { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Both arguments must be non-null, and reply must carry SystemReportDetails, because
        /// SavePdfTemplate reads them straight away in the constructor.
        /// </summary>
        public PdfReportBuilder(ReportFeedbackReply reply, PeSystem system)
        {
            Reply = reply;
            System = system;
            SavePdfTemplate();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Fills the report template with the requested report details.
        /// </summary>
        public void SavePdfTemplate()
        {
            //If the uses already using template and then we will update that template else we will add.
            ReportTemplate reportTemplate = Helper.GetReportTemplate(System.Namespace);
            // Both branches copy the same eleven values; ImageLogo comes from LogoClientPath here,
            // while SetReportContentPage takes ReportProduct.ImageLogo from
            // SystemReportDetails.ImageLogo.
            if (reportTemplate != null)
            {
                reportTemplate.CustomerName = Reply.SystemReportDetails.CustomerName;
                reportTemplate.CustomerSiteName = Reply.SystemReportDetails.CustomerSiteName;
                reportTemplate.Description = Reply.SystemReportDetails.Description;
                reportTemplate.ImageLogo = Reply.SystemReportDetails.LogoClientPath;
                reportTemplate.Header = Reply.SystemReportDetails.Header;
                reportTemplate.Footer = Reply.SystemReportDetails.Footer;
                reportTemplate.Author = Reply.SystemReportDetails.Author;
                reportTemplate.FileName = Reply.SystemReportDetails.FileName;
                reportTemplate.PageOrientation = Reply.SystemReportDetails.PageOrientation;
                reportTemplate.PageSize = Reply.SystemReportDetails.PageSize;
                reportTemplate.FileFormat = Reply.SystemReportDetails.FileFormat;
                reportTemplate.SystemName = System.Namespace;
            }
            else
            {
                // No template was found for this namespace, so a new one is filled; it is held
                // only in this local variable.
                reportTemplate = new ReportTemplate();
                reportTemplate.CustomerName = Reply.SystemReportDetails.CustomerName;
                reportTemplate.CustomerSiteName = Reply.SystemReportDetails.CustomerSiteName;
                reportTemplate.Description = Reply.SystemReportDetails.Description;
                reportTemplate.ImageLogo = Reply.SystemReportDetails.LogoClientPath;
                reportTemplate.Header = Reply.SystemReportDetails.Header;
                reportTemplate.Footer = Reply.SystemReportDetails.Footer;
                reportTemplate.Author = Reply.SystemReportDetails.Author;
                reportTemplate.FileName = Reply.SystemReportDetails.FileName;
                reportTemplate.PageOrientation = Reply.SystemReportDetails.PageOrientation;
                reportTemplate.PageSize = Reply.SystemReportDetails.PageSize;
                reportTemplate.FileFormat = Reply.SystemReportDetails.FileFormat;
                reportTemplate.SystemName = System.Namespace;
            }
        }
        
        /// <summary>
        /// The report type is taken straight from the requested file format, whatever this builder
        /// writes.
        /// </summary>
        public override void SetReportType()
        {
            ReportProduct.ReportType = Reply.SystemReportDetails.FileFormat;
        }

        /// <summary>
        /// The header must be set before SetReportContentPage runs, because the PDF is written
        /// there and the page event receives ReportProduct.Header at that moment;
        /// SetReportContentPage does not assign Header itself.
        /// </summary>
        public override void SetReportHeader() 
        {
            ReportProduct.Header = Reply.SystemReportDetails.Header;
        }

        /// <summary>
        /// Every ReportProduct value used while drawing (size, orientation, customer names, author,
        /// logo, footer) is assigned before GeneratePdfReport is called, so these assignments must
        /// stay ahead of it.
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
            
            // A fresh GUID gives each run its own file name in the temporary folder, so earlier
            // reports are not overwritten; the path is stored on the reply before writing, so it
            // is set even if generation then throws.
            Reply.ReportPath = Path.Combine(Folders.Temporary, Convert.ToString(Guid.NewGuid()) + ".pdf");
            GeneratePdfReport(Reply.ReportPath);
        }
        
        /// <summary>
        /// The PDF has already been written by SetReportContentPage, and the page event keeps the
        /// footer string it was given then, so assigning the footer here does not change the
        /// written file.
        /// </summary>
        public override void SetReportFooter() 
        {
            ReportProduct.Footer = Reply.SystemReportDetails.Footer;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This function Create a PDF file.
        /// </summary>
        /// <param name="filePath">Path of document file</param>
        private void GeneratePdfReport(string filePath)
        {
            // The nested using blocks close the writer, then the document, then the file stream,
            // in reverse order of creation, even when drawing throws.
            try
            {
                using (var fs = new FileStream(filePath, FileMode.Create))
                {
                    // A4 landscape with zero side margins, a 95-point top margin and a 65-point
                    // bottom margin is the starting page format; the top and bottom margins leave
                    // room for what the page event draws, and SetPageSizeAndOrientation may
                    // replace the size before the document opens.
                    using (var document = new Document(PageSize.A4.Rotate(), 0f, 0f, 95f, 65f))
                    {
                        using (var writer = PdfWriter.GetInstance(document, fs))
                        {
                            CreatePDFDocument(document, writer, fs);
                        }
                    }
                }
            }
            catch (FE.Exceptions.AbortException ae)
            {
                //dispose done
                throw ae;
            }
            catch (Exception exception)
            {
                // Any failure other than an abort marks the reply as generated with warnings
                // before it is rethrown to the caller; the more specific AbortException catch has
                // to stay above this one.
                Reply.ReportGeneratedWithWarnings = true;
                throw exception;
            }
        }

        /// <summary>
        /// This function create a PDF file and its contents.
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="writer">Writer</param>
        private void CreatePDFDocument(Document document, PdfWriter writer, FileStream fs)
        {
            // The page event is attached before Open so that the header, footer and logo are drawn
            // from the first page on.
            writer.PageEvent = new PDFPage(ReportProduct.Header, ReportProduct.Footer, ReportProduct.ImageLogo);
            // The page size is set while the document is still closed so that the first page
            // already uses it.
            SetPageSizeAndOrientation(document);
            // The sections are written in a fixed order, and each later section either starts its
            // own page or follows on from the previous content.
            document.Open();
            PrintStartInfo(document, writer);
            PrintApplicationExplorerInfo(document);
            PrintProjectExplorerInfo(document); 
            PrintTopologyExplorerInfo(document);
            PrintGlobalTemplatesInfo(document);
            // Five page breaks are requested after the last section, before Close ends the
            // document.
            for (int i = 0; i < 5; i++)
            {
                document.NewPage();
            }
            document.Close();
        }

        /// <summary>
        /// This function set the Page size and Orientation
        /// </summary>
        /// <param name="document">Document</param>
        private void SetPageSizeAndOrientation(Document document)
        {
            // Only the four exact, case-sensitive pairs A3 or A4 with Portrait or Landscape change
            // the size. Any other value, including null or lowercase text, keeps the A4 landscape
            // size from the Document constructor. For example, Size "A4" with orientation
            // "Portrait" gives 595 by 842 points, and "A4" with "Landscape" gives 842 by 595.
            string reportPageSize = ReportProduct.Size;
            switch (reportPageSize)
            {
                case "A3":
                    // The variable declared in this case is in scope for the whole switch, which
                    // is why the A4 case below assigns it without declaring it again.
                    string reportPageOrientation = ReportProduct.PageOrientation;
                    switch (reportPageOrientation)
                    {
                        case "Portrait":
                            document.SetPageSize(PageSize.A3);
                            break;
                        case "Landscape":
                            document.SetPageSize(PageSize.A3.Rotate());
                            break;
                    }
                    break;
                case "A4":
                    // An A4 size with an orientation other than Portrait or Landscape falls
                    // through both inner cases and leaves the page size unchanged.
                    reportPageOrientation = ReportProduct.PageOrientation;
                    switch (reportPageOrientation)
                    {
                        case "Portrait":
                            document.SetPageSize(PageSize.A4);
                            break;
                        case "Landscape":
                            document.SetPageSize(PageSize.A4.Rotate());
                            break;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// This function adds start information to the report.
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="writer">Writer</param>
        private void PrintStartInfo(Document document, PdfWriter writer)
        {
            // A single-column table stacks the title block centred, with borderless cells; an
            // alignment of 1 centres a cell and 0 aligns it to the left.
            PdfPTable table = new PdfPTable(1);
            PdfPCell subtitle = new PdfPCell(new Phrase("ECOSTRUXURE PROCESS EXPERT REPORT", titleFont));
            PdfPCell testId = new PdfPCell(new Phrase(System.Identifier, subTitleFont));
            // This one blank cell is added several times to make vertical spacing between the
            // title rows.
            PdfPCell blank = new PdfPCell(new Paragraph(" "));
            PdfPCell siteName = new PdfPCell(new Phrase(ReportProduct.CustomerName, headerFont));
            PdfPCell resourceName = new PdfPCell(new Phrase(ReportProduct.CustomerSiteName, headerFont));
            PdfPCell reportDescription = new PdfPCell(new Phrase("Report Description: ", headerFont));
            subtitle.Border = 0;
            testId.Border = 0;
            blank.Border = 0;
            siteName.Border = 0;
            resourceName.Border = 0;
            reportDescription.Border = 0;
            subtitle.HorizontalAlignment = 1;
            testId.HorizontalAlignment = 1;
            blank.HorizontalAlignment = 1;
            siteName.HorizontalAlignment = 1;
            resourceName.HorizontalAlignment = 1;
            reportDescription.HorizontalAlignment = 0;
            table.AddCell(blank);
            table.AddCell(subtitle);
            table.AddCell(blank);
            table.AddCell(testId);
            table.AddCell(blank);
            table.AddCell(blank);
            table.AddCell(siteName);
            table.AddCell(resourceName);
            table.AddCell(blank);
            table.AddCell(reportDescription);
            document.Add(table);
            document.Add(new Paragraph(" "));
            PdfPTable table1 = new PdfPTable(1);
            // The description is read directly from the request rather than from ReportProduct,
            // and it is placed in a bordered box.
            PdfPCell content = new PdfPCell(new Phrase(Reply.SystemReportDetails.Description, contentFont));
            // The box keeps a height of 75 points whatever the length of the description.
            content.FixedHeight = 75f;
            table1.AddCell(content);
            document.Add(table1);
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            PdfPTable table2 = new PdfPTable(1);
            Paragraph authorName = new Paragraph(string.Format("{0} : {1}", "Author name", ReportProduct.Author), headerContentFont);
            // The time uses the current culture and mixes a 24-hour hour with the AM/PM
            // designator, so 14:05:09 prints as 14:05:09 PM under an English culture.
            Paragraph generationDate = new Paragraph(string.Format("{0} : {1}", "Report generation date", DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss tt")), headerContentFont);
            PdfPCell pdfAuthor = new PdfPCell(authorName);
            PdfPCell pdfAuthorDate = new PdfPCell(generationDate);
            pdfAuthor.Border = 0; 
            pdfAuthorDate.Border = 0;
            pdfAuthor.HorizontalAlignment = 0;
            pdfAuthorDate.HorizontalAlignment = 0;
            table2.AddCell(pdfAuthor);
            table2.AddCell(blank);
            table2.AddCell(pdfAuthorDate);
            document.Add(table2);
        }

        /// <summary>
        /// This function adds Application Explorer section in the report.
        /// </summary>
        /// <param name="document">Document</param>
        private void PrintApplicationExplorerInfo(Document document)
        {
            try
            {
                // Returning here leaves out the whole application section, heading included, when
                // the reply has no application data.
                if (Reply.ApplicationReply == null) return;

                // The second test already covers any non-empty instance list, so the section is
                // written when there are folders, instances, or workspaces with
                // ShowAssetWorkSpaces set; the other flags alone never open it.
                if ((Reply.ApplicationReply.SelectedFolderRecords != null && Reply.ApplicationReply.SelectedFolderRecords.Any()) ||
                   (Reply.ApplicationReply.SelectedInstanceRecords != null && Reply.ApplicationReply.SelectedInstanceRecords.Any()) ||
                   (Reply.ApplicationReply.ShowInterfaceLinks && Reply.ApplicationReply.SelectedInstanceRecords != null &&
                     Reply.ApplicationReply.SelectedInstanceRecords.Any()) ||
                   (Reply.ApplicationReply.ShowAssetWorkSpaces && Reply.ApplicationReply.SelectedWorkSpaceRecords != null &&
                     Reply.ApplicationReply.SelectedWorkSpaceRecords.Any())||
                   (Reply.ApplicationReply.ShowParameters && Reply.ApplicationReply.SelectedInstanceRecords != null &&
                     Reply.ApplicationReply.SelectedInstanceRecords.Any()))
                {
                    // The application section always starts on a fresh page under its own heading.
                    document.NewPage();
                    PdfPTable table2 = new PdfPTable(1);
                    PdfPCell mainHeading = new PdfPCell(new Phrase("Application Domain", headerFont));
                    mainHeading.HorizontalAlignment = 0;
                    mainHeading.Border = 0;
                    table2.AddCell(mainHeading);
                    document.Add(table2);
                    // Each sub-section below checks its own data and flags and catches its own
                    // non-abort errors, so one failing table does not stop the ones after it.
                    PrintParameters(document);
                    PrintApplicationFolders(document);
                    PrintApplicationInstances(document); 
                    PrintInterfaceLinks(document);
                    PrintAssetWorkspaces(document);
                    
                }
            }
            catch(FE.Exceptions.AbortException ae)
            {
                throw ae;
            }
            catch
            {
                // Errors reaching this point come from the heading or from a sub-section that let
                // them escape; any tables already added stay in the document.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding application explorer information to the report"), System.Identifier, false);
            }
        }

        /// <summary>
        /// This function adds details of the selected application folders in to the report.
        /// </summary>
        /// <param name="document">Document</param>
        private void PrintApplicationFolders(Document document)
        {
            try
            {
                // The sub-heading is added before the rows are built, so if a row fails, the
                // heading stays in the document without its table.
                if (Reply.ApplicationReply.SelectedFolderRecords != null && Reply.ApplicationReply.SelectedFolderRecords.Any())
                {
                    document.Add(new Paragraph(" "));
                    PdfPTable table2 = new PdfPTable(1);
                    PdfPCell tableFooter = new PdfPCell(new Phrase("Folders", subHeaderFont));
                    tableFooter.HorizontalAlignment = 0;
                    tableFooter.Border = 0;
                    table2.AddCell(tableFooter);
                    document.Add(table2);

                    //PdfPTable for how to column with custom data
                    PdfPTable pdfsubTest = new PdfPTable(5);

                    // The widths are relative: out of a total of 370, the Area column gets 25/370,
                    // about 7 percent, of the table width.
                    float[] widthss = new float[] { 100f, 100f,100f,45f,25f };
                    pdfsubTest.SetWidths(widthss);
                    pdfsubTest.AddCell(new Phrase("Folder Identifier", font));
                    pdfsubTest.AddCell(new Phrase("Location", font));
                    pdfsubTest.AddCell(new Phrase("Alias", font));
                    pdfsubTest.AddCell(new Phrase("Description", font));
                    pdfsubTest.AddCell(new Phrase("Area", font));
                    // The first row is marked as a header row, so it repeats at the top of each
                    // page the table spans.
                    pdfsubTest.HeaderRows = 1;
                    
                    foreach (FolderInfo folder in Reply.ApplicationReply.SelectedFolderRecords)
                    {
                        // The location is the full path with its last backslash segment removed;
                        // "Plant\Area1\Folder7" gives "Plant\Area1". A path without a backslash
                        // makes Substring throw, which ends the whole folder table through the
                        // warning catch below.
                        string result = folder.FullPath.Substring(0, folder.FullPath.LastIndexOf("\\"));
                        pdfsubTest.AddCell(new Phrase(folder.Identifier, contentFont));
                        pdfsubTest.AddCell(new Phrase(result, contentFont));
                        pdfsubTest.AddCell(new Phrase(folder.Alias, contentFont));
                        pdfsubTest.AddCell(new Phrase(folder.Description, contentFont));
                        pdfsubTest.AddCell(new Phrase(folder.Area, contentFont));
                    }
                    // The success notification is sent only after the whole table has been added.
                    document.Add(pdfsubTest);
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added selected application folders to the report"), System.Identifier, false);
                }
            }
            catch(FE.Exceptions.AbortException ae)
            {
                throw ae;
            }
            catch
            {
                // On any error, none of the folder rows are shown, because the table is added to
                // the document only after all rows are built.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding selected application folders to the report"), System.Identifier, false);
            }
        }

        /// <summary>
        /// This function adds details of the selected application instances in to the report.
        /// </summary>
        /// <param name="document">Document</param>
        private void PrintApplicationInstances(Document document)
        {
            try
            {
                if (Reply.ApplicationReply.SelectedInstanceRecords != null && Reply.ApplicationReply.SelectedInstanceRecords.Any())
                {
                    document.Add(new Paragraph(" "));
                    PdfPTable table2 = new PdfPTable(1);
                    PdfPCell tableFooter = new PdfPCell(new Phrase("Instances", subHeaderFont));
                    tableFooter.HorizontalAlignment = 0;
                    tableFooter.Border = 0;
                    table2.AddCell(tableFooter);
                    document.Add(table2);

                    //PdfPTable for how to column with custom data
                    PdfPTable pdfsubTest = new PdfPTable(6);

                    // There are six relative widths for six columns, out of a total of 390;
                    // SetWidths needs exactly one entry per column.
                    float[] widthss = new float[] { 100f, 100f, 80f, 40f, 45f, 25f };
                    pdfsubTest.SetWidths(widthss);
                    pdfsubTest.AddCell(new Phrase("Instance Identifier", font));
                    pdfsubTest.AddCell(new Phrase("Location", font));
                    pdfsubTest.AddCell(new Phrase("Template Identifier", font));
                    pdfsubTest.AddCell(new Phrase("Template Version", font));
                    pdfsubTest.AddCell(new Phrase("Description", font));
                    pdfsubTest.AddCell(new Phrase("Area", font));
                    pdfsubTest.HeaderRows = 1;

                    foreach (ApplicationInstanceInfo instance in Reply.ApplicationReply.SelectedInstanceRecords)
                    {
                        // As with folders, the location drops the last backslash segment, and a
                        // path without one ends the instance table through the catch below.
                        string result = instance.FullPath.Substring(0, instance.FullPath.LastIndexOf("\\"));
                        pdfsubTest.AddCell(new Phrase(instance.Identifier, contentFont));
                        pdfsubTest.AddCell(new Phrase(result, contentFont));
                        pdfsubTest.AddCell(new Phrase(instance.TemplateIdentifier, contentFont));
                        pdfsubTest.AddCell(new Phrase(instance.TemplateVersion, contentFont));
                        pdfsubTest.AddCell(new Phrase(instance.Description, contentFont));
                        pdfsubTest.AddCell(new Phrase(instance.Area, contentFont));
                    }
                    document.Add(pdfsubTest);
                    NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added selected application instances to the report"), System.Identifier, false);
                }
            }
            catch(FE.Exceptions.AbortException ae)
            {
                throw ae;
            }
            catch
            {
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding selected application instances to the report"), System.Identifier, false);
            }
        }

        /// <summary>
        /// This function adds application interface link details of the selected instances in to the report.
        /// </summary>
        /// <param name="document">Document</param>
        private void PrintInterfaceLinks(Document document)
        {
            try
            {
                // This section is gated by its own flag, independent of the test that opened the
                // application section.
                if (Reply.ApplicationReply.ShowInterfaceLinks &&
                    Reply.ApplicationReply.SelectedInstanceRecords != null)
                {
                    // Any with a predicate returns false for an empty instance list, so nothing is
                    // built unless at least one instance has links.
                    if (Reply.ApplicationReply.SelectedInstanceRecords.Any(
                        x => x.InterfaceLinks != null && x.InterfaceLinks.Any()))
                    {
                        bool isInterfaceLinkAvailable = false;
                        // Unlike the other sections, the heading and the table are only built here
                        // and are added to the document together further down, so an error while
                        // filling rows leaves no part of this section in the document.
                        PdfPTable table2 = new PdfPTable(1);
                        PdfPCell tableFooter = new PdfPCell(new Phrase("Interface Links", subHeaderFont));
                        tableFooter.HorizontalAlignment = 0;
                        tableFooter.Border = 0;
                        table2.AddCell(tableFooter);

                        //PdfPTable for how to column with custom data
                        PdfPTable pdfsubTest = new PdfPTable(4);

                        float[] widthss = new float[] { 130f, 130f, 130f, 150f };
                        pdfsubTest.SetWidths(widthss);
                        pdfsubTest.AddCell(new Phrase("Source Instance Identifier", font));
                        pdfsubTest.AddCell(new Phrase("Source Interface Identifier", font));
                        pdfsubTest.AddCell(new Phrase("Destination Instance Identifier", font));
                        pdfsubTest.AddCell(new Phrase("Destination Interface Identifier", font));
                        pdfsubTest.HeaderRows = 1;

                        foreach (var instance in Reply.ApplicationReply.SelectedInstanceRecords)
                        {
                            if (instance.InterfaceLinks != null && instance.InterfaceLinks.Any())
                            {
                                isInterfaceLinkAvailable = true;
                                foreach (var interfaceLink in instance.InterfaceLinks)
                                {
                                    pdfsubTest.AddCell(new Phrase(interfaceLink.SourceInstanceName, contentFont));
                                    pdfsubTest.AddCell(new Phrase(interfaceLink.SourceInterfaceIdentifier, contentFont));
                                    pdfsubTest.AddCell(new Phrase(interfaceLink.DestinationInstanceName, contentFont));
                                    pdfsubTest.AddCell(new Phrase(interfaceLink.DestinationInterfaceIdentifier, contentFont));
                                }
                            }
                        }
                        // Each link adds four cells, one full row, so the table stays row-aligned;
                        // the links of all instances are listed in instance order.
                        if (isInterfaceLinkAvailable)
                        {
                            document.Add(new Paragraph(" "));
                            document.Add(table2);
                            document.Add(pdfsubTest);
                            NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added interface links to the report"), System.Identifier, false);
                        }
                    }
                }
            }
            catch(FE.Exceptions.AbortException ae)
            {
                throw ae;
            }
            catch
            {
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding interface links to the report"), System.Identifier, false);
            }
        }
        /// <summary>
        /// Lists the selected asset workspaces, one row for each application instance in a
        /// workspace, or a single row with empty instance columns when a workspace has none. For
        /// example, workspace W1 with two instances gives two rows that both repeat W1 and its
        /// location, and W2 with no instances gives one row. The section is written only when
        /// ShowAssetWorkSpaces is set and at least one workspace is selected.
        /// </summary>
        private void PrintAssetWorkspaces(Document document)
        {
            try
            {
                if (Reply.ApplicationReply.ShowAssetWorkSpaces &&
                   Reply.ApplicationReply.SelectedWorkSpaceRecords != null && Reply.ApplicationReply.SelectedWorkSpaceRecords.Any())
                {
                    document.Add(new Paragraph(" "));
                    PdfPTable table2 = new PdfPTable(1);
                    PdfPCell tableFooter = new PdfPCell(new Phrase("Workspaces", subHeaderFont));
                    tableFooter.HorizontalAlignment = 0;
                    tableFooter.Border = 0;
                    table2.AddCell(tableFooter);
                    document.Add(table2);

                    //PdfPTable for how to column with custom data
                    PdfPTable pdfsubTest = new PdfPTable(6);

                    // There are six relative widths out of a total of 460, so the identifier
                    // column gets about 26 percent of the width.
                    float[] widthss = new float[] { 120f, 100f, 80f, 60f, 50f, 50f};
                    pdfsubTest.SetWidths(widthss);
                    pdfsubTest.AddCell(new Phrase("WorkSpace Identifier", font));
                    pdfsubTest.AddCell(new Phrase("Location", font));
                    pdfsubTest.AddCell(new Phrase("Instance Identifier", font));
                    pdfsubTest.AddCell(new Phrase("Template Identifier", font));
                    pdfsubTest.AddCell(new Phrase("Hide Disabled", font));
                    pdfsubTest.AddCell(new Phrase("Hide Unbound", font));
                    pdfsubTest.HeaderRows = 1;

                    foreach (var element in Reply.ApplicationReply.SelectedWorkSpaceRecords)
                    {
                        // A null instance list is handled like an empty one, so the workspace
                        // still appears in the table.
                        var instanceRecords = element.ApplicationInstances;
                        if (instanceRecords != null && instanceRecords.Any())
                        {
                            foreach (var elementInstance in instanceRecords)
                            {
                                pdfsubTest.AddCell(new Phrase(element.Identifier, contentFont));
                                pdfsubTest.AddCell(new Phrase(element.Location, contentFont));
                                pdfsubTest.AddCell(new Phrase(elementInstance.Identifier, contentFont));
                                pdfsubTest.AddCell(new Phrase(elementInstance.TemplateIdentifier, contentFont));
                                // The filter flags print as "True" or "False" through
                                // Convert.ToString.
                                pdfsubTest.AddCell(new Phrase(Convert.ToString(elementInstance.IsDisabledFiltered), contentFont));
                                pdfsubTest.AddCell(new Phrase(Convert.ToString(elementInstance.IsUnlinkedFiltered), contentFont));
                            }
                        }
                        else
                        {
                            // Four empty cells fill out the row so the six-column table stays
                            // aligned for the next workspace.
                            pdfsubTest.AddCell(new Phrase(element.Identifier, contentFont));
                            pdfsubTest.AddCell(new Phrase(element.Location, contentFont));
                            pdfsubTest.AddCell(new Phrase(string.Empty, contentFont));
                            pdfsubTest.AddCell(new Phrase(string.Empty, contentFont));
                            pdfsubTest.AddCell(new Phrase(string.Empty, contentFont));
                            pdfsubTest.AddCell(new Phrase(string.Empty, contentFont));
                        }

                        // A notification is sent for each workspace as its rows are built, before
                        // the table is added, so these messages can go out even if adding the
                        // table then fails.
                        NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Added details of asset workspace [{0}] to the report", element.Identifier), System.Identifier, false);
                    }
                    // The table is added only after every workspace has been processed; the
                    // heading above was already added, so on an error it stays without a table.
                    document.Add(pdfsubTest);
                }
            }
            catch(FE.Exceptions.AbortException ae)
            {
                throw ae;
            }
            catch
            {
                // A single generic message is sent here, without the identifier of the workspace
                // that failed.
                Reply.ReportGeneratedWithWarnings = true;
                NotificationHelper.SendNotification("Add", "Report", string.Format(CultureInfo.InvariantCulture, "Error occurred while adding details of asset workspace to the report"), System.Identifier, false);
            }
        }
        #endregion
    }
}
