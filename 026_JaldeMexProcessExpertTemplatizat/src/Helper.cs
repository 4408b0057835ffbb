using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using Context = JaldeMex.ProcessExpert.Data.Context;
using ICollectable = JaldeMex.ProcessExpert.Systems.ICollectable;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using NLog;
using JaldeMex.ProcessExpert.Data.Externalization;
using System.IO;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization
{
    /// <summary>
    /// Helper Class
    /// </summary>
    [SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Helper.")]
    public static class Helper
    {
        /// <summary>
        /// Folder path separator for naming the folders
        /// </summary>
        public const string PathSeparator = "\\";

        /// <summary>
        /// Constants reads 'Templatization'
        /// </summary>
        public const string TemplatizationDomain = "Templatization";

        /// <summary>
        /// Name of the root folder reads 'Global Templates'
        /// </summary>
        public const string GlobalTemplates = "Global Templates";

        /// <summary>
        /// Name of the system folder reads 'Global Constituents'
        /// </summary>
        public const string GlobalConstituents = "Global Constituents";

        /// <summary>
        /// Name of the system folder reads 'Local Constituents'
        /// </summary>
        public const string LocalConstituents = "Local Constituents";

        /// <summary>
        /// Name of the system folder reads '$System'
        /// </summary>
        public const string System = "$System";

        /// <summary>
        /// Name of the other folder reads 'Others'
        /// </summary>
        public const string Others = "Others";

        /// <summary>
        /// Name of the selection parameter
        /// </summary>
        public const string Selection = "$Selection";

        /// <summary>
        /// Gets instance id name.
        /// </summary>
        public const string InstanceId = "$InstanceID";

        /// <summary>
        /// Gets instance identifier description.
        /// </summary>
        public const string InstanceIdDescription = "Instance Identifier";

        /// <summary>
        /// Gets description name.
        /// </summary>
        public const string Description = "$Description";

        /// <summary>
        /// Gets instance description description.
        /// </summary>
        public const string DescriptionDescription = "Instance Description";

        /// <summary>
        /// Gets area name.
        /// </summary>
        public const string Area = "$Area";

        /// <summary>
        /// Gets area description.
        /// </summary>
        public const string AreaDescription = "Security Area";

        /// <summary>
        /// Name of the disable parameter.
        /// </summary>
        public const string Disable = "$Disable";

        /// <summary>
        /// Name of the TemplateId parameter.
        /// </summary>
        public const string TemplateId = "$TemplateID";

        /// <summary>
        /// Name of the $InstanceDesc attribute.
        /// </summary>
        public const string InstanceDesc = "$InstanceDesc";

        /// <summary>
        /// Name of the $IsConnected attribute.
        /// </summary>
        public const string IsConnected = "$IsConnected";

        /// <summary>
        /// The double tolerance.
        /// </summary>
        public const double DoubleTolerance = 1e-6;

        /// <summary>
        /// Amount of shift to apply when pasting
        /// </summary>
        public const double PasteShift = 60.0;

        /// <summary>
        /// The template format
        /// </summary>
        public const string TemplateFormat = "{0} ({1})";

        /// <summary>
        /// Name of the 'State' property
        /// </summary>
        public const string StateProperty = "State";

        /// <summary>
        /// Name of the 'Identifier' property
        /// </summary>
        public const string IdentifierProperty = "Identifier";

        /// <summary>
        /// Hardware Family Name
        /// </summary>
        public const string HardwareFamily = "Hardware Family";

        /// <summary>
        /// Hardware Family Reference Name
        /// </summary>
        public const string HardwareReference = "Hardware Reference";

        /// <summary>
        /// Network Type Name
        /// </summary>
        public const string NetworkType = "Network Type";

        /// <summary>
        /// Network Type Terminal Equipment Name
        /// </summary>
        public const string Ethernet = "Ethernet";

        /// <summary>
        /// Network Type ModbusPort Name
        /// </summary>
        public const string Modbus = "Modbus";

        /// <summary>
        /// Network Type Local Name
        /// </summary>
        public const string LocalBus = "Local Bus";

        /// <summary>
        /// Network Type Router Name
        /// </summary>
        public const string Router = "Router";

        /// <summary>
        /// Network Type Modbus/Modbus Tcp Gateway Name
        /// </summary>
        public const string ModbusModbusTcpGateway = "Modbus/Modbus TCP Gateway";

        /// <summary>
        /// Network Network Interface Card Name
        /// </summary>
        public const string Nic = "NIC";

        /// <summary>
        /// Network Interface Serial Port Name
        /// </summary>
        public const string SerialPort = "Serial Port";

        /// <summary>
        /// Platform Server Name
        /// </summary>
        public const string PlatformServer = "Platform Server";

        /// <summary>
        /// Platform Server Name
        /// </summary>
        public const string PlatformBackupServer = "Platform Backup Server";

        /// <summary>
        /// Platform Client Name
        /// </summary>
        public const string PlatformClient = "Platform Client";

        /// <summary>
        /// Modbus Device Name
        /// </summary>
        public const string ModbusDevice = "Modbus Device";

        /// <summary>
        /// Modbus Tcp Device Name
        /// </summary>
        public const string ModbusTcpDevice = "Modbus TCP Device";

        /// <summary>
        /// Ethernet IP Device Name
        /// </summary>
        public const string EthernetIpDevice = "Ethernet IP Device";

        /// <summary>
        /// Generic Device Name
        /// </summary>
        public const string GenericDevice = "Generic Device";

        /// <summary>
        /// OFS Name
        /// </summary>
        public const string Ofs = "OFS";

        /// <summary>
        /// Purge action string
        /// </summary>
        public const string Purge = "Purge";

        /// <summary>
        /// UpdateTemplate string
        /// </summary>
        public const string UpdateTemplate = "Update Template";

        /// <summary>
        /// DuplicateTemplate string
        /// </summary>
        public const string DuplicateTemplate = "Duplicate Template";

        /// <summary>
        /// Duplicate string
        /// </summary>
        public const string Duplicate = "Duplicate";

        /// <summary>
        /// Template Type string
        /// </summary>
        public const string TemplateTypeName = "Template";

        /// <summary>
        /// Reference Type string
        /// </summary>
        public const string ReferenceTypeName = "Reference";

        /// <summary>
        /// Folder Type string
        /// </summary>
        public const string FolderTypeName = "Folder";

        /// <summary>
        /// Multiple Templates Text
        /// </summary>
        public const string MultipleTemplates = "Template(s)";

        /// <summary>
        /// Multiple Templates Text
        /// </summary>
        public const string MultipleReferences = "Reference(s)";

        /// <summary>
        /// Multiple Folders Text
        /// </summary>
        public const string MultipleFolders = "Folder(s)";

        /// <summary>
        /// Delete action string
        /// </summary>
        public const string DeleteMessage = "Delete {0}";

        /// <summary>
        /// Paste action string
        /// </summary>
        public const string PasteMessage = "Paste {0}";

        /// <summary>
        /// Move action string
        /// </summary>
        public const string MoveMessage = "Move {0}";

        /// <summary>
        /// Lock fault message string
        /// </summary>
        public const string LockFaultMessage = "{0} is currently locked.";

        /// <summary>
        /// Title string for error message caption
        /// </summary>
        public const string Import = "Import";

        /// <summary>
        /// Title string for error message caption
        /// </summary>
        public const string Export = "Export";

        /// <summary>
        /// Title string for error message caption
        /// </summary>
        public const string Paste = "Paste";

        /// <summary>
        /// Title string for error message caption
        /// </summary>
        public const string Move = "Move";

        /// <summary>
        /// The Template already exist message.
        /// </summary>
        public const string TemplateAlreadyExist = "{0} with new version {1} already exists \n";

        /// <summary>
        /// Template Cannot be Updated message
        /// </summary>
        public const string TemplateCannotBeUpdated = "{0} in the path \\{1} is not updated. {2}";

        /// <summary>
        /// Invalid template version message
        /// </summary>
        public const string InvalidTemplateVersion = "The current template has an invalid version. Please enter a new version";

        /// <summary>
        /// invalid new version message
        /// </summary>
        public const string NewVersionInvalid = "{0} New version ({1}) should not be lower than Current version ({2})";

        /// <summary>
        /// The invalid version.
        /// </summary>
        public const string InvalidVersion = "Template '{0}', with '{1}' has an invalid version, skipped update";

        /// <summary>
        /// The full name.
        /// </summary>
        public const string FullName = "$FullName";

        /// <summary>
        /// The Document Template Identifier.
        /// </summary>
        public const string DocumentTemplateIdentifier = "$HyperLink_CC";

        /// <summary>
        /// The Identifier Comparison mode.
        /// </summary>
        public static readonly StringComparer Comparer = StringComparer.OrdinalIgnoreCase;

        /// <summary>
        /// The Identifier Comparison mode.
        /// </summary>
        public const StringComparison Comparison = StringComparison.OrdinalIgnoreCase;

        /// <summary>
        /// The Default Identifier Splitter.
        /// </summary>
        public const char Splitter = '_';

        /// <summary>
        /// Gets the current ProcessExpert version.
        /// </summary>
        internal static string Version
        {
            get
            {
                return CurrentVersion();
            }
        }

        /// <summary>
        /// Returns the current version.
        /// </summary>
        [global::System.Security.Permissions.PermissionSet(global::System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        private static string CurrentVersion()
        {
            // This is the file version of the assembly that holds this code, not of the running
            // executable.
            return FileVersionInfo.GetVersionInfo(global::System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        /// <summary>
        /// Hack to avoid compilation warning.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "WCF readonly property.")]
        public static void Drain(this object value)
        {
            // empty method
        }

        /// <summary>
        /// Appends the item to the list specified.
        /// </summary>
        public static T Append<T>(this IList<T> list, T item)
        {
            // The added item is returned, so a call can add and assign in one expression, as
            // Rename does.
            list.Add(item);
            return item;
        }

        /// <summary>
        /// Moves the item before the reference.
        /// </summary>
        public static void MoveBefore<T>(this IList<T> list, T reference, T item)
        {
            // The item is removed before the reference index is looked up, so the index is not
            // skewed by the old position. An item that was not in the list is just inserted.
            list.Remove(item);
            list.InsertBefore(reference, item);
        }

        /// <summary>
        /// Moves the item after the reference.
        /// </summary>
        public static void MoveAfter<T>(this IList<T> list, T reference, T item)
        {
            list.Remove(item);
            list.InsertAfter(reference, item);
        }

        /// <summary>
        /// Insert the item before the reference.
        /// </summary>
        public static void InsertBefore<T>(this IList<T> list, T reference, T item)
        {
            var index = list.IndexOf(reference);
            // If the reference is missing, the item goes to the front of the list.
            list.Insert(index == -1 ? 0 : index, item);
        }

        /// <summary>
        /// Insert the item after the reference.
        /// </summary>
        public static void InsertAfter<T>(this IList<T> list, T reference, T item)
        {
            var index = list.IndexOf(reference);
            // If the reference is missing, or is the last item, the item is added at the end.
            // Otherwise it goes right after the reference.
            if(index == -1 || index == list.Count - 1)
            {
                list.Add(item);
                return;
            }
            list.Insert(index + 1, item);
        }

        /// <summary>
        /// Collects all items of a given type.
        /// </summary>
        public static IEnumerable<T> Collect<T>(this IEnumerable collection)
        {
            foreach(object item in collection)
            {
                // An item that is both a T and an ICollectable is yielded itself and then its
                // nested matches as well. Nesting is searched recursively to any depth.
                if(item is T)
                    yield return (T) item;

                // Nested collections are expanded depth first, so children come right after their
                // parent, in order.
                var collectable = item as ICollectable;
                if(collectable != null)
                    foreach(var i in collectable.Collect<T>())
                        yield return i;
            }
        }

        /// <summary>
        /// Collects all items of a given type.
        /// </summary>
        public static IEnumerable<T> Collect<T>(this IEnumerable collection, Func<T, bool> predicate)
        {
            return collection.Collect<T>().Where(predicate);
        }

        /// <summary>
        /// Assigns a new identifier to the element.
        /// </summary>
        public static IEnumerable<T> Rename<T>(this IEnumerable<T> collection, List<string> identifiers) where T : Element
        {
            // This is a lazy iterator: no item is renamed and no identifier is added until the
            // result is enumerated, and enumerating it twice renames the items again.
            foreach(var item in collection)
            {
                // Each new identifier is appended to the shared list, so later items in the same
                // sequence, and later callers, never get the same id. For example, two items named
                // "Pump_1" become "Pump_n" and "Pump_n+1".
                item.Identifier = identifiers.Append(GenerateIdentifier(identifiers, GetNaturalIdentifier(item.Identifier)));
                yield return item;
            }
        }

        /// <summary>
        /// Shifts the position.
        /// </summary>
        public static IEnumerable<T> Shift<T>(this IEnumerable<T> collection, Position offset) where T : Element
        {
            // This is lazy like Rename. Positions change only when the sequence is enumerated, and
            // they change in place on the original elements, once for each enumeration.
            foreach(var item in collection)
            {
                item.Position += offset;
                yield return item;
            }
        }

        /// <summary>
        /// Invokes a method on the target object.
        /// </summary>
        /// <param name="instance"> The object to invoke the methods on. </param>
        /// <param name="method"> The method to call. </param>
        /// <param name="arguments"> The arguments to provide the method. </param>
        public static object Invoke(this object instance, string method, params object[] arguments)
        {
            // Only public methods are found. An overloaded name makes GetMethod throw, and a
            // missing name gives null, so Invoke then throws.
            return instance.GetType().GetMethod(method).Invoke(instance, arguments);
        }

        /// <summary>
        /// Applies a setter action over the elements of the provided list.
        /// </summary>
        public static IList<T> Fix<T>(this IList<T> list, Action<T> setter)
        {
            // A null list is returned as null without calling the setter.
            if(list != null)
                foreach(var item in list)
                    setter(item);
            return list;
        }

        /// <summary>
        /// Assigns the specific locations to a cloned content object.
        /// </summary>
        public static void UpdateLocation(this Content content)
        {
            var folder = DomainRoot.GetRoot(Scope.All).CreateHierarchy(DomainRoot.GetBaseHierarchy(TemplatizationDomain, content.GetType()));
            // The Contains check keeps content that is already in the folder from being added
            // twice.
            if(!folder.Contents.Contains(content))
                folder.Add(content);
        }

        /// <summary>
        /// Get identifiers in the provided enumerable.
        /// </summary>
        public static IList<string> Identifiers(this IEnumerable<object> list)
        {
            return list.OfType<IIdentifiable>().Select(x => x.Identifier).ToList();
        }

        /// <summary>
        /// Get identifiers in the provided enumerable.
        /// </summary>
        public static IList<string> IdentifiersExcept(this IEnumerable<object> list, object entity)
        {
            // Except is a set operation: besides dropping the entity, it also drops duplicate
            // objects, using default equality.
            return list.Except(new[] { entity }).OfType<IIdentifiable>().Select(x => x.Identifier).ToList();
        }

        /// <summary>
        /// Get identifiers in the provided enumerable.
        /// </summary>
        public static IList<string> IdentifiersExcept(this IEnumerable<object> list, string identifier)
        {
            // This comparison is ordinal and case-sensitive, unlike Comparer, so "pump" is not
            // excluded when the identifier is "Pump".
            return list.OfType<IIdentifiable>().Where(x => x.Identifier != identifier).Select(x => x.Identifier).ToList();
        }

        /// <summary>
        /// Generates or Validates the identifier.
        /// </summary>
        /// <param name="identifier"> The identifier to validate. can be empty, if empty it will be auto-generated. </param>
        /// <param name="list"> The list of identifiers already used. </param>
        /// <param name="etymon"> The etymon used as a prefix to generate the unique id. </param>
        /// <param name="keepEtymon"> If true, no suffix is added the etymon if it is proposed. </param>
        /// <param name="isUnderScoreAllowed">To allow Underscore in the generated Identifier.</param>
        /// <returns> The processed identifier. </returns>
        public static string GenerateOrValidateIdentifier(string identifier, IList<string> list, string etymon, bool keepEtymon, bool isUnderScoreAllowed = false)
        {
            // A null, empty or whitespace identifier is generated from the etymon. Otherwise it is
            // validated and returned unchanged, and validation throws ArgumentException on a
            // duplicate or a bad format.
            if(string.IsNullOrWhiteSpace(identifier))
                return GenerateIdentifier(list, etymon, keepEtymon);
            // This call binds to the three-argument overload, which requires the first character
            // to be a letter.
            ValidateIdentifier(list, identifier, isUnderScoreAllowed);
            return identifier;
        }

        /// <summary>
        /// Generates or Validates the identifier.
        /// </summary>
        /// <param name="identifier"> The identifier to validate. can be empty, if empty it will be auto-generated. </param>
        /// <param name="list"> The list of identifiers already used. </param>
        /// <param name="etymon"> The etymon used as a prefix to generate the unique id. </param>
        /// <param name="isUnderScoreAllowed">To allow Underscore in the generated Identifier.</param>
        /// <returns> The processed identifier. </returns>
        public static string GenerateOrValidateIdentifier(string identifier, IList<string> list, string etymon, bool isUnderScoreAllowed = false)
        {
            return GenerateOrValidateIdentifier(identifier, list, etymon, false, isUnderScoreAllowed);
        }

        /// <summary>
        /// Generate an unique identifier.
        /// </summary>
        /// <param name="list"> The list of identifiers already used. </param>
        /// <param name="etymon"> The etymon used as a prefix to generate the unique id. </param>
        /// <param name="keepEtymon"> If true, no suffix is added the etymon if it is proposed. </param>
        /// <returns> The runtime created automatic identifier. </returns>
        public static string GenerateIdentifier(IEnumerable<string> list, string etymon, bool keepEtymon)
        {
            // The list is materialized once so that each Contains call in the loop does not
            // enumerate the source again.
            list = list.ToList();
            var result = string.Empty;
            var suffix = 1;
            while(true)
            {
                // Suffixes start at 1 and count up until an unused id is found. For example, with
                // Pump_1 and Pump_2 in the list, etymon "Pump" gives "Pump_3". With keepEtymon the
                // bare etymon is tried first, and suffixes follow only if it is taken.
                var id = keepEtymon && suffix == 1 ? etymon : Identifier(etymon, suffix);
                // The match ignores case, so "PUMP_1" in the list also blocks "Pump_1". The loop
                // always ends because the list is finite.
                if(!list.Contains(id, Comparer))
                {
                    result = id;
                    break;
                }
                suffix++;
            }
            return result;
        }

        /// <summary>
        /// Generate an unique identifier.
        /// </summary>
        /// <param name="list"> The list of identifiers already used. </param>
        /// <param name="etymon"> The etymon used as a prefix to generate the unique id. </param>
        /// <returns> The runtime created automatic identifier. </returns>
        public static string GenerateIdentifier(IEnumerable<string> list, string etymon)
        {
            return GenerateIdentifier(list, etymon, false);
        }

        /// <summary>
        /// Validate an identifier.
        /// </summary>
        /// <param name="list"> The list of identifiers already used. </param>
        /// <param name="identifier"> The identifier to validate.</param>
        /// <param name="firstCharacterLetter"> Defines if the checkFirstChar the idetifier will check for 1st character will be Letter for <see cref="ValidateIdentifierFormat(string,bool)"/> </param>
        /// <param name="isUnderScoreAllowed"> To allow Identifier to contain _(underscore).</param>
        public static void ValidateIdentifier(IEnumerable<string> list, string identifier, bool firstCharacterLetter, bool isUnderScoreAllowed = false)
        {
            if(string.IsNullOrWhiteSpace(identifier))
                throw new ArgumentException("Invalid Identifier");
            // The duplicate check ignores case.
            if(list.Contains(identifier, Comparer))
                throw new ArgumentException("Duplicate Identifier");
            ValidateIdentifierFormat(identifier, firstCharacterLetter, isUnderScoreAllowed);
        }

        /// <summary>
        /// Validate identifier
        /// </summary>
        /// <param name="list"> The list of identifiers already used. </param>
        /// <param name="identifier"> The identifier to validate. </param>
        /// <param name="isUnderScoreAllowed"> Identifiers with _(underscore) is allowed.
        /// Generate an unique identifier.
        /// </param>
        /// <returns> The identifier. </returns>
        public static void ValidateIdentifier(IEnumerable<string> list, string identifier, bool isUnderScoreAllowed = false)
        {
            ValidateIdentifier(list, identifier, true, isUnderScoreAllowed);
        }

        /// <summary>
        /// Identifies it.
        /// </summary>
        /// <param name="identifier"> The identifier to parse. </param>
        /// <param name="isUnderScoreAllowed"> Identifiers with _ (underscore) is allowed.</param>
        public static void ValidateIdentifierFormat(string identifier, bool isUnderScoreAllowed = false)
        {
            // The first character must be a letter, with '_' also accepted when underscore is
            // allowed.
            ValidateIdentifierFormat(identifier, true, isUnderScoreAllowed);
        }

        /// <summary>
        /// Validates the syntax of the provided identifier.
        /// </summary>
        /// <param name="identifier"> The identifier to parse. </param>
        /// <param name="firstCharacterLetter"> Defines if the first character of the identifier must be a letter. </param>
        /// <param name="isUnderScoreAllowed"> Identifiers with _ (underscore) is allowed.</param>
        public static void ValidateIdentifierFormat(string identifier, bool firstCharacterLetter, bool isUnderScoreAllowed = false)
        {
            // All format checks are skipped while a Paste or Clone command is running, so copied
            // identifiers are accepted as they are, even if they would fail here.
            if(!(Command.Current is Paste || Command.Current is Clone))
            {
                if(string.IsNullOrEmpty(identifier))
                    throw new ArgumentNullException("identifier");
                // With underscore allowed, the first character may be a letter or '_' when
                // firstCharacterLetter is true, or a letter or digit when it is false. Without
                // underscore, it is a letter, or a letter or digit, by the same flag.
                var isNormal = isUnderScoreAllowed ? firstCharacterLetter ? char.IsLetter(identifier[0]) || identifier[0].Equals('_') : char.IsLetterOrDigit(identifier[0]) : firstCharacterLetter ? char.IsLetter(identifier[0]) : char.IsLetterOrDigit(identifier[0]);
                // A leading '$' or '.' is always accepted whatever the flags are, so system names
                // such as "$InstanceID" pass this check.
                if(identifier[0] != '$' && identifier[0] != '.' && !isNormal)
                    throw new ArgumentException("The first character must be a letter");
                // After the first character, only letters, digits, space, '_', '.' and '$' are
                // allowed. For example "Pump 1.A" passes, but "Pump-1" fails on '-'.
                char[] splitters = { ' ', '_', '.', '$' };
                foreach(var character in identifier)
                    if(!splitters.Contains(character) && !char.IsLetterOrDigit(character))
                        throw new ArgumentException("Character " + character.ToString(CultureInfo.InvariantCulture) + " is invalid.");
            }
        }

        /// <summary>
        /// Combines the two ends with the default splitter.
        /// </summary>
        public static string Identifier(object prefix, object suffix)
        {
            // Invariant culture keeps numeric suffixes free of culture formatting. For example,
            // ("Pump", 3) gives "Pump_3".
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", prefix, Splitter, suffix);
        }

        /// <summary>
        /// Gets a clone of the current instance having the same identifier but without the numerical suffix.
        /// </summary>
        public static string GetNaturalIdentifier(string identifier)
        {
            // The part after the last '_' is a numeric suffix only if all of its characters are
            // numbers. For example "Pump_12" gives "Pump", "Pump_A" stays unchanged, and
            // "Valve_2_3" gives "Valve_2".
            var splitIndex = identifier.LastIndexOf(Splitter);
            // All() is true on an empty string, so a trailing '_' counts as an empty suffix:
            // "Pump_" gives "Pump". char.IsNumber also accepts non-ASCII numeric characters. A
            // null identifier throws here.
            if(splitIndex < 0 || !identifier.Substring(splitIndex + 1).All(char.IsNumber))
                return identifier;
            return identifier.Substring(0, splitIndex);
        }

        /// <summary>
        /// Invokes a deep clone over the provided object.
        /// </summary>
        public static T Replicate<T>(T entity) where T : IEntity
        {
            // A round trip through XML gives a copy that shares no object state with the source.
            var buffer = new MemoryStream(8192);
            using(var serializer = new XmlSerializer(null, buffer))
                serializer.Serialize(entity);
            // The buffer must be rewound after writing, or the deserializer would start at the end
            // and read nothing.
            buffer.Seek(0, SeekOrigin.Begin);
            using(var deserializer = new XmlDeserializer(null, buffer))
                return (T) deserializer.Deserialize();
        }

        /// <summary>
        /// Serialize the passing externalize object
        /// </summary>
        /// <param name="externalize">The externalize</param>
        /// <returns>The serialize identify</returns>
        public static string Serialize(IExternalizable externalize)
        {
            var stream = new MemoryStream();
            using(var serializer = new XmlSerializer(null, stream))
                serializer.Write(string.Empty, externalize);
            // The stream is rewound so that the reader returns the whole XML document written
            // above.
            stream.Seek(0, SeekOrigin.Begin);
            var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Deserialize the passing data
        /// </summary>
        /// <typeparam name="T">A instance type</typeparam>
        /// <param name="data">Input data</param>
        /// <returns>An instance</returns>
        public static T Deserialize<T>(string data)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(data);
            // Flush pushes the buffered characters into the stream before it is rewound. Without
            // it the deserializer could see a partial document or an empty one.
            writer.Flush();
            stream.Seek(0, SeekOrigin.Begin);
            using(var deserializer = new XmlDeserializer(null, stream))
                return (T) deserializer.Deserialize();
        }

        internal static string TryCast(CanonicalType type, string value)
        {
            string defaultValue = string.Empty;
            try
            {
                // Any parse failure, such as bad text, overflow or null, falls back to the default
                // text for the type instead of throwing.
                defaultValue = Cast(type, value);
            }
            catch
            {
                defaultValue = GetTypeDefaultValue(type);
            }

            return defaultValue;
        }

        /// <summary>
        /// Cast the value to an specific type
        /// </summary>
        /// <param name="type">The target type</param>
        /// <param name="value">Input value</param>
        internal static string Cast(CanonicalType type, string value)
        {
            string returnValue = string.Empty;
            switch(type)
            {
                case CanonicalType.BooleanType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<bool>(value));
                    break;
                case CanonicalType.ShortType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<short>(value));
                    break;
                case CanonicalType.IntegerType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<int>(value));
                    break;
                case CanonicalType.LongIntegerType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<long>(value));
                    break;
                case CanonicalType.UnsignedIntegerType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<uint>(value));
                    break;
                case CanonicalType.UnsignedLongType:
                returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<ulong>(value));
                    break;
                case CanonicalType.FloatType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<float>(value));
                    break;
                case CanonicalType.DoubleType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<double>(value));
                    break;
                case CanonicalType.DurationType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<TimeSpan>(value));
                    break;
                case CanonicalType.DateType:
                    // Only the date part is kept. The invariant "G" format is month/day/year
                    // followed by the time, so splitting on the space leaves just the
                    // month/day/year text.
                    var resultDate = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                    resultDate = resultDate.Date;
                    returnValue = resultDate.ToString(CultureInfo.InvariantCulture).Split(new char[] { ' ' }).First();
                    break;
                case CanonicalType.TimeType:
                    // This parse uses the current culture. The output is 24-hour time with
                    // milliseconds, for example 13:05:07.250.
                    var timeValue = DateTime.Parse(value);
                    returnValue = timeValue.ToString("HH:mm:ss.fff");
                    break;
                case CanonicalType.DateTimeType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<DateTime>(value));
                    break;
                case CanonicalType.ByteType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<byte>(value));
                    break;
                case CanonicalType.SignedByteType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<sbyte>(value));
                    break;
                case CanonicalType.UnsignedShortType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<ushort>(value));
                    break;
                case CanonicalType.DecimalType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<decimal>(value));
                    break;
                case CanonicalType.StringType:
                    // String values are passed through unchanged.
                    returnValue = value;
                    break;
                case CanonicalType.UnsignedStringType:
                    returnValue = value;
                    break;
                case CanonicalType.VarintType:
                    returnValue = Data.Externalization.Value.Format(Data.Externalization.Value.Parse<Int32>(value));
                    break;
                default:
                    // Types not listed here give an empty string.
                    returnValue = string.Empty;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Return the default value of the type specified
        /// </summary>
        /// <param name="type">
        /// Type of value requested</param>
        internal static string GetTypeDefaultValue(CanonicalType type)
        {
            string returnValue = string.Empty;
            switch(type)
            {
                case CanonicalType.BooleanType:
                    // These defaults are the texts TryCast falls back to when Cast throws.
                    returnValue = "False";
                    break;
                case CanonicalType.ShortType:
                case CanonicalType.IntegerType:
                case CanonicalType.LongIntegerType:
                case CanonicalType.UnsignedIntegerType:
                case CanonicalType.UnsignedLongType:
                case CanonicalType.ByteType:
                case CanonicalType.SignedByteType:
                case CanonicalType.UnsignedShortType:
                    returnValue = "0";
                    break;
                case CanonicalType.FloatType:
                case CanonicalType.DoubleType:
                case CanonicalType.DecimalType:
                    returnValue = "0.0";
                    break;
                case CanonicalType.DurationType:
                    returnValue = "00:00:00.000";
                    break;
                case CanonicalType.DateType:
                    // The date default is fixed text and is not built by the same format as Cast.
                    returnValue = "01-01-0001";
                    break;
                case CanonicalType.TimeType:
                    returnValue = "00:00:00.000";
                    break;
                case CanonicalType.DateTimeType:
                    // The DateTime default uses the same formatter as Cast, so it has the same
                    // text shape as a parsed value.
                    returnValue = Data.Externalization.Value.Format(default(DateTime));
                    break;
                case CanonicalType.StringType:
                    returnValue = string.Empty;
                    break;
                case CanonicalType.UnsignedStringType:
                    returnValue = string.Empty;
                    break;
                case CanonicalType.VarintType:
                    returnValue = string.Empty;
                    break;
                default:
                    returnValue = string.Empty;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Formats the specifed model entity.
        /// </summary>
        /// <param name="sender"> The model entity to format. </param>
        /// <returns> The format. </returns>
        public static string Format(Entity sender)
        {
            // Templates are tried first, then folders, then references. Any other entity gives an
            // empty string.
            var template = sender as BaseTemplate;
            if(template != null)
                return Format(template);
            var folder = sender as Group;
            if(folder != null)
                return Format(folder);
            var reference = sender as Reference;
            // References are formatted with their full folder path.
            return reference != null ? Format(reference, true) : string.Empty;
        }

        /// <summary>
        /// Formats the specifed template.
        /// </summary>
        /// <param name="sender"> The template to format. </param>
        /// <returns> The format. </returns>
        public static string Format(BaseTemplate sender)
        {
            // For example, identifier "Pump" with version 2.1 gives "Pump (2.1)".
            return Format(sender.Identifier, sender.Version.ToString());
        }

        /// <summary>
        /// Formats the specified fields.
        /// </summary>
        public static string Format(string identifier, string version)
        {
            return string.Format(CultureInfo.InvariantCulture, TemplateFormat, identifier, version);
        }

        /// <summary>
        /// Formats the specified folder.
        /// </summary>
        /// <param name="group"> The folder to format. </param>
        /// <returns> The format. </returns>
        public static string Format(Group group)
        {
            // The root folder is shown as just "Global Templates". Other folders are prefixed with
            // it, for example "Global Templates\Area\Pumps".
            return group is Root ? GlobalTemplates : string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", GlobalTemplates, PathSeparator, group.FullPath());
        }

        /// <summary>
        /// Formats the reference.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="fullPath"> Specifies if the path should be returned. </param>
        /// <returns> The format. </returns>
        public static string Format(Reference sender, bool fullPath)
        {
            // Without the path, a reference shows as "Pump (2.1) location". With the path, it
            // shows as its parent folder path plus the target, for example "Global
            // Templates\Area\Pump (2.1)".
            return fullPath == false
                ? string.Format(CultureInfo.InvariantCulture, "{0}{1}", Format(sender.Target), " location")
                : Format(Format(sender.Target), sender.Parent);
        }

        /// <summary>
        /// Formats the specified parameters.
        /// </summary>
        /// <param name="identifier"> The identifier. </param>
        /// <param name="group"> The folder. </param>
        /// <returns> The format. </returns>
        public static string Format(string identifier, Group group)
        {
            // For example, "Pump (2.1)" in folder Area gives "Global Templates\Area\Pump (2.1)".
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", Format(group), PathSeparator, identifier);
        }

        /// <summary>
        /// Validate the identifier of element.
        /// </summary>
        public static void ValidateTemplateElementIdentifier(int maxLength, string identifier, IEnumerable<string> list, string type = "", bool isUnderScoreAllowed = false)
        {
            if(string.IsNullOrWhiteSpace(identifier))
                throw new ArgumentException("Invalid Identifier");
            // The length check runs before the duplicate and format checks. When a type is given,
            // the message names that type.
            if(identifier.Length > maxLength)
            {
                if(!string.IsNullOrWhiteSpace(type))
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "{0} identifier '{1}' length should not exceed {2} characters", type, identifier,maxLength));
                else
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Identifier length should not exceed {0} characters", maxLength));
            }

            // The duplicate check ignores case, so "Pump" clashes with an existing "PUMP".
            if(list.Contains(identifier, Comparer))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unable to Rename as Identifier '{0}' already exists!", identifier));
            }

            // As in ValidateIdentifierFormat, the character rules do not apply during Paste or
            // Clone, but the empty, length and duplicate checks above still do.
            if(!(Command.Current is Paste || Command.Current is Clone))
            {
                // The bitwise '|' binds tighter than '?:', so a leading '_' is accepted when the
                // type is "Parameter" or when underscore is allowed. Otherwise the first character
                // must be a letter.
                var isNormal = (!string.IsNullOrEmpty(type) && type.Equals("Parameter")) | isUnderScoreAllowed ? char.IsLetter(identifier[0]) || identifier[0].Equals('_') : char.IsLetter(identifier[0]);
                if(!isNormal)
                    throw new ArgumentException("The first character should be letter");
                // Element identifiers allow only letters, digits, '_' and space, which is stricter
                // than ValidateIdentifierFormat: '.' and '$' are rejected here.
                char[] splitters = { '_', ' ' };
                foreach(var character in identifier)
                    if(!splitters.Contains(character) && !char.IsLetterOrDigit(character))
                        throw new ArgumentException("Character " + character.ToString(CultureInfo.InvariantCulture) + " is invalid.");
            }
        }

        /// <summary>
        /// Function to generate the Identifier for the element.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="list">The list.</param>
        /// <param name="etymon">The etymon.</param>
        /// <param name="type">The type.</param>
        /// <param name="isUnderscoreAllowed">allow Underscore in Identifier</param>
        public static string GenerateOrValidateTemplateIdentifier(string identifier, IList<string> list, string etymon,string type="",bool isUnderscoreAllowed=false)
        {
            string returnValue = string.Empty;
            if(string.IsNullOrWhiteSpace(identifier))
            {
                // The etymon is made into a valid element name before suffixing. For example
                // "$Area Name" becomes "Area_Name", and "Area_Name_1" is then the first candidate.
                etymon = etymon.TrimStart(new char[] { '$' });
                etymon = etymon.Replace('$', '_');
                etymon = etymon.Replace(' ', '_');
                // keepEtymon is false, so generated element identifiers always carry a numeric
                // suffix.
                returnValue = GenerateIdentifier(list, etymon, false);
            }
            else
            {
                // Identifiers given by the user are limited to 50 characters and must pass the
                // element rules.
                ValidateTemplateElementIdentifier(50, identifier, list, type,isUnderscoreAllowed);
                returnValue = identifier;
            }
            return returnValue;
        }

        /// <summary>
        /// Method for getting structured expected objects result
        /// </summary>
        /// <returns>structured expected objects.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Suppression is ok here.")]
        public static ExpectedObjectsResult GetDefaultExpectedResult()
        {
            // The result is null when the current data provider is not a Context, so callers must
            // handle null.
            var context = SvcExecutionContext.Current.DataProvider as Context;
            ExpectedObjectsResult structuredSelections = null;

            if(context != null)
            {
                var toBeCreated = new List<object>();
                var toBeDeleted = new List<object>();

                // These queries are lazy until AddRange, so they reflect the entity states at the
                // time of this call.
                var newElements = context.Holder.All<Element>().Where(e => e.EntityState == EntityState.New);
                var newBindings = context.Holder.All<Binding>().Where(e => e.EntityState == EntityState.New);

                var deletedElements = context.Holder.All<Element>().Where(e => e.EntityState == EntityState.Deleted);
                var deletedBindings = context.Holder.All<Binding>().Where(e => e.EntityState == EntityState.Deleted);


                toBeCreated.AddRange(newElements);
                toBeCreated.AddRange(newBindings);

                // OrderBy sorts false before true, so deleted elements that are not a Block come
                // first and Blocks come last. OrderBy is a stable sort, so each group keeps the
                // order in which the holder returned it.
                toBeDeleted.AddRange(deletedElements.OrderBy(e => e is Block));
                toBeDeleted.AddRange(deletedBindings);

                structuredSelections = new ExpectedObjectsResult(toBeCreated, toBeDeleted);
            }

            return structuredSelections;
        }
    }
}
