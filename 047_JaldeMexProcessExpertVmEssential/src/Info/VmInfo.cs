/*
 * Serializable description of one virtual machine: a name, a string parameter map and a map of
 * ToolInfo entries. It also holds an in-memory generated password and a VirtualBox readiness retry
 * count, neither of which is a data member. Most properties are typed readers over Parameters,
 * each falling back to a fixed default when its key is absent and parsing numbers with the
 * invariant culture. Update merges another VM's parameters into this one. Match tests whether a
 * requested parameter set is satisfied, comparing a few keys without regard to case.
 * CompatibilityParameters and DetailedInfo render the settings as text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    /// <summary>
    /// Information for virtual machine connector.
    /// This class is the common data contract for transferring data to components.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    public class VmInfo
    {
        /// <summary>
        /// Passphrase handed to Crypto.Decrypt when InternalWindowsKey reads the internalKey
        /// parameter.
        /// </summary>
        private const string InternalKeyHash = "<internal-key-passphrase>";
        /// <summary>
        /// Returned by Key whenever the key parameter is missing, empty or whitespace.
        /// </summary>
        public const string GracePeriodKey = "TRIAL";

        /// <summary>
        /// Keys whose values Match and EqualParameter compare ignoring case; every other key
        /// compares ordinally. The read-only wrapper keeps entries from being added or removed at
        /// run time.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Collection is immutable")]
        public static readonly ReadOnlyCollection<string> CaseInsensitiveParameters = new ReadOnlyCollection<string>(new[] { "tag", "domain", "user", "shared" });

        /// <summary>
        /// A new instance has empty maps and one readiness retry, so every accessor below returns
        /// its default until parameters are added.
        /// </summary>
        public VmInfo(string id)
        {
            Name = id;
            Parameters = new Dictionary<string, string>();
            Tools = new Dictionary<string, ToolInfo>();
            VBoxReadyRetry = 1;
        }

        /// <summary>
        /// Copies origin's parameters and tools under a new name into fresh dictionaries, and each
        /// ToolInfo is copied too, so later edits to either VM stay separate. GeneratedPassword is
        /// not copied, and VBoxReadyRetry is reset to 1 by the chained constructor.
        /// </summary>
        public VmInfo(string id, VmInfo origin)
            : this(id)
        {
            foreach (var p in origin.Parameters)
            {
                Parameters.Add(p.Key, p.Value);
            }

            foreach (var p in origin.Tools)
            {
                Tools.Add(p.Key, new ToolInfo(p.Value));
            }
        }

        /// <summary>
        /// Virtual machine name
        /// </summary>
        [DataMember]
        public string Name { get; private set; }

        /// <summary>
        /// Virtual machine parameters
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Wcf")]
        public Dictionary<string, string> Parameters { get; set; }

        /// <summary>
        /// Virtual machine tools
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Wcf")]
        public Dictionary<string, ToolInfo> Tools { get; set; }

        /// <summary>
        /// Password, for an automatically generated user account, on the Virtual machine.
        /// Password is created each time, and Virtual machine is started.
        /// As soon, as they are submitted with start to the Virtual machine, this property is cleared.
        /// Therefore, after a start call, no passwords are present anywhere during communication.
        /// </summary>
        public SecureString GeneratedPassword { get; set; }

        /// <summary>
        /// Amount of retries to wait for VirtualBox to be ready.
        /// </summary>
        public int VBoxReadyRetry { get; set; }

        /// <summary>
        /// Returns the VM name as string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }

        #region Accessors

        /// <summary>
        /// A missing key gives 0; malformed text throws FormatException and out-of-range digits
        /// OverflowException. The integer accessors below follow the same pattern and differ only
        /// in key and default.
        /// </summary>
        public int MaxInstances
        {
            get
            {
                if (!Parameters.ContainsKey("maxInstances"))
                    return 0;
                return int.Parse(Parameters["maxInstances"], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Defaults to 2000 when unityMaxConsumeLimit is absent, unlike most integer accessors,
        /// which default to 0.
        /// </summary>
        public int MaxMemoryLimit
        {
            get
            {
                if (!Parameters.ContainsKey("unityMaxConsumeLimit"))
                    return 2000;
                return int.Parse(Parameters["unityMaxConsumeLimit"], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Engine, Executable and VmFolder return null when absent, while the other string
        /// accessors return an empty string, so callers of these three must handle null.
        /// </summary>
        public string Engine
        {
            get
            {
                if (!Parameters.ContainsKey("engine"))
                    return null;
                return Parameters["engine"];
            }
        }

        public string Executable
        {
            get
            {
                if (!Parameters.ContainsKey("executable"))
                    return null;
                return Parameters["executable"];
            }
        }

        public string VmFolder
        {
            get
            {
                if (!Parameters.ContainsKey("vmFolder"))
                    return null;
                return Parameters["vmFolder"];
            }
        }

        public string ReferenceDisk
        {
            get
            {
                if (!Parameters.ContainsKey("referenceDisk"))
                    return string.Empty;
                return Parameters["referenceDisk"];
            }
        }

        public int NumberScreens
        {
            get
            {
                if (!Parameters.ContainsKey("numScreens"))
                    return 0;
                return int.Parse(Parameters["numScreens"], CultureInfo.InvariantCulture);
            }
        }

        public int CpuCount
        {
            get
            {
                if (!Parameters.ContainsKey("cpuCount"))
                    return 0;
                return int.Parse(Parameters["cpuCount"], CultureInfo.InvariantCulture);
            }
        }

        public int RamSize
        {
            get
            {
                if (!Parameters.ContainsKey("ramSize"))
                    return 0;
                return int.Parse(Parameters["ramSize"], CultureInfo.InvariantCulture);
            }
        }

        public int VideoRamSize
        {
            get
            {
                if (!Parameters.ContainsKey("videoRamSize"))
                    return 0;
                return int.Parse(Parameters["videoRamSize"], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Flags like this one are true only when the value equals "on" ignoring case; "On" counts,
        /// while "true", "yes" or a missing key all give false.
        /// </summary>
        public bool AutoStart
        {
            get { return Parameters.ContainsKey("autoStart") && Parameters["autoStart"].Equals("on", StringComparison.OrdinalIgnoreCase); }
        }
        public bool UseCustomConfiguration
        {
            get { return Parameters.ContainsKey("customConfiguration") && Parameters["customConfiguration"].Equals("on", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Defaults to 45 when vboxReadyTimeout is absent.
        /// </summary>
        public int VBoxReadyTimeout
        {
            get
            {
                if (!Parameters.ContainsKey("vboxReadyTimeout"))
                    return 45;
                return int.Parse(Parameters["vboxReadyTimeout"], CultureInfo.InvariantCulture);
            }
        }

        public bool AutoStop
        {
            get { return Parameters.ContainsKey("autoStop") && Parameters["autoStop"].Equals("on", StringComparison.OrdinalIgnoreCase); }
        }

        public StartMode StartMode
        {
            get
            {
                string mode;
                // Only "update" and "resume", in any case, select those modes; any other text, or
                // a missing key, falls back to PowerOn.
                if (Parameters.TryGetValue("startMode", out mode))
                {
                    if (mode.Equals("update", StringComparison.OrdinalIgnoreCase))
                        return StartMode.Update;
                    if (mode.Equals("resume", StringComparison.OrdinalIgnoreCase))
                        return StartMode.Resume;
                }
                return StartMode.PowerOn;
            }
        }

        public bool Cloneable
        {
            get { return Parameters.ContainsKey("cloneable") && Parameters["cloneable"].Equals("on", StringComparison.OrdinalIgnoreCase); }
        }

        public bool ForceLocalGeneration
        {
            get { return Parameters.ContainsKey("forceLocalGeneration") && Parameters["forceLocalGeneration"].Equals("on", StringComparison.OrdinalIgnoreCase); }
        }

        public int WrapPortBase
        {
            get
            {
                if (!Parameters.ContainsKey("wrapPortBase"))
                    return 0;
                return int.Parse(Parameters["wrapPortBase"], CultureInfo.InvariantCulture);
            }
        }

        public int GuestPortBase
        {
            get
            {
                if (!Parameters.ContainsKey("guestPortBase"))
                    return 0;
                return int.Parse(Parameters["guestPortBase"], CultureInfo.InvariantCulture);
            }
        }

        public string NatNetwork
        {
            get
            {
                if (!Parameters.ContainsKey("natNetwork"))
                    return string.Empty;
                return Parameters["natNetwork"];
            }
        }

        public string HostAddress
        {
            get
            {
                if (!Parameters.ContainsKey("hostAddress"))
                    return string.Empty;
                return Parameters["hostAddress"];
            }
        }

        public string OsType
        {
            get
            {
                if (!Parameters.ContainsKey("osType"))
                    return string.Empty;
                return Parameters["osType"];
            }
        }

        public string PreParameters
        {
            get
            {
                if (!Parameters.ContainsKey("preParameters"))
                    return string.Empty;
                return Parameters["preParameters"];
            }
        }

        public string PostParameters
        {
            get
            {
                if (!Parameters.ContainsKey("postParameters"))
                    return string.Empty;
                return Parameters["postParameters"];
            }
        }

        public int WaitTimeResume
        {
            get
            {
                if (!Parameters.ContainsKey("waitTimeResume"))
                    return 0;
                return int.Parse(Parameters["waitTimeResume"], CultureInfo.InvariantCulture);
            }
        }

        public int WaitActivation
        {
            get
            {
                if (!Parameters.ContainsKey("waitActivation"))
                    return 0;
                return int.Parse(Parameters["waitActivation"], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Defaults to 10 when timeoutRatio is absent.
        /// </summary>
        public int TimeoutRatio
        {
            get
            {
                if (!Parameters.ContainsKey("timeoutRatio"))
                    return 10;
                return int.Parse(Parameters["timeoutRatio"], CultureInfo.InvariantCulture);
            }
        }

        public bool AllowRemoteDebug
        {
            get { return Parameters.ContainsKey("allowRemoteDebug") && Parameters["allowRemoteDebug"].Equals("on", StringComparison.OrdinalIgnoreCase); }
        }

        public string DonglePaths
        {
            get
            {
                if (!Parameters.ContainsKey("donglePaths"))
                    return string.Empty;
                return Parameters["donglePaths"];
            }
        }

        public string Key
        {
            get
            {
                var key = Parameters.ContainsKey("key") ? Parameters["key"] : string.Empty;
                // A missing, empty or whitespace value yields GracePeriodKey, so this never
                // returns an empty string.
                return string.IsNullOrWhiteSpace(key) ? GracePeriodKey : key;
            }
        }

        public string Kms
        {
            get
            {
                if (!Parameters.ContainsKey("kms"))
                    return string.Empty;
                return Parameters["kms"];
            }
        }

        public string User
        {
            get
            {
                if (!Parameters.ContainsKey("user"))
                    return string.Empty;
                return Parameters["user"];
            }
        }

        public string Domain
        {
            get
            {
                if (!Parameters.ContainsKey("domain"))
                    return string.Empty;
                return Parameters["domain"];
            }
        }

        public string Password
        {
            get
            {
                // A set GeneratedPassword takes priority over the stored password parameter;
                // NetworkCredential is used here to read the SecureString back as a plain string.
                if (GeneratedPassword != null)
                {
                    var credential = new NetworkCredential(string.Empty, GeneratedPassword);
                    return credential.Password;
                }

                if (!Parameters.ContainsKey("password"))
                    return string.Empty;
                return Parameters["password"];
            }
        }

        public string Tag
        {
            get
            {
                if (!Parameters.ContainsKey("tag"))
                    return string.Empty;
                return Parameters["tag"];
            }
        }

        public string DefaultResolution
        {
            get
            {
                // Defaults to "1024x768"; DefaultWidth and DefaultHeight both parse this value.
                return !Parameters.ContainsKey("defaultResolution") ? "1024x768" : Parameters["defaultResolution"];
            }
        }

        public int DefaultWidth
        {
            get
            {
                // Takes the text before the first 'x', e.g. "1280x1024" gives 1280; a value
                // without 'x' is parsed whole here.
                return int.Parse(DefaultResolution.Split('x')[0], CultureInfo.InvariantCulture);
            }
        }

        public int DefaultHeight
        {
            get
            {
                // Takes the text after the first 'x', e.g. "1280x1024" gives 1024; a value without
                // 'x' throws IndexOutOfRangeException, and non-digits throw FormatException.
                return int.Parse(DefaultResolution.Split('x')[1], CultureInfo.InvariantCulture);
            }
        }

        public string Shared
        {
            get
            {
                return !Parameters.ContainsKey("shared") ? string.Empty : Parameters["shared"];
            }
        }

        public bool RemoteUsage
        {
            get { return Parameters.ContainsKey("remoteUsage") && Parameters["remoteUsage"].Equals("on", StringComparison.OrdinalIgnoreCase); }
        }

        public bool NeedElevate
        {
            get
            {
                // True when any installed tool needs elevation; with no tools it is false.
                return Tools.Values.Any(tool => tool.NeedElevate);
            }
        }

        /// <summary>
        /// The MCAA keyboard layout from the Windows Control Panel. (Control Panel -> Clock, Language, and Region -> 
        /// Language -> ADVANCED keyboards settings -> Language bar > DETAILS -> PRELOAD ORDER). Needed to ensure the correct keyboard layout
        /// for remote desktop connection to Unity.
        /// </summary>
        public string KeyboardLayout
        {
            get
            {
                return !Parameters.ContainsKey("keyboardLayout") ? string.Empty : Parameters["keyboardLayout"];
            }
        }
            
        /// <summary>
        /// The MCAA language from the Windows Control Panel (Control Panel -> Clock, Language, and Region -> 
        /// Region and Language -> ADMINISTRATIVE -> Copy settings... -> System Locale). Needed to make sure the system on virtual machine
        /// use the right local settings
        /// </summary>
        public string SystemLocale
        {
            get
            {
                return !Parameters.ContainsKey("systemLocale") ? string.Empty : Parameters["systemLocale"];
            }
        }

        public IList<int> TcpMonitoredPorts
        {
            get
            {
                var list = new List<int>();
                if (!Parameters.ContainsKey("tcpMonitoredPorts"))
                    return list;

                // Parses a semicolon-separated list and skips empty entries, e.g. "80;;443;" gives
                // 80 and 443. Each read builds a new list, and int.Parse here takes no culture
                // argument, so it uses the current culture.
                return Parameters["tcpMonitoredPorts"].Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            }
        }
            
        public string InternalWindowsKey
        {
            get
            {
                // Decrypts the stored value with InternalKeyHash on every read; an absent key
                // gives an empty string without calling Crypto.
                return !Parameters.ContainsKey("internalKey") ? string.Empty : Crypto.Decrypt(Parameters["internalKey"], InternalKeyHash, false);
            }
        }

        public int MaxRestart
        {
            get
            {
                if (!Parameters.ContainsKey("maxRestart"))
                    return 0;
                return int.Parse(Parameters["maxRestart"], CultureInfo.InvariantCulture);
            }
        }

        #endregion

        public void Update(VmInfo other)
        {
            foreach (var p in other.Parameters)
            {
                // Keys from other overwrite or add entries; keys only present here remain. Name,
                // Tools and GeneratedPassword are left unchanged.
                Parameters[p.Key] = p.Value;
            }
        }

        /// <summary>
        /// Subset test: each requested key must exist here with an equal value, and extra
        /// parameters here are ignored, so an empty request matches any VM. E.g. a request for tag
        /// "Lab" matches a stored "lab", but a request for osType "Win" fails against a stored
        /// "win".
        /// </summary>
        public bool Match(Dictionary<string, string> parameters)
        {
            foreach (var p in parameters)
            {
                if (!Parameters.ContainsKey(p.Key))
                    return false;

                // Some parameters are case-insensitive while other are case-sensitive
                if (!EqualParameter(p.Key, p.Value, Parameters[p.Key]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Special case for parameters which can have case-insensitive value
        /// </summary>
        public static bool EqualParameter(string key, string value1, string value2)
        {
            // The key itself is matched exactly, so "Tag" compares ordinally while "tag" ignores
            // case; a null value1 throws NullReferenceException.
            var comparaison = CaseInsensitiveParameters.Contains(key) ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return value1.Equals(value2, comparaison);
        }

        public static string CryptPassword(string password)
        {
            // Null or empty input returns null without encrypting; any other text is encrypted
            // through Crypto.Encrypt with a fixed passphrase.
            return string.IsNullOrEmpty(password) ? null : Crypto.Encrypt(password, "<password-passphrase>", false);
        }

        /// <summary>
        /// Returns a list of string containing the compatibility parameters
        /// </summary>
        public IEnumerable<string> CompatibilityParameters
        {
            // Yields one "name : value" line per setting in a fixed order, then two lines per
            // tool, with booleans rendered as True or False. Values come from the accessors, so
            // missing keys show their defaults. The iterator runs lazily, so a malformed number
            // throws during enumeration rather than when the property is read.
            get
            {
                // unity parameters
                yield return "referenceDisk : " + ReferenceDisk;
                yield return "vmFolder : " + VmFolder;
                yield return "numScreens : " + NumberScreens;
                yield return "allowRemoteDebug : " + AllowRemoteDebug;
                yield return "ramSize : " + RamSize;
                yield return "cpuCount : " + CpuCount;
                yield return "videoRamSize : " + VideoRamSize;
                yield return "guestPortBase : " + GuestPortBase;
                yield return "defaultResolution : " + DefaultResolution;
                yield return "natNetwork : " + NatNetwork;
                yield return "hostAddress : " + HostAddress;
                yield return "osType : " + OsType;
                yield return "domain : " + Domain;
                yield return "user : " + User;
                yield return "key : " + Key;
                yield return "kms : " + Kms;
                yield return "tcpMonitoredPorts : " + string.Join(string.Empty, TcpMonitoredPorts);
                yield return "keyboardLayout : " + KeyboardLayout;
                yield return "systemLocale : " + SystemLocale;

                // tools' parameters
                foreach (var tool in Tools.Values)
                {
                    // Tool lines carry the ToolId as a prefix, e.g. a tool "editor" with
                    // maxInstances 2 gives "editor maxInstances : 2".
                    yield return tool.ToolId + " maxInstances : " + tool.MaxInstances;
                    yield return tool.ToolId + " needElevate : " + tool.NeedElevate;
                }
            }
        }
        
        /// <summary>
        /// Return detailed info
        /// </summary>
        /// <returns></returns>
        public string DetailedInfo()
        {
            // Uses the same header and aligned parameter lines as ToolInfo.DetailedInfo, then
            // appends each tool's own block, header included, under "Installed Tools:".
            string details = string.Empty;
            details += string.Format(CultureInfo.InvariantCulture, "Name: {0}\r\nParameters:\r\n", Name);
            details += string.Empty;
            details = Parameters.Aggregate(details,
                (current, keyValuePair) => current + string.Format(CultureInfo.InvariantCulture, "  {0,-20}: {1}\r\n", keyValuePair.Key, keyValuePair.Value));
            details += "Installed Tools:\r\n";
            details = Tools.Values.Aggregate(details,
                (current, toolInstanceInfo) => current + toolInstanceInfo.DetailedInfo());
            return details;
        }
    }
}
