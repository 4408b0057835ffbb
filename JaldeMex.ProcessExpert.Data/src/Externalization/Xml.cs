// XML externalization: XmlSerializer writes objects as elements (an element per named value, an
// IExternalizable as an element with its type, written by its own Write), CompactXmlSerializer
// writes simple values as attributes; XmlDeserializer/CompactXmlDeserializer read either back.
// An object met twice is written once and referred to by id. A class that has a Write or Read
// method taking the serializer's own type (IMultiExternalizable) gets that one.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Data.Externalization
{
    /// <summary>
    /// Named settings shared by the writers, readers and formatters.
    /// </summary>
    public abstract class Settings : ISetting
    {
        /// <summary>
        /// ShareSettings can hand this dictionary to another object by reference, so a value set
        /// through either object is seen by both.
        /// </summary>
        private Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// A null name, a missing name or a stored value of another type all give default(T);
        /// GetValue&lt;int&gt; on a string setting gives 0.
        /// </summary>
        public T GetValue<T>(string name)
        {
            object value;
            if (name != null && this.values.TryGetValue(name, out value) && value is T)
            {
                return (T)value;
            }

            return default(T);
        }

        public void SetValue<T>(string name, T value)
        {
            // An existing name is overwritten; a null name throws from the dictionary indexer.
            this.values[name] = value;
        }

        /// <summary>
        /// Takes the other object's dictionary instance instead of copying it, so values set here
        /// earlier are dropped and later SetValue calls on either object reach both.
        /// </summary>
        internal void ShareSettings(Settings other)
        {
            this.values = other.values;
        }

        internal IEnumerable<KeyValuePair<string, object>> AllValues
        {
            get { return this.values; }
        }
    }

    /// <summary>
    /// Reflection and text helpers for the XML writers and readers; its only state is the cache of
    /// Special lookups.
    /// </summary>
    internal static class Externals
    {
        /// <summary>
        /// Key is target type, verb and serializer type; a null result is cached too, so each
        /// reflection scan runs once per key.
        /// </summary>
        private static readonly ConcurrentDictionary<string, MethodInfo> Methods = new ConcurrentDictionary<string, MethodInfo>();

        public static bool IsSimple(Type type)
        {
            // Nullable is unwrapped first, so int? counts as simple; byte[] is simple here because
            // Format writes it as Base64 text.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(Guid) || type == typeof(TimeSpan) || type == typeof(DateTimeOffset) || type == typeof(Version)
                || type == typeof(byte[]);
        }

        /// <summary>
        /// Unlike Value.Format this also turns byte[] into Base64; a TimeSpan reaches IFormattable
        /// with a null format, which gives its constant form.
        /// </summary>
        public static string Format(object value)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }

            if (value is byte[])
            {
                return Convert.ToBase64String((byte[])value);
            }

            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }

            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        public static object Parse(string text, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (text == null)
            {
                // Null text gives the default of a plain value type (false, 0) and null for
                // reference and Nullable types.
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            }

            type = underlying ?? type;
            // string and object take the text unchanged, so an empty attribute reads back as an
            // empty string.
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }

            // Empty text for a Nullable target, such as "" for int?, reads as null instead of
            // failing to parse.
            if (underlying != null && text.Length == 0)
            {
                return null;
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }

            if (type == typeof(bool))
            {
                // Only "1" or "true" in any case, with surrounding spaces allowed, is true; "0",
                // "yes" and anything else are false.
                return text == "1" || string.Equals(text.Trim(), "true", StringComparison.OrdinalIgnoreCase);
            }

            if (type == typeof(DateTime))
            {
                // RoundtripKind keeps the Kind recorded by the "o" format, so a UTC value written
                // by Format reads back as UTC.
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }

            if (type == typeof(Guid))
            {
                return Guid.Parse(text);
            }

            if (type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }

            if (type == typeof(Version))
            {
                return Version.Parse(text);
            }

            if (type == typeof(byte[]))
            {
                return Convert.FromBase64String(text);
            }

            if (type == typeof(DateTimeOffset))
            {
                return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
            }

            // Remaining primitives and decimal parse with the invariant culture, matching Format's
            // output, so "1.5" reads as 1.5.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public static string TypeName(Type type)
        {
            // Full name plus the assembly's simple name, with no version or key; FindType reads
            // this form back.
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        /// <summary>
        /// Tries Type.GetType first; when that fails, it keeps the text before the first comma and
        /// takes the first loaded assembly that has a type of that full name.
        /// </summary>
        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            var type = Type.GetType(name, false);
            if (type != null)
            {
                return type;
            }

            var fullName = name.Split(',')[0].Trim();
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
        }

        public static object Create(Type type)
        {
            // A parameterless constructor of any visibility is used when the type is concrete;
            // otherwise the object is made uninitialized, so no constructor and no field
            // initializers run.
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var created = constructor != null && !type.IsAbstract ? constructor.Invoke(null) : FormatterServices.GetUninitializedObject(type);
            if (constructor == null && created is Entity && Context.HasPersistible(type))
            {
                // A persistible entity with no parameterless constructor still joins the current context, as Entity's constructor does.
                typeof(Entity).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null).Invoke(created, new object[] { true });
            }

            return created;
        }

        /// <summary>
        /// The Write or Read method of a class taking exactly a kind of serializer, else null.
        /// </summary>
        public static MethodInfo Special(Type target, string verb, Type serializer)
        {
            // The search walks from the type up through its bases, so a matching method declared
            // on the most derived class wins.
            return Methods.GetOrAdd(target.FullName + "|" + verb + "|" + serializer.FullName, key =>
            {
                for (var type = target; type != null; type = type.BaseType)
                {
                    foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // A name ending in "." plus the verb also matches explicit interface
                        // implementations, whose names carry the interface as a prefix.
                        if (method.Name != verb && !method.Name.EndsWith("." + verb, StringComparison.Ordinal))
                        {
                            continue;
                        }

                        var parameters = method.GetParameters();
                        // The parameter must be exactly the serializer's runtime type, so a Write
                        // taking XmlSerializer is not chosen when a CompactXmlSerializer writes.
                        if (parameters.Length == 1 && parameters[0].ParameterType == serializer)
                        {
                            return method;
                        }
                    }
                }

                return null;
            });
        }

        /// <summary>
        /// Rethrows the exception the method itself threw, with its stack trace, instead of the
        /// reflection wrapper, so callers see the same exceptions as from a direct call.
        /// </summary>
        public static void Invoke(MethodInfo method, object target, object argument)
        {
            try
            {
                method.Invoke(target, new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Arrays give their element type; other types give the argument of the
        /// IEnumerable&lt;T&gt; they are, or the first one GetInterfaces lists; a non-generic
        /// collection gives object.
        /// </summary>
        public static Type ItemType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }

            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? typeof(object) : enumerable.GetGenericArguments()[0];
        }

        public static bool IsCollection(Type type)
        {
            // Strings are enumerable but simple, and an IExternalizable writes itself, so neither
            // counts as a collection.
            return type != typeof(string) && !typeof(IExternalizable).IsAssignableFrom(type) && typeof(IEnumerable).IsAssignableFrom(type);
        }

        /// <summary>
        /// A collection of a declared type from items: an array, the declared class, else a List.
        /// </summary>
        public static object MakeCollection(Type declared, Type itemType, IEnumerable<object> items)
        {
            if (declared.IsArray)
            {
                // The array takes the item type and the item count, so three ints declared as
                // int[] give an int[3].
                var array = Array.CreateInstance(itemType, items.Count());
                int i = 0;
                foreach (var item in items)
                {
                    array.SetValue(item, i++);
                }

                return array;
            }

            // Interfaces and abstract types such as IList<T> become List<T>; a concrete declared
            // type is created by Activator and needs a public parameterless constructor.
            var type = declared.IsInterface || declared.IsAbstract ? typeof(List<>).MakeGenericType(itemType) : declared;
            var collection = Activator.CreateInstance(type);
            // An Add taking exactly the item type is preferred; without one the collection is used
            // as an IList.
            var add = type.GetMethod("Add", new[] { itemType });
            foreach (var item in items)
            {
                if (add != null)
                {
                    add.Invoke(collection, new[] { item });
                }
                else
                {
                    ((IList)collection).Add(item);
                }
            }

            return collection;
        }

        public static string Signature(object value)
        {
            // Reads a property named Signature by reflection and formats its value invariantly;
            // the result is null when the value, the property or its value is null.
            var property = value == null ? null : value.GetType().GetProperty("Signature");
            var signature = property == null ? null : property.GetValue(value, null);
            return signature == null ? null : Format(signature);
        }
    }

    /// <summary>
    /// Builds the whole document in memory under an "Externalized" root and saves it only on
    /// Dispose, to the stream or to the path.
    /// </summary>
    public class XmlSerializer : Settings, IWriter, IDisposable
    {
        private readonly Stream stream;
        private readonly string path;
        /// <summary>
        /// Keyed by reference rather than Equals, so two equal but distinct objects are each
        /// written; ids count from 1 in order of first write.
        /// </summary>
        private readonly Dictionary<object, int> ids = new Dictionary<object, int>(new IdentityComparer());
        /// <summary>
        /// Element that Write calls add to; swapped in while an object writes itself and restored
        /// afterwards.
        /// </summary>
        private XElement current;

        public XmlSerializer(object context, Stream stream)
            : this(new XElement("Externalized"))
        {
            this.stream = stream;
        }

        public XmlSerializer(object context, string path, IDictionary<string, string> attributes)
            : this(new XElement("Externalized"))
        {
            this.path = path;
            if (attributes != null)
            {
                foreach (var attribute in attributes)
                {
                    // Keys are encoded into valid XML names, so a key "my key" becomes the
                    // attribute "my_x0020_key".
                    this.Root.SetAttributeValue(XmlConvert.EncodeLocalName(attribute.Key), attribute.Value);
                }
            }
        }

        /// <summary>
        /// Writes into a given root; with neither stream nor path set, Dispose saves nothing and
        /// the caller uses Root.
        /// </summary>
        internal XmlSerializer(XElement root)
        {
            this.Root = root;
            this.current = root;
        }

        internal XElement Root { get; private set; }

        /// <summary>
        /// Given the signature part and the value of a fragment with an explicit signature, returns
        /// the name stored in its "part" attribute; the value is then not written inline.
        /// </summary>
        internal Func<string, object, string> FragmentSink { get; set; }

        /// <summary>
        /// When set, simple values become attributes unless the mode is Raw.
        /// </summary>
        protected bool Compact { get; set; }

        public void Serialize(object value)
        {
            // An empty name is written as an element named "Object".
            this.Write(string.Empty, value);
        }

        /// <summary>Writes a comment at the current place of the document.</summary>
        public void WriteComment(string text)
        {
            this.current.Add(new XComment(text));
        }

        public void Write<T>(string name, T value)
        {
            this.WriteValue(this.current, name, value, ValueMode.None, false);
        }

        public void Write<T>(string name, T value, ValueMode mode)
        {
            this.WriteValue(this.current, name, value, mode, false);
        }

        public void Write<T>(string name, T value, OptionCollection options)
        {
            // Null options count as ValueMode.None.
            this.WriteValue(this.current, name, value, options == null ? ValueMode.None : options.ValueMode, false);
        }

        /// <summary>
        /// Writes a value as a part of its own, under its signature, when the formatter keeps
        /// parts; inline otherwise.
        /// </summary>
        public void WriteFragment<T>(string name, string signature, T value)
        {
            // A null value writes no element at all, so the reader's ReadFragment returns null for
            // it.
            if (value == null)
            {
                return;
            }

            var element = new XElement(XmlConvert.EncodeLocalName(name));
            // The element always carries a signature, taken from the value's Signature property
            // when none is passed.
            element.SetAttributeValue("fragment", signature ?? Externals.Signature(value));
            this.current.Add(element);
            // Only an explicit signature sends the value to the sink, which gets the part before
            // '#' while the "fragment" attribute keeps the composed text.
            if (this.FragmentSink != null && signature != null)
            {
                element.SetAttributeValue("part", this.FragmentSink(Fragment<T>.SignatureOf(signature), value));
                return;
            }

            // Inline, the value goes under a "Value" child, always as an element, where the
            // reader's Fragment looks for it.
            this.WriteValue(element, "Value", value, ValueMode.None, true);
        }

        public void WriteFragmentCollection<T>(string name, IEnumerable<T> values)
        {
            // A null sequence writes an empty collection element; each signature comes from the
            // value's own Signature property.
            var list = (values ?? Enumerable.Empty<T>()).ToList();
            this.WriteFragmentCollection(name, list.Select(v => Externals.Signature(v)).ToList(), list);
        }

        public void WriteFragmentCollection<T>(string name, IList<string> signatures, IList<T> values)
        {
            var element = new XElement(XmlConvert.EncodeLocalName(name));
            this.current.Add(element);
            var saved = this.current;
            // Switching current makes each Item land inside the collection element; finally
            // restores it even when a write throws.
            this.current = element;
            try
            {
                for (int i = 0; values != null && i < values.Count; i++)
                {
                    // A missing or short signature list falls back, item by item, to the value's
                    // own Signature.
                    var signature = signatures != null && i < signatures.Count ? signatures[i] : null;
                    this.WriteFragment("Item", signature ?? Externals.Signature(values[i]), values[i]);
                }
            }
            finally
            {
                this.current = saved;
            }
        }

        public virtual void Dispose()
        {
            if (this.stream != null)
            {
                // Indented output; CloseOutput false leaves the caller's stream open after saving.
                using (var writer = XmlWriter.Create(this.stream, new XmlWriterSettings { Indent = true, CloseOutput = false }))
                {
                    new XDocument(this.Root).Save(writer);
                }
            }
            else if (this.path != null)
            {
                new XDocument(this.Root).Save(this.path);
            }
        }

        /// <summary>
        /// Cases are tried in order: simple values, repeated references, self-writing objects,
        /// dictionaries, other enumerables, then DataContractSerializer for anything else.
        /// </summary>
        internal void WriteValue(XElement parent, string name, object value, ValueMode mode, bool asElement)
        {
            if (value == null)
            {
                // Null writes nothing, which a reader sees as a missing value.
                return;
            }

            var xname = XmlConvert.EncodeLocalName(string.IsNullOrEmpty(name) ? "Object" : name);
            var type = value.GetType();
            if (Externals.IsSimple(type))
            {
                var text = Externals.Format(value);
                // asElement forces elements for items, keys and values; a second simple value of
                // the same name in one parent becomes an element, so no attribute is overwritten.
                if (!asElement && (mode == ValueMode.Attribute || (this.Compact && mode != ValueMode.Raw)) && parent.Attribute(xname) == null)
                {
                    parent.SetAttributeValue(xname, text);
                }
                else
                {
                    parent.Add(new XElement(xname, text));
                }

                return;
            }

            var element = new XElement(xname);
            parent.Add(element);
            int id;
            // The lookup comes after the element is added, so a repeated object still gets an
            // element, holding only "ref" with its first id.
            if (this.ids.TryGetValue(value, out id))
            {
                element.SetAttributeValue("ref", id);
                return;
            }

            var special = Externals.Special(type, "Write", this.GetType());
            if (special != null || value is IExternalizable)
            {
                // The id is stored before the object writes itself, so a cycle back to it writes a
                // ref instead of recursing; the first self-writing object gets 1, the next 2.
                id = this.ids.Count + 1;
                this.ids[value] = id;
                element.SetAttributeValue("id", id);
                // The recorded type lets the reader create the runtime class when the declared
                // type is a base class or object.
                element.SetAttributeValue("type", Externals.TypeName(type));
                var saved = this.current;
                this.current = element;
                try
                {
                    if (special != null)
                    {
                        Externals.Invoke(special, value, this);
                    }
                    else
                    {
                        ((IExternalizable)value).Write(this);
                    }
                }
                finally
                {
                    this.current = saved;
                }

                return;
            }

            // Dictionaries and collections get no id, so each occurrence is written out in full.
            if (value is IDictionary)
            {
                // "map" tells the reader to rebuild a dictionary from Entry, Key and Value
                // children.
                element.SetAttributeValue("map", "true");
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    var pair = new XElement("Entry");
                    element.Add(pair);
                    this.WriteValue(pair, "Key", entry.Key, ValueMode.None, true);
                    this.WriteValue(pair, "Value", entry.Value, ValueMode.None, true);
                }

                return;
            }

            if (value is IEnumerable)
            {
                foreach (var item in (IEnumerable)value)
                {
                    this.WriteValue(element, "Item", item, ValueMode.None, true);
                }

                return;
            }

            // Everything else goes to DataContractSerializer inside the element, with its type
            // recorded for the reader.
            element.SetAttributeValue("type", Externals.TypeName(type));
            var serializer = new DataContractSerializer(type);
            using (var writer = element.CreateWriter())
            {
                serializer.WriteObject(writer, value);
            }
        }

        /// <summary>
        /// RuntimeHelpers.GetHashCode ignores overridden GetHashCode, so hashing agrees with
        /// ReferenceEquals.
        /// </summary>
        private sealed class IdentityComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }

    /// <summary>
    /// Differs from XmlSerializer only in setting Compact, so simple values become attributes.
    /// </summary>
    public class CompactXmlSerializer : XmlSerializer
    {
        public CompactXmlSerializer(object context, Stream stream)
            : base(context, stream)
        {
            this.Compact = true;
        }

        public CompactXmlSerializer(object context, string path, IDictionary<string, string> attributes)
            : base(context, path, attributes)
        {
            this.Compact = true;
        }

        internal CompactXmlSerializer(XElement root)
            : base(root)
        {
            this.Compact = true;
        }
    }

    /// <summary>
    /// Loads the whole document up front; each read takes the first unread child of that name under
    /// the current element, so repeated names are read in document order.
    /// </summary>
    public class XmlDeserializer : Settings, IReader, IDisposable
    {
        /// <summary>
        /// Elements already read, so the next read of the same name gets the next one.
        /// </summary>
        private readonly HashSet<XObject> consumed = new HashSet<XObject>();
        /// <summary>
        /// Maps "id" attribute values to created instances so later "ref" elements resolve to the
        /// same object.
        /// </summary>
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();
        private XElement current;
        /// <summary>
        /// Attributes PeekName has already named, so each is reported once.
        /// </summary>
        private readonly HashSet<XAttribute> peeked = new HashSet<XAttribute>();
        /// <summary>
        /// Whether the last PeekName named an attribute, which tells Skip there is no element to
        /// consume.
        /// </summary>
        private bool attributePeeked;
        /// <summary>
        /// Attribute names the writer adds itself; PeekName never reports them as values.
        /// </summary>
        private static readonly HashSet<string> Bookkeeping = new HashSet<string> { "id", "type", "ref", "map", "part", "fragment" };

        public XmlDeserializer(object context, Stream stream)
            : this(XDocument.Load(stream).Root)
        {
        }

        public XmlDeserializer(object context, string path)
            : this(XDocument.Load(path).Root)
        {
        }

        internal XmlDeserializer(XElement root)
        {
            this.Root = root;
            this.current = root;
        }

        /// <summary>
        /// Raised once a self-reading object has read itself and, for an Entity, after
        /// ReadComplete.
        /// </summary>
        public event EventHandler<IExternalizable> Deserialized;

        internal XElement Root { get; private set; }

        internal Func<string, Type, object> FragmentSource { get; set; }

        /// <summary>The first object the document holds.</summary>
        public object Deserialize()
        {
            // Each call takes the next unread top-level element, so repeated calls return the
            // objects in the order they were serialized; null when none is left.
            var element = this.Root.Elements().FirstOrDefault(e => !this.consumed.Contains(e));
            if (element == null)
            {
                return null;
            }

            this.consumed.Add(element);
            return this.ReadObject(element, typeof(object));
        }

        public T Read<T>(string name)
        {
            object value;
            return this.TryRead(name, typeof(T), out value) ? (T)value : default(T);
        }

        public T Read<T>(string name, ValueMode mode)
        {
            object value;
            if (this.TryRead(name, typeof(T), out value))
            {
                return (T)value;
            }

            // The writer leaves a null value out, whatever its mode: a missing value reads back as null.
            return default(T);
        }

        public T Read<T>(string name, OptionCollection options)
        {
            return options == null ? this.Read<T>(name) : this.Read<T>(name, options.ValueMode);
        }

        public T Read<T>(string name, T defaultValue)
        {
            object value;
            // defaultValue is used only when the name is absent; present text is parsed even when
            // empty.
            return this.TryRead(name, typeof(T), out value) ? (T)value : defaultValue;
        }

        public IList<T> ReadCollection<T>(string name)
        {
            // A missing collection gives an empty list, never null.
            return this.Read<List<T>>(name) ?? new List<T>();
        }

        public IList<T> ReadCollection<T>(string name, OptionCollection options)
        {
            return this.ReadCollection<T>(name);
        }

        public IFragment<T> ReadFragment<T>(string name)
        {
            // Consumes the element now; the fragment's value is read only when first needed.
            var element = this.Next(this.current, XmlConvert.EncodeLocalName(name));
            return element == null ? null : this.Fragment<T>(element);
        }

        public IList<IFragment<T>> ReadFragmentCollection<T>(string name)
        {
            var element = this.Next(this.current, XmlConvert.EncodeLocalName(name));
            if (element == null)
            {
                return new List<IFragment<T>>();
            }

            // ToList runs the selection at once, so every item is consumed now while each value
            // still loads lazily.
            return element.Elements().Select(e =>
            {
                this.consumed.Add(e);
                return this.Fragment<T>(e);
            }).ToList();
        }

        /// <summary>
        /// Unnamed attributes come first, then the first unread element; peeked.Add inside the
        /// predicate both tests and marks an attribute.
        /// </summary>
        public string PeekName()
        {
            // A compact writer puts simple values in attributes: each is named once, then the elements.
            var attribute = this.current.Attributes().FirstOrDefault(a => !Bookkeeping.Contains(a.Name.LocalName) && this.peeked.Add(a));
            this.attributePeeked = attribute != null;
            if (attribute != null)
            {
                return XmlConvert.DecodeName(attribute.Name.LocalName);
            }

            var element = this.current.Elements().FirstOrDefault(e => !this.consumed.Contains(e));
            return element == null ? null : XmlConvert.DecodeName(element.Name.LocalName);
        }

        public void Skip()
        {
            // An attribute was named last, so there is no element to consume; otherwise the first
            // unread element, the one PeekName named, is consumed.
            if (this.attributePeeked)
            {
                return;
            }

            var element = this.current.Elements().FirstOrDefault(e => !this.consumed.Contains(e));
            if (element != null)
            {
                this.consumed.Add(element);
            }
        }

        public virtual void Dispose()
        {
        }

        internal bool TryRead(string name, Type type, out object value)
        {
            var xname = XmlConvert.EncodeLocalName(string.IsNullOrEmpty(name) ? "Object" : name);
            value = null;
            // Simple types try an attribute of that name first and fall back to an element; other
            // types only read elements.
            if (Externals.IsSimple(type))
            {
                var attribute = this.current.Attribute(xname);
                if (attribute != null && !this.consumed.Contains(attribute))
                {
                    value = Externals.Parse(attribute.Value, type);
                    return true;
                }
            }

            var element = this.Next(this.current, xname);
            if (element == null)
            {
                return false;
            }

            value = this.ReadObject(element, type);
            return true;
        }

        internal object ReadObject(XElement element, Type declared)
        {
            // A ref returns the object made earlier for that id; an id not yet read gives null.
            var reference = (string)element.Attribute("ref");
            if (reference != null)
            {
                object known;
                return this.objects.TryGetValue(reference, out known) ? known : null;
            }

            // The recorded type wins over the declared one, so a field declared as object still
            // reads as its runtime class; an unknown type name falls back to the declared type.
            var type = Externals.FindType((string)element.Attribute("type")) ?? declared;
            if (Externals.IsSimple(type))
            {
                return Externals.Parse(element.Value, type);
            }

            // An untyped element with no children reads as its text.
            if (type == typeof(object) && !element.HasElements)
            {
                return element.Value;
            }

            var special = Externals.Special(type, "Read", this.GetType());
            if (special != null || typeof(IExternalizable).IsAssignableFrom(type))
            {
                // Registered under its id before Read runs, so references inside its own content
                // resolve to this same instance.
                var instance = Externals.Create(type);
                var id = (string)element.Attribute("id");
                if (id != null)
                {
                    this.objects[id] = instance;
                }

                var saved = this.current;
                this.current = element;
                try
                {
                    if (special != null)
                    {
                        Externals.Invoke(special, instance, this);
                    }
                    else
                    {
                        ((IExternalizable)instance).Read(this);
                    }
                }
                finally
                {
                    this.current = saved;
                }

                // ReadComplete runs only after all of the entity's content has been read.
                var entity = instance as Entity;
                if (entity != null)
                {
                    entity.ReadComplete();
                }

                var handler = this.Deserialized;
                if (handler != null)
                {
                    handler(this, (IExternalizable)instance);
                }

                return instance;
            }

            if ((string)element.Attribute("map") == "true" && typeof(IDictionary).IsAssignableFrom(type))
            {
                // Non-generic dictionaries use object keys and values; an interface such as
                // IDictionary<string, int> becomes Dictionary<string, int>.
                var arguments = type.IsGenericType ? type.GetGenericArguments() : new[] { typeof(object), typeof(object) };
                var target = type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(arguments) : type;
                var map = (IDictionary)Activator.CreateInstance(target);
                foreach (var entry in element.Elements("Entry"))
                {
                    var key = entry.Element("Key");
                    var value = entry.Element("Value");
                    // An entry without a Value element stores null for its key.
                    map[this.ReadObject(key, arguments[0])] = value == null ? null : this.ReadObject(value, arguments[1]);
                }

                return map;
            }

            // An untyped element with Item children reads as a List<object>.
            if (Externals.IsCollection(type) || (type == typeof(object) && element.Elements("Item").Any()))
            {
                var itemType = Externals.ItemType(type);
                var items = element.Elements("Item").Select(e => this.ReadObject(e, itemType)).ToList();
                return Externals.MakeCollection(type == typeof(object) ? typeof(List<object>) : type, itemType, items);
            }

            // The DataContractSerializer output is the first child element; an element with no
            // children reads as null.
            var content = element.Elements().FirstOrDefault();
            if (content == null)
            {
                return null;
            }

            using (var reader = content.CreateReader())
            {
                return new DataContractSerializer(type).ReadObject(reader);
            }
        }

        /// <summary>
        /// Marks the element consumed, so a second read of "Item" gets the second Item element.
        /// </summary>
        private XElement Next(XElement parent, string xname)
        {
            var element = parent.Elements(xname).FirstOrDefault(e => !this.consumed.Contains(e));
            if (element != null)
            {
                this.consumed.Add(element);
            }

            return element;
        }

        /// <summary>
        /// With a part name and a FragmentSource the value loads from the source; otherwise from
        /// the inline Value child. Nothing is read until the value is first needed.
        /// </summary>
        private IFragment<T> Fragment<T>(XElement element)
        {
            var part = (string)element.Attribute("part");
            Func<object> load;
            if (part != null && this.FragmentSource != null)
            {
                load = () => this.FragmentSource(part, typeof(T));
            }
            else
            {
                var inner = element.Element("Value");
                load = () => inner == null ? null : this.ReadObject(inner, typeof(T));
            }

            return new Fragment<T>((string)element.Attribute("fragment"), load);
        }
    }

    public class CompactXmlDeserializer : XmlDeserializer
    {
        public CompactXmlDeserializer(object context, Stream stream)
            : base(context, stream)
        {
        }

        public CompactXmlDeserializer(object context, string path)
            : base(context, path)
        {
        }

        internal CompactXmlDeserializer(XElement root)
            : base(root)
        {
        }
    }

    /// <summary>
    /// A part written apart: the object it holds is opened by its signature. A composed signature
    /// ("signature#data") also names something inside the object (an include's identifier, a
    /// port's side): Signature gives the first part, Data the second.
    /// </summary>
    public sealed class Fragment<T> : IFragment<T>
    {
        private const char Separator = '#';

        private readonly Func<object> load;
        /// <summary>
        /// Set before load is called, so load runs at most once.
        /// </summary>
        private bool loaded;
        private T value;

        internal Fragment(string signature, Func<object> load)
        {
            this.Signature = SignatureOf(signature);
            // Data is the text after the first '#': "A1#left" gives Signature "A1" and Data
            // "left"; without '#' Data is null.
            this.Data = signature == null || signature.IndexOf(Separator) < 0 ? null : signature.Substring(signature.IndexOf(Separator) + 1);
            this.load = load;
        }

        public string Signature { get; private set; }

        public string Data { get; private set; }

        public string Identifier
        {
            get
            {
                // Reading it loads the value, then takes a string property named Identifier by
                // reflection; null when absent or not a string.
                var property = this.Value == null ? null : this.Value.GetType().GetProperty("Identifier");
                return property == null ? null : property.GetValue(this.Value, null) as string;
            }
        }

        private T Value
        {
            get
            {
                if (!this.loaded)
                {
                    this.loaded = true;
                    var read = this.load();
                    // A loaded object of another type gives default(T) instead of a cast error.
                    this.value = read is T ? (T)read : default(T);
                }

                return this.value;
            }
        }

        /// <summary>The signature naming the object, with what it names inside it.</summary>
        public static string Compose(object signature, object data)
        {
            // Both parts are formatted invariantly; a null part is joined as empty text, so
            // Compose(null, 3) gives "#3".
            return Externalization.Value.Format(signature) + Separator + Externalization.Value.Format(data);
        }

        internal static string SignatureOf(string composed)
        {
            // Cuts at the first '#'; null or text without '#' is returned unchanged.
            return composed == null || composed.IndexOf(Separator) < 0 ? composed : composed.Substring(0, composed.IndexOf(Separator));
        }

        public T Open(string condition, params object[] args)
        {
            // For an entity class with a current Context, the context's First<T>(condition, args)
            // is called by reflection and an object it finds is returned instead of loading the
            // value.
            var context = Context.Current;
            if (context != null && typeof(T).IsClass && typeof(IEntity).IsAssignableFrom(typeof(T)))
            {
                var method = typeof(Context).GetMethod("First", new[] { typeof(string), typeof(object[]) }).MakeGenericMethod(typeof(T));
                var existing = method.Invoke(context, new object[] { condition, args });
                if (existing != null)
                {
                    return (T)existing;
                }
            }

            return this.Value;
        }

        public T OpenStream(string signature)
        {
            Guid guid;
            // Text that parses as a Guid is matched as a Guid, anything else as a string, so the
            // condition's parameter gets the signature's own type.
            return Guid.TryParse(signature, out guid) ? this.Open("Signature = ?", guid) : this.Open("Signature = ?", signature);
        }
    }
}
