using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    /// <summary>
    /// Class created to get page number in a PDF file
    /// Each page has header, footer along with eco struxure process expert logo
    /// </summary>
    public class PDFPage : PdfPageEventHelper
    {

        #region PDD fields

        /// <summary>
        /// page header
        /// </summary>
        public string ReportHeader { get; set; }

        /// <summary>
        /// page footer
        /// </summary>
        public string ReportFooter { get; set; }

        /// <summary>
        /// Configured logo file path
        /// </summary>
        public string LogoPath { get; set; }

        
        /// <summary>
        /// pdf page
        /// </summary>
        public PdfContentByte cb;
        /// <summary>
        /// base font for PDF generation
        /// </summary>
        Font baseFontBold;
        Font baseFontNormal;
        /// <summary>
        /// base font for PDF generation
        /// </summary>
        private BaseFont baseFont;

        /// <summary>
        /// pdf page content object
        /// </summary>
        public PdfContentByte cbTotalPages;
        /// <summary>
        /// total pages of PDF report
        /// </summary>
        private PdfTemplate totalPagesTemplate;
        
        #endregion
        /// <summary>
        /// PDFPage initializes the start, middle and end header of pdf file
        /// </summary>
        /// <param name="header">page header</param>
        /// <param name="footer">page footer</param>
        /// <param name="logoPath">page logo</param>
        public PDFPage(string header, string footer, string logoPath)
        {
            ReportHeader = header;
            ReportFooter = footer;
            LogoPath = logoPath;

            // The bold font is used for both the header title and the footer text; the normal font
            // is not used by any event shown here.
            baseFontBold = new Font(Font.FontFamily.TIMES_ROMAN, 12, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
            baseFontNormal = new Font(Font.FontFamily.TIMES_ROMAN, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
            // The page counter is drawn straight onto the content byte layer, which needs a
            // BaseFont rather than a Font; it is embedded with the CP1252 encoding.
            baseFont = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1252, BaseFont.EMBEDDED);
        }

        /// <summary>
        /// counts the number of pages while creating the PDF report
        /// </summary>
        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            try
            {
                base.OnOpenDocument(writer, document);

                // Both fields point to the same writer content layer, so header lines, footer
                // lines and page counter text all draw on one surface.
                cb = writer.DirectContent;
                cbTotalPages = writer.DirectContent;
                // The template is a 50 by 50 point placeholder that every page references; its
                // text is only written in OnCloseDocument, once the final page count is known.
                totalPagesTemplate = cbTotalPages.CreateTemplate(50, 50);
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (DocumentException dex)
            {
                throw dex;
            }
            catch (IOException ioe)
            {
                throw ioe;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates the document at the starting page of PDF file
        /// </summary>
        public override void OnStartPage(PdfWriter writer, Document document)
        {
            try
            {
                // The header is built again on every page, and both logo images are reloaded from
                // disk each time.
                base.OnStartPage(writer, document);

                //Initialize table
                PdfPTable tableHeader = new PdfPTable(3);
                // The relative widths 1:4:1 give the centre title two thirds of the table; on a
                // 595 point wide page the table is 555 points, so roughly 92, 370 and 92 points.
                int[] tableWidth = { 1, 4, 1 };
                tableHeader.SetWidths(tableWidth);

                //Add logo
                Image logoZallanex = Image.GetInstance(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\ZallanexLogo.jpg"));
                logoZallanex.ScalePercent(30f);
                PdfPCell cellLeft = new PdfPCell(logoZallanex);

                //Add report page header 
                PdfPCell cellMiddle = new PdfPCell(new Phrase("\n\n" + ReportHeader + "\nEcoStruxure Process Expert Report", baseFontBold));

                //Add configured logo
                Image logoCompany = Image.GetInstance(LogoPath);
                logoCompany.ScalePercent(30f);
                PdfPCell cellRight = new PdfPCell(logoCompany);


                //Set table horizontal alignment
                cellLeft.HorizontalAlignment = Element.ALIGN_LEFT;
                cellMiddle.HorizontalAlignment = Element.ALIGN_CENTER;
                cellRight.HorizontalAlignment = Element.ALIGN_RIGHT;

                //Set table vertical alignment
                cellLeft.VerticalAlignment = Element.ALIGN_BOTTOM;
                cellMiddle.VerticalAlignment = Element.ALIGN_CENTER;
                cellRight.VerticalAlignment = Element.ALIGN_BOTTOM;

                //Set border to table
                cellLeft.Border = 0;
                cellMiddle.Border = 0;
                cellRight.Border = 0;


                //Add tables  to header
                tableHeader.AddCell(cellLeft);
                tableHeader.AddCell(cellMiddle);
                tableHeader.AddCell(cellRight);


                //write header
                tableHeader.TotalWidth = document.PageSize.Width - 40;
                tableHeader.WidthPercentage = 70;
                tableHeader.HorizontalAlignment = Element.ALIGN_CENTER;
                // Row index -1 means all rows; the top edge sits 15 points below the top of the
                // page, starting at x = 20.
                tableHeader.WriteSelectedRows(0, -1, 20, document.PageSize.Height - 15, writer.DirectContent);

                //Set context to pdf
                cb.MoveTo(20, document.PageSize.Height - 80);
                cb.LineTo(document.PageSize.Width - 20, document.PageSize.Height - 80);
                cb.Stroke();
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (DocumentException dex)
            {
                throw dex;
            }
            catch (IOException ioe)
            {
                throw ioe;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// updates the text at the footer of document element
        /// </summary>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            try
            {
                base.OnEndPage(writer, document);

                //Phrase for footer
                Phrase footerValue = new Phrase(ReportFooter, baseFontBold);

                // The footer uses the same 1:4:1 layout as the header, with empty side cells so
                // the footer text stays in the centre column.
                PdfPTable tableFooter = new PdfPTable(3);
                int[] tableWidth = { 1, 4, 1 };
                tableFooter.SetWidths(tableWidth);

                PdfPCell cellLeft = new PdfPCell();
                PdfPCell cellMiddle = new PdfPCell(footerValue);
                PdfPCell cellRight = new PdfPCell();

                //Set table horizontal alignment
                cellLeft.HorizontalAlignment = Element.ALIGN_LEFT;
                cellMiddle.HorizontalAlignment = Element.ALIGN_CENTER;
                cellRight.HorizontalAlignment = Element.ALIGN_RIGHT;

                //Set table vertical alignment
                cellLeft.VerticalAlignment = Element.ALIGN_TOP;
                cellMiddle.VerticalAlignment = Element.ALIGN_TOP;
                cellRight.VerticalAlignment = Element.ALIGN_TOP;

                //Set border
                cellLeft.Border = 0;
                cellMiddle.Border = 0;
                cellRight.Border = 0;

                //Add tables to footer
                tableFooter.AddCell(cellLeft);
                tableFooter.AddCell(cellMiddle);
                tableFooter.AddCell(cellRight);

                //write footer
                tableFooter.TotalWidth = document.PageSize.Width - 40;
                tableFooter.WidthPercentage = 70;
                tableFooter.HorizontalAlignment = Element.ALIGN_CENTER;
                // The footer table's top edge is placed 35 points above the bottom of the page.
                tableFooter.WriteSelectedRows(0, -1, 20, document.PageSize.GetBottom(35), writer.DirectContent);

                //write page page numbers
                string text = "Page " + writer.PageNumber + " of ";
                // The width is measured at 8 points while the text is drawn at 12, so len is about
                // two thirds of the drawn width; the extra 20 points in the template x position
                // absorbs part of that gap.
                float len = baseFont.GetWidthPoint(text, 8);
                cbTotalPages.BeginText();
                cbTotalPages.SetFontAndSize(baseFont, 12);
                cbTotalPages.SetTextMatrix(document.PageSize.GetRight(90), document.PageSize.GetBottom(25));
                cbTotalPages.ShowText(text);
                cbTotalPages.EndText();
                // Every page places the same template, so the single total written on close
                // appears on all pages.
                cbTotalPages.AddTemplate(totalPagesTemplate, document.PageSize.GetRight(90) + 20 + len, document.PageSize.GetBottom(25));


                //Set line context
                cb.MoveTo(20, document.PageSize.GetBottom(50));
                cb.LineTo(document.PageSize.Width - 20, document.PageSize.GetBottom(50));
                cb.Stroke();

                //Logo at bottom left
                Image logoZallanex = Image.GetInstance(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\ZallanexLogo.jpg"));
                logoZallanex.SetAbsolutePosition(20, 0);
                logoZallanex.ScalePercent(30f);

                //add logo to page
                document.Add(logoZallanex);

            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (DocumentException dex)
            {
                throw dex;
            }
            catch (IOException ioe)
            {
                throw ioe;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Counts the number of pages of PDF report generated
        /// </summary>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            try
            {
                // PageNumber at this point is the last page number and is used as the total page
                // count; the template text starts at its own origin (0, 0).
                base.OnCloseDocument(writer, document);
                totalPagesTemplate.BeginText();
                totalPagesTemplate.SetFontAndSize(baseFont, 12);
                totalPagesTemplate.SetTextMatrix(0, 0);
                totalPagesTemplate.ShowText((writer.PageNumber).ToString());
                totalPagesTemplate.EndText();
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (DocumentException dex)
            {
                throw dex;
            }
            catch (IOException ioe)
            {
                throw ioe;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
