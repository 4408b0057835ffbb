/*
 * Draws a scrolling console of colored text. Text passed to the Write methods is split on new
 * lines into Message rows, and OnRender paints the rows from the bottom up as fixed-width glyph
 * runs. Scroll state is exposed through IScrollInfo so a ScrollViewer can drive it. That state is
 * the bottom-row marker and the column offset, and the viewport counts that scrolling relies on
 * are refreshed only during rendering. Mouse handlers select whole rows, which are drawn with
 * inverted colors, and Selection returns their text. The last row in the list is the one being
 * written to; while it is empty it is left out of rendering and out of the extent.
 */
namespace JaldeMex.ProcessExpert.Dashboard
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    public class OutputControl : Control, IScrollInfo
    {
        /// <summary>
        /// Shared by all instances and rebuilt by each constructor. It maps a character code below
        /// MaxChar to its glyph index in the typeface, and codes with no glyph get the space glyph.
        /// </summary>
        private static ushort[] allGlyphIndexes;
        /// <summary>
        /// Reverse of allGlyphIndexes: for each glyph index small enough to fit, it holds the
        /// character code that last mapped to it.
        /// </summary>
        private static char[] allInvertedGlyph;

        private const double Size = 12.0;
        private const int BottomPadding = 2;
        private const int LeftPadding = 2;
        /// <summary>
        /// When the row count reaches this cap, WriteColor drops the oldest tenth (6656 rows)
        /// before adding another row.
        /// </summary>
        private const int MaxLines = 66560;
        /// <summary>
        /// Length of both static glyph tables, so only character codes 0 to 399 get their own
        /// entry.
        /// </summary>
        private const int MaxChar = 400;

        private readonly SolidColorBrush invertedBack;
        private readonly Typeface typeface = new Typeface("Lucida Console");
        private readonly SolidColorBrush background = Brushes.DarkSlateGray;
        private readonly SolidColorBrush defaultBrush = Brushes.LightGray;
        private readonly List<Message> messages = new List<Message>();
        private readonly Dictionary<string, SolidColorBrush> brushes = new Dictionary<string, SolidColorBrush>();
        private readonly Dictionary<SolidColorBrush, SolidColorBrush> invertedBrushes = new Dictionary<SolidColorBrush, SolidColorBrush>();
        private readonly GlyphTypeface glyphTypeface;
        private readonly double charHeight;
        private readonly double charWidth;
        /// <summary>
        /// Holds one charWidth entry per column that fits on screen, rebuilt in OnRender when the
        /// size changes. CreateGlyph copies its prefix as the advance widths of each run.
        /// </summary>
        private double[] advanceWidths;

        /// <summary>
        /// Longest row, in characters, among the rows drawn by the last OnRender. It serves as
        /// ExtentWidth and bounds horizontal scrolling.
        /// </summary>
        private int maxMessageWidth;
        /// <summary>
        /// One past the index of the bottom visible row; OnRender starts drawing at
        /// currentLineNumber - 1.
        /// </summary>
        private int currentLineNumber;
        /// <summary>
        /// Number of leading columns hidden by horizontal scrolling.
        /// </summary>
        private int currentLineOffset;
        /// <summary>
        /// Rows drawn by the last OnRender. It is the page size for PageUp and PageDown and the
        /// lowest allowed value of currentLineNumber.
        /// </summary>
        private int currentNumberOfLinesInHeight;
        private int currentNumberOfCharsInWidth;
        /// <summary>
        /// Columns that fit in ActualWidth, rounded up, so the last column may be partly cut off.
        /// </summary>
        private int maxNumberOfCharsInWidth;

        /// <summary>
        /// Inclusive row indexes of the selection; ClearSelection sets both to -1, meaning nothing
        /// is selected.
        /// </summary>
        private int startSelection;
        private int stopSelection;
        /// <summary>
        /// True from a left button press until its release or the loss of mouse capture.
        /// </summary>
        private bool inSelection;
        /// <summary>
        /// Render size at which advanceWidths was last built.
        /// </summary>
        private Size previousSize;

        private Point clickPosition;

        public OutputControl()
            : base()
        {
            // Starts with one empty row so the list is never empty. Every method here reads the
            // last element without checking the count.
            this.messages.Add(new Message(this.defaultBrush, string.Empty));
            this.currentNumberOfLinesInHeight = 0;
            this.currentLineNumber = 0;
            this.maxMessageWidth = 0;
            this.currentNumberOfCharsInWidth = 0;
            this.currentLineOffset = 0;

            // Glyph runs need the GlyphTypeface behind Lucida Console rather than the Typeface
            // itself.
            this.typeface.TryGetGlyphTypeface(out this.glyphTypeface);
            // Measures one character to get the cell size used for every column and row. This
            // assumes every character has the same width.
            FormattedText formattedText = new FormattedText("A", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, this.typeface, Size, this.defaultBrush);
            this.charHeight = formattedText.Height;
            this.charWidth = formattedText.Width;

            this.invertedBack = this.InvertBrush(this.background);

            advanceWidths = new double[0];
            this.previousSize = new Size(0, 0);

            // Code 32 is the space character, whose glyph stands in for any code the font does not
            // map.
            ushort spaceIndex = this.glyphTypeface.CharacterToGlyphMap[32];
            allGlyphIndexes = new ushort[MaxChar];
            allInvertedGlyph = new char[MaxChar];
            for (int i = 0; i < allGlyphIndexes.Length; i++)
            {
                ushort index;
                if (this.glyphTypeface.CharacterToGlyphMap.TryGetValue(i, out index))
                {
                    allGlyphIndexes[i] = index;
                    // Only glyph indexes below MaxChar fit in the reverse table.
                    if (index < allInvertedGlyph.Length)
                    {
                        allInvertedGlyph[index] = (char)i;
                    }
                }
                else
                {
                    allGlyphIndexes[i] = spaceIndex;
                    // Records the space glyph as mapping back to a space.
                    allInvertedGlyph[allGlyphIndexes[i]] = ' ';
                }
            }
        }

        /// <summary>
        /// Both scroll directions always report as enabled, and assignments from the scroll owner
        /// are ignored.
        /// </summary>
        public bool CanVerticallyScroll
        {
            get
            {
                return true;
            }

            set
            {
            }
        }

        public bool CanHorizontallyScroll
        {
            get
            {
                return true;
            }

            set
            {
            }
        }

        /// <summary>
        /// Measured in characters, not pixels, like all the extent, viewport and offset values this
        /// control gives its ScrollViewer.
        /// </summary>
        public double ExtentWidth
        {
            get
            {
                return this.maxMessageWidth;
            }
        }

        /// <summary>
        /// Counts rows but leaves out an empty trailing row. After WriteLine("a") on a fresh
        /// control, the list holds "a" plus a new row from the trailing newline, and that row is
        /// not counted while it is empty.
        /// </summary>
        public double ExtentHeight
        {
            get
            {
                if (this.messages[this.messages.Count - 1].IsEmpty())
                {
                    return this.messages.Count - 1;
                }

                return this.messages.Count;
            }
        }

        public double ViewportWidth
        {
            get
            {
                // Reports the column count from OnRender minus one, which leaves out the column
                // that rounding up may cut off.
                return this.maxNumberOfCharsInWidth - 1;
            }
        }

        public double ViewportHeight
        {
            get
            {
                return this.currentNumberOfLinesInHeight;
            }
        }

        public double HorizontalOffset
        {
            get
            {
                return this.currentLineOffset;
            }
        }

        /// <summary>
        /// Gives the index of the top visible row. currentLineNumber points past the bottom row, so
        /// subtracting the rows in view gives the top one; for example, 100 rows with 30 shown at
        /// the bottom gives 70.
        /// </summary>
        public double VerticalOffset
        {
            get
            {
                return this.currentLineNumber - this.currentNumberOfLinesInHeight;
            }
        }

        public ScrollViewer ScrollOwner
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the shared table; an index of MaxChar (400) or more makes the array access throw.
        /// </summary>
        public static ushort GlyphIndex(int index)
        {
            return allGlyphIndexes[index];
        }

        public static char InvertedGlyph(int index)
        {
            return allInvertedGlyph[index];
        }

        /// <summary>
        /// Starts a new row only if the current row has text, so repeated calls leave at most one
        /// empty row.
        /// </summary>
        public void EnsureNewLine()
        {
            if (!this.messages[this.messages.Count - 1].IsEmpty())
            {
                var msg = new Message(this.defaultBrush, string.Empty);
                this.messages.Add(msg);
                this.ClearSelection();
            }
        }

        /// <summary>
        /// Leaves a single empty row and points currentLineNumber past it, which scrolls to the
        /// bottom.
        /// </summary>
        public void ClearAllLines()
        {
            this.messages.Clear();
            this.messages.Add(new Message(this.defaultBrush, string.Empty));
            this.currentLineNumber = this.messages.Count;
            this.ClearSelection();
            this.InvalidateVisual();
        }

        /// <summary>
        /// Does nothing when asked to remove more rows than exist. Otherwise it drops the last
        /// number rows, including an empty current row, and opens a fresh one. For example, rows a,
        /// b and an empty row with RemoveLastLines(2) leave a plus a new empty row.
        /// </summary>
        public void RemoveLastLines(int number)
        {
            if (this.messages.Count >= number)
            {
                this.messages.RemoveRange(this.messages.Count - number, number);
                this.messages.Add(new Message(this.defaultBrush, string.Empty));
                this.currentLineNumber = this.messages.Count;
                this.ClearSelection();
                this.InvalidateVisual();
            }
        }

        public void Write(string format, params object[] args)
        {
            this.WriteColor(string.Empty, format, args);
        }

        public void WriteLine(string format, params object[] args)
        {
            this.WriteColor(string.Empty, format + Environment.NewLine, args);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We always want a brush")]
        public void WriteColor(string color, string format, params object[] args)
        {
            // An empty color means the default brush. A known color comes from the brushes cache,
            // and any other string is parsed with ColorConverter.
            SolidColorBrush brush = this.defaultBrush;
            // TryGetValue sets brush to null on a miss, so every path inside this block assigns it
            // again.
            if (!string.IsNullOrEmpty(color) && !this.brushes.TryGetValue(color, out brush))
            {
                try
                {
                    object result = ColorConverter.ConvertFromString(color);
                    if (result != null)
                    {
                        brush = new SolidColorBrush((Color)result);
                        // Frozen before caching, so the shared brush cannot be changed and is
                        // reused across renders.
                        brush.Freeze();
                        this.brushes.Add(color, brush);
                    }
                    else
                    {
                        brush = this.defaultBrush;
                    }
                }
                catch (Exception)
                {
                    // Any parse error falls back to the default color. The name is not cached, so
                    // it is parsed again on every call.
                    brush = this.defaultBrush;
                }
            }

            string str;
            try
            {
                str = string.Format(CultureInfo.InvariantCulture, format, args);
            }
            catch (FormatException)
            {
                // When the placeholders in format do not fit args, the raw format is written with
                // the args joined by spaces; for example, "{x}" with 5 gives "{x}5".
                str = format + string.Join(" ", args);
            }

            // The first piece extends the current row and each later piece starts a new row. So
            // "a", newline, "b", newline appends a, adds b, then adds an empty current row.
            string[] strs = str.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            this.messages[this.messages.Count - 1].Add(brush, strs[0]);
            for (int i = 1; i < strs.Length; i++)
            {
                // Whenever the cap is reached before a row is added, the oldest MaxLines / 10 rows
                // (6656) are removed, which keeps the count below 66560.
                if (this.messages.Count >= MaxLines)
                {
                    this.messages.RemoveRange(0, MaxLines / 10);
                }

                // Later pieces take the same brush as the first piece of this call.
                var msg = new Message(brush, strs[i]);
                this.messages.Add(msg);
            }

            // Every write scrolls to the bottom row and back to the first column, even if the view
            // had been scrolled away.
            this.currentLineNumber = this.messages.Count;
            this.currentLineOffset = 0;

            if (this.ScrollOwner != null)
            {
                this.ScrollOwner.InvalidateScrollInfo();
            }

            // Any selection is dropped after every write.
            this.ClearSelection();
            this.InvalidateVisual();
        }

        public void WriteColorLine(string color, string format, params object[] args)
        {
            this.WriteColor(color, format + Environment.NewLine, args);
        }

        public void LineUp()
        {
            // Line and page moves go through VerticalScroll and HorizontalScroll, which stop at
            // the edges.
            this.VerticalScroll(-1);
        }

        public void LineDown()
        {
            this.VerticalScroll(1);
        }

        public void LineLeft()
        {
            this.HorizontalScroll(-1);
        }

        public void LineRight()
        {
            this.HorizontalScroll(1);
        }

        public void PageUp()
        {
            // Page size is the number of rows drawn by the last render.
            this.VerticalScroll(-1 * this.currentNumberOfLinesInHeight);
        }

        public void PageDown()
        {
            this.VerticalScroll(this.currentNumberOfLinesInHeight);
        }

        public void PageLeft()
        {
            this.HorizontalScroll(-1 * this.currentNumberOfCharsInWidth);
        }

        public void PageRight()
        {
            this.HorizontalScroll(this.currentNumberOfCharsInWidth);
        }

        public void MouseWheelUp()
        {
            // Each wheel step moves three rows or columns.
            this.VerticalScroll(-3);
        }

        public void MouseWheelDown()
        {
            this.VerticalScroll(3);
        }

        public void MouseWheelLeft()
        {
            this.HorizontalScroll(-3);
        }

        public void MouseWheelRight()
        {
            this.HorizontalScroll(3);
        }

        public void SetHorizontalOffset(double offset)
        {
            // Takes a column offset from the scroll owner and rounds fractions up. The value is
            // stored as given, without clamping.
            this.currentLineOffset = (int)Math.Ceiling(offset);
            this.InvalidateVisual();
        }

        public void SetVerticalOffset(double offset)
        {
            // Turns a top-row offset back into the bottom-row marker by adding the rows in view,
            // then clamps it between one screen from the top and the row count. For example,
            // offset 70 with 30 rows visible and 90 rows stored gives 90.
            this.currentLineNumber = (int)Math.Ceiling(offset) + this.currentNumberOfLinesInHeight;
            if (this.currentLineNumber < this.currentNumberOfLinesInHeight)
            {
                this.currentLineNumber = this.currentNumberOfLinesInHeight;
            }

            if (this.currentLineNumber > this.messages.Count)
            {
                this.currentLineNumber = this.messages.Count;
            }

            this.InvalidateVisual();
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int row;
            // A double click selects just the row under the pointer.
            if (this.PointToMessage(e.GetPosition(this), out row))
            {
                this.startSelection = row;
                this.stopSelection = row;
            }

            this.InvalidateVisual();
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            int row;
            // Starts a drag selection at the pressed row. Capturing the mouse makes moves and the
            // release still arrive when the pointer is outside the control.
            if (this.PointToMessage(e.GetPosition(this), out row))
            {
                this.startSelection = row;
                this.stopSelection = row;
            }

            this.clickPosition = e.GetPosition(this);
            this.inSelection = true;
            this.CaptureMouse();

            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.inSelection)
            {
                Mouse.OverrideCursor = Cursors.IBeam;
                int row;
                if (this.PointToMessage(e.GetPosition(this), out row))
                {
                    // During a drag the start only ever moves up, and any row below it becomes the
                    // new end.
                    if (row <= this.startSelection)
                    {
                        this.startSelection = row;
                    }
                    else
                    {
                        this.stopSelection = row;
                    }

                    e.Handled = true;
                    this.InvalidateVisual();
                    if (this.ScrollOwner != null)
                    {
                        this.ScrollOwner.InvalidateScrollInfo();
                    }
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            if (this.inSelection)
            {
                // A release at the exact press position counts as a plain click and clears the
                // selection; a release anywhere else keeps it.
                if (e.GetPosition(this) == this.clickPosition)
                {
                    this.ClearSelection();
                    this.InvalidateVisual();
                    if (this.ScrollOwner != null)
                    {
                        this.ScrollOwner.InvalidateScrollInfo();
                    }
                }

                this.ReleaseMouseCapture();
                Mouse.OverrideCursor = null;
                this.inSelection = false;
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Restores the cursor when the pointer leaves mid-drag, while capture keeps the drag
            // going.
            if (this.inSelection)
            {
                Mouse.OverrideCursor = null;
            }

            base.OnMouseLeave(e);
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            // Capture can be lost without a button release, so the drag flag is also reset here.
            this.inSelection = false;
            base.OnLostMouseCapture(e);
        }

        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            // Returns the rectangle unchanged, so no scrolling happens to bring children into
            // view.
            return rectangle;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            Size currentSize = new Size(this.ActualWidth, this.ActualHeight);
            // The column count and advance widths are rebuilt only when the render size changes.
            if (!currentSize.Equals(this.previousSize))
            {
                this.maxNumberOfCharsInWidth = (int)Math.Ceiling(this.ActualWidth / this.charWidth);
                this.advanceWidths = Enumerable.Repeat(this.charWidth, this.maxNumberOfCharsInWidth).ToArray();
                this.previousSize = currentSize;
            }

            drawingContext.DrawRectangle(this.background, null, new Rect(0, 0, this.ActualWidth, this.ActualHeight));

            // Draws from the bottom row upward, starting at the baseline just above BottomPadding,
            // until the top edge or row 0 is passed.
            int row = this.currentLineNumber - 1;
            var position = new Point(LeftPadding - (this.charWidth * this.currentLineOffset), this.ActualHeight - BottomPadding);
            // These values are recomputed on every render, so the scroll limits reflect only the
            // rows drawn in the last pass.
            this.currentNumberOfLinesInHeight = 0;
            this.maxMessageWidth = 0;
            this.currentNumberOfCharsInWidth = this.maxNumberOfCharsInWidth;

            int start = this.currentLineOffset;
            int stop = start + this.maxNumberOfCharsInWidth;

            while (position.Y > 0 && row >= 0)
            {
                position.X = LeftPadding;
                Message msg = this.messages[row];
                // An empty last row is skipped and takes no vertical space, so the latest output
                // sits on the bottom edge.
                if (!(row == this.messages.Count - 1 && msg.IsEmpty()))
                {
                    bool inSelection = row >= this.startSelection && row <= this.stopSelection;
                    int charcount = 0;
                    int msglen = 0;

                    if (inSelection)
                    {
                        // Selected rows get a full-width background in the inverted background
                        // color.
                        drawingContext.DrawRectangle(this.invertedBack, null, new Rect(0, position.Y - this.charHeight + BottomPadding, this.ActualWidth, this.charHeight));
                    }

                    foreach (Message.MessageBlock block in msg.Blocks)
                    {
                        int indx = charcount;
                        // Only blocks that overlap the visible columns [start, stop) are drawn.
                        // For example, with offset 5, a block covering columns 3 to 9 is drawn
                        // from its third character (startInBlock 2).
                        if (indx + block.Length > start && indx < stop)
                        {
                            int startInBlock = Math.Max(0, start - indx);
                            // Caps each block at one screen width; position.X then advances by the
                            // characters drawn.
                            int numberOfChar = Math.Min(this.currentNumberOfCharsInWidth, block.Length - startInBlock);
                            GlyphRun glyphRun = this.CreateGlyph(position, numberOfChar, startInBlock, block);
                            // Selected text uses the inverse of its own color so it stands out
                            // against the inverted background.
                            drawingContext.DrawGlyphRun(inSelection ? this.InvertBrush(block.Brush) : block.Brush, glyphRun);
                            position.X += this.charWidth * numberOfChar;
                        }

                        charcount += block.Length;
                        msglen += block.Length;
                    }

                    // Widths are tallied from all blocks, including the ones scrolled out of view.
                    if (msglen > this.maxMessageWidth)
                    {
                        this.maxMessageWidth = msglen;
                    }

                    position.Y -= this.charHeight;
                    this.currentNumberOfLinesInHeight++;
                }

                row--;
            }
        }

        /// <summary>
        /// Reuses the block's glyph array when the whole block is drawn and otherwise copies the
        /// visible slice. numberOfChar never exceeds the length of advanceWidths, because both come
        /// from maxNumberOfCharsInWidth.
        /// </summary>
        private GlyphRun CreateGlyph(Point position, int numberOfChar, int startInBlock, Message.MessageBlock block)
        {
            ushort[] glyphes;
            if (startInBlock == 0 && numberOfChar == block.Length)
            {
                glyphes = block.Glyphes;
            }
            else
            {
                glyphes = new ushort[numberOfChar];
                Array.Copy(block.Glyphes, startInBlock, glyphes, 0, numberOfChar);
            }

            double[] widths = new double[numberOfChar];
            Array.Copy(this.advanceWidths, widths, numberOfChar);

            // Uses bidi level 0, not sideways, at em size 12; the null arguments leave out glyph
            // offsets, characters and cluster data.
            return new GlyphRun(this.glyphTypeface, 0, false, Size, glyphes, position, widths, null, null, null, null, null, null);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // After a resize, the scroll owner re-reads the extent and viewport values.
            if (this.ScrollOwner != null)
            {
                this.ScrollOwner.InvalidateScrollInfo();
            }
        }

        public string Selection
        {
            get
            {
                StringBuilder text = new StringBuilder();
                // Joins the block text of each selected row and ends every row with a new line; it
                // returns an empty string when nothing is selected.
                if (this.startSelection != -1 && this.stopSelection != -1)
                {
                    for (int i = this.startSelection; i <= this.stopSelection; i++)
                    {
                        foreach (Message.MessageBlock block in this.messages[i].Blocks)
                        {
                            text.Append(block.Text);
                        }

                        text.Append(Environment.NewLine);
                    }

                    return text.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Steps one row at a time so it stops exactly at the limits: no nearer the top than one
        /// screen, and no further down than the row count. For example, with the marker at 35 and
        /// 30 rows shown, PageUp moves 5 rows and stops.
        /// </summary>
        private void VerticalScroll(int number)
        {
            if (number == 0)
            {
                return;
            }

            // Sign is -1 or 1, because the zero case has already returned.
            int sign = number / Math.Abs(number);
            bool change = false;
            for (int i = 0; i < Math.Abs(number); i++)
            {
                if ((this.currentLineNumber <= this.currentNumberOfLinesInHeight && sign < 0) ||
                    (this.currentLineNumber >= this.messages.Count && sign > 0))
                {
                    break;
                }

                this.currentLineNumber += sign;
                change = true;
            }

            // Redraws and notifies the scroll owner only if at least one step was taken.
            if (change)
            {
                this.InvalidateVisual();
                if (this.ScrollOwner != null)
                {
                    this.ScrollOwner.InvalidateScrollInfo();
                }
            }
        }

        private void HorizontalScroll(int number)
        {
            if (number == 0)
            {
                return;
            }

            int sign = number / Math.Abs(number);
            bool change = false;
            for (int i = 0; i < Math.Abs(number); i++)
            {
                // The bound is 0 on the left and, on the right, the longest drawn row minus the
                // visible columns, never less than 0.
                if ((this.currentLineOffset <= 0 && sign < 0) ||
                    (this.currentLineOffset >= Math.Max(0, this.maxMessageWidth - this.currentNumberOfCharsInWidth) && sign > 0))
                {
                    break;
                }

                this.currentLineOffset += sign;
                change = true;
            }

            if (change)
            {
                this.InvalidateVisual();
                if (this.ScrollOwner != null)
                {
                    this.ScrollOwner.InvalidateScrollInfo();
                }
            }
        }

        private bool PointToMessage(Point point, out int row)
        {
            // Turns a y coordinate into a row by counting text lines up from the bottom baseline.
            // For example, with the marker at 100, a point inside the bottom line gives a ceiling
            // of 1, so row 99.
            row = Math.Min(this.messages.Count - 1, this.currentLineNumber - (int)Math.Ceiling((this.ActualHeight - point.Y - BottomPadding) / this.charHeight));
            // When the view is at the end and the last row is empty, that row is not drawn, so the
            // result moves up by one.
            if (this.currentLineNumber == this.messages.Count && this.messages[this.messages.Count - 1].IsEmpty())
            {
                row = row - 1;
            }

            // Returns false for points above row 0.
            return row >= 0;
        }

        private void ClearSelection()
        {
            this.startSelection = -1;
            this.stopSelection = -1;
        }

        private SolidColorBrush InvertBrush(SolidColorBrush brushToInvert)
        {
            SolidColorBrush result;
            // Caches one inverted brush per source brush, taking 255 minus each RGB channel at
            // full opacity; for example, LightGray (211, 211, 211) becomes (44, 44, 44).
            if (!this.invertedBrushes.TryGetValue(brushToInvert, out result))
            {
                SolidColorBrush brush = new SolidColorBrush(Color.FromRgb((byte)(255 - brushToInvert.Color.R), (byte)(255 - brushToInvert.Color.G), (byte)(255 - brushToInvert.Color.B)));
                this.invertedBrushes[brushToInvert] = brush;
                result = brush;
                result.Freeze();
            }

            return result;
        }
    }
}
