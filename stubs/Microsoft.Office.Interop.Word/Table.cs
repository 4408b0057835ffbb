// Stand-in for Word's tables (see Application.cs): rows of cells that hold text; cells merge and
// split within their row.
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Tables
    {
        private readonly Story story;

        internal Tables(Story story)
        {
            this.story = story;
        }

        /// <summary>
        /// A table in place of the range's paragraph (whose text goes to the first cell), or at the
        /// end of the range's header, footer or body.
        /// </summary>
        public Table Add<T>(Range range, int numRows, int numColumns, ref T defaultTableBehavior, ref T autoFitBehavior)
        {
            var table = new Table(numRows, numColumns);
            var paragraph = range.Holder as Paragraph;
            int index = paragraph == null ? -1 : paragraph.Story.Blocks.IndexOf(paragraph);
            if (index >= 0)
            {
                table.Cell(1, 1).Text = paragraph.Text;
                paragraph.Story.Blocks[index] = table;
            }
            else
            {
                story.Blocks.Add(table);
            }

            return table;
        }
    }

    public class Table : TextHolder
    {
        private const float DefaultWidth = 468f;

        internal Table(int rows, int columns)
        {
            Rows = new Rows(this);
            for (int i = 0; i < rows; i++)
            {
                RowList.Add(new Row(Enumerable.Range(0, columns).Select(c => new Cell { Width = DefaultWidth / columns })));
            }
        }

        internal List<Row> RowList { get; } = new List<Row>();

        public Rows Rows { get; private set; }

        public new Borders Borders
        {
            get { return base.Borders; }
        }

        public Range Range
        {
            get { return new Range(this, null); }
        }

        public float LeftPadding { get; set; }

        public float RightPadding { get; set; }

        public object Style { get; private set; }

        public void set_Style(ref object style)
        {
            Style = style;
        }

        public Cell Cell(int row, int column)
        {
            return RowList[row - 1].CellList[column - 1];
        }
    }

    public class Rows
    {
        private readonly Table table;

        internal Rows(Table table)
        {
            this.table = table;
        }

        public Row this[int index]
        {
            get { return table.RowList[index - 1]; }
        }

        /// <summary>
        /// A new last row with the cells and widths of the row before it.
        /// </summary>
        public Row Add()
        {
            var last = table.RowList.LastOrDefault();
            var row = new Row(last == null ? new[] { new Cell() } : last.CellList.Select(c => new Cell { Width = c.Width }));
            table.RowList.Add(row);
            return row;
        }

        public Row Add(ref object beforeRow)
        {
            return Add();
        }

        public Row Add(object beforeRow)
        {
            return Add();
        }
    }

    public class Row
    {
        internal Row(IEnumerable<Cell> cells)
        {
            foreach (var cell in cells)
            {
                cell.Row = this;
                CellList.Add(cell);
            }

            Cells = new Cells(this);
        }

        internal List<Cell> CellList { get; } = new List<Cell>();

        public Cells Cells { get; private set; }

        /// <summary>
        /// Non-zero (-1) marks a heading row, repeated at the top of each page.
        /// </summary>
        public int HeadingFormat { get; set; }

        public float Height { get; set; }
    }

    public class Cells
    {
        private readonly Row row;

        internal Cells(Row row)
        {
            this.row = row;
        }

        public Cell this[int index]
        {
            get { return row.CellList[index - 1]; }
        }
    }

    public class Cell : TextHolder
    {
        internal Row Row { get; set; }

        public Range Range
        {
            get { return new Range(this, null); }
        }

        public float Width { get; set; } = 100f;

        public WdCellVerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// The other cell's text and width join this one, and the other cell leaves the row.
        /// </summary>
        public void Merge(Cell mergeTo)
        {
            if (mergeTo != this)
            {
                Text += mergeTo.Text;
                Width += mergeTo.Width;
                mergeTo.Row.CellList.Remove(mergeTo);
            }
        }

        /// <summary>
        /// The cell becomes the given number of cells side by side, sharing its width; the text
        /// stays in the first.
        /// </summary>
        public void Split(object numRows, object numColumns)
        {
            int columns = Math.Max(1, Convert.ToInt32(numColumns));
            Width /= columns;
            int index = Row.CellList.IndexOf(this);
            for (int i = 1; i < columns; i++)
            {
                Row.CellList.Insert(index + i, new Cell { Width = Width, Row = Row });
            }
        }
    }
}
