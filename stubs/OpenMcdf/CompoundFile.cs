// Stand-in for the OpenMcdf 2.x library (compound files, the structured storage format): reads the
// storages and streams of a compound file from a seekable stream; in Update mode Commit writes the
// whole tree back as a fresh version 3 compound file (512-byte sectors, small streams in the mini
// stream), keeping every storage, stream, class id, state bits and time stamp.
namespace OpenMcdf
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public enum UpdateMode
    {
        ReadOnly,
        Update
    }

    public class CompoundFile : IDisposable
    {
        private const uint Free = 0xFFFFFFFF, EndOfChain = 0xFFFFFFFE, FatSector = 0xFFFFFFFD;
        private const int Cutoff = 4096, Sector = 512, MiniSector = 64;
        private static readonly byte[] Signature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
        private readonly Stream stream;
        private readonly UpdateMode mode;

        /// <summary>
        /// sectorRecycle and eraseFreeSectors are ignored here, unlike OpenMcdf, which uses them to
        /// reuse freed sectors and to zero them.
        /// </summary>
        public CompoundFile(Stream stream, UpdateMode updateMode, bool sectorRecycle, bool eraseFreeSectors)
        {
            this.stream = stream;
            mode = updateMode;
            RootStorage = new CFStorage(Read());
        }

        public CFStorage RootStorage { get; private set; }

        public void Commit()
        {
            if (mode != UpdateMode.Update)
            {
                // OpenMcdf reports this with its own CFInvalidOperation exception; this stub
                // throws the framework's InvalidOperationException.
                throw new InvalidOperationException("The compound file was opened read-only.");
            }

            // The whole file is rebuilt, so a file read with 4096-byte sectors is written back
            // with 512-byte sectors, and sector layout and entry order change; OpenMcdf writes
            // only the changed sectors and keeps the file's version.
            byte[] image = Write(RootStorage.Entry);
            stream.Position = 0;
            stream.Write(image, 0, image.Length);
            stream.SetLength(image.Length);
            stream.Flush();
        }

        public void Dispose()
        {
        }

        private Entry Read()
        {
            var all = new byte[stream.Length];
            stream.Position = 0;
            for (int read = 0, n; read < all.Length && (n = stream.Read(all, read, all.Length - read)) > 0; read += n)
            {
            }

            if (all.Length < 512 || !all.Take(8).SequenceEqual(Signature))
            {
                throw new InvalidDataException("Not a compound file.");
            }

            int size = 1 << BitConverter.ToUInt16(all, 0x1E);
            Func<uint, int> offset = s => (int)((s + 1) * size);
            var fat = new List<uint>();
            var difat = Enumerable.Range(0, 109).Select(i => BitConverter.ToUInt32(all, 0x4C + (4 * i))).ToList();
            for (uint s = BitConverter.ToUInt32(all, 0x44), n = BitConverter.ToUInt32(all, 0x48); n-- > 0 && s < EndOfChain - 1; s = BitConverter.ToUInt32(all, offset(s) + size - 4))
            {
                difat.AddRange(Enumerable.Range(0, (size / 4) - 1).Select(i => BitConverter.ToUInt32(all, offset(s) + (4 * i))));
            }

            foreach (var s in difat.Where(s => s < FatSector))
            {
                fat.AddRange(Enumerable.Range(0, size / 4).Select(i => BitConverter.ToUInt32(all, offset(s) + (4 * i))));
            }

            Func<uint, long, byte[]> chain = (start, length) =>
            {
                var data = new MemoryStream();
                for (uint s = start; s < FatSector && s < fat.Count && data.Length < length; s = fat[(int)s])
                {
                    data.Write(all, offset(s), size);
                }

                data.SetLength(Math.Min(data.Length, length));
                return data.ToArray();
            };

            byte[] directory = chain(BitConverter.ToUInt32(all, 0x30), long.MaxValue);
            var entries = Enumerable.Range(0, directory.Length / 128).Select(i => new ArraySegment<byte>(directory, i * 128, 128)).ToList();
            var root = entries[0];
            byte[] miniStream = chain(BitConverter.ToUInt32(root.Array, root.Offset + 116), BitConverter.ToInt64(root.Array, root.Offset + 120));
            byte[] miniFatBytes = chain(BitConverter.ToUInt32(all, 0x3C), long.MaxValue);
            var miniFat = Enumerable.Range(0, miniFatBytes.Length / 4).Select(i => BitConverter.ToUInt32(miniFatBytes, 4 * i)).ToList();
            var visited = new HashSet<uint>();

            Func<uint, Entry> load = null;
            Action<uint, List<Entry>> siblings = null;
            siblings = (id, list) =>
            {
                if (id < entries.Count && visited.Add(id))
                {
                    var e = entries[(int)id];
                    siblings(BitConverter.ToUInt32(e.Array, e.Offset + 68), list);
                    list.Add(load(id));
                    siblings(BitConverter.ToUInt32(e.Array, e.Offset + 72), list);
                }
            };
            load = id =>
            {
                var e = entries[(int)id];
                int o = e.Offset;
                var entry = new Entry
                {
                    Name = Encoding.Unicode.GetString(e.Array, o, Math.Max(0, BitConverter.ToUInt16(e.Array, o + 64) - 2)),
                    Type = e.Array[o + 66],
                    Clsid = e.Array.Skip(o + 80).Take(16).ToArray(),
                    StateBits = BitConverter.ToUInt32(e.Array, o + 96),
                    Created = BitConverter.ToInt64(e.Array, o + 100),
                    Modified = BitConverter.ToInt64(e.Array, o + 108)
                };
                long length = size == Sector ? BitConverter.ToUInt32(e.Array, o + 120) : BitConverter.ToInt64(e.Array, o + 120);
                uint start = BitConverter.ToUInt32(e.Array, o + 116);
                if (entry.Type == 2 && length < Cutoff)
                {
                    var data = new MemoryStream();
                    for (uint s = start; s < FatSector && s < miniFat.Count && data.Length < length; s = miniFat[(int)s])
                    {
                        data.Write(miniStream, (int)s * MiniSector, MiniSector);
                    }

                    data.SetLength(Math.Min(data.Length, length));
                    entry.Data = data.ToArray();
                }
                else if (entry.Type == 2)
                {
                    entry.Data = chain(start, length);
                }
                else
                {
                    siblings(BitConverter.ToUInt32(e.Array, o + 76), entry.Children);
                }

                return entry;
            };
            visited.Add(0);
            return load(0);
        }

        private static byte[] Write(Entry root)
        {
            // Directory order: each storage's children as a balanced tree, all nodes black.
            var entries = new List<Entry> { root };
            var ids = new Dictionary<Entry, int[]>();
            Func<List<Entry>, int> tree = null;
            tree = list =>
            {
                if (list.Count == 0)
                {
                    return -1;
                }

                int mid = list.Count / 2;
                var node = list[mid];
                entries.Add(node);
                ids[node] = new[] { entries.Count - 1, tree(list.Take(mid).ToList()), tree(list.Skip(mid + 1).ToList()), -1 };
                return ids[node][0];
            };
            Action<Entry> children = null;
            children = storage =>
            {
                var sorted = storage.Children.OrderBy(c => c.Name.Length).ThenBy(c => c.Name.ToUpperInvariant(), StringComparer.Ordinal).ToList();
                ids[storage][3] = tree(sorted);
                foreach (var child in sorted.Where(c => c.Type != 2))
                {
                    children(child);
                }
            };
            ids[root] = new[] { 0, -1, -1, -1 };
            children(root);

            var fat = new List<uint>();
            var body = new MemoryStream();
            Func<byte[], uint> place = data =>
            {
                if (data.Length == 0)
                {
                    return EndOfChain;
                }

                uint first = (uint)fat.Count;
                int count = (data.Length + Sector - 1) / Sector;
                for (int i = 0; i < count; i++)
                {
                    fat.Add(i == count - 1 ? EndOfChain : (uint)(fat.Count + 1));
                }

                body.Write(data, 0, data.Length);
                body.SetLength(fat.Count * Sector);
                body.Position = body.Length;
                return first;
            };

            var starts = new Dictionary<Entry, uint>();
            var mini = new MemoryStream();
            var miniFat = new List<uint>();
            foreach (var e in entries.Where(x => x.Type == 2))
            {
                if (e.Data.Length >= Cutoff)
                {
                    starts[e] = place(e.Data);
                }
                else if (e.Data.Length == 0)
                {
                    starts[e] = EndOfChain;
                }
                else
                {
                    starts[e] = (uint)miniFat.Count;
                    int count = (e.Data.Length + MiniSector - 1) / MiniSector;
                    for (int i = 0; i < count; i++)
                    {
                        miniFat.Add(i == count - 1 ? EndOfChain : (uint)(miniFat.Count + 1));
                    }

                    mini.Write(e.Data, 0, e.Data.Length);
                    mini.SetLength(miniFat.Count * MiniSector);
                    mini.Position = mini.Length;
                }
            }

            starts[root] = place(mini.ToArray());
            var dir = new byte[((entries.Count + 3) / 4) * 4 * 128];
            for (int i = 0; i < dir.Length / 128; i++)
            {
                int o = i * 128;
                BitConverter.GetBytes(Free).CopyTo(dir, o + 68);
                BitConverter.GetBytes(Free).CopyTo(dir, o + 72);
                BitConverter.GetBytes(Free).CopyTo(dir, o + 76);
                if (i >= entries.Count)
                {
                    continue;
                }

                var e = entries[i];
                var id = ids[e];
                byte[] name = Encoding.Unicode.GetBytes(e.Name);
                Array.Copy(name, 0, dir, o, Math.Min(62, name.Length));
                BitConverter.GetBytes((ushort)(Math.Min(62, name.Length) + 2)).CopyTo(dir, o + 64);
                dir[o + 66] = e.Type;
                dir[o + 67] = 1;
                BitConverter.GetBytes(id[1] < 0 ? Free : (uint)id[1]).CopyTo(dir, o + 68);
                BitConverter.GetBytes(id[2] < 0 ? Free : (uint)id[2]).CopyTo(dir, o + 72);
                BitConverter.GetBytes(id[3] < 0 ? Free : (uint)id[3]).CopyTo(dir, o + 76);
                e.Clsid.CopyTo(dir, o + 80);
                BitConverter.GetBytes(e.StateBits).CopyTo(dir, o + 96);
                BitConverter.GetBytes(e.Created).CopyTo(dir, o + 100);
                BitConverter.GetBytes(e.Modified).CopyTo(dir, o + 108);
                uint start = e.Type == 1 ? 0 : starts[e];
                BitConverter.GetBytes(start).CopyTo(dir, o + 116);
                BitConverter.GetBytes((long)(e.Type == 2 ? e.Data.Length : e.Type == 5 ? mini.Length : 0)).CopyTo(dir, o + 120);
            }

            uint dirStart = place(dir);
            uint miniFatStart = place(miniFat.Concat(Enumerable.Repeat(Free, (128 - (miniFat.Count % 128)) % 128)).SelectMany(BitConverter.GetBytes).ToArray());
            int fatSectors = 0;
            while (fatSectors * (Sector / 4) < fat.Count + fatSectors)
            {
                fatSectors++;
            }

            // OpenMcdf adds DIFAT sectors to grow past this; the stub stops at the 109 header
            // slots, that is 109 × 128 FAT entries × 512 bytes, about 7 MB.
            if (fatSectors > 109)
            {
                throw new NotSupportedException("Compound files above 7 MB are not written by this stand-in.");
            }

            uint firstFat = (uint)fat.Count;
            fat.AddRange(Enumerable.Repeat(FatSector, fatSectors));
            fat.AddRange(Enumerable.Repeat(Free, (fatSectors * (Sector / 4)) - fat.Count));
            var header = new byte[Sector];
            Signature.CopyTo(header, 0);
            BitConverter.GetBytes((ushort)0x3E).CopyTo(header, 0x18);
            BitConverter.GetBytes((ushort)3).CopyTo(header, 0x1A);
            BitConverter.GetBytes((ushort)0xFFFE).CopyTo(header, 0x1C);
            BitConverter.GetBytes((ushort)9).CopyTo(header, 0x1E);
            BitConverter.GetBytes((ushort)6).CopyTo(header, 0x20);
            BitConverter.GetBytes(fatSectors).CopyTo(header, 0x2C);
            BitConverter.GetBytes(dirStart).CopyTo(header, 0x30);
            BitConverter.GetBytes(Cutoff).CopyTo(header, 0x38);
            BitConverter.GetBytes(miniFat.Count == 0 ? EndOfChain : miniFatStart).CopyTo(header, 0x3C);
            BitConverter.GetBytes(miniFat.Count == 0 ? 0 : (miniFat.Count + 127) / 128).CopyTo(header, 0x40);
            BitConverter.GetBytes(EndOfChain).CopyTo(header, 0x44);
            for (int i = 0; i < 109; i++)
            {
                BitConverter.GetBytes(i < fatSectors ? firstFat + (uint)i : Free).CopyTo(header, 0x4C + (4 * i));
            }

            var result = new MemoryStream();
            result.Write(header, 0, header.Length);
            body.WriteTo(result);
            byte[] fatBytes = fat.SelectMany(BitConverter.GetBytes).ToArray();
            result.Write(fatBytes, 0, fatBytes.Length);
            return result.ToArray();
        }
    }

    public class CFStorage
    {
        internal CFStorage(Entry entry)
        {
            Entry = entry;
        }

        internal Entry Entry { get; private set; }

        /// <summary>
        /// The stream of that name in this storage (names compare without regard to case); throws
        /// when there is none.
        /// </summary>
        public CFStream GetStream(string streamName)
        {
            var entry = Entry.Children.FirstOrDefault(c => c.Type == 2 && string.Equals(c.Name, streamName, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
            {
                // OpenMcdf signals a missing stream with its CFItemNotFound exception; this stub
                // throws KeyNotFoundException.
                throw new KeyNotFoundException("No stream named " + streamName + " in " + Entry.Name + ".");
            }

            return new CFStream(entry);
        }
    }

    public class CFStream
    {
        private readonly Entry entry;

        internal CFStream(Entry entry)
        {
            this.entry = entry;
        }

        public byte[] GetData()
        {
            return (byte[])entry.Data.Clone();
        }

        public void SetData(byte[] data)
        {
            entry.Data = (byte[])data.Clone();
        }
    }

    /// <summary>
    /// A directory entry: storage (1), stream (2) or root (5).
    /// </summary>
    internal class Entry
    {
        public string Name;
        public byte Type;
        public byte[] Clsid;
        public uint StateBits;
        public long Created;
        public long Modified;
        public byte[] Data = new byte[0];
        public List<Entry> Children = new List<Entry>();
    }
}
