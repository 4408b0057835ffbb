// Stand-in for Word's document objects (see Application.cs): document, sections, page setup,
// stories of paragraphs, tables and page breaks, and the plain-text writer.
namespace Microsoft.Office.Interop.Word
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public interface _Document
    {
        void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null);
    }

    public class Document : _Document
    {
        private readonly Section section;

        public Document()
        {
            Body = new Story();
            PageSetup = new PageSetup();
            section = new Section(PageSetup);
        }

        internal Story Body { get; private set; }

        public Paragraphs Paragraphs
        {
            get { return new Paragraphs(Body); }
        }

        public Tables Tables
        {
            get { return new Tables(Body); }
        }

        public Range Content
        {
            get { return new Range(Body, null); }
        }

        public Words Words
        {
            get { return new Words(Body); }
        }

        public PageSetup PageSetup { get; set; }

        public Sections Sections
        {
            get { return new Sections(section); }
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            // Writes only the plain UTF-8 text of the header, body and footer to FileName and
            // ignores FileFormat and the other arguments, whereas Word saves the document in the
            // requested format.
            var text = new StringBuilder();
            section.Header.Write(text);
            Body.Write(text);
            section.Footer.Write(text);
            File.WriteAllText((string)FileName, text.ToString(), System.Text.Encoding.UTF8);
        }

        public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            // Only clears the body's blocks and ignores SaveChanges, whereas Word closes the
            // document and saves or discards changes as SaveChanges asks.
            Body.Blocks.Clear();
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Close();
        }
    }

    public class PageSetup
    {
        public float TopMargin { get; set; }

        public float BottomMargin { get; set; }

        public float LeftMargin { get; set; }

        public float RightMargin { get; set; }

        public float FooterDistance { get; set; }

        public WdOrientation Orientation { get; set; }

        public WdPaperSize PaperSize { get; set; } = WdPaperSize.wdPaperA4;
    }

    public class Sections : IEnumerable<Section>
    {
        private readonly Section[] sections;

        internal Sections(params Section[] sections)
        {
            this.sections = sections;
        }

        public IEnumerator<Section> GetEnumerator()
        {
            return ((IEnumerable<Section>)sections).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Section
    {
        internal Section(PageSetup pageSetup)
        {
            PageSetup = pageSetup;
        }

        internal Story Header { get; } = new Story();

        internal Story Footer { get; } = new Story();

        public PageSetup PageSetup { get; private set; }

        public HeadersFooters Headers
        {
            get { return new HeadersFooters(Header); }
        }

        public HeadersFooters Footers
        {
            get { return new HeadersFooters(Footer); }
        }
    }

    public class HeadersFooters
    {
        private readonly Story story;

        internal HeadersFooters(Story story)
        {
            this.story = story;
        }

        public HeaderFooter this[WdHeaderFooterIndex index]
        {
            // Every index returns the same story here, so first-page and even-page headers share
            // the primary one, whereas in Word each index has its own header or footer.
            get { return new HeaderFooter(story); }
        }
    }

    public class HeaderFooter
    {
        internal HeaderFooter(Story story)
        {
            Range = new Range(story, null);
        }

        public Range Range { get; private set; }
    }

    /// <summary>
    /// A run of blocks: the body, a header or a footer.
    /// </summary>
    internal class Story : TextHolder
    {
        public List<object> Blocks { get; } = new List<object>();

        public Paragraph AddParagraph()
        {
            var paragraph = new Paragraph(this);
            Blocks.Add(paragraph);
            return paragraph;
        }

        public void Write(StringBuilder text)
        {
            if (Text.Length > 0)
            {
                text.AppendLine(Text);
            }

            foreach (var block in Blocks)
            {
                if (block is Paragraph paragraph)
                {
                    text.AppendLine(paragraph.Text);
                }
                else if (block is Table table)
                {
                    foreach (var row in table.RowList)
                    {
                        text.AppendLine(string.Join("\t", row.CellList.Select(c => c.Text.Replace("\r", " ").Replace("\n", " "))));
                    }
                }
                else
                {
                    text.Append('\f');
                }
            }
        }
    }

    internal sealed class PageBreak
    {
        public static readonly PageBreak Instance = new PageBreak();
    }

    public class Words
    {
        private readonly Story story;

        internal Words(Story story)
        {
            this.story = story;
        }

        /// <summary>
        /// The end of the story.
        /// </summary>
        public Range Last
        {
            get { return new Range(story, null) { AtEnd = true }; }
        }
    }
}
