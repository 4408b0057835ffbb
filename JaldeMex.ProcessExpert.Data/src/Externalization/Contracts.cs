// What externalizable objects (import/export, copy/paste) are written with and read from.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JaldeMex.ProcessExpert.Data.Externalization
{
    public interface IExternalizable
    {
        void Write(IWriter writer);

        void Read(IReader reader);
    }

    public enum ValueMode
    {
        None,
        Required,
        Mandatory,
        M,
        NotNull,
        Optional,
        OptionalValue,
        Attribute,
        Raw,
        WriteNamedSettings,
        AsIndependentProperty,
        Independent,
        Multiple,
        List
    }

    public enum ItemSpecs
    {
        Include,
        IncludeType,
        Reference,
        Cascade,
        Partial,
        NoContent,
        VirtualData,
        PropertiesInitialized,
        ProjectPersistedItem,
        IgnoreReferenceDescriptor
    }

    /// <summary>
    /// Options of a writer or reader: item specifications and named settings.
    /// </summary>
    public class OptionCollection : IEnumerable
    {
        private readonly List<ItemSpecs> specs = new List<ItemSpecs>();
        private readonly Dictionary<string, object> settings = new Dictionary<string, object>();

        public void Add(ItemSpecs spec)
        {
            if (!this.specs.Contains(spec))
            {
                this.specs.Add(spec);
            }
        }

        public void Add(string name, object value)
        {
            this.settings[name] = value;
        }

        public bool Contains(ItemSpecs spec)
        {
            return this.specs.Contains(spec);
        }

        /// <summary>How the value is written (as an attribute, raw...).</summary>
        public ValueMode ValueMode { get; set; }

        /// <summary>One item specification; setting it adds it.</summary>
        public ItemSpecs ItemSpec
        {
            get { return this.specs.FirstOrDefault(); }
            set { this.Add(value); }
        }

        public static explicit operator OptionCollection(ValueMode mode)
        {
            return new OptionCollection { ValueMode = mode };
        }

        public static implicit operator OptionCollection(ItemSpecs spec)
        {
            var options = new OptionCollection();
            options.Add(spec);
            return options;
        }

        public object this[string name]
        {
            get
            {
                object value;
                return this.settings.TryGetValue(name, out value) ? value : null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return this.specs.GetEnumerator();
        }
    }

    /// <summary>
    /// Named settings a writer, reader or formatter carries (IsHeader, filters, overrides...).
    /// </summary>
    public interface ISetting
    {
        T GetValue<T>(string name);

        void SetValue<T>(string name, T value);
    }

    /// <summary>
    /// A part written apart (a file's content): its signature, and the object it holds.
    /// </summary>
    public interface IFragment<out T>
    {
        string Signature { get; }

        string Identifier { get; }

        /// <summary>What a composed signature names inside the object (see Fragment.Compose), or null.</summary>
        string Data { get; }

        /// <summary>The entity matching the condition, else the one the fragment holds.</summary>
        T Open(string condition, params object[] args);

        /// <summary>The entity whose Signature is the given one, else the one the fragment holds.</summary>
        T OpenStream(string signature);
    }

    public interface IWriter : ISetting
    {
        void Write<T>(string name, T value);

        void Write<T>(string name, T value, ValueMode mode);

        void Write<T>(string name, T value, OptionCollection options);

        void WriteFragment<T>(string name, string signature, T value);

        void WriteFragmentCollection<T>(string name, IEnumerable<T> values);

        /// <summary>Writes values[i] as the fragment signatures[i] names.</summary>
        void WriteFragmentCollection<T>(string name, IList<string> signatures, IList<T> values);
    }

    public interface IReader : ISetting
    {
        T Read<T>(string name);

        T Read<T>(string name, ValueMode mode);

        T Read<T>(string name, OptionCollection options);

        T Read<T>(string name, T defaultValue);

        IList<T> ReadCollection<T>(string name);

        IList<T> ReadCollection<T>(string name, OptionCollection options);

        IFragment<T> ReadFragment<T>(string name);

        IList<IFragment<T>> ReadFragmentCollection<T>(string name);

        /// <summary>The name of the next value to read, or null at the end.</summary>
        string PeekName();

        /// <summary>Passes over the next value without reading it.</summary>
        void Skip();
    }

    /// <summary>
    /// A store of named parts holding externalized objects and raw streams.
    /// </summary>
    public interface IFormatter : ISetting, IDisposable
    {
        event EventHandler<IExternalizable> Deserialized;

        void Serialize(string name, IExternalizable value);

        IExternalizable Deserialize(string name);

        IEnumerable<KeyValuePair<string, IExternalizable>> DeserializeAll();

        IEnumerable<string> Parts();

        void AddStream(string name, Stream stream);

        Stream OpenStream(string name);
    }
}
