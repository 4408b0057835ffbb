// Formatters: stores of named parts. SimpleFormatter keeps them in one XML file, Formatter in a
// zip archive (or reads the files of a folder); each object part is written by an XmlSerializer
// and read back by an XmlDeserializer, fragments become parts of their own named by signature.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Data.Externalization
{
    public abstract class PartFormatter : Settings, IFormatter
    {
        /// <summary>
        /// Each object part is a Part element whose first child is the written object; names are
        /// compared without regard to case.
        /// </summary>
        private readonly Dictionary<string, XElement> objects = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, byte[]> streams = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Every part name, object or stream, in the order it was first added; saving and listing
        /// follow this order.
        /// </summary>
        private readonly List<string> order = new List<string>();

        public event EventHandler<IExternalizable> Deserialized;

        protected bool Writing { get; set; }

        protected bool Modified { get; set; }

        public string Comment { get; private set; }

        public void Serialize(string name, IExternalizable value)
        {
            var part = new XElement("Part");
            // Nested values that are fragments go through WriteFragment and become parts of their
            // own; the Part element holds only references to them.
            var writer = new CompactXmlSerializer(part);
            writer.ShareSettings(this);
            writer.FragmentSink = this.WriteFragment;
            writer.WriteValue(part, "Object", value, ValueMode.None, true);
            // Serializing under a name that already exists replaces that part but keeps its place
            // in the order.
            this.SetObject(name, part);
        }

        public IExternalizable Deserialize(string name)
        {
            XElement part;
            // A missing name, or an object that is not IExternalizable, gives null.
            return this.objects.TryGetValue(name, out part) ? this.Read(part, typeof(object)) as IExternalizable : null;
        }

        public IEnumerable<KeyValuePair<string, IExternalizable>> DeserializeAll()
        {
            // Fragment parts are read only through the objects that refer to them; the name list
            // is copied when enumeration starts.
            foreach (var name in this.order.Where(n => this.objects.ContainsKey(n) && !this.IsFragment(n)).ToList())
            {
                yield return new KeyValuePair<string, IExternalizable>(name, this.Deserialize(name));
            }
        }

        public IEnumerable<string> Parts()
        {
            // Stream names are listed too; only fragments are left out.
            return this.order.Where(n => !this.IsFragment(n)).ToList();
        }

        public void AddStream(string name, Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                // A seekable stream is rewound so its whole content is stored; any other is copied
                // from its current position.
                if (stream.CanSeek)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                }

                stream.CopyTo(copy);
                this.streams[name] = copy.ToArray();
            }

            this.Touch(name);
        }

        public Stream OpenStream(string name)
        {
            byte[] data;
            if (!this.streams.TryGetValue(name, out data))
            {
                // A name with only an object part, or with no part at all, ends up here.
                throw new FileNotFoundException("No part " + name + " in the formatter.");
            }

            return new MemoryStream(data, false);
        }

        public void ZipUpdateComment(string comment)
        {
            this.Comment = comment;
            // Setting Modified makes Dispose save even a formatter that was opened for reading.
            this.Modified = true;
        }

        public void Dispose()
        {
            // A formatter that was opened for reading and left unchanged writes nothing back.
            if (this.Writing || this.Modified)
            {
                this.Save();
            }
        }

        protected abstract void Save();

        protected IEnumerable<KeyValuePair<string, XElement>> ObjectParts
        {
            get { return this.order.Where(this.objects.ContainsKey).Select(n => new KeyValuePair<string, XElement>(n, this.objects[n])); }
        }

        protected IEnumerable<KeyValuePair<string, byte[]>> StreamParts
        {
            get { return this.order.Where(this.streams.ContainsKey).Select(n => new KeyValuePair<string, byte[]>(n, this.streams[n])); }
        }

        protected void SetObject(string name, XElement part)
        {
            this.objects[name] = part;
            this.Touch(name);
        }

        protected void SetStream(string name, byte[] data)
        {
            this.streams[name] = data;
            this.Touch(name);
        }

        protected void SetComment(string comment)
        {
            // Unlike ZipUpdateComment this leaves Modified alone, so loading a comment does not
            // count as a change.
            this.Comment = comment;
        }

        private void Touch(string name)
        {
            if (!this.order.Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                // A name keeps the position it got when first added, whatever later writes replace
                // it.
                this.order.Add(name);
            }

            // Every change, loading included, sets this; the loaders clear it once they finish.
            this.Modified = true;
        }

        private bool IsFragment(string name)
        {
            XElement part;
            return this.objects.TryGetValue(name, out part) && (string)part.Attribute("fragment") == "true";
        }

        private string WriteFragment(string signature, object value)
        {
            // The signature is the part name, so a fragment is written once: a later value with
            // the same signature reuses the existing part and is not written again.
            var name = signature;
            if (!this.objects.ContainsKey(name))
            {
                var part = new XElement("Part", new XAttribute("fragment", "true"));
                var writer = new CompactXmlSerializer(part);
                writer.ShareSettings(this);
                writer.FragmentSink = this.WriteFragment;
                // FragmentSink points back here, so fragments nested inside this fragment become
                // parts as well.
                writer.WriteValue(part, "Object", value, ValueMode.None, true);
                this.SetObject(name, part);
            }

            // The returned name is what the referring part stores to find this fragment.
            return name;
        }

        private object Read(XElement part, Type type)
        {
            var reader = new CompactXmlDeserializer(part);
            reader.ShareSettings(this);
            // References are resolved by reading the named part on demand, recursively; an unknown
            // name reads as null.
            reader.FragmentSource = (name, fragmentType) =>
            {
                XElement fragment;
                return this.objects.TryGetValue(name, out fragment) ? this.Read(fragment, fragmentType) : null;
            };
            reader.Deserialized += (sender, e) =>
            {
                var handler = this.Deserialized;
                if (handler != null)
                {
                    // Records read from nested parts are reported with this formatter as the
                    // sender.
                    handler(this, e);
                }
            };
            var element = part.Elements().FirstOrDefault();
            return element == null ? null : reader.ReadObject(element, type);
        }

        protected static XElement SettingsElement(IEnumerable<KeyValuePair<string, object>> values)
        {
            var element = new XElement("Settings");
            // Only non-null values of simple types are kept, each with its type name so it is
            // parsed back as that type.
            foreach (var pair in values.Where(p => p.Value != null && Externals.IsSimple(p.Value.GetType())))
            {
                element.Add(new XElement("Setting", new XAttribute("name", pair.Key), new XAttribute("type", Externals.TypeName(pair.Value.GetType())), Externals.Format(pair.Value)));
            }

            return element;
        }

        protected void LoadSettings(XElement element)
        {
            if (element == null)
            {
                return;
            }

            foreach (var setting in element.Elements("Setting"))
            {
                // A type name that Externals.FindType cannot resolve makes the value load as a
                // string.
                var type = Externals.FindType((string)setting.Attribute("type")) ?? typeof(string);
                this.SetValue((string)setting.Attribute("name"), Externals.Parse(setting.Value, type));
            }
        }
    }

    /// <summary>
    /// Parts kept in one XML file.
    /// </summary>
    public class SimpleFormatter : PartFormatter
    {
        private readonly string path;
        private readonly IDictionary<string, string> attributes;

        private SimpleFormatter(string path, OptionCollection options, bool writing)
        {
            this.path = path;
            this.Writing = writing;
            // Attributes are only used when that option holds a string-to-string dictionary;
            // otherwise the cast gives null and Save writes none.
            this.attributes = options == null ? null : options["Attributes"] as IDictionary<string, string>;
        }

        public static SimpleFormatter OpenWrite(string path, OptionCollection options)
        {
            return new SimpleFormatter(path, options, true);
        }

        public static SimpleFormatter OpenRead(string path)
        {
            return OpenRead(path, null);
        }

        public static SimpleFormatter OpenRead(string path, OptionCollection options)
        {
            var formatter = new SimpleFormatter(path, options, false);
            var root = XDocument.Load(path).Root;
            formatter.LoadSettings(root.Element("Settings"));
            formatter.SetComment((string)root.Attribute("Comment"));
            foreach (var part in root.Elements("Part"))
            {
                var name = (string)part.Attribute("name");
                var stream = part.Element("Stream");
                if (stream != null)
                {
                    // A part holding a Stream child is base64 data; any other part is an object
                    // part.
                    formatter.SetStream(name, Convert.FromBase64String(stream.Value));
                }
                else
                {
                    // The name attribute is removed so the stored part matches what Serialize
                    // builds; Save puts it back on a copy.
                    part.Attribute("name").Remove();
                    formatter.SetObject(name, part);
                }
            }

            // SetObject and SetStream set Modified while loading, so it is cleared here; an
            // untouched file is then not rewritten on Dispose.
            formatter.Modified = false;
            return formatter;
        }

        protected override void Save()
        {
            var root = new XElement("Formatter");
            if (this.attributes != null)
            {
                foreach (var attribute in this.attributes)
                {
                    // Keys are encoded into valid XML names, so a key "my key" becomes the
                    // attribute my_x0020_key.
                    root.SetAttributeValue(System.Xml.XmlConvert.EncodeLocalName(attribute.Key), attribute.Value);
                }
            }

            if (this.Comment != null)
            {
                root.SetAttributeValue("Comment", this.Comment);
            }

            root.Add(SettingsElement(this.AllValues));
            foreach (var part in this.ObjectParts)
            {
                // A copy is named, so the stored part stays without a name attribute and the
                // formatter can save more than once.
                var copy = new XElement(part.Value);
                copy.SetAttributeValue("name", part.Key);
                root.Add(copy);
            }

            foreach (var stream in this.StreamParts)
            {
                root.Add(new XElement("Part", new XAttribute("name", stream.Key), new XElement("Stream", Convert.ToBase64String(stream.Value))));
            }

            new XDocument(root).Save(this.path);
        }
    }

    /// <summary>
    /// Parts kept in a zip archive, an entry each; a folder's files are read as parts too.
    /// </summary>
    public class Formatter : PartFormatter
    {
        /// <summary>
        /// These entry names hold the settings and the comment; every other entry is either a
        /// ".part" object or a stream.
        /// </summary>
        private const string SettingsEntry = "$Settings.xml";
        private const string CommentEntry = "$Comment.txt";
        private readonly string path;

        public Formatter(string path)
        {
            this.path = path;
            if (Directory.Exists(path))
            {
                // A folder gives only its ".part" files as object parts; no settings, comment or
                // streams are read from it.
                foreach (var file in Directory.GetFiles(path, "*.part"))
                {
                    this.SetObject(Path.GetFileNameWithoutExtension(file), XElement.Load(file));
                }
            }
            else if (File.Exists(path))
            {
                using (var archive = ZipFile.OpenRead(path))
                {
                    foreach (var entry in archive.Entries)
                    {
                        using (var stream = entry.Open())
                        using (var copy = new MemoryStream())
                        {
                            stream.CopyTo(copy);
                            var data = copy.ToArray();
                            if (entry.FullName == SettingsEntry)
                            {
                                this.LoadSettings(XElement.Load(new MemoryStream(data)));
                            }
                            else if (entry.FullName == CommentEntry)
                            {
                                this.SetComment(Encoding.UTF8.GetString(data));
                            }
                            else if (entry.FullName.EndsWith(".part", StringComparison.Ordinal))
                            {
                                // The five characters of ".part" are cut off, so the entry
                                // "Model.part" becomes the part "Model"; names match the suffix
                                // and the settings and comment entries case-sensitively.
                                this.SetObject(entry.FullName.Substring(0, entry.FullName.Length - 5), XElement.Load(new MemoryStream(data)));
                            }
                            else
                            {
                                this.SetStream(entry.FullName, data);
                            }
                        }
                    }
                }
            }

            // A path that is neither a folder nor a file gives an empty formatter whose archive is
            // created on the first save. Writing stays false here, so Dispose saves only after a
            // change.
            this.Modified = false;
        }

        protected override void Save()
        {
            if (Directory.Exists(this.path))
            {
                // A folder is never written to, so changes to a formatter opened on one are not
                // kept.
                return;
            }

            // FileMode.Create replaces any existing archive, so every part still held is written
            // again, settings first, then the comment, the objects and the streams.
            using (var file = new FileStream(this.path, FileMode.Create))
            using (var archive = new ZipArchive(file, ZipArchiveMode.Create))
            {
                Add(archive, SettingsEntry, Encoding.UTF8.GetBytes(SettingsElement(this.AllValues).ToString()));
                if (this.Comment != null)
                {
                    Add(archive, CommentEntry, Encoding.UTF8.GetBytes(this.Comment));
                }

                foreach (var part in this.ObjectParts)
                {
                    Add(archive, part.Key + ".part", Encoding.UTF8.GetBytes(part.Value.ToString()));
                }

                foreach (var stream in this.StreamParts)
                {
                    Add(archive, stream.Key, stream.Value);
                }
            }
        }

        private static void Add(ZipArchive archive, string name, byte[] data)
        {
            // The entry stream is closed before the next entry is created, since an archive in
            // Create mode can have only one entry open for writing.
            using (var stream = archive.CreateEntry(name).Open())
            {
                stream.Write(data, 0, data.Length);
            }
        }
    }
}
