// Stand-in for Word's automation interface (Microsoft.Office.Interop.Word) without Word: an
// application holds documents; a document keeps its body, header and footer as stories of
// paragraphs, tables and page breaks in memory, and SaveAs writes them as plain text (tables as
// tab-separated rows, page breaks as form feeds, fields as {PAGE} and {NUMPAGES}). InsertFile
// reads such a text file back as paragraphs. Formatting (fonts, borders, alignment, page setup) is
// kept as state on the text it was set on.
namespace Microsoft.Office.Interop.Word
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Declares Application.Application, which a class cannot declare under its own name.
    /// </summary>
    public abstract class _Application
    {
        public Application Application
        {
            get { return (Application)this; }
        }
    }

    public class Application : _Application
    {
        public Application()
        {
            Documents = new Documents(this);
        }

        public bool Visible { get; set; }

        public Documents Documents { get; private set; }

        /// <summary>
        /// The insertion point, at the end of the most recently added document.
        /// </summary>
        public Selection Selection
        {
            get { return new Selection(Documents.Active); }
        }

        public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
            Documents.Items.Clear();
        }
    }

    public class Documents
    {
        private readonly Application application;

        internal Documents(Application application)
        {
            this.application = application;
        }

        internal List<Document> Items { get; } = new List<Document>();

        internal Document Active
        {
            get { return Items.Count == 0 ? null : Items[Items.Count - 1]; }
        }

        public Document Add(ref object template, ref object newTemplate, ref object documentType, ref object visible)
        {
            var document = new Document();
            Items.Add(document);
            return document;
        }
    }

    public class Selection
    {
        private readonly Document document;

        internal Selection(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Inserts the text of the file at the end of the document: each line a paragraph, each
        /// form feed a page break.
        /// </summary>
        public void InsertFile(string fileName, ref object range, ref object confirmConversions, ref object link, ref object attachment)
        {
            foreach (var line in File.ReadAllLines(fileName))
            {
                var text = line;
                while (text.StartsWith("\f"))
                {
                    document.Body.Blocks.Add(PageBreak.Instance);
                    text = text.Substring(1);
                }

                document.Body.AddParagraph().Text = text;
            }
        }
    }
}
