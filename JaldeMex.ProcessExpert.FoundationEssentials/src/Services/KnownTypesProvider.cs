using System;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// The data contracts a command, its targets, its result, a feedback or a notification may be
    /// of: the [DataContract] classes and the command and query classes of the loaded assemblies built
    /// on this framework or the data layer, and the closed results over them or that their code names.
    /// </summary>
    public static class KnownTypesProvider
    {
        private static readonly string[] Foundations = { "FoundationEssentials", "JaldeMex.ProcessExpert.Data" };

        private static readonly Type[] Values = { typeof(string), typeof(int), typeof(long), typeof(bool), typeof(double), typeof(Guid), typeof(DateTime), typeof(object), typeof(System.Xml.Linq.XElement) };
        private static readonly Type[] Results = { typeof(ResultObject<>), typeof(ResultObjectList<>), typeof(ResultValue<>) };
        private static List<Type> cached = new List<Type>();
        private static int cachedAssemblies;

        /// <summary>
        /// The data contracts of the loaded assemblies, and the results that carry one of them or a
        /// plain value (or a list of them): the serializer knows a result only by its closed type
        /// where no type resolver is applied (Mono's WCF applies none).
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes(ICustomAttributeProvider provider)
        {
            lock (Values)
            {
                int loaded = AppDomain.CurrentDomain.GetAssemblies().Length;
                if (loaded == cachedAssemblies)
                {
                    return cached;
                }

                var seen = new HashSet<string>();
                var types = new List<Type>();
                foreach (Type type in LoadedTypes())
                {
                    // A command or query travels marked or not: Mono's serializer carries an unmarked one's
                    // public read/write members (GetSystemsRoot).
                    var contract = type.GetCustomAttribute<DataContractAttribute>(false);
                    if ((contract == null && (type.IsAbstract || !typeof(CommandInfo).IsAssignableFrom(type))) || type.IsGenericTypeDefinition || (type.IsAbstract && type.IsSealed))
                    {
                        continue;
                    }

                    string name = (contract?.Namespace ?? type.Namespace) + "/" + (contract?.Name ?? type.Name);
                    if (seen.Add(name))
                    {
                        types.Add(type);
                    }
                }

                var carried = types.Where(t => !typeof(Result).IsAssignableFrom(t)).Concat(Values).ToList();
                carried.AddRange(Values.Select(v => typeof(List<>).MakeGenericType(v)).ToList());
                // A command or query of the loaded assemblies that answers a collection of contracts
                // (Query<IList<GetUsagesResult>>) carries it as it declares it: one collection per
                // element type, as they share their contract's name.
                carried.AddRange(LoadedTypes().Where(t => typeof(CommandInfo).IsAssignableFrom(t)).SelectMany(Declared)
                    .Where(c => c.GetGenericArguments().All(types.Contains))
                    .GroupBy(c => string.Join(",", c.GetGenericArguments().Select(a => a.FullName))).Select(g => g.First()).ToList());
                // A closed result is named after what it carries and a hash of its namespace ({#}), so
                // the classes of one name in several namespaces each have theirs.
                foreach (Type type in carried)
                {
                    types.Add(typeof(ResultObject<>).MakeGenericType(type));
                    types.Add(typeof(ResultObjectList<>).MakeGenericType(type));
                    types.Add(typeof(ResultValue<>).MakeGenericType(type));
                }

                // A generic command is sent closed over the contracts its parameters are bound to
                // (Move<T> where T : Node as Move<Node>).
                foreach (Type command in LoadedTypes().Where(t => t.IsGenericTypeDefinition && !t.IsAbstract && typeof(CommandInfo).IsAssignableFrom(t)).ToList())
                {
                    Type[] bound = command.GetGenericArguments().Select(a => a.GetGenericParameterConstraints().FirstOrDefault(types.Contains)).ToArray();
                    if (bound.All(b => b != null))
                    {
                        types.Add(command.MakeGenericType(bound));
                    }
                }

                // The closed results the loaded assemblies' code names (ResultObject<IList<SystemInstanceCountDetails>>):
                // their metadata's type specifications; one a contract name, as a list and its interface share it.
                var exporter = new XsdDataContractExporter();
                var names = new HashSet<XmlQualifiedName>(types.Where(t => t.IsGenericType && typeof(Result).IsAssignableFrom(t)).Select(exporter.GetSchemaTypeName));
                types.AddRange(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && UsesFoundations(a)).SelectMany(a => a.GetModules()).SelectMany(TypeSpecifications)
                    .Where(t => t.IsGenericType && !t.ContainsGenericParameters && Results.Contains(t.GetGenericTypeDefinition()) && names.Add(exporter.GetSchemaTypeName(t))).ToList());

                // The object store service answers the objects asked as a list of object.
                types.Add(typeof(List<object>));
                cachedAssemblies = loaded;
                return cached = types;
            }
        }

        /// <summary>The types a module's metadata specifies (its closed generics among them), from its first token on.</summary>
        private static IEnumerable<Type> TypeSpecifications(Module module)
        {
            for (int token = 0x1B000001; ; token++)
            {
                Type type = null;
                try
                {
                    type = module.ResolveType(token);
                }
                catch (ArgumentOutOfRangeException)
                {
                    yield break;
                }
                catch (Exception)
                {
                    // One that names an assembly not here, or a method's type parameter.
                }

                if (type != null)
                {
                    yield return type;
                }
            }
        }

        /// <summary>The collections a command's generic bases name (the T of Query&lt;T&gt;).</summary>
        private static IEnumerable<Type> Declared(Type command)
        {
            for (Type type = command.BaseType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && !type.ContainsGenericParameters)
                {
                    foreach (Type argument in type.GetGenericArguments().Where(a => a.IsGenericType && typeof(System.Collections.IEnumerable).IsAssignableFrom(a)))
                    {
                        yield return argument;
                    }
                }
            }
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
    /// class) cross the wire under its own .NET name, encoded as an XML name; the packed results
    /// and notifications are written and read with it.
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
            typeName = dictionary.Add(XmlConvert.EncodeLocalName(type.FullName));
            typeNamespace = dictionary.Add(Prefix + type.Assembly.GetName().Name);
            return true;
        }

        public override Type ResolveName(string typeName, string typeNamespace, Type declaredType, DataContractResolver knownTypeResolver)
        {
            if (typeNamespace != null && typeNamespace.StartsWith(Prefix, StringComparison.Ordinal))
            {
                string assemblyName = typeNamespace.Substring(Prefix.Length);
                Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName) ?? Assembly.Load(assemblyName);
                typeName = XmlConvert.DecodeName(typeName);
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

    /// <summary>
    /// A generic result (ResultObject of IEnumerable of Entity) as the text its data contract is
    /// written to with the <see cref="TypeNameResolver"/>: Mono's WCF serializer applies no resolver,
    /// and its known types hold one closed result per contract name (IList, List and IEnumerable of a
    /// type share theirs).
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class PackedResult : Result
    {
        [DataMember]
        public string Text { get; set; }
    }

    /// <summary>Packs each generic result the services send into a <see cref="PackedResult"/>, and unpacks it on receipt.</summary>
    public class ResultPacker : IDataContractSurrogate
    {
        public Type GetDataContractType(Type type)
        {
            return type.IsGenericType && typeof(Result).IsAssignableFrom(type) ? typeof(PackedResult) : type;
        }

        public object GetObjectToSerialize(object obj, Type targetType)
        {
            return obj is Result && obj.GetType().IsGenericType ? new PackedResult { Text = ClientNotificationPublisher.Pack(obj) } : obj;
        }

        public object GetDeserializedObject(object obj, Type targetType)
        {
            var packed = obj as PackedResult;
            return packed == null ? obj : ClientNotificationPublisher.Unpack(packed.Text);
        }

        public object GetCustomDataToExport(MemberInfo memberInfo, Type dataContractType)
        {
            return null;
        }

        public object GetCustomDataToExport(Type clrType, Type dataContractType)
        {
            return null;
        }

        public void GetKnownCustomDataTypes(System.Collections.ObjectModel.Collection<Type> customDataTypes)
        {
        }

        public Type GetReferencedTypeOnImport(string typeName, string typeNamespace, object customData)
        {
            return null;
        }

        public System.CodeDom.CodeTypeDeclaration ProcessImportedType(System.CodeDom.CodeTypeDeclaration typeDeclaration, System.CodeDom.CodeCompileUnit compileUnit)
        {
            return typeDeclaration;
        }
    }
}
