// Values: how members and parameters become column values and back (serialized members as XML).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace JaldeMex.ProcessExpert.Data.Serialization
{
    using JaldeMex.ProcessExpert.Data.ObjectModel;

    /// <summary>
    /// ToDb and FromDb map a member to its column and back by column kind. Parameter and Convert
    /// handle plain values, and Serialize and Deserialize handle serialized members.
    /// </summary>
    internal static class Values
    {
        public static object ToDb(Column column, object value)
        {
            // A null member is stored as NULL before its kind is even checked.
            if (value == null)
            {
                return null;
            }

            switch (column.Kind)
            {
                case ColumnKind.Reference:
                    long key = ((IReferenceKey)value).Key;
                    // Key 0 counts as an unset reference and is stored as NULL, so on reading
                    // FromDb returns a null member rather than a reference to key 0.
                    return key == 0 ? (object)null : key;
                case ColumnKind.References:
                    return ((IReferencesMember)value).Keys.ToArray();
                case ColumnKind.EntityField:
                    return ((IEntity)value).Key;
                case ColumnKind.EntityList:
                    // OfType skips nulls and non-entities, so a list holding a, null and b is
                    // stored as two keys.
                    return ((IEnumerable)value).OfType<IEntity>().Select(e => e.Key).ToArray();
                case ColumnKind.Serialized:
                    return Serialize(value);
                default:
                    return Parameter(value);
            }
        }

        /// <summary>
        /// A value as a query parameter: entities and references as their key, booleans as 0/1,
        /// enumerations as their number.
        /// </summary>
        public static object Parameter(object value)
        {
            if (value == null)
            {
                return null;
            }

            var entity = value as IEntity;
            if (entity != null)
            {
                return entity.Key;
            }

            var reference = value as IReferenceKey;
            if (reference != null)
            {
                return reference.Key;
            }

            if (value is bool)
            {
                // Booleans are stored as 1 or 0; Convert reads any nonzero number back as true.
                return (bool)value ? 1 : 0;
            }

            if (value is Enum)
            {
                var underlying = Enum.GetUnderlyingType(value.GetType());
                // Enums based on long or ulong become Int64 and all others Int32; for example, a
                // byte-based enum of value 3 becomes int 3. A ulong value above long.MaxValue
                // makes Convert.ToInt64 throw OverflowException.
                return underlying == typeof(long) || underlying == typeof(ulong) ? (object)System.Convert.ToInt64(value) : System.Convert.ToInt32(value);
            }

            if (value is TimeSpan)
            {
                // One second is stored as 10,000,000 ticks, and Convert reads it back with
                // TimeSpan.FromTicks.
                return ((TimeSpan)value).Ticks;
            }

            if (value is char)
            {
                return value.ToString();
            }

            // Unsigned and small integers widen to Int64; ulong goes to decimal because it may
            // exceed the range of long.
            if (value is uint || value is ushort || value is byte || value is sbyte || value is short)
            {
                return System.Convert.ToInt64(value);
            }

            if (value is ulong)
            {
                return System.Convert.ToDecimal(value);
            }

            return value;
        }

        public static object FromDb(Column column, object value, Entity owner, Context context)
        {
            var type = column.Field.FieldType;
            switch (column.Kind)
            {
                case ColumnKind.Reference:
                    if (value == null)
                    {
                        return null;
                    }

                    // The member type must have a constructor taking one long. Its Loader is set
                    // to the context so that the target can be loaded later.
                    var reference = Activator.CreateInstance(type, new object[] { System.Convert.ToInt64(value) });
                    ((IReferenceMember)reference).Loader = context;
                    return reference;
                case ColumnKind.References:
                    // A NULL array becomes an empty key array, so a References member is never
                    // null after loading.
                    var keys = value == null ? new long[0] : ((IEnumerable)value).Cast<object>().Select(System.Convert.ToInt64).ToArray();
                    var list = Activator.CreateInstance(type, new object[] { keys });
                    ((IReferenceMember)list).Loader = context;
                    ((IReferencesMember)list).Bind(owner, column.Name);
                    return list;
                case ColumnKind.EntityField:
                    return value == null ? null : context.Open(column.Target, System.Convert.ToInt64(value));
                case ColumnKind.EntityList:
                    var items = value == null ? new List<IEntity>() : context.OpenMany(column.Target, ((IEnumerable)value).Cast<object>().Select(System.Convert.ToInt64));
                    // An interface or abstract member type gets EntityList of the target, whose
                    // changes mark the owner modified. A concrete type is built with its
                    // parameterless constructor and gets an owner only if it implements
                    // IEntityList.
                    var target = type.IsInterface || type.IsAbstract ? typeof(EntityList<>).MakeGenericType(column.Target) : type;
                    var collection = (IList)Activator.CreateInstance(target);
                    foreach (var item in items)
                    {
                        collection.Add(item);
                    }

                    var loaded = collection as IEntityList;
                    if (loaded != null)
                    {
                        loaded.Owner = owner;
                    }

                    return collection;
                case ColumnKind.Serialized:
                    // The declared field type is passed in as the fallback when the stored type
                    // name cannot be resolved.
                    return value == null ? null : Deserialize(type, (string)value);
                default:
                    return Convert(value, type);
            }
        }

        /// <summary>
        /// A column value as a CLR type.
        /// </summary>
        public static object Convert(object value, Type type)
        {
            // Nullable types are unwrapped first. Null gives the default value for a non-nullable
            // value type and null otherwise, so null read into int gives 0 and into int? gives
            // null.
            var underlying = Nullable.GetUnderlyingType(type);
            if (value == null)
            {
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            }

            type = underlying ?? type;
            // A value already of the target type comes back unchanged.
            if (type.IsInstanceOfType(value))
            {
                return value;
            }

            if (type.IsEnum)
            {
                return Enum.ToObject(type, System.Convert.ToInt64(value));
            }

            if (type == typeof(bool))
            {
                // Text such as "True" is parsed; numbers count as true when nonzero.
                return value is string ? bool.Parse((string)value) : System.Convert.ToInt64(value) != 0;
            }

            if (type == typeof(TimeSpan))
            {
                return value is TimeSpan ? value : TimeSpan.FromTicks(System.Convert.ToInt64(value));
            }

            if (type == typeof(char))
            {
                var text = value.ToString();
                // Empty text gives '\0'; otherwise only the first character is kept.
                return text.Length == 0 ? '\0' : text[0];
            }

            if (type == typeof(Guid))
            {
                return new Guid(value.ToString());
            }

            if (type == typeof(string))
            {
                return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }

            // The invariant culture makes text such as "1.5" read the same whatever the machine's
            // culture.
            if (typeof(IConvertible).IsAssignableFrom(type) && value is IConvertible)
            {
                return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }

            return value;
        }

        /// <summary>
        /// The result is the runtime type's assembly-qualified name, a newline, then the XML, so a
        /// subclass is restored as itself. Any exception gives null, which is then stored as NULL.
        /// </summary>
        public static string Serialize(object value)
        {
            try
            {
                var serializer = new DataContractSerializer(value.GetType());
                using (var writer = new StringWriter())
                {
                    using (var xml = XmlWriter.Create(writer))
                    {
                        serializer.WriteObject(xml, value);
                    }

                    return value.GetType().AssemblyQualifiedName + "\n" + writer;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static object Deserialize(Type declared, string text)
        {
            try
            {
                // The text is split at the first newline. An unresolvable type name falls back to
                // the declared type. Text without a newline makes Substring throw, and the catch
                // then returns the declared type's default.
                int newline = text.IndexOf('\n');
                var type = Type.GetType(text.Substring(0, newline), false) ?? declared;
                var serializer = new DataContractSerializer(type);
                using (var reader = XmlReader.Create(new StringReader(text.Substring(newline + 1))))
                {
                    return serializer.ReadObject(reader);
                }
            }
            catch (Exception)
            {
                return declared.IsValueType ? Activator.CreateInstance(declared) : null;
            }
        }
    }

    /// <summary>
    /// This lets FromDb give a loaded list its owner without knowing the list's element type.
    /// </summary>
    internal interface IEntityList
    {
        Entity Owner { set; }
    }

    /// <summary>
    /// A list member of entities (declared as an interface) as loaded: a change of the list marks
    /// its owner modified, so that the next flush stores it.
    /// </summary>
    public sealed class EntityList<T> : System.Collections.ObjectModel.Collection<T>, IEntityList
    {
        /// <summary>
        /// The owner stays null unless FromDb sets it, so a list created elsewhere never marks
        /// anything modified.
        /// </summary>
        private Entity owner;

        Entity IEntityList.Owner { set { this.owner = value; } }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); this.Changed(); }

        protected override void SetItem(int index, T item) { base.SetItem(index, item); this.Changed(); }

        protected override void RemoveItem(int index) { base.RemoveItem(index); this.Changed(); }

        protected override void ClearItems() { base.ClearItems(); this.Changed(); }

        private void Changed()
        {
            // Nothing is marked when the list has no owner or the owner has no BoundContext.
            var context = this.owner == null ? null : this.owner.BoundContext;
            if (context != null)
            {
                context.MarkModified(this.owner, null, null, null, false);
            }
        }
    }
}
