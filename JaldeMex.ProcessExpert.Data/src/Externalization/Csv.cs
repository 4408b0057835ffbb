// CSV externalization: a CsvSerializer line is the cells objects write, each Write adding
// ",value" (the cell named WithoutLeadingComma adds no comma: it opens the line); the setting
// IsHeader tells objects to write their column names instead. CsvDeserializer reads a file's
// header and rows; a value is read from the current row's column of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace JaldeMex.ProcessExpert.Data.Externalization
{
    public class CsvSerializer : Settings, IWriter, IDisposable
    {
        /// <summary>
        /// A cell written under this name gets no comma before it.
        /// </summary>
        public const string WithoutLeadingComma = "WithoutLeadingComma";
        /// <summary>
        /// Holds the cells of the line being built; every cell adds a leading comma, and EndLine
        /// strips the first one.
        /// </summary>
        private readonly StringBuilder line = new StringBuilder();
        /// <summary>
        /// Every finished line, in order; CsvFormatter writes these to its file on Dispose.
        /// </summary>
        private readonly List<string> lines = new List<string>();
        private readonly TextWriter output;

        /// <summary>
        /// With no TextWriter, finished lines are only collected in Lines.
        /// </summary>
        public CsvSerializer()
        {
        }

        public CsvSerializer(TextWriter output)
        {
            this.output = output;
        }

        public IList<string> Lines
        {
            get { return this.lines; }
        }

        /// <summary>
        /// Every Write overload ignores its mode, options or signature: the value just becomes one
        /// or more cells of the current line.
        /// </summary>
        public void Write<T>(string name, T value)
        {
            this.WriteCell(name, value);
        }

        public void Write<T>(string name, T value, ValueMode mode)
        {
            this.WriteCell(name, value);
        }

        public void Write<T>(string name, T value, OptionCollection options)
        {
            this.WriteCell(name, value);
        }

        public void WriteFragment<T>(string name, string signature, T value)
        {
            this.WriteCell(name, value);
        }

        public void WriteFragmentCollection<T>(string name, IEnumerable<T> values)
        {
            // A collection is flattened by WriteCell into one cell per item, all under the same
            // name.
            this.WriteCell(name, values);
        }

        public void WriteFragmentCollection<T>(string name, IList<string> signatures, IList<T> values)
        {
            this.WriteCell(name, values);
        }

        /// <summary>
        /// Writes one object as a line: its header line first when IsHeader is set.
        /// </summary>
        public void Serialize(object value)
        {
            // A null name means a null top-level value writes nothing; an IExternalizable value
            // writes its own cells through the Write calls.
            this.WriteCell(null, value);
            this.EndLine();
        }

        public void EndLine()
        {
            // Only one comma is removed, the one the first cell put in front of itself: cells ",1"
            // and ",x" give the line "1,x", while an empty first cell gives ",," and keeps its
            // place as ",".
            if (this.line.Length > 0 && this.line[0] == ',')
            {
                this.line.Remove(0, 1);
            }

            this.lines.Add(this.line.ToString());
            if (this.output != null)
            {
                // The same text goes to the TextWriter, when one was given, as well as to Lines.
                this.output.WriteLine(this.line.ToString());
            }

            this.line.Clear();
        }

        public void Dispose()
        {
            // Ends a line left open so its cells are not lost; an empty buffer adds no blank line.
            if (this.line.Length > 0)
            {
                this.EndLine();
            }

            if (this.output != null)
            {
                // The TextWriter is only flushed, not disposed, so it stays with the caller.
                this.output.Flush();
            }
        }

        private void WriteCell(string name, object value)
        {
            if (value == null)
            {
                // A null value under a name still takes its column as an empty cell, so the
                // columns after it keep their positions.
                if (name != null)
                {
                    this.line.Append(',');
                }

                return;
            }

            var type = value.GetType();
            // Types that Externals.IsSimple reports as simple skip this branch and are formatted
            // as a single cell.
            if (!Externals.IsSimple(type))
            {
                // A Write method that Externals registers for this type and this serializer type
                // comes first, then the type's own IExternalizable.Write, then flattening as a
                // sequence.
                var special = Externals.Special(type, "Write", this.GetType());
                if (special != null)
                {
                    Externals.Invoke(special, value, this);
                    return;
                }

                if (value is IExternalizable)
                {
                    ((IExternalizable)value).Write(this);
                    return;
                }

                if (value is IEnumerable)
                {
                    foreach (var item in (IEnumerable)value)
                    {
                        this.WriteCell(name, item);
                    }

                    return;
                }
            }

            // Writing Write("A", 1) then Write("B", "x,y") builds ",1,\"x,y\"", which EndLine
            // turns into 1,"x,y".
            if (name != WithoutLeadingComma)
            {
                this.line.Append(',');
            }

            this.line.Append(Escape(Externals.Format(value)));
        }

        internal static string Escape(string text)
        {
            // Text is quoted only when it holds a comma, a quote or a line break; inner quotes are
            // doubled, so say "hi" becomes "say ""hi""".
            if (text.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0)
            {
                return text;
            }

            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }

    public class CsvDeserializer : Settings, IReader, IDisposable
    {
        /// <summary>
        /// Every record of the input as split cells; row 0 is the header row and the data rows
        /// follow it.
        /// </summary>
        private readonly List<string[]> rows;
        /// <summary>
        /// The constructor sets this to 0, the header row, so RowItem is empty until the first
        /// ReadLine moves to row 1.
        /// </summary>
        private int index = -1;

        public CsvDeserializer(TextReader input)
        {
            // The whole input is read here, so the reader can be closed as soon as the constructor
            // returns.
            this.rows = new List<string[]>();
            string text;
            while ((text = ReadRecord(input)) != null)
            {
                this.rows.Add(Split(text));
            }

            // Header names are trimmed but data cells are not; an empty input gives no headers and
            // no rows.
            this.Headers = this.rows.Count > 0 ? this.rows[0].Select(h => h.Trim()).ToArray() : new string[0];
            this.index = 0;
            this.RowItem = new string[0];
        }

        public string[] Headers { get; private set; }

        /// <summary>The cells of the current row.</summary>
        public string[] RowItem { get; private set; }

        /// <summary>The number of the current data row, from 1.</summary>
        public int RowCount
        {
            get { return this.index; }
        }

        /// <summary>The column a nested record reads its value from.</summary>
        public string ElementHeader { get; set; }

        private string templateIdentifier;

        /// <summary>The template column's value in the current row, unless set.</summary>
        public string TemplateIdentifier
        {
            get
            {
                if (this.templateIdentifier != null)
                {
                    return this.templateIdentifier;
                }

                // The first header containing "Template" in any case is taken; with headers Name,
                // TemplateId, TemplateVersion this is column 1. A row too short for that column
                // gives an empty string.
                int column = Array.FindIndex(this.Headers, h => h.IndexOf("Template", StringComparison.OrdinalIgnoreCase) >= 0);
                return column >= 0 && column < this.RowItem.Length ? this.RowItem[column] : string.Empty;
            }

            set
            {
                this.templateIdentifier = value;
            }
        }

        /// <summary>The version column's value in the current row.</summary>
        public string TemplateVersion
        {
            get
            {
                // With the headers above, the first header containing "Version" is column 2,
                // TemplateVersion.
                int column = Array.FindIndex(this.Headers, h => h.IndexOf("Version", StringComparison.OrdinalIgnoreCase) >= 0);
                return column >= 0 && column < this.RowItem.Length ? this.RowItem[column] : string.Empty;
            }
        }

        /// <summary>True on the first row under the current header row.</summary>
        public bool HeaderChanged { get; private set; }

        /// <summary>The template the reader's caller found for the current header.</summary>
        public object Template { get; set; }

        /// <summary>
        /// Moves to the next data row; its text, or null at the end.
        /// </summary>
        public string ReadLine()
        {
            // Past the last row, index is left at the row count and RowItem is emptied, so later
            // reads return their defaults.
            if (this.index + 1 >= this.rows.Count)
            {
                this.index = this.rows.Count;
                this.RowItem = new string[0];
                return null;
            }

            this.index++;
            // There is a single header row, row 0, so only the first data row counts as just under
            // it.
            this.HeaderChanged = this.index == 1;
            this.RowItem = this.rows[this.index];
            // The cells are joined again with CsvSerializer.Escape, so a cell holding a comma
            // comes back quoted.
            return string.Join(",", this.RowItem.Select(CsvSerializer.Escape));
        }

        public T Read<T>(string name)
        {
            return this.Read<T>(name, default(T));
        }

        public T Read<T>(string name, ValueMode mode)
        {
            return this.Read<T>(name);
        }

        public T Read<T>(string name, OptionCollection options)
        {
            return this.Read<T>(name);
        }

        public T Read<T>(string name, T defaultValue)
        {
            var type = typeof(T);
            // A type that is not simple is built as a nested record that reads its own columns
            // from the same row; the name is not used then.
            if (!Externals.IsSimple(type) && type != typeof(object))
            {
                var instance = Externals.Create(type);
                var special = Externals.Special(type, "Read", this.GetType());
                if (special != null)
                {
                    Externals.Invoke(special, instance, this);
                }
                else if (instance is IExternalizable)
                {
                    ((IExternalizable)instance).Read(this);
                }
                else
                {
                    // A type with neither a registered Read method nor IExternalizable yields the
                    // default, and the created instance is dropped.
                    return defaultValue;
                }

                return (T)instance;
            }

            // The column is matched by whole name, ignoring case, against the trimmed headers; a
            // missing column or a row too short for it gives the default.
            int column = Array.FindIndex(this.Headers, h => string.Equals(h, name, StringComparison.OrdinalIgnoreCase));
            if (column < 0 || column >= this.RowItem.Length)
            {
                return defaultValue;
            }

            return (T)Externals.Parse(this.RowItem[column], type);
        }

        public IList<T> ReadCollection<T>(string name)
        {
            var value = this.Read<T>(name);
            // At most one item is returned: the column's value, or an empty list when it reads as
            // null. A value type never reads as null, so a missing int column gives a list holding
            // 0.
            return value == null ? new List<T>() : new List<T> { value };
        }

        public IList<T> ReadCollection<T>(string name, OptionCollection options)
        {
            return this.ReadCollection<T>(name);
        }

        public IFragment<T> ReadFragment<T>(string name)
        {
            // A CSV row holds no fragments, so none is ever returned.
            return null;
        }

        public IList<IFragment<T>> ReadFragmentCollection<T>(string name)
        {
            return new List<IFragment<T>>();
        }

        /// <summary>A row holds its values side by side: there is no next value to pass over.</summary>
        public void Skip()
        {
        }

        public string PeekName()
        {
            // Looks at the next row without moving to it; its cells are joined unescaped, and null
            // means no row is left.
            return this.index + 1 < this.rows.Count ? string.Join(",", this.rows[this.index + 1]) : null;
        }

        public void Dispose()
        {
        }

        private static string ReadRecord(TextReader input)
        {
            var text = input.ReadLine();
            if (text == null)
            {
                return null;
            }

            // A quoted cell may hold line breaks: read on while the quotes are unbalanced.
            while (text.Count(c => c == '"') % 2 == 1)
            {
                var next = input.ReadLine();
                if (next == null)
                {
                    break;
                }

                text += "\n" + next;
            }

            return text;
        }

        /// <summary>
        /// Splits one record on the commas outside quotes: a,"b,c",d gives a, b,c and d; "x""y"
        /// gives x"y; an empty record gives one empty cell.
        /// </summary>
        private static string[] Split(string text)
        {
            var cells = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    // A doubled quote inside a quoted cell is one literal quote; a single quote
                    // ends the quoting.
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        cell.Append(c);
                    }
                }
                else if (c == '"')
                {
                    // The quote marks are dropped; a quote in the middle of a cell also starts
                    // quoting, so ab"c,d" reads as one cell abc,d.
                    quoted = true;
                }
                else if (c == ',')
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                }
                else
                {
                    cell.Append(c);
                }
            }

            // The last cell has no comma after it, so it is added here; a trailing comma therefore
            // gives a final empty cell.
            cells.Add(cell.ToString());
            return cells.ToArray();
        }
    }

    /// <summary>
    /// A CSV file as a formatter: each serialized object writes a line (after a header line the
    /// first time); reading makes a record of the type set as "RecordType" per data row.
    /// </summary>
    public class CsvFormatter : Settings, IFormatter
    {
        private readonly string path;
        private readonly CsvSerializer serializer;
        private readonly CsvDeserializer deserializer;
        /// <summary>
        /// Streams are held in memory only, keyed by name without regard to case.
        /// </summary>
        private readonly Dictionary<string, byte[]> streams = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set by the first Serialize call, so the header line is written once per file.
        /// </summary>
        private bool headerWritten;

        public CsvFormatter(string path, bool write)
        {
            this.path = path;
            if (write)
            {
                this.serializer = new CsvSerializer();
                // The serializer shares this formatter's settings, so IsHeader set on the
                // formatter is what the records see while they write.
                this.serializer.ShareSettings(this);
            }
            else
            {
                // CsvDeserializer reads every record in its constructor, so the file is closed
                // here before any record is read.
                using (var reader = new StreamReader(path))
                {
                    this.deserializer = new CsvDeserializer(reader);
                }

                this.deserializer.ShareSettings(this);
            }
        }

        public event EventHandler<IExternalizable> Deserialized;

        public CsvSerializer Writer
        {
            get { return this.serializer; }
        }

        public CsvDeserializer Reader
        {
            get { return this.deserializer; }
        }

        public static CsvFormatter OpenWrite(string path)
        {
            return new CsvFormatter(path, true);
        }

        public static CsvFormatter OpenRead(string path)
        {
            return new CsvFormatter(path, false);
        }

        public void Serialize(string name, IExternalizable value)
        {
            // The header line is skipped when the caller already set IsHeader or NoHeader.
            // Otherwise the first call writes two lines, the column names and then the values, and
            // every later call writes one.
            if (!this.headerWritten && !this.GetValue<bool>("IsHeader") && !this.GetValue<bool>("NoHeader"))
            {
                this.SetValue("IsHeader", true);
                this.serializer.Serialize(value);
                this.SetValue("IsHeader", false);
            }

            this.headerWritten = true;
            this.serializer.Serialize(value);
        }

        public IExternalizable Deserialize(string name)
        {
            // RecordType must be set before reading; without it nothing is read and null is
            // returned.
            var type = this.GetValue<Type>("RecordType");
            if (type == null || this.deserializer.ReadLine() == null)
            {
                return null;
            }

            var record = (IExternalizable)Externals.Create(type);
            var special = Externals.Special(type, "Read", typeof(CsvDeserializer));
            if (special != null)
            {
                // A Read method registered for the record type and CsvDeserializer takes the place
                // of the record's own Read.
                Externals.Invoke(special, record, this.deserializer);
            }
            else
            {
                record.Read(this.deserializer);
            }

            var handler = this.Deserialized;
            if (handler != null)
            {
                handler(this, record);
            }

            return record;
        }

        public IEnumerable<KeyValuePair<string, IExternalizable>> DeserializeAll()
        {
            IExternalizable record;
            while ((record = this.Deserialize(null)) != null)
            {
                // Each record is keyed by its data row number as invariant text, "1" for the first
                // row under the header.
                yield return new KeyValuePair<string, IExternalizable>(this.deserializer.RowCount.ToString(System.Globalization.CultureInfo.InvariantCulture), record);
            }
        }

        public IEnumerable<string> Parts()
        {
            return this.streams.Keys.ToList();
        }

        public void AddStream(string name, Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                this.streams[name] = copy.ToArray();
            }
        }

        public Stream OpenStream(string name)
        {
            // The array is wrapped read-only; a name never added makes the dictionary indexer
            // throw KeyNotFoundException.
            return new MemoryStream(this.streams[name], false);
        }

        public void Dispose()
        {
            if (this.serializer != null)
            {
                this.serializer.Dispose();
                // Dispose first ends any open line so it is included; the whole file is then
                // written from Lines in one call, so nothing reaches the disk before Dispose.
                File.WriteAllLines(this.path, this.serializer.Lines);
            }
        }
    }
}
