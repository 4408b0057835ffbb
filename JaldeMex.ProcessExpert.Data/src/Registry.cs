// Registry: how classes and members are named in SQL, and the table layout of each entity class.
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
using JaldeMex.ProcessExpert.Data.ObjectModel;

namespace JaldeMex.ProcessExpert.Data
{
    public static partial class Registry
    {
        private static readonly ConcurrentDictionary<Type, ClassMap> Maps = new ConcurrentDictionary<Type, ClassMap>();
        private static readonly ConcurrentDictionary<string, Type> TypesBySqlName = new ConcurrentDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The concrete entity classes of the loaded assemblies that derive from (or implement)
        /// the type: the kinds of element a template may hold, for instance.
        /// </summary>
        public static IEnumerable<Type> Realizes(Type type)
        {
            var found = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                found.AddRange(types.Where(t => t.IsClass && !t.IsAbstract && t != type && type.IsAssignableFrom(t) && typeof(Entity).IsAssignableFrom(t)));
            }

            return found;
        }

        /// <summary>
        /// The SQL name of a class ("Schema.Table"), or "ID" for Entity.__id.
        /// </summary>
        public static string GetSqlName(Type type)
        {
            if (type == typeof(Entity.__id))
            {
                return "ID";
            }

            var name = Sanitize(type.Name);
            return string.IsNullOrEmpty(type.Namespace) ? name : Sanitize(type.Namespace) + "." + name;
        }

        /// <summary>
        /// The entity class of a SQL name ("Schema.Table", any case) or of a type name (full or
        /// assembly-qualified), or null.
        /// </summary>
        public static Type GetType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            Type found;
            if (TypesBySqlName.TryGetValue(name, out found))
            {
                return found;
            }

            found = Type.GetType(name, false);
            if (found == null)
            {
                var fullName = name.Split(',')[0].Trim();
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }

                    found = types.FirstOrDefault(t => t.FullName == fullName)
                        ?? types.FirstOrDefault(t => typeof(Entity).IsAssignableFrom(t) && string.Equals(GetSqlName(t), name, StringComparison.OrdinalIgnoreCase));
                    if (found != null)
                    {
                        break;
                    }
                }
            }

            TypesBySqlName[name] = found;
            return found;
        }

        public static IEnumerable<Type> EntityTypes()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (var type in types.Where(t => t.IsClass && typeof(Entity).IsAssignableFrom(t) && t != typeof(Entity)))
                {
                    yield return type;
                }
            }
        }

        public static bool IsGlobal(Type type)
        {
            for (var t = type; t != null && t != typeof(Entity); t = t.BaseType)
            {
                var attribute = (PersistibleAttribute)System.Attribute.GetCustomAttribute(t, typeof(PersistibleAttribute), false);
                if (attribute != null)
                {
                    return attribute.Global;
                }
            }

            return false;
        }

        internal static string Sanitize(string name)
        {
            return Naming.SqlNames.Sanitize(name);
        }

        internal static ClassMap Map(Type type)
        {
            return Maps.GetOrAdd(type, t => new ClassMap(t));
        }
    }
}
