// Stand-in for the iTextSharp PDF library (namespace iTextSharp.text.pdf): the writer that turns
// a document's pages into a PDF file (uncompressed content, standard Type 1 fonts, JPEG images,
// form templates), the drawing surface, page events and tables (see Text.cs).
namespace iTextSharp.text.pdf
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using iTextSharp.text;

    /// <summary>
    /// The interface has only these four callbacks, while the iTextSharp one also declares
    /// callbacks for paragraphs, chapters, sections and generic tags.
    /// </summary>
    public interface IPdfPageEvent
    {
        void OnOpenDocument(PdfWriter writer, Document document);

        void OnStartPage(PdfWriter writer, Document document);

        void OnEndPage(PdfWriter writer, Document document);

        void OnCloseDocument(PdfWriter writer, Document document);
    }

    public class PdfPageEventHelper : IPdfPageEvent
    {
        public virtual void OnOpenDocument(PdfWriter writer, Document document)
        {
        }

        public virtual void OnStartPage(PdfWriter writer, Document document)
        {
        }

        public virtual void OnEndPage(PdfWriter writer, Document document)
        {
        }

        public virtual void OnCloseDocument(PdfWriter writer, Document document)
        {
        }
    }

    public class BaseFont
    {
        public const string TIMES_ROMAN = "Times-Roman";
        public const string CP1252 = "Cp1252";
        public const bool EMBEDDED = true;

        private BaseFont(string name)
        {
            PdfName = name;
        }

        internal string PdfName { get; private set; }

        /// <summary>
        /// One of the standard fonts every PDF reader has; these are never embedded.
        /// </summary>
        public static BaseFont CreateFont(string name, string encoding, bool embedded)
        {
            // The encoding and embedded arguments are ignored here, and any name is accepted and
            // later written as a standard Type 1 font. iTextSharp also loads font files by path
            // and throws a DocumentException for a name it does not recognize.
            return new BaseFont(name);
        }

        public float GetWidthPoint(string text, float fontSize)
        {
            // iTextSharp adds up each glyph's width from the font metrics, but here the width is
            // the number of characters times the size times an average factor: "Page 12" (7
            // characters) at 10 points in Times-Roman gives 7 × 10 × 0.46 = 32.2.
            return TextLayout.Width(text ?? string.Empty, PdfName, fontSize);
        }
    }

    public class PdfContentByte
    {
        internal PdfContentByte(PdfWriter writer)
        {
            Writer = writer;
        }

        internal StringBuilder Ops { get; } = new StringBuilder();

        internal PdfWriter Writer { get; private set; }

        public void MoveTo(float x, float y)
        {
            Op("{0} {1} m", x, y);
        }

        public void LineTo(float x, float y)
        {
            Op("{0} {1} l", x, y);
        }

        public void Stroke()
        {
            Op("S");
        }

        public void BeginText()
        {
            Op("BT");
        }

        public void EndText()
        {
            Op("ET");
        }

        public void SetFontAndSize(BaseFont font, float size)
        {
            Op("/{0} {1} Tf", Writer.FontResource(font.PdfName), size);
        }

        public void SetTextMatrix(float x, float y)
        {
            Op("1 0 0 1 {0} {1} Tm", x, y);
        }

        public void ShowText(string text)
        {
            Op("{0} Tj", PdfWriter.Literal(text));
        }

        public PdfTemplate CreateTemplate(float width, float height)
        {
            return Writer.AddTemplate(width, height);
        }

        public void AddTemplate(PdfTemplate template, float x, float y)
        {
            Op("q 1 0 0 1 {0} {1} cm /{2} Do Q", x, y, template.Name);
        }

        internal void AddImage(Image image, float x, float y)
        {
            Op("q {0} 0 0 {1} {2} {3} cm /{4} Do Q", image.ScaledWidth, image.ScaledHeight, x, y, Writer.ImageResource(image));
        }

        internal void ShowTextAt(Font font, string text, float x, float y)
        {
            Op("BT /{0} {1} Tf {2} {3} {4} rg {5} {6} Td {7} Tj ET", Writer.FontResource(font.PdfName), font.Size, font.Color.Red / 255f, font.Color.Green / 255f, font.Color.Blue / 255f, x, y, PdfWriter.Literal(text));
        }

        internal void Box(float x, float y, float width, float height)
        {
            Op("0 G 0.5 w {0} {1} {2} {3} re S", x, y, width, height);
        }

        private void Op(string format, params object[] args)
        {
            Ops.AppendLine(string.Format(CultureInfo.InvariantCulture, format, args.Select(a => a is float f ? (object)Math.Round(f, 2) : a).ToArray()));
        }
    }

    /// <summary>
    /// Content drawn once and placed on pages (as a form XObject); it may be drawn after it was
    /// placed, until the document closes.
    /// </summary>
    public class PdfTemplate : PdfContentByte
    {
        internal PdfTemplate(PdfWriter writer, string name, float width, float height)
            : base(writer)
        {
            Name = name;
            Width = width;
            Height = height;
        }

        internal string Name { get; private set; }

        internal float Width { get; private set; }

        internal float Height { get; private set; }
    }

    public class PdfWriter : IDisposable
    {
        private static readonly Encoding TextEncoding = PickEncoding();
        private readonly Stream output;
        private readonly List<Tuple<Rectangle, string>> pages = new List<Tuple<Rectangle, string>>();
        private readonly Dictionary<string, string> fonts = new Dictionary<string, string>();
        private readonly List<Image> images = new List<Image>();
        private readonly List<PdfTemplate> templates = new List<PdfTemplate>();
        private Rectangle pageSize;
        private bool inPage;

        private PdfWriter(Stream output)
        {
            this.output = output;
            DirectContent = new PdfContentByte(this);
        }

        /// <summary>
        /// Setting a second handler here replaces the first. iTextSharp passes events to every
        /// handler set so far and clears them only when null is set.
        /// </summary>
        public IPdfPageEvent PageEvent { get; set; }

        /// <summary>
        /// The drawing surface of the current page; what is drawn on it goes to the page being
        /// made when that page ends.
        /// </summary>
        public PdfContentByte DirectContent { get; private set; }

        /// <summary>
        /// The number of the current page; after the last page, the number of pages.
        /// </summary>
        public int PageNumber
        {
            get { return pages.Count + (inPage ? 1 : 0); }
        }

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            var writer = new PdfWriter(os);
            document.Writer = writer;
            return writer;
        }

        /// <summary>
        /// The file is written when the document closes.
        /// </summary>
        public void Dispose()
        {
        }

        internal static string Literal(string text)
        {
            var escaped = new StringBuilder("(");
            foreach (byte b in TextEncoding.GetBytes(text ?? string.Empty))
            {
                char c = (char)b;
                escaped.Append(c == '(' || c == ')' || c == '\\' ? "\\" + c : b < 32 || b > 126 ? "\\" + Convert.ToString(b, 8).PadLeft(3, '0') : c.ToString());
            }

            return escaped.Append(')').ToString();
        }

        internal void Event(Action<IPdfPageEvent> action)
        {
            if (PageEvent != null)
            {
                action(PageEvent);
            }
        }

        internal void StartPage(Document document)
        {
            inPage = true;
            pageSize = document.PageSize;
            Event(e => e.OnStartPage(this, document));
        }

        internal void EndPage(Document document)
        {
            Event(e => e.OnEndPage(this, document));
            pages.Add(Tuple.Create(pageSize, DirectContent.Ops.ToString()));
            DirectContent.Ops.Clear();
            inPage = false;
        }

        internal string FontResource(string pdfName)
        {
            string name;
            if (!fonts.TryGetValue(pdfName, out name))
            {
                fonts[pdfName] = name = "F" + (fonts.Count + 1);
            }

            return name;
        }

        internal string ImageResource(Image image)
        {
            if (!images.Contains(image))
            {
                images.Add(image);
            }

            return "Im" + (images.IndexOf(image) + 1);
        }

        internal PdfTemplate AddTemplate(float width, float height)
        {
            var template = new PdfTemplate(this, "T" + (templates.Count + 1), width, height);
            templates.Add(template);
            return template;
        }

        internal void Finish()
        {
            var objects = new List<byte[]>();
            Func<string, int> add = text => { objects.Add(TextEncoding.GetBytes(text)); return objects.Count; };
            Func<string, byte[], int> addStream = (dictionary, data) =>
            {
                var bytes = new MemoryStream();
                var head = TextEncoding.GetBytes("<< " + dictionary + " /Length " + data.Length + " >>\nstream\n");
                bytes.Write(head, 0, head.Length);
                bytes.Write(data, 0, data.Length);
                var tail = TextEncoding.GetBytes("\nendstream");
                bytes.Write(tail, 0, tail.Length);
                objects.Add(bytes.ToArray());
                return objects.Count;
            };

            add("<< /Type /Catalog /Pages 2 0 R >>");
            add(string.Empty);
            var fontRefs = fonts.Select(f => "/" + f.Value + " " + add("<< /Type /Font /Subtype /Type1 /BaseFont /" + f.Key + " /Encoding /WinAnsiEncoding >>") + " 0 R").ToList();
            string fontDictionary = "/Font << " + string.Join(" ", fontRefs) + " >>";
            var xobjects = images.Select((image, i) => "/Im" + (i + 1) + " " + addStream(string.Format(CultureInfo.InvariantCulture, "/Type /XObject /Subtype /Image /Width {0} /Height {1} /ColorSpace /{2} /BitsPerComponent 8 /Filter /DCTDecode", image.Width, image.Height, image.Components == 1 ? "DeviceGray" : image.Components == 4 ? "DeviceCMYK" : "DeviceRGB"), image.Jpeg) + " 0 R").ToList();
            xobjects.AddRange(templates.Select(t => "/" + t.Name + " " + addStream(string.Format(CultureInfo.InvariantCulture, "/Type /XObject /Subtype /Form /BBox [0 0 {0} {1}] /Resources << {2} >>", t.Width, t.Height, fontDictionary), TextEncoding.GetBytes(t.Ops.ToString())) + " 0 R"));
            string resources = "<< " + fontDictionary + " /XObject << " + string.Join(" ", xobjects) + " >> >>";
            var kids = pages.Select(p =>
            {
                int content = addStream(string.Empty, TextEncoding.GetBytes(p.Item2));
                return add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources {2} /Contents {3} 0 R >>", p.Item1.Width, p.Item1.Height, resources, content)) + " 0 R";
            }).ToList();
            objects[1] = TextEncoding.GetBytes("<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>");

            var file = new MemoryStream();
            Action<string> write = text => { var b = TextEncoding.GetBytes(text); file.Write(b, 0, b.Length); };
            write("%PDF-1.4\n");
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(file.Position);
                write((i + 1) + " 0 obj\n");
                file.Write(objects[i], 0, objects[i].Length);
                write("\nendobj\n");
            }

            long xref = file.Position;
            write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                write(offset.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            }

            write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            file.WriteTo(output);
            output.Flush();
        }

        private static Encoding PickEncoding()
        {
            try
            {
                return Encoding.GetEncoding(1252);
            }
            catch (Exception)
            {
                return Encoding.GetEncoding(28591);
            }
        }
    }

    public class PdfPCell : Rectangle
    {
        public PdfPCell()
            : base(0, 0)
        {
            HorizontalAlignment = ALIGN_LEFT;
            VerticalAlignment = ALIGN_TOP;
            Border = 15;
            Colspan = 1;
        }

        public PdfPCell(Phrase phrase)
            : this()
        {
            Phrase = phrase;
        }

        public PdfPCell(Image image)
            : this()
        {
            Image = image;
        }

        public int HorizontalAlignment { get; set; }

        public int VerticalAlignment { get; set; }

        /// <summary>
        /// Zero draws no border; any other value draws the cell's box.
        /// </summary>
        public int Border { get; set; }

        public int Colspan { get; set; }

        public float FixedHeight { get; set; }

        internal Phrase Phrase { get; private set; }

        internal Image Image { get; private set; }
    }

    public class PdfPTable : IElement
    {
        private const float Padding = 2f;
        private readonly int columns;
        private readonly List<PdfPCell> cells = new List<PdfPCell>();
        private float[] relativeWidths;

        public PdfPTable(int numColumns)
        {
            columns = numColumns;
            relativeWidths = Enumerable.Repeat(1f, numColumns).ToArray();
            WidthPercentage = 80;
            HorizontalAlignment = Element.ALIGN_CENTER;
        }

        public int HeaderRows { get; set; }

        public float TotalWidth { get; set; }

        public float WidthPercentage { get; set; }

        public int HorizontalAlignment { get; set; }

        public void SetWidths(float[] relativeWidths)
        {
            if (relativeWidths.Length != columns)
            {
                throw new DocumentException("Wrong number of columns.");
            }

            this.relativeWidths = relativeWidths;
        }

        public void SetWidths(int[] relativeWidths)
        {
            SetWidths(relativeWidths.Select(w => (float)w).ToArray());
        }

        public void AddCell(PdfPCell cell)
        {
            cells.Add(cell);
        }

        public void AddCell(Phrase phrase)
        {
            AddCell(new PdfPCell(phrase));
        }

        /// <summary>
        /// Draws rows rowStart up to rowEnd (-1: to the last) TotalWidth wide, the first top at
        /// yPos; returns where the last row ends.
        /// </summary>
        public float WriteSelectedRows(int rowStart, int rowEnd, float xPos, float yPos, PdfContentByte canvas)
        {
            var rows = Layout(TotalWidth);
            int end = rowEnd < 0 ? rows.Count : Math.Min(rowEnd, rows.Count);
            for (int i = Math.Max(0, rowStart); i < end; i++)
            {
                yPos = rows[i].Draw(canvas, xPos, yPos);
            }

            return yPos;
        }

        internal List<Row> Layout(float width)
        {
            float total = relativeWidths.Sum();
            var columnWidths = relativeWidths.Select(w => width * w / total).ToArray();
            var rows = new List<Row>();
            Row row = null;
            int column = 0;
            foreach (var cell in cells)
            {
                // A last row with fewer cells than columns is still laid out and drawn here, while
                // iTextSharp leaves such an incomplete row out unless CompleteRow is called.
                if (row == null || column >= columns)
                {
                    rows.Add(row = new Row());
                    column = 0;
                }

                int span = Math.Max(1, Math.Min(cell.Colspan, columns - column));
                float x = columnWidths.Take(column).Sum();
                float cellWidth = columnWidths.Skip(column).Take(span).Sum();
                var lines = cell.Phrase == null ? new List<string>() : TextLayout.Wrap(cell.Phrase.Text, cell.Phrase.Font, cellWidth - (2 * Padding));
                float imageScale = cell.Image == null ? 1 : Math.Min(1, (cellWidth - (2 * Padding)) / Math.Max(1, cell.Image.ScaledWidth));
                float content = cell.Image != null ? cell.Image.ScaledHeight * imageScale : lines.Count * (cell.Phrase?.Font.Size ?? 0) * 1.2f;
                row.Height = Math.Max(row.Height, cell.FixedHeight > 0 ? cell.FixedHeight : content + (2 * Padding));
                row.Cells.Add(Tuple.Create(cell, x, cellWidth, lines, imageScale));
                column += span;
            }

            return rows;
        }

        internal class Row
        {
            public List<Tuple<PdfPCell, float, float, List<string>, float>> Cells { get; } = new List<Tuple<PdfPCell, float, float, List<string>, float>>();

            public float Height { get; set; }

            public float Draw(PdfContentByte canvas, float x, float top)
            {
                foreach (var entry in Cells)
                {
                    var cell = entry.Item1;
                    float left = x + entry.Item2, width = entry.Item3;
                    if (cell.Border != 0)
                    {
                        canvas.Box(left, top - Height, width, Height);
                    }

                    float size = cell.Phrase?.Font.Size ?? 0;
                    float content = cell.Image != null ? cell.Image.ScaledHeight * entry.Item5 : entry.Item4.Count * size * 1.2f;
                    float y = top - Padding - (cell.VerticalAlignment == Element.ALIGN_BOTTOM ? Height - content - (2 * Padding) : cell.VerticalAlignment == Element.ALIGN_MIDDLE || cell.VerticalAlignment == Element.ALIGN_CENTER ? (Height - content - (2 * Padding)) / 2 : 0);
                    if (cell.Image != null)
                    {
                        float w = cell.Image.ScaledWidth * entry.Item5;
                        canvas.AddImage(cell.Image, Align(cell, left, width, w), y - content);
                        continue;
                    }

                    foreach (var line in entry.Item4)
                    {
                        y -= size;
                        canvas.ShowTextAt(cell.Phrase.Font, line, Align(cell, left, width, TextLayout.Width(line, cell.Phrase.Font.PdfName, size)), y);
                        y -= size * 0.2f;
                    }
                }

                return top - Height;
            }

            private static float Align(PdfPCell cell, float left, float width, float contentWidth)
            {
                float free = width - (2 * Padding) - contentWidth;
                return left + Padding + (cell.HorizontalAlignment == Element.ALIGN_CENTER ? free / 2 : cell.HorizontalAlignment == Element.ALIGN_RIGHT ? free : 0);
            }
        }
    }
}
