/*
 * Keeps dBase III tables as lists of rows that map field names to text. Reads parse the whole file
 * with Table.Read and pass each row through Trimmed, which strips padding and may drop empty
 * values. Every change goes through Change: the file is read whole, a delegate edits the rows, and
 * Table.Write rebuilds the file, widening columns and adding new ones to fit the data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace JaldeMex.ProcessExpert.Vjc.Tools.Dbf
{
    /// <summary>
    /// Reads and writes the dBase III tables (.dbf) of a supervision project folder. A table is read
    /// whole, changed in memory and written back; rows are dictionaries of field name to text.
    /// </summary>
    public sealed class SupervisionDbf : IDisposable
    {
        /// <summary>
        /// Latin-1 maps each byte to one char, so byte offsets and widths in the file are also
        /// string indexes and lengths, as Read and Write both assume.
        /// </summary>
        private static readonly Encoding TextEncoding = Encoding.GetEncoding(28591);

        public SupervisionDbf(string folder)
        {
            Folder = folder;
        }

        public string Folder { get; }

        /// <summary>
        /// A missing file gives an empty list instead of an error; with withEmptyColumns false,
        /// fields whose trimmed value is empty are left out of each row.
        /// </summary>
        public ICollection<IDictionary<string, string>> GetDataTable(string tablePath, bool withEmptyColumns)
        {
            if (!File.Exists(tablePath))
            {
                return new List<IDictionary<string, string>>();
            }
            using (var stream = File.OpenRead(tablePath))
            {
                return Table.Read(stream).Rows.Select(r => Trimmed(r, withEmptyColumns)).ToList();
            }
        }

        public static ICollection<IDictionary<string, string>> GetDataTable(Stream stream)
        {
            return Table.Read(stream).Rows.Select(r => Trimmed(r, false)).ToList();
        }

        public static ICollection<IDictionary<string, string>> GetDataTable(Stream stream, string key, IList<string> keyValues)
        {
            var wanted = new HashSet<string>(keyValues.Select(DbfKeyCollection.Normalize));
            // Rows come back with empty fields dropped, so a row with a blank key field has no
            // entry and never matches, even when keyValues holds an empty string.
            return GetDataTable(stream).Where(r => r.TryGetValue(key, out var v) && wanted.Contains(DbfKeyCollection.Normalize(v))).ToList();
        }

        public void DeleteAllRows(string tablePath)
        {
            Change(tablePath, t => t.Rows.Clear());
        }

        public void DeleteRows(string tablePath, DbfKeyCollection keyFields, IEnumerable<DbfKeyCollection> keys)
        {
            var set = new HashSet<DbfKeyCollection>(keys);
            // Each row's values for keyFields, in that order and with a missing field as an empty
            // string, form the key looked up in set; these are raw Table values, still padded to
            // the field width.
            Change(tablePath, t => t.Rows.RemoveAll(r => set.Contains(new DbfKeyCollection(keyFields.Select(f => r.TryGetValue(f, out var v) ? v : string.Empty)))));
        }

        public void AddRow(string tablePath, IDictionary<string, string> row)
        {
            AddRows(tablePath, new[] { row });
        }

        public void AddRows(string tablePath, IEnumerable<IDictionary<string, string>> rows)
        {
            Change(tablePath, t =>
            {
                foreach (var row in rows)
                {
                    // After upper-casing, two keys that differ only in case make ToDictionary
                    // throw; null values are stored as empty text.
                    t.Rows.Add(row.ToDictionary(p => p.Key.ToUpperInvariant(), p => p.Value ?? string.Empty));
                }
            });
        }

        public void Dispose()
        {
        }

        private static void Change(string tablePath, Action<Table> change)
        {
            // A missing file starts as an empty table and is created by the write.
            var table = File.Exists(tablePath) ? Table.Read(File.ReadAllBytes(tablePath)) : new Table();
            change(table);
            File.WriteAllBytes(tablePath, table.Write());
        }

        private static IDictionary<string, string> Trimmed(Dictionary<string, string> row, bool withEmptyColumns)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in row)
            {
                // Trim covers both paddings Write uses: on the right for character fields and on
                // the left for N and F fields.
                var value = pair.Value.Trim();
                if (withEmptyColumns || value.Length > 0)
                {
                    result[pair.Key] = value;
                }
            }
            return result;
        }

        private sealed class Field
        {
            public string Name;
            public char Type = 'C';
            public int Length;
            public byte Decimals;
        }

        private sealed class Table
        {
            public readonly List<Field> Fields = new List<Field>();
            public readonly List<Dictionary<string, string>> Rows = new List<Dictionary<string, string>>();

            public static Table Read(Stream stream)
            {
                var buffer = new MemoryStream();
                stream.CopyTo(buffer);
                return Read(buffer.ToArray());
            }

            public static Table Read(byte[] data)
            {
                var table = new Table();
                if (data.Length < 32)
                {
                    return table;
                }
                int count = BitConverter.ToInt32(data, 4), headerLength = BitConverter.ToUInt16(data, 8), recordLength = BitConverter.ToUInt16(data, 10);
                // Descriptors are 32 bytes each and end at the 0x0D byte or at the header length:
                // a header length of 97 gives descriptors at 32 and 64, and at 96 the test 128 <=
                // 97 fails.
                for (int at = 32; at + 32 <= headerLength && data[at] != 0x0D; at += 32)
                {
                    table.Fields.Add(new Field { Name = TextEncoding.GetString(data, at, 11).TrimEnd('\0', ' '), Type = (char)data[at + 11], Length = data[at + 16], Decimals = data[at + 17] });
                }
                for (int i = 0; i < count; i++)
                {
                    int at = headerLength + i * recordLength;
                    // A file that ends mid-record keeps the whole records read so far; with a
                    // header of 97 and records of 11 bytes, record 2 starts at 97 + 2 * 11 = 119.
                    if (at + recordLength > data.Length)
                    {
                        break;
                    }
                    // Records flagged deleted are skipped, so the next Write drops them from the
                    // file.
                    if (data[at] == (byte)'*')
                    {
                        continue;
                    }
                    var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    at++;
                    foreach (var field in table.Fields)
                    {
                        row[field.Name] = TextEncoding.GetString(data, at, field.Length);
                        at += field.Length;
                    }
                    table.Rows.Add(row);
                }
                return table;
            }

            public byte[] Write()
            {
                foreach (var row in Rows)
                {
                    foreach (var pair in row)
                    {
                        // A name with no field adds a character column cut to 10 characters;
                        // widths only grow, to the longest right-trimmed value and at most 254, so
                        // width 5 and the value ABCDEFG give 7.
                        var field = Fields.FirstOrDefault(f => string.Equals(f.Name, pair.Key, StringComparison.OrdinalIgnoreCase));
                        if (field == null)
                        {
                            Fields.Add(field = new Field { Name = pair.Key.Length > 10 ? pair.Key.Substring(0, 10) : pair.Key, Length = 1 });
                        }
                        field.Length = Math.Min(254, Math.Max(field.Length, (pair.Value ?? string.Empty).TrimEnd().Length));
                    }
                }
                // Fields of widths 7 and 3 give a record of 1 + 7 + 3 = 11 bytes and a header of
                // 32 + 2 * 32 + 1 = 97.
                int recordLength = 1 + Fields.Sum(f => f.Length), headerLength = 32 + 32 * Fields.Count + 1;
                var output = new MemoryStream();
                var writer = new BinaryWriter(output);
                var now = DateTime.Now;
                writer.Write(new byte[] { 0x03, (byte)(now.Year - 1900), (byte)now.Month, (byte)now.Day });
                // BinaryWriter is always little-endian, as the header needs; the 20 zero bytes
                // after the lengths fill it to 32.
                writer.Write(Rows.Count);
                writer.Write((ushort)headerLength);
                writer.Write((ushort)recordLength);
                writer.Write(new byte[20]);
                foreach (var field in Fields)
                {
                    var name = new byte[11];
                    TextEncoding.GetBytes(field.Name, 0, field.Name.Length, name, 0);
                    writer.Write(name);
                    writer.Write((byte)field.Type);
                    writer.Write(new byte[4]);
                    writer.Write((byte)field.Length);
                    writer.Write(field.Decimals);
                    writer.Write(new byte[14]);
                }
                writer.Write((byte)0x0D);
                foreach (var row in Rows)
                {
                    writer.Write((byte)' ');
                    foreach (var field in Fields)
                    {
                        var value = row.TryGetValue(field.Name, out var v) ? (v ?? string.Empty).TrimEnd() : string.Empty;
                        value = value.Length > field.Length ? value.Substring(0, field.Length) : value;
                        // N and F values are right-aligned and others left-aligned, so in a width
                        // of 5 the value 42 becomes three spaces then 42, or 42 then three spaces.
                        value = field.Type == 'N' || field.Type == 'F' ? value.Trim().PadLeft(field.Length) : value.PadRight(field.Length);
                        writer.Write(TextEncoding.GetBytes(value));
                    }
                }
                writer.Write((byte)0x1A);
                writer.Flush();
                return output.ToArray();
            }
        }
    }
}
