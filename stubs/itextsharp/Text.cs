// Stand-in for the iTextSharp PDF library (namespace iTextSharp.text): the document and the
// elements the report code adds to it. The document lays its elements out top to bottom on
// pages within its margins, starting a new page when one does not fit; PdfWriter writes the pages
// as a PDF file using the standard Times and Helvetica fonts. Text widths are estimated from an
// average character width per font, not from the fonts' metrics.
namespace iTextSharp.text
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.IO;
    using iTextSharp.text.pdf;

    public interface IElement
    {
    }

    public class DocumentException : Exception
    {
        public DocumentException(string message)
            : base(message)
        {
        }
    }

    public class Element
    {
        public const int ALIGN_LEFT = 0;
        public const int ALIGN_CENTER = 1;
        public const int ALIGN_RIGHT = 2;
        public const int ALIGN_TOP = 4;
        public const int ALIGN_MIDDLE = 5;
        public const int ALIGN_BOTTOM = 6;
    }

    public class Rectangle : Element
    {
        public const int NO_BORDER = 0;

        public Rectangle(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public float GetBottom(float margin)
        {
            return margin;
        }

        public float GetRight(float margin)
        {
            return Width - margin;
        }

        public Rectangle Rotate()
        {
            return new Rectangle(Height, Width);
        }
    }

    public static class PageSize
    {
        public static readonly Rectangle A3 = new Rectangle(842, 1191);
        public static readonly Rectangle A4 = new Rectangle(595, 842);
    }

    public class BaseColor
    {
        public static readonly BaseColor BLACK = new BaseColor(0, 0, 0);

        public BaseColor(int red, int green, int blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public int Red { get; private set; }

        public int Green { get; private set; }

        public int Blue { get; private set; }
    }

    public class Font
    {
        public const int NORMAL = 0;
        public const int BOLD = 1;

        public Font(FontFamily family, float size, int style, BaseColor color)
        {
            Family = family;
            Size = size;
            Style = style;
            Color = color ?? BaseColor.BLACK;
        }

        public enum FontFamily
        {
            TIMES_ROMAN,
            HELVETICA
        }

        public FontFamily Family { get; private set; }

        public float Size { get; private set; }

        public int Style { get; private set; }

        public BaseColor Color { get; private set; }

        internal static Font Default
        {
            get { return new Font(FontFamily.HELVETICA, 12, NORMAL, BaseColor.BLACK); }
        }

        internal string PdfName
        {
            get
            {
                bool bold = (Style & BOLD) != 0;
                return Family == FontFamily.TIMES_ROMAN ? (bold ? "Times-Bold" : "Times-Roman") : (bold ? "Helvetica-Bold" : "Helvetica");
            }
        }
    }

    public class Phrase : IElement
    {
        public Phrase(string text, Font font)
        {
            Text = text ?? string.Empty;
            Font = font ?? Font.Default;
        }

        public string Text { get; private set; }

        public Font Font { get; private set; }
    }

    public class Paragraph : Phrase
    {
        public Paragraph(string text)
            : base(text, null)
        {
        }

        public Paragraph(string text, Font font)
            : base(text, font)
        {
        }
    }

    /// <summary>
    /// A JPEG image (other formats are converted to JPEG on loading); 72 pixels to the inch.
    /// </summary>
    public class Image : Rectangle, IElement
    {
        private Image(byte[] jpeg, int pixelWidth, int pixelHeight, int components)
            : base(pixelWidth, pixelHeight)
        {
            Jpeg = jpeg;
            Components = components;
            ScaledWidth = pixelWidth;
            ScaledHeight = pixelHeight;
        }

        internal byte[] Jpeg { get; private set; }

        internal int Components { get; private set; }

        internal float ScaledWidth { get; private set; }

        internal float ScaledHeight { get; private set; }

        internal float? AbsoluteX { get; private set; }

        internal float AbsoluteY { get; private set; }

        public static Image GetInstance(string fileName)
        {
            byte[] data = File.ReadAllBytes(fileName);
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                using (var bitmap = new System.Drawing.Bitmap(new MemoryStream(data)))
                using (var jpeg = new MemoryStream())
                {
                    bitmap.Save(jpeg, ImageFormat.Jpeg);
                    data = jpeg.ToArray();
                }
            }

            // The frame header (a SOFn marker other than C4, C8 and CC) gives height, width and
            // the number of colour components.
            for (int i = 2; i + 9 < data.Length;)
            {
                int marker = data[i + 1];
                if (data[i] == 0xFF && marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    return new Image(data, (data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6], data[i + 9]);
                }

                i += 2 + ((data[i + 2] << 8) | data[i + 3]);
            }

            throw new IOException(fileName + " holds no readable image.");
        }

        public void ScalePercent(float percent)
        {
            ScaledWidth = Width * percent / 100f;
            ScaledHeight = Height * percent / 100f;
        }

        public void SetAbsolutePosition(float absoluteX, float absoluteY)
        {
            AbsoluteX = absoluteX;
            AbsoluteY = absoluteY;
        }
    }

    public class Document : IDisposable
    {
        private readonly float marginLeft, marginRight, marginTop, marginBottom;
        private bool pageHasContent;

        public Document(Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
        {
            PageSize = pageSize;
            this.marginLeft = marginLeft;
            this.marginRight = marginRight;
            this.marginTop = marginTop;
            this.marginBottom = marginBottom;
        }

        /// <summary>
        /// The size of the current page; a new size set with SetPageSize applies from the next page.
        /// </summary>
        public Rectangle PageSize { get; private set; }

        internal PdfWriter Writer { get; set; }

        internal bool IsOpen { get; private set; }

        private Rectangle NextPageSize { get; set; }

        private float Y { get; set; }

        public bool SetPageSize(Rectangle pageSize)
        {
            if (IsOpen)
            {
                NextPageSize = pageSize;
            }
            else
            {
                PageSize = pageSize;
            }

            return true;
        }

        public void Open()
        {
            if (Writer == null)
            {
                throw new DocumentException("The document has no writer.");
            }

            IsOpen = true;
            Writer.Event(e => e.OnOpenDocument(Writer, this));
            StartPage();
        }

        /// <summary>
        /// Ends the current page, unless nothing was added to it yet.
        /// </summary>
        public bool NewPage()
        {
            if (!IsOpen || !pageHasContent)
            {
                return false;
            }

            Writer.EndPage(this);
            StartPage();
            return true;
        }

        public bool Add(IElement element)
        {
            if (!IsOpen)
            {
                throw new DocumentException("The document is not open.");
            }

            var canvas = Writer.DirectContent;
            var image = element as Image;
            if (image != null && image.AbsoluteX.HasValue)
            {
                canvas.AddImage(image, image.AbsoluteX.Value, image.AbsoluteY);
                return true;
            }

            float width = PageSize.Width - marginLeft - marginRight;
            if (image != null)
            {
                Fit(image.ScaledHeight);
                canvas.AddImage(image, marginLeft, Y - image.ScaledHeight);
                Y -= image.ScaledHeight;
            }
            else if (element is PdfPTable table)
            {
                float tableWidth = width * table.WidthPercentage / 100f;
                float x = marginLeft + (table.HorizontalAlignment == Element.ALIGN_LEFT ? 0 : table.HorizontalAlignment == Element.ALIGN_RIGHT ? width - tableWidth : (width - tableWidth) / 2);
                var rows = table.Layout(tableWidth);
                for (int i = 0; i < rows.Count; i++)
                {
                    // Rows are never split. A row that does not fit moves whole to a new page,
                    // after the header rows are drawn again there. A row taller than a fresh page
                    // runs past the bottom margin, where iTextSharp by default splits it across
                    // pages.
                    if (Y - rows[i].Height < marginBottom && pageHasContent && i >= table.HeaderRows)
                    {
                        NewPage();
                        for (int h = 0; h < Math.Min(table.HeaderRows, rows.Count); h++)
                        {
                            Y = rows[h].Draw(canvas, x, Y);
                        }
                    }

                    Y = rows[i].Draw(canvas, x, Y);
                    pageHasContent = true;
                }
            }
            else if (element is Phrase phrase)
            {
                foreach (var line in TextLayout.Wrap(phrase.Text, phrase.Font, width))
                {
                    float leading = phrase.Font.Size * 1.5f;
                    Fit(leading);
                    canvas.ShowTextAt(phrase.Font, line, marginLeft, Y - phrase.Font.Size);
                    Y -= leading;
                }
            }

            pageHasContent = true;
            return true;
        }

        public void Close()
        {
            if (IsOpen)
            {
                // The last page is written even when nothing was added to the document, which
                // gives a PDF with one empty page, whereas iTextSharp throws an IOException saying
                // the document has no pages.
                Writer.EndPage(this);
                Writer.Event(e => e.OnCloseDocument(Writer, this));
                IsOpen = false;
                Writer.Finish();
            }
        }

        public void Dispose()
        {
            Close();
        }

        private void Fit(float height)
        {
            if (Y - height < marginBottom && pageHasContent)
            {
                NewPage();
            }
        }

        private void StartPage()
        {
            if (NextPageSize != null)
            {
                PageSize = NextPageSize;
                NextPageSize = null;
            }

            Y = PageSize.Height - marginTop;
            pageHasContent = false;
            Writer.StartPage(this);
        }
    }

    /// <summary>
    /// Breaks text into lines that fit a width, at spaces where possible, and at line breaks.
    /// </summary>
    internal static class TextLayout
    {
        public static float Width(string text, string fontName, float size)
        {
            float average = fontName.StartsWith("Times", StringComparison.Ordinal) ? 0.46f : 0.52f;
            return text.Length * size * (fontName.EndsWith("Bold", StringComparison.Ordinal) ? average * 1.06f : average);
        }

        public static List<string> Wrap(string text, Font font, float width)
        {
            var lines = new List<string>();
            foreach (var paragraph in text.Replace("\r", string.Empty).Split('\n'))
            {
                string line = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Width(candidate, font.PdfName, font.Size) > width)
                    {
                        lines.Add(line);
                        candidate = word;
                    }

                    line = candidate;
                    while (line.Length > 1 && Width(line, font.PdfName, font.Size) > width)
                    {
                        int fit = Math.Max(1, (int)(line.Length * width / Width(line, font.PdfName, font.Size)));
                        lines.Add(line.Substring(0, fit));
                        line = line.Substring(fit);
                    }
                }

                lines.Add(line);
            }

            return lines;
        }
    }
}
