// The object model of the persistent classes: a class's table and its columns.
// A class T deriving from Entity has the table "<namespace with '_' for '.'>.<class name>" (as the
// code's own SQL writes it, e.g. JaldeMex_ProcessExpert_Templatization.BaseTemplate); PostgreSQL
// folds the unquoted name to lower case, which is how the layer creates it. A subclass's table
// INHERITS its base class's table, so a query on a base table sees the rows of every subclass,
// and every table descends from JaldeMex_ProcessExpert_Data.Entity (ID, Class).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Data.ObjectModel
{
    /// <summary>
    /// How a field's value is stored: Reference and EntityField keep a key in bigint, References
    /// and EntityList keep keys in bigint[], Boolean and Enum use integer types, TimeSpan uses
    /// bigint, and Serialized keeps the value as text.
    /// </summary>
    internal enum ColumnKind
    {
        Plain,
        Boolean,
        Enum,
        TimeSpan,
        Reference,
        References,
        EntityField,
        EntityList,
        Serialized
    }

    /// <summary>
    /// Name is the member name Find matches case-insensitively, and SqlName is the lower-case
    /// column name. Target is the referenced entity type for the reference and list kinds, and null
    /// for the others.
    /// </summary>
    internal sealed class Column
    {
        public string Name;
        public string SqlName;
        public FieldInfo Field;
        public ColumnKind Kind;
        public string SqlType;
        public Type Target;
        public bool Indexed;
    }

    internal sealed class ClassMap
    {
        public ClassMap(Type type)
        {
            this.Type = type;
            // The root Entity map has a fixed schema and table and no mapped columns; every chain
            // of parents ends here.
            if (type == typeof(Entity))
            {
                this.Schema = "jaldemex_processexpert_data";
                this.Table = "entity";
                this.Columns = new List<Column>();
                this.OwnColumns = new List<Column>();
                return;
            }

            var sqlName = Registry.GetSqlName(type);
            // The SQL name splits at its last dot:
            // "JaldeMex_ProcessExpert_Templatization.BaseTemplate" gives schema
            // "jaldemex_processexpert_templatization" and table "basetemplate", and a name without
            // a dot goes to schema "public".
            int dot = sqlName.LastIndexOf('.');
            this.Schema = (dot < 0 ? "public" : sqlName.Substring(0, dot)).ToLowerInvariant();
            this.Table = sqlName.Substring(dot + 1).ToLowerInvariant();
            // The parent is the base type when that is an entity class, else Entity itself; its
            // map is obtained before the columns below are merged.
            this.Parent = Registry.Map(typeof(Entity).IsAssignableFrom(type.BaseType) ? type.BaseType : typeof(Entity));
            this.Global = Registry.IsGlobal(type);
            this.OwnColumns = ReadColumns(type);
            // A member a subclass declares again (an overridden property) takes over the column.
            var inherited = this.Parent.Columns;
            var own = this.OwnColumns;
            // Example: parent columns [name, size] and own columns [size, color] give [name, size
            // (own field), color]. The inherited order is kept, a same-named own column replaces
            // the parent's in place, and new ones are appended.
            this.Columns = inherited.Select(i => own.FirstOrDefault(o => o.SqlName == i.SqlName) ?? i)
                .Concat(own.Where(c => inherited.All(i => i.SqlName != c.SqlName)))
                .ToList();
        }

        public Type Type { get; private set; }

        public string Schema { get; private set; }

        public string Table { get; private set; }

        public string QualifiedName
        {
            // Both parts are quoted in lower case, matching the names PostgreSQL folds unquoted
            // identifiers to.
            get { return "\"" + this.Schema + "\".\"" + this.Table + "\""; }
        }

        public ClassMap Parent { get; private set; }

        public bool Global { get; private set; }

        public List<Column> Columns { get; private set; }

        public List<Column> OwnColumns { get; private set; }

        public Column Find(string name)
        {
            // Searches the inherited columns too, by member name rather than SQL name.
            return this.Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private static List<Column> ReadColumns(Type type)
        {
            // DeclaredOnly keeps base-class members out; they arrive through the parent's columns.
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var result = new List<Column>();
            var fields = type.GetFields(Flags);
            var persistentProperties = type.GetProperties(Flags).Where(p => p.IsDefined(typeof(PersistentAttribute), false)).ToList();
            var namesByField = new Dictionary<FieldInfo, string>();
            // A persistent property lends its name to the field its getter returns; when two
            // properties return the same field, the first one found keeps it.
            foreach (var property in persistentProperties)
            {
                var field = BackingField(property, fields);
                if (field != null && !namesByField.ContainsKey(field))
                {
                    namesByField[field] = property.Name;
                }
            }

            foreach (var field in fields)
            {
                string name = null;
                // A [Persistent] field is named by its property, else by a DataMember name, else
                // by FieldName. An unmarked field becomes a column only as the backing field of a
                // persistent property.
                if (field.IsDefined(typeof(PersistentAttribute), false))
                {
                    var member = (DataMemberAttribute)System.Attribute.GetCustomAttribute(field, typeof(DataMemberAttribute), false);
                    if (!namesByField.TryGetValue(field, out name))
                    {
                        name = member != null && !string.IsNullOrEmpty(member.Name) ? member.Name : FieldName(field.Name);
                    }
                }
                else if (!namesByField.TryGetValue(field, out name))
                {
                    continue;
                }

                // Names are unique case-insensitively; a later field with the same name is
                // dropped, so the order of GetFields decides which one wins.
                if (result.Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                var column = MakeColumn(name, field);
                var property = persistentProperties.FirstOrDefault(p => p.Name == name);
                // The column is indexed when either the field or its property is marked Indexed.
                column.Indexed = IsIndexed(field) || (property != null && IsIndexed(property));
                result.Add(column);
            }

            return result;
        }

        private static bool IsIndexed(MemberInfo member)
        {
            var attribute = (PersistentAttribute)System.Attribute.GetCustomAttribute(member, typeof(PersistentAttribute), false);
            return attribute != null && attribute.Indexed;
        }

        private static string FieldName(string name)
        {
            // Examples: "_owner" gives "Owner", "m_count" gives "Count", "_m_x" gives "X", and
            // "__" gives "Value".
            name = name.TrimStart('_');
            if (name.StartsWith("m_", StringComparison.Ordinal))
            {
                name = name.Substring(2);
            }

            return name.Length == 0 ? "Value" : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }

        /// <summary>
        /// The field a property's getter returns: the first field of the class the getter's IL loads.
        /// </summary>
        private static FieldInfo BackingField(PropertyInfo property, FieldInfo[] fields)
        {
            // A write-only property has no getter and so no backing field.
            var getter = property.GetGetMethod(true);
            if (getter == null)
            {
                return null;
            }

            // An auto-property's backing field, named "<Name>k__BackingField", is matched by name
            // without reading the getter's body.
            var auto = fields.FirstOrDefault(f => f.Name == "<" + property.Name + ">k__BackingField");
            if (auto != null)
            {
                return auto;
            }

            byte[] il;
            try
            {
                // An abstract or extern getter has no body, and a failure to read the body counts
                // as no field.
                var body = getter.GetMethodBody();
                il = body == null ? null : body.GetILAsByteArray();
            }
            catch (Exception)
            {
                il = null;
            }

            if (il == null)
            {
                return null;
            }

            // Each matching opcode byte is taken to start a four-byte field token, and i + 4 <
            // il.Length keeps that token inside the array. A matching byte may be operand data, so
            // a token that fails to resolve is skipped and the scan goes on; the first resolved
            // field found in this class wins.
            for (int i = 0; i + 4 < il.Length; i++)
            {
                if (il[i] == 0x7B)
                {
                    int token = BitConverter.ToInt32(il, i + 1);
                    try
                    {
                        // The class's generic arguments are passed so that tokens inside a generic
                        // class resolve.
                        var field = property.Module.ResolveField(token, property.DeclaringType.IsGenericType ? property.DeclaringType.GetGenericArguments() : null, null);
                        var match = fields.FirstOrDefault(f => f.Name == field.Name);
                        if (match != null)
                        {
                            return match;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return null;
        }

        private static Column MakeColumn(string name, FieldInfo field)
        {
            var column = new Column { Name = name, SqlName = name.ToLowerInvariant(), Field = field };
            // Example: a property Class keeps Name "Class" but gets the column "class_".
            if (column.SqlName == "id" || column.SqlName == "class")
            {
                // The entity table's own columns keep their names; a member named so (a compiled
                // template's Class) gets a column of its own.
                column.SqlName += "_";
            }

            // Nullable is unwrapped, so int? and int both map to integer.
            var type = Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType;
            column.Kind = ColumnKind.Plain;
            // Reference<> and References<> are tested before the entity and list checks, so they
            // never fall into those kinds.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Reference<>))
            {
                column.Kind = ColumnKind.Reference;
                column.Target = type.GetGenericArguments()[0];
                column.SqlType = "bigint";
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(References<>))
            {
                column.Kind = ColumnKind.References;
                column.Target = type.GetGenericArguments()[0];
                column.SqlType = "bigint[]";
            }
            else if (typeof(IEntity).IsAssignableFrom(type) || (type.IsInterface && IsEntityInterface(type)))
            {
                // An entity-typed field stores the referenced entity's key, not its fields.
                column.Kind = ColumnKind.EntityField;
                column.Target = type;
                column.SqlType = "bigint";
            }
            else if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type) && type.GetGenericArguments().Length == 1
                && typeof(IEntity).IsAssignableFrom(type.GetGenericArguments()[0]))
            {
                // A generic enumerable with one entity type argument, such as List<Lock>, becomes
                // a key array; a list of anything else falls through and is serialized as text.
                column.Kind = ColumnKind.EntityList;
                column.Target = type.GetGenericArguments()[0];
                column.SqlType = "bigint[]";
            }
            else if (type.IsEnum)
            {
                column.Kind = ColumnKind.Enum;
                // Enums with a long or ulong base need bigint; all others fit integer.
                column.SqlType = Enum.GetUnderlyingType(type) == typeof(long) || Enum.GetUnderlyingType(type) == typeof(ulong) ? "bigint" : "integer";
            }
            else if (type == typeof(bool))
            {
                column.Kind = ColumnKind.Boolean;
                column.SqlType = "integer";
            }
            else if (type == typeof(TimeSpan))
            {
                column.Kind = ColumnKind.TimeSpan;
                column.SqlType = "bigint";
            }
            else
            {
                column.SqlType = PlainSqlType(type);
                if (column.SqlType == null)
                {
                    // Any type without a plain SQL type is kept as text, the Serialized kind.
                    column.Kind = ColumnKind.Serialized;
                    column.SqlType = "text";
                }
            }

            return column;
        }

        private static bool IsEntityInterface(Type type)
        {
            return false;
        }

        internal static string PlainSqlType(Type type)
        {
            // Returns null for types without a direct column type, which MakeColumn then
            // serializes; citext is a PostgreSQL extension type, so the database needs that
            // extension before such tables are created.
            if (type == typeof(string) || type == typeof(char))
            {
                // Text compares without regard to case, as the code's SQL expects (%EXACT for exact).
                return "citext";
            }

            if (type == typeof(int) || type == typeof(short) || type == typeof(byte) || type == typeof(sbyte) || type == typeof(ushort))
            {
                return "integer";
            }

            // uint exceeds the range of integer, so it takes bigint; ulong and decimal exceed
            // bigint and take numeric.
            if (type == typeof(long) || type == typeof(uint))
            {
                return "bigint";
            }

            if (type == typeof(ulong) || type == typeof(decimal))
            {
                return "numeric";
            }

            if (type == typeof(double))
            {
                return "double precision";
            }

            if (type == typeof(float))
            {
                return "real";
            }

            if (type == typeof(DateTime))
            {
                // timestamp has no time zone, so a DateTime's Kind is not kept.
                return "timestamp";
            }

            if (type == typeof(Guid))
            {
                return "uuid";
            }

            if (type == typeof(byte[]))
            {
                return "bytea";
            }

            return null;
        }
    }
}
