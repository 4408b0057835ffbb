/*
 * Page event handler for an iTextSharp report that draws a header and a footer on each page, with
 * a "Page n of total" counter. OnOpenDocument must run first: it captures the direct content layer
 * in cb and creates the small template that stands in for the total page count. Each page start
 * draws the header table and a rule; each page end draws the footer table, the page text followed
 * by the template, a rule and the bundled logo, and records the page number. At close the last
 * recorded number is written into the template, so every footer shows the final count.
 */
using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    /// <summary>
    /// Class for PDF Page
    /// </summary>
    public class PDFPage : PdfPageEventHelper
    {
        /// <summary>
        /// Header of pdf
        /// </summary>
        public string ReportHeader { get; set; }
        /// <summary>
        /// Footer of pdf
        /// </summary>
        public string ReportFooter { get; set; }
        /// <summary>
        /// Logo path
        /// </summary>
        public string LogoPath { get; set; }
        /// <summary>
        /// Set in OnOpenDocument; the page events draw their rules and the page text on it, so they
        /// need that call to have run first.
        /// </summary>
        public PdfContentByte cb;
        /// <summary>
        /// Font
        /// </summary>
        private Font baseFontBold;
        /// <summary>
        /// Font
        /// </summary>
        private Font baseFontNormal;
        /// <summary>
        /// Font of the page numbers, which are drawn straight onto the page and the template
        /// </summary>
        private BaseFont baseFontPageNumber;
        /// <summary>
        /// Placeholder for the total page count, filled in when the document closes
        /// </summary>
        private PdfTemplate totalPagesTemplate;
        /// <summary>
        /// Number of the last page finished
        /// </summary>
        private int lastPageNumber;

        /// <summary>
        /// PDF Page
        /// </summary>
        /// <param name="header"></param>
        /// <param name="footer"></param>
        /// <param name="logoPath"></param>
        public PDFPage(string header, string footer, string logoPath)
        {
                ReportHeader = header;
                ReportFooter = footer;
                LogoPath = logoPath;
                baseFontBold = new Font(Font.FontFamily.HELVETICA, 12, Font.BOLD, BaseColor.BLACK);
                baseFontNormal = new Font(Font.FontFamily.HELVETICA, 12, Font.NORMAL, BaseColor.BLACK);
                // Same face as the table fonts but as a raw BaseFont, single-byte encoded and not
                // embedded, because page text is drawn with it directly and measured with
                // GetWidthPoint.
                baseFontPageNumber = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
        }

        /// <summary>
        /// On open document
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            try
            {
                base.OnOpenDocument(writer, document);
                cb = writer.DirectContent;
                // At 12 pt a Helvetica digit is about 6.7 pt wide, so this 40 pt wide box holds a
                // total of up to five digits.
                totalPagesTemplate = cb.CreateTemplate(40, 16);
            }
            catch (DocumentException de)
            {
                throw de;
            }
            catch (IOException ioe)
            {
                throw ioe;
            }
        }

        /// <summary>
        /// On start of page
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnStartPage(PdfWriter writer, Document document)
        {
            try
            {
                base.OnStartPage(writer, document);

                // Three columns in a 1:4:1 ratio: logo, title, second logo.
                PdfPTable headerTbl = new PdfPTable(3);
                int[] widths = new int[] { 1, 4, 1 };
                headerTbl.SetWidths(widths);

                // Resolved from the application base directory with a Windows path separator, so
                // the Resources folder must sit next to the program; if the file can't be loaded,
                // the page start fails.
                string zallanexPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\ZallanexLogo.jpg");

                //Insert logo image on left side
                Image zallanexLogo = Image.GetInstance(zallanexPath);
                zallanexLogo.ScalePercent(30f);
                PdfPCell leftCell = new PdfPCell(zallanexLogo);

                //Insert Header in Middle
                Phrase middlePhase = new Phrase("\n\n" + ReportHeader+"\nEcoStruxure Process Expert Report", baseFontBold);
                // The two leading line breaks push the text down in its cell, and a fixed report
                // title line follows ReportHeader.
                PdfPCell middleCell = new PdfPCell(middlePhase);

                //Right side Image
                Image image = File.Exists(LogoPath) ? Image.GetInstance(LogoPath) : Image.GetInstance(zallanexPath);
                // The image above falls back to the bundled logo when LogoPath names no existing
                // file; either way it is scaled to 30 percent like the left logo.
                image.ScalePercent(30f);
                PdfPCell rightCell = new PdfPCell(image);

                leftCell.HorizontalAlignment = Element.ALIGN_LEFT;
                middleCell.HorizontalAlignment = Element.ALIGN_CENTER;
                rightCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                leftCell.VerticalAlignment = Element.ALIGN_BOTTOM;
                middleCell.VerticalAlignment = Element.ALIGN_CENTER;
                rightCell.VerticalAlignment = Element.ALIGN_BOTTOM;

                leftCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                middleCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                rightCell.Border = iTextSharp.text.Rectangle.NO_BORDER;

                headerTbl.AddCell(leftCell);
                headerTbl.AddCell(middleCell);
                headerTbl.AddCell(rightCell);

                // Drawn at x = 20, this width leaves 20 pt on each side; on a 595 pt wide page it
                // is 555 pt, split 92.5, 370 and 92.5.
                headerTbl.TotalWidth = document.PageSize.Width - 40f;
                headerTbl.WidthPercentage = 70;
                headerTbl.HorizontalAlignment = Element.ALIGN_CENTER;
                // Rows 0 to -1 means all rows, and the y value is the table's top edge, 15 pt
                // below the page top.
                headerTbl.WriteSelectedRows(0, -1, 20, document.PageSize.Height - 15, writer.DirectContent);

                // The separator is 80 pt below the top edge, so header content taller than about
                // 65 pt runs over it.
                cb.MoveTo(20, document.PageSize.Height - 80);
                cb.LineTo(document.PageSize.Width - 20, document.PageSize.Height - 80);
                cb.Stroke();
            }
            catch (Exception ex)
            {
                // Any failure, including an image that can't be loaded, is rethrown as a plain
                // Exception carrying the original message.
                throw new Exception(ex.Message);
            }
        }
        
        /// <summary>
        /// On end of page
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            try
            {
                base.OnEndPage(writer, document);
               
                Phrase footerLeft = new Phrase(ReportFooter, baseFontBold);

                PdfPTable footerTbl = new PdfPTable(3);
                int[] widths = new int[] { 1, 4, 1 };
                footerTbl.SetWidths(widths);

                //Left side
                PdfPCell leftCell = new PdfPCell();

                //Middle
                PdfPCell fooderCell = new PdfPCell(footerLeft);

                //Right side: the page number is drawn below, after the table
                PdfPCell rightCell = new PdfPCell();

                leftCell.HorizontalAlignment = Element.ALIGN_LEFT;
                fooderCell.HorizontalAlignment = Element.ALIGN_CENTER;
                rightCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                leftCell.VerticalAlignment = Element.ALIGN_TOP;
                fooderCell.VerticalAlignment = Element.ALIGN_TOP;
                rightCell.VerticalAlignment = Element.ALIGN_TOP;

                leftCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                fooderCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                rightCell.Border = iTextSharp.text.Rectangle.NO_BORDER;

                footerTbl.AddCell(leftCell);
                footerTbl.AddCell(fooderCell);
                footerTbl.AddCell(rightCell);

                footerTbl.TotalWidth = document.PageSize.Width - 40f;
                footerTbl.WidthPercentage = 70;
                footerTbl.HorizontalAlignment = Element.ALIGN_CENTER;
                // The table's top edge is 35 pt above the page bottom; the separator drawn below
                // sits 15 pt higher, at 50 pt.
                footerTbl.WriteSelectedRows(0, -1, 20, document.PageSize.GetBottom(35), writer.DirectContent);

                // "Page n of " ends where the total page count template starts, 40 pt before the
                // table's right edge, on the first text line of the footer.
                string pageText = "Page " + writer.PageNumber.ToString() + " of ";
                cb.BeginText();
                cb.SetFontAndSize(baseFontPageNumber, 12);
                // Subtracting the measured width right-aligns the text, so a longer page number
                // moves it left instead of running into the count.
                cb.SetTextMatrix(document.PageSize.GetRight(62) - baseFontPageNumber.GetWidthPoint(pageText, 12), document.PageSize.GetBottom(21));
                cb.ShowText(pageText);
                cb.EndText();
                // The same template is placed on every page and is filled only at close, so all
                // pages show the same final number.
                cb.AddTemplate(totalPagesTemplate, document.PageSize.GetRight(62), document.PageSize.GetBottom(21));
                // Overwritten at every page end, so at close it holds the number of the last
                // finished page; it stays 0 if no page ended.
                lastPageNumber = writer.PageNumber;

                cb.MoveTo(20, document.PageSize.GetBottom(50));
                cb.LineTo(document.PageSize.Width - 20, document.PageSize.GetBottom(50));
                cb.Stroke();

                //Insert logo
                string zallanexPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\ZallanexLogo.jpg");
                Image zallanexLogo = Image.GetInstance(zallanexPath);
                // Anchored 20 pt from the left edge at the very bottom of the page, at fixed
                // coordinates.
                zallanexLogo.SetAbsolutePosition(20, 0);
                zallanexLogo.ScalePercent(30f);
                document.Add(zallanexLogo);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// On close the document
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            try
            {
                // The template is filled after the base close handling, using the number recorded
                // by the last OnEndPage, e.g. 12 for a twelve-page report.
                base.OnCloseDocument(writer, document);
                totalPagesTemplate.BeginText();
                totalPagesTemplate.SetFontAndSize(baseFontPageNumber, 12);
                totalPagesTemplate.SetTextMatrix(0, 0);
                totalPagesTemplate.ShowText(lastPageNumber.ToString());
                totalPagesTemplate.EndText();
            }
            catch (DocumentException de)
            {
                throw de;
            }
            catch (IOException ioe)
            {
                throw ioe;
            }
        }
    }
}
