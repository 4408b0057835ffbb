// Stand-in for Word's ranges and the text they hold (see Application.cs): paragraphs, table cells
// and headers or footers hold text and its formatting; a range is a stretch of one such holder.
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Something that holds text and its formatting.
    /// </summary>
    public abstract class TextHolder
    {
        internal string Text = string.Empty;
        internal readonly Font Font = new Font();
        internal readonly ParagraphFormat ParagraphFormat = new ParagraphFormat();
        internal readonly Borders Borders = new Borders();
    }

    public class Range
    {
        private readonly TextHolder holder;
        private int start;
        private int? end;

        internal Range(TextHolder holder, object unused)
        {
            this.holder = holder;
        }

        internal bool AtEnd { get; set; }

        private Story Story
        {
            get { return holder as Story ?? (holder as Paragraph)?.Story; }
        }

        private int End
        {
            get { return Math.Min(end ?? holder.Text.Length, holder.Text.Length); }
        }

        public string Text
        {
            get { return holder.Text.Substring(Math.Min(start, End), End - Math.Min(start, End)); }
            set
            {
                int from = Math.Min(start, End);
                holder.Text = holder.Text.Substring(0, from) + value + holder.Text.Substring(End);
                end = from + (value ?? string.Empty).Length;
            }
        }

        /// <summary>
        /// Formatting belongs to the whole holder here, so setting it through any range changes all
        /// of the holder's text, whereas Word applies it only to the range's own characters.
        /// </summary>
        public Font Font
        {
            get { return holder.Font; }
        }

        public ParagraphFormat ParagraphFormat
        {
            get { return holder.ParagraphFormat; }
        }

        public Borders Borders
        {
            get { return holder.Borders; }
        }

        public Fields Fields
        {
            get { return new Fields(); }
        }

        public InlineShapes InlineShapes
        {
            get { return new InlineShapes(holder); }
        }

        public Tables Tables
        {
            get { return new Tables(Story); }
        }

        public Paragraphs Paragraphs
        {
            get { return new Paragraphs(Story); }
        }

        internal TextHolder Holder
        {
            get { return holder; }
        }

        internal int Start
        {
            get { return Math.Min(start, End); }
        }

        public void InsertParagraphAfter()
        {
            var paragraph = holder as Paragraph;
            if (paragraph != null)
            {
                paragraph.Story.Blocks.Insert(paragraph.Story.Blocks.IndexOf(paragraph) + 1, new Paragraph(paragraph.Story));
            }
            else if (holder is Story)
            {
                Story.AddParagraph();
            }
            else
            {
                holder.Text += "\r";
            }
        }

        public void InsertBreak(ref object type)
        {
            InsertBreak(type);
        }

        public void InsertBreak(object type)
        {
            var paragraph = holder as Paragraph;
            if (paragraph != null && !AtEnd)
            {
                // The break type is ignored and a page break always goes in, whereas Word inserts
                // the kind of break the type names.
                paragraph.Story.Blocks.Insert(paragraph.Story.Blocks.IndexOf(paragraph) + 1, PageBreak.Instance);
            }
            else
            {
                Story?.Blocks.Add(PageBreak.Instance);
            }
        }

        public void Collapse(ref object direction)
        {
            if (direction is WdCollapseDirection && (WdCollapseDirection)direction == WdCollapseDirection.wdCollapseEnd)
            {
                start = End;
            }

            end = start;
        }

        public void MoveEnd(ref object unit, ref object count)
        {
            // The unit is ignored and count is taken as characters, whereas Word counts in the
            // unit given, such as words or paragraphs.
            end = Math.Max(0, Math.Min(holder.Text.Length, End + Convert.ToInt32(count)));
            start = Math.Min(start, end.Value);
        }
    }

    public class Paragraph : TextHolder
    {
        internal Paragraph(Story story)
        {
            Story = story;
        }

        internal Story Story { get; private set; }

        public Range Range
        {
            get { return new Range(this, null); }
        }
    }

    public class Paragraphs
    {
        private readonly Story story;

        internal Paragraphs(Story story)
        {
            this.story = story;
        }

        public Paragraph Add<T>(ref T range)
        {
            return story.AddParagraph();
        }
    }

    public class Font
    {
        public string Name { get; set; }

        public float Size { get; set; }

        public int Bold { get; set; }

        public WdColor Color { get; set; }

        public WdColorIndex ColorIndex { get; set; }
    }

    public class ParagraphFormat
    {
        public WdParagraphAlignment Alignment { get; set; }
    }

    public class Borders
    {
        private readonly Dictionary<WdBorderType, Border> borders = new Dictionary<WdBorderType, Border>();

        public int Enable { get; set; } = 1;

        public Border this[WdBorderType type]
        {
            get
            {
                Border border;
                if (!borders.TryGetValue(type, out border))
                {
                    borders[type] = border = new Border { Visible = Enable != 0 };
                }

                return border;
            }
        }
    }

    public class Border
    {
        public bool Visible { get; set; }
    }

    /// <summary>
    /// A field is kept as its code in braces at the range's start, ahead of the range.
    /// </summary>
    public class Fields
    {
        public void Add(Range range, ref object type, ref object text, ref object preserveFormatting)
        {
            // Any type but wdFieldNumPages becomes PAGE, and the text and preserveFormatting
            // arguments are ignored; Word instead inserts a live field of the given type that
            // shows its result.
            string code = type is WdFieldType && (WdFieldType)type == WdFieldType.wdFieldNumPages ? "{NUMPAGES}" : "{PAGE}";
            range.Holder.Text = range.Holder.Text.Insert(range.Start, code);
        }
    }

    /// <summary>
    /// A picture is kept as its file name in brackets in the text.
    /// </summary>
    public class InlineShapes
    {
        private readonly TextHolder holder;

        internal InlineShapes(TextHolder holder)
        {
            this.holder = holder;
        }

        public InlineShape AddPicture<T>(string fileName, ref T linkToFile, ref T saveWithDocument, ref T range)
        {
            holder.Text += "[" + Path.GetFileName(fileName) + "]";
            return new InlineShape { ScaleWidth = 100, ScaleHeight = 100 };
        }
    }

    public class InlineShape
    {
        public float ScaleWidth { get; set; }

        public float ScaleHeight { get; set; }
    }
}
