/*
 * Formats a Word report through the Office interop object model: helpers append paragraphs and
 * titles, style table cells, set margins, build a header and a footer in each section, and save
 * the document. Every helper works on a Document passed in by the caller, so one document flows
 * through all of them, and SaveWordDocument only writes what earlier calls have already added.
 * Optional COM parameters are filled with Type.Missing or Missing.Value passed by reference so
 * that Word applies its defaults. Text is set in black Times New Roman, with 12, 10 and 8 point
 * sizes setting domain titles, titles and table text apart.
 */
using Microsoft.Office.Interop.Word;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class WordReportBuilder : ReportBuilder
    {
        #region Methods

        /// <summary>
        /// Adds new line into word document.
        /// </summary>
        /// <param name="document">Word document to add new line.</param>
        private void AddNewLine(Document document)
        {
            // Paragraphs.Add takes its optional Range argument by reference as an object, so
            // Missing must sit in a local variable; with no range given, Word appends the empty
            // paragraph at the end of the document.
            object missing = global::System.Type.Missing;
            document.Paragraphs.Add(ref missing);
        }

        /// <summary>
        /// Sets the domain title.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="title">The title.</param>
        private void SetDomainTitle(Document document, string title)
        {
            // Same steps as SetTitle, except for a 12 point size instead of 10, which makes domain
            // titles rank above plain titles.
            object missing = global::System.Type.Missing;
            var headerParagraph = document.Paragraphs.Add(ref missing);
            headerParagraph.Range.Text = title;
            headerParagraph.Range.Font.Name = "Times New Roman";
            headerParagraph.Range.Font.Size = 12.0f;
            // Font.Bold is an int in the interop API; 1 turns bold on, while AddCell passes 0 for
            // plain cell text.
            headerParagraph.Range.Font.Bold = 1;
            headerParagraph.Range.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorBlack;
            // Text is set before the paragraph mark is inserted, so the title stays in its own
            // paragraph and the next Add starts a fresh one.
            headerParagraph.Range.InsertParagraphAfter();
            // Alignment is applied after InsertParagraphAfter, when the range has grown to include
            // the new paragraph, so that paragraph is left aligned as well.
            headerParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
        }

        /// <summary>
        /// Sets the title.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="title">The title.</param>
        private void SetTitle(Document document, string title)
        {
            // Appends a 10 point bold title paragraph at the end of the document, using the same
            // sequence of steps as SetDomainTitle.
            object missing = global::System.Type.Missing;
            var headerParagraph = document.Paragraphs.Add(ref missing);
            headerParagraph.Range.Text = title;
            headerParagraph.Range.Font.Name = "Times New Roman";
            headerParagraph.Range.Font.Size = 10.0f;
            headerParagraph.Range.Font.Bold = 1;
            headerParagraph.Range.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorBlack;
            // The paragraph mark must follow the title text, or later content would join the
            // title's paragraph and take its bold formatting.
            headerParagraph.Range.InsertParagraphAfter();
            headerParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
        }

        /// <summary>
        /// Adds the header.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="headers">The headers.</param>
        private void AddHeaderRow(Table table, List<string> headers)
        {
            //// Format Header Row.
            for (int index = 1; index <= headers.Count; index++)
            {
                // Fill the text
                table.Cell(1, index).Range.Text = headers[index - 1];

                // Set the font
                table.Cell(1, index).Range.Font.Name = "Times New Roman";

                // Set the font size
                table.Cell(1, index).Range.Font.Size = 8.0f;

                // Set the bold counter
                table.Cell(1, index).Range.Font.Bold = 1;

                // Set the font color
                table.Cell(1, index).Range.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorBlack;

                // Alignment left
                table.Cell(1, index).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            }
        }

        /// <summary>
        /// Adds the cell.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        private void AddCell(Table table, int row, int column, string value)
        {
            // Fill the text
            table.Cell(row, column).Range.Text = value;

            // Set the font
            table.Cell(row, column).Range.Font.Name = "Times New Roman";

            // Set the font size
            table.Cell(row, column).Range.Font.Size = 8.0f;

            // Set the bold counter
            table.Cell(row, column).Range.Font.Bold = 0;

            // Set the font color
            table.Cell(row, column).Range.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorBlack;

            // Alignment left
            table.Cell(row, column).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
        }

        /// <summary>
        /// Saves the word document.
        /// </summary>
        /// <param name="document">The word document.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="missing">The missing.</param>
        private static object SaveWordDocument(Document document, object destinationPath, object missing)
        {
            // Only the destination path is given; the fifteen other optional SaveAs arguments
            // receive the same Missing object, so Word picks the file format and every other
            // option.
            document.SaveAs(ref destinationPath, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            // Returns the missing argument that was passed in, unchanged.
            return missing;
        }

        /// <summary>
        /// Sets the page margins.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="topMargin">The top margin.</param>
        /// <param name="rightMargin">The right margin.</param>
        /// <param name="leftmargin">The leftmargin.</param>
        /// <param name="bottomMargin">The bottom margin.</param>
        private static void SetPageMargins(Document document, float topMargin, float rightMargin, float leftmargin, float bottomMargin)
        {
            // Values are in points, as Word's PageSetup expects. The parameter order is top,
            // right, left, bottom, which differs from the order of the assignments, so callers
            // must follow the signature.
            document.PageSetup.TopMargin = topMargin;
            document.PageSetup.BottomMargin = bottomMargin;
            document.PageSetup.RightMargin = rightMargin;
            document.PageSetup.LeftMargin = leftmargin;
        }

        /// <summary>
        /// Adds the header of the document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="header">The header.</param>
        private static void AddHeader(Document document, string header, string logoPath)
        {
            // An AbortException is caught apart from other exceptions, but both catch blocks
            // rethrow, so any failure while building the header, such as an unreadable logo file,
            // reaches the caller.
            try
            {
                // Each section has its own primary header, so a document with several sections
                // gets the table repeated once per section.
                foreach (Section section in document.Sections)
                {
                    // Get the header range and add the header details.
                    var headerRange = section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;

                    // A page number field is added to the header range first; the table is then
                    // built over that same range.
                    Fields fields = headerRange.Fields;
                    object pageNumbers = WdFieldType.wdFieldPage;
                    object missingValue = global::System.Type.Missing;
                    object preserveFormating = global::System.Type.Missing;
                    fields.Add(headerRange, ref pageNumbers, ref missingValue, ref preserveFormating);
                    // Tables.Add needs by-reference optional arguments for the default table
                    // behaviour and autofit behaviour, filled here with Reflection.Missing.Value.
                    var headerMissing = global::System.Reflection.Missing.Value;
                    // Add the header table into the document.
                    Table headertable = headerRange.Tables.Add(headerRange, 1, 3, ref headerMissing, ref headerMissing);
                    
                    // The Table Grid style is applied and then its borders are switched off, so
                    // the three cells start borderless until the bottom borders are turned back on
                    // further down.
                    object style = "Table Grid";
                    headertable.set_Style(ref style);
                    headertable.Borders.Enable = 0;


                    //// Add the first logo

                    string zallanexLogo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "ZallanexLogo.jpg");
                    // pageNumbers is reused as a missing argument, so it is reset from the page
                    // field type to Missing before being passed to AddPicture.
                    pageNumbers = global::System.Type.Missing;
                    // The left logo comes from a Resources folder under the application base
                    // directory, not from a parameter; AddPicture gets Missing for the link,
                    // save-with-document and range arguments.
                    var leftShape = headertable.Cell(1, 1).Range.InlineShapes.AddPicture(zallanexLogo, ref missingValue, ref preserveFormating, ref pageNumbers);
                    // Both scale values are percentages, so the logo is drawn at half its natural
                    // width and height.
                    leftShape.ScaleWidth = 50;
                    leftShape.ScaleHeight = 50;
                    headertable.Cell(1, 1).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalBottom;
                    headertable.Cell(1, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

                    // Add the header name.
                    headertable.Cell(1, 2).Range.Text = header + "\nEcoStruxure Process Expert Report";
                    // The middle cell holds the caller's header text followed by a fixed second
                    // line, and it is centred both vertically and horizontally.
                    headertable.Cell(1, 2).Range.Font.Name = "Times New Roman";
                    headertable.Cell(1, 2).Range.Font.Size = 12;
                    headertable.Cell(1, 2).Range.Font.Bold = 1;
                    headertable.Cell(1, 2).Range.Font.ColorIndex = WdColorIndex.wdBlack;
                    headertable.Cell(1, 2).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                    headertable.Cell(1, 2).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

                    // Right
                    var rightShape = headertable.Cell(1, 3).Range.InlineShapes.AddPicture(logoPath, ref preserveFormating, ref pageNumbers, ref missingValue);
                    rightShape.ScaleWidth = 50;
                    rightShape.ScaleHeight = 50;
                    headertable.Cell(1, 3).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalBottom;
                    headertable.Cell(1, 3).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;

                    // Show outside borders
                    headertable.Cell(1, 1).Range.Borders[WdBorderType.wdBorderBottom].Visible = true;
                    // Only bottom borders are shown, drawing one rule under the whole header row.
                    headertable.Cell(1, 2).Range.Borders[WdBorderType.wdBorderBottom].Visible = true;
                    headertable.Cell(1, 3).Range.Borders[WdBorderType.wdBorderBottom].Visible = true;

                    // resize cell width
                    headertable.Cell(1, 1).Width = headertable.Cell(1, 1).Width - 50f;
                    // The widths shift 50 points from each outer cell to the middle one, keeping
                    // the row total the same; for example, three 150 point cells become 100, 250
                    // and 100.
                    headertable.Cell(1, 2).Width = headertable.Cell(1, 2).Width + 100f;
                    headertable.Cell(1, 3).Width = headertable.Cell(1, 3).Width - 50f;
                }
            }
            catch (AbortException abortException)
            {
                throw abortException;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Adds the footer.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="footer">The footer.</param>
        private static void AddFooter(Document document, string footer)
        {
            // Both catch blocks rethrow, so any failure while building the footer goes back to the
            // caller, as in AddHeader.
            try
            {
                // Loop through each section, and add the footer.
                foreach (Section wordSection in document.Sections)
                {
                    // Puts the footer 5 points from the bottom edge of the page in this section.
                    wordSection.PageSetup.FooterDistance = 5.0f;
                    Range footerRange = wordSection.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;

                    // As in the header, a page number field is added to the footer range before
                    // the table is placed on that range.
                    Fields fields = footerRange.Fields;
                    object pageNumbers = WdFieldType.wdFieldPage;
                    object missingValue = global::System.Type.Missing;
                    object preserveFormating = global::System.Type.Missing;
                    fields.Add(footerRange, ref pageNumbers, ref missingValue, ref preserveFormating);


                    var footerMissingValue = global::System.Reflection.Missing.Value;

                    // Add the footer into the document.
                    Table footertable = footerRange.Tables.Add(footerRange, 1, 3, ref footerMissingValue, ref footerMissingValue);
                    // The table is made borderless and its left and right cell padding is set to
                    // zero, so the logo and the text sit against the cell edges.
                    object style = "Table Grid";
                    footertable.set_Style(ref style);
                    footertable.Borders.Enable = 0;
                    footertable.LeftPadding = 0.0f;
                    footertable.RightPadding = 0.0f;

                    //// Add the first logo
                    string zallanexLogo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "ZallanexLogo.jpg");
                    // The same fixed logo file as the header's left logo goes into the first
                    // footer cell at half scale.
                    var leftShape = footertable.Cell(1, 1).Range.InlineShapes.AddPicture(zallanexLogo, ref footerMissingValue, ref footerMissingValue, ref footerMissingValue);
                    leftShape.ScaleWidth = 50;
                    leftShape.ScaleHeight = 50;
                    footertable.Cell(1, 1).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalBottom;
                    footertable.Cell(1, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

                    // Add the footer name.
                    footertable.Cell(1, 2).Range.Text = footer;
                    // The footer text in the middle cell is bold 12 point and centred, like the
                    // header title.
                    footertable.Cell(1, 2).Range.Font.Name = "Times New Roman";
                    footertable.Cell(1, 2).Range.Font.Size = 12;
                    footertable.Cell(1, 2).Range.Font.Bold = 1;
                    footertable.Cell(1, 2).Range.Font.ColorIndex = WdColorIndex.wdBlack;
                    footertable.Cell(1, 2).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                    footertable.Cell(1, 2).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

                    // resize cell width
                    footertable.Cell(1, 1).Width = footertable.Cell(1, 1).Width - 50f;
                    // Moves width from the outer cells to the middle one exactly as the header
                    // does, so the header and footer columns line up; the change must happen
                    // before cell 3 is split.
                    footertable.Cell(1, 2).Width = footertable.Cell(1, 2).Width + 100f;
                    footertable.Cell(1, 3).Width = footertable.Cell(1, 3).Width - 50f;

                    // Add the right part of the footer.
                    // First add the footer text and after that add the page number.
                    footertable.Cell(1, 3).Split(1, 2);
                    // After the split the row has four cells. Cell 3 takes the combined width
                    // minus 40 points and cell 4 gets exactly 40, so the row total is kept; for
                    // example, halves of 50 and 50 become 60 and 40.
                    footertable.Cell(1, 3).Width = footertable.Cell(1, 3).Width + footertable.Cell(1, 4).Width - 40f;
                    footertable.Cell(1, 4).Width = 40f;

                    // These values are shared by both page-number steps: collapse a cell range to
                    // its end, then move the end back by one character.
                    object collapseEnd = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd;
                    object unit = Microsoft.Office.Interop.Word.WdUnits.wdCharacter;
                    object count = -1;
                    // The range is collapsed to the end of cell 3 and then its end is moved back
                    // one character, which places it next to the cell's end marker so that the
                    // field and text go inside the cell.
                    Range range = footertable.Cell(1, 3).Range;
                    range.Collapse(ref collapseEnd);
                    range.MoveEnd(ref unit, ref count);
                    object pagenoType = WdFieldType.wdFieldPage;
                    // A page number field is inserted at that position, and the same range is then
                    // given the text and font settings.
                    range.Fields.Add(range, ref pagenoType, ref preserveFormating, ref preserveFormating);
                    range.Text = "Page ";
                    range.Font.Name = "Times New Roman";
                    range.Font.Size = 12;
                    range.Font.ColorIndex = WdColorIndex.wdBlack;
                    
                    // Cell 3 is right aligned so its text sits beside cell 4, which is left
                    // aligned, letting the two cells read as one page label.
                    footertable.Cell(1, 3).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                    footertable.Cell(1, 3).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;

                    // The same collapse-and-move steps are repeated on cell 4, which is only 40
                    // points wide.
                    range = footertable.Cell(1, 4).Range;
                    range.Collapse(ref collapseEnd);
                    range.MoveEnd(ref unit, ref count);

                    // Cell 4 gets a total page count field and its own text, formatted to match
                    // cell 3.
                    object totalpagenoType = WdFieldType.wdFieldNumPages;
                    range.Fields.Add(range, ref totalpagenoType, ref preserveFormating, ref preserveFormating);
                    range.Text = " of ";
                    range.Font.Name = "Times New Roman";
                    range.Font.Size = 12;
                    range.Font.ColorIndex = WdColorIndex.wdBlack;

                    // Cell 4 is vertically centred like cell 3 so that both parts of the label
                    // share one baseline.
                    footertable.Cell(1, 4).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                    footertable.Cell(1, 4).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

                    // Show outside borders
                    footertable.Cell(1, 1).Range.Borders[WdBorderType.wdBorderTop].Visible = true;
                    // Only top borders are shown, drawing one rule above the whole footer row;
                    // cell 4 must be included because the split created it.
                    footertable.Cell(1, 2).Range.Borders[WdBorderType.wdBorderTop].Visible = true;
                    footertable.Cell(1, 3).Range.Borders[WdBorderType.wdBorderTop].Visible = true;
                    footertable.Cell(1, 4).Range.Borders[WdBorderType.wdBorderTop].Visible = true;
                }
            }
            catch (AbortException abortException)
            {
                throw abortException;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
        #endregion Methods
    }
}
