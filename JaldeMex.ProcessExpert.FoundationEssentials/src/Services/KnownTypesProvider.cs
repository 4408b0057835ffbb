using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// The data contracts a command, its targets, its result, a feedback or a notification may be
    /// of: the [DataContract] classes of the loaded assemblies built on this framework or the data layer.
    /// </summary>
    public static class KnownTypesProvider
    {
        private static readonly string[] Foundations = { "FoundationEssentials", "JaldeMex.ProcessExpert.Data" };

        public static IEnumerable<Type> GetKnownTypes(ICustomAttributeProvider provider)
        {
            var seen = new HashSet<string>();
            var types = new List<Type>();
            foreach (Type type in LoadedTypes())
            {
                var contract = type.GetCustomAttribute<DataContractAttribute>(false);
                if (contract == null || type.IsGenericTypeDefinition || (type.IsAbstract && type.IsSealed))
                {
                    continue;
                }

                string name = (contract.Namespace ?? type.Namespace) + "/" + (contract.Name ?? type.Name);
                if (seen.Add(name))
                {
                    types.Add(type);
                }
            }

            return types;
        }

        public static bool UsesFoundations(Assembly assembly)
        {
            return Foundations.Contains(assembly.GetName().Name) || assembly.GetReferencedAssemblies().Any(r => Foundations.Contains(r.Name));
        }

        /// <summary>The types of the loaded assemblies that use this framework or the data layer.</summary>
        public static IEnumerable<Type> LoadedTypes()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic || !UsesFoundations(assembly))
                {
                    continue;
                }

                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }

                foreach (Type type in types)
                {
                    yield return type;
                }
            }
        }
    }

    /// <summary>
    /// Lets a type that is no known type (a closed generic such as ResultObject of a domain
    /// class) cross the wire under its own .NET name; both ends use it.
    /// </summary>
    public class TypeNameResolver : DataContractResolver
    {
        private const string Prefix = "urn:clr:";

        public override bool TryResolveType(Type type, Type declaredType, DataContractResolver knownTypeResolver, out XmlDictionaryString typeName, out XmlDictionaryString typeNamespace)
        {
            if (knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace))
            {
                return true;
            }

            var dictionary = new XmlDictionary();
            typeName = dictionary.Add(type.FullName);
            typeNamespace = dictionary.Add(Prefix + type.Assembly.GetName().Name);
            return true;
        }

        public override Type ResolveName(string typeName, string typeNamespace, Type declaredType, DataContractResolver knownTypeResolver)
        {
            if (typeNamespace != null && typeNamespace.StartsWith(Prefix, StringComparison.Ordinal))
            {
                string assemblyName = typeNamespace.Substring(Prefix.Length);
                Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName) ?? Assembly.Load(assemblyName);
                Type type = assembly.GetType(typeName, false) ?? Type.GetType(typeName + ", " + assemblyName, false);
                if (type != null && !KnownTypesProvider.UsesFoundations(type.Assembly))
                {
                    throw new SerializationException("Type " + typeName + " may not cross the wire.");
                }

                return type;
            }

            return knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null);
        }
    }
}
