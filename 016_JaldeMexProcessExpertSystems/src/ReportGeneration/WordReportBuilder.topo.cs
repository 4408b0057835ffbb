using System.Reflection;
using Microsoft.Office.Interop.Word;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public partial class WordReportBuilder
    {
        /// <summary>
        /// Adds at the end of the document a grid table of one row (the header row AddHeaderRow
        /// fills) and the given number of columns; the sections add a row per record.
        /// </summary>
        private Table GetTable(Document document, int columns)
        {
            object missing = Missing.Value;
            Paragraph paragraph = document.Paragraphs.Add(ref missing);
            Table table = document.Tables.Add(paragraph.Range, 1, columns, ref missing, ref missing);
            object style = "Table Grid";
            table.set_Style(ref style);
            return table;
        }

        /// <summary>
        /// Writes the report's closing part, a blank page of the report's size and margins, as its
        /// own document at filePath; Merge appends it after the sections.
        /// </summary>
        private void AddBlankPages(string filePath)
        {
            object missing = Missing.Value;
            var application = new Microsoft.Office.Interop.Word.Application { Visible = false };
            Document document = application.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            this.SetPageSizeAndOrientation(document);
            SetPageMargins(document, 0f, 20f, 20f, 0f);
            document.Words.Last.InsertBreak(WdBreakType.wdPageBreak);
            missing = SaveWordDocument(document, filePath, missing);
            document.Close(Missing.Value, Missing.Value, Missing.Value);
            application.Quit(ref missing, ref missing, ref missing);
        }
    }
}
