/*
 * Loads a Vijeo Citect style INI file into memory through IniParser and exposes its settings as
 * typed properties that read from and write to that in-memory copy. An instance works in one of
 * three modes. Implicit loads nothing, and its reads give empty or default values. Installation is
 * for the INI at VjcRegistry.DefaultIniPath, and Sandbox is for any other file or a stream. A save
 * rewrites the whole file at Location from memory, so it also persists any unsaved edits from
 * earlier calls. Two lazily created shared instances cover the implicit and installed cases.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using System.Threading;
using IniParser;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Represents an application with a configuration file.
    /// </summary>
    /// <remarks>
    /// See http://msdn.microsoft.com/en-us/library/c3zbsc65(v=vs.100).aspx
    /// </remarks>
    public class VjcConfiguration
    {
        #region Constants

        /// <summary>
        /// "0" and "1" are the stored forms of every boolean flag here; a boolean getter is true
        /// only when the stored text is exactly "1".
        /// </summary>
        private const string ichar0 = "0";
        private const string ichar1 = "1";
        /// <summary>
        /// Parsed contents of the INI. Every getter and writer works on this copy, and it stays
        /// null in implicit mode because no file is read then.
        /// </summary>
        private readonly IniData configSource;

        /// <summary>
        /// Parser set up to treat semicolon lines as comments; Save reuses it to write the data
        /// back, and ReloadActiveProjectInformation reuses it to re-read the file.
        /// </summary>
        private readonly StreamIniDataParser iniParser;


        #endregion Constants

        #region Fields

        /// <summary>
        /// Backing fields for the Implicit and Installed instances, filled on first access to those
        /// properties.
        /// </summary>
        private static VjcConfiguration @implicit;
        private static VjcConfiguration installed;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcConfiguration"/> class containing the configuration saved at provided path.
        /// </summary>
        /// <param name="configFile">The application configuration file path.</param>
        public VjcConfiguration(string configFile)
        {
            Location = configFile;
            // A null, empty or whitespace path selects implicit mode and skips loading, so
            // configSource and iniParser remain null.
            if (string.IsNullOrWhiteSpace(configFile))
            {
                ConfigFileMode = DeployType.Implicit;
            }
            else
            {
                // Both paths are expanded to full form and compared ignoring case, so a relative
                // path or different casing that resolves to the default INI still counts as the
                // installed file.
                bool shouldBeInstalled = !string.IsNullOrWhiteSpace(VjcRegistry.DefaultIniPath) && Path.GetFullPath(configFile).Equals(Path.GetFullPath(VjcRegistry.DefaultIniPath), StringComparison.OrdinalIgnoreCase);
                if (shouldBeInstalled)
                    ConfigFileMode = DeployType.Installation;
                else
                {
                    Location = configFile;
                    ConfigFileMode = DeployType.Sandbox;
                }
                iniParser = new StreamIniDataParser();
                iniParser.LoadCompatability(IniCompatability.SemiColonComments);

                // The read is tried up to ten times with a three-second pause after each failure,
                // so a file briefly held by another process can still load. A file locked for
                // seven seconds is read on the fourth attempt, about nine seconds in. After the
                // tenth failure the pause still runs and the last exception is thrown, about
                // thirty seconds after the first try.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        using (var sr = File.OpenText(Location))
                        {
                            configSource = iniParser.ReadData(sr);
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        Thread.Sleep(3000);
                        if (i == 9)
                            throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a sandbox configuration from already open INI data. Location is left unset, and
        /// disposing the StreamReader also closes the caller's stream.
        /// </summary>
        public VjcConfiguration(Stream stream)
        {
            ConfigFileMode = DeployType.Sandbox;
            iniParser = new StreamIniDataParser();
            iniParser.LoadCompatability(IniCompatability.SemiColonComments);

            for (int i = 0; i < 10; i++)
            {
                try
                {
                    using (var sr = new StreamReader(stream))
                    {
                        configSource = iniParser.ReadData(sr);
                    }
                    break;
                }
                catch (Exception ex)
                {
                    Thread.Sleep(3000);
                    if (i == 9)
                        throw ex;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcConfiguration"/> class containing the configuration saved at Vijeo Citect's installation folder.
        /// </summary>
        private VjcConfiguration(bool implicitConfig)
        {
            if (implicitConfig)
            {
                ConfigFileMode = DeployType.Implicit;
            }
            else
            {
                // With no default INI path known this throws, so the Installed property fails
                // rather than returning an empty configuration.
                if (string.IsNullOrEmpty(VjcRegistry.DefaultIniPath))
                {
                    throw new InvalidOperationException("Cannot find installed Vijeo Citect INI file.");
                }
                Location = VjcRegistry.DefaultIniPath;
                ConfigFileMode = DeployType.Installation;
                iniParser = new StreamIniDataParser();
                iniParser.LoadCompatability(IniCompatability.SemiColonComments);

                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        using (var sr = File.OpenText(Location))
                        {
                            configSource = iniParser.ReadData(sr);
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        Thread.Sleep(3000);
                        if (i == 9)
                            throw ex;
                    }
                }
                // Records the TagStartDigit flag as loaded. The live property reads configSource
                // on every access and can change later, while this value is set only here and in
                // ReloadActiveProjectInformation.
                OriginalTagStartDigit = TagStartDigit;
            }
        }

        /// <summary>
        /// Re-reads the file from disk into a separate map and copies six project-related keys from
        /// it into the in-memory data without saving. Those keys then follow the file on disk,
        /// while other unsaved in-memory edits stay in place. A key missing on disk is copied as an
        /// empty string rather than removed.
        /// </summary>
        public void ReloadActiveProjectInformation()
        {
            using (var sr = File.OpenText(Location))
            {
                var configMap = iniParser.ReadData(sr);

                var dbPath = GetPrivateProfileString(configMap, "CtEdit", "LASTDATABASEPATH", string.Empty);
                WritePrivateProfileString("CtEdit", "LASTDATABASEPATH", dbPath, false);

                var database = GetPrivateProfileString(configMap, "CtEdit", "LASTDATABASE", string.Empty);
                WritePrivateProfileString("CtEdit", "LASTDATABASE", database, false);

                var run = GetPrivateProfileString(configMap, "CtEdit", "RUN", string.Empty);
                WritePrivateProfileString("CtEdit", "RUN", run, false);

                var setupPath = GetPrivateProfileString(configMap, "CtEdit", "LASTSETUPPATH", string.Empty);
                WritePrivateProfileString("CtEdit", "LASTSETUPPATH", setupPath, false);

                var tcpip = GetPrivateProfileString(configMap, "LAN", "TCPIP", string.Empty);
                WritePrivateProfileString("LAN", "TCPIP", tcpip, false);

                var setup = GetPrivateProfileString(configMap, "ctSetup", "CustomSetup", string.Empty);
                WritePrivateProfileString("ctSetup", "CustomSetup", setup, false);

                // Refreshed from the disk copy, not from configSource.
                OriginalTagStartDigit = GetPrivateProfileString(configMap, "General", "TagStartDigit", ichar0) == ichar1;
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Reads RUN and writes the same value back with saving on. The visible effect is a rewrite
        /// of the file from the in-memory data, which persists earlier unsaved writes such as those
        /// from ReloadActiveProjectInformation.
        /// </summary>
        public void SetRunInformation()
        {
            var run = GetPrivateProfileString("CtEdit", "RUN", string.Empty);
            WritePrivateProfileString("CtEdit", "RUN", run, true);
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Gets the default VijeoCitect.ini configuration.
        /// </summary>
        public static VjcConfiguration Implicit
        {
            get
            {
                // Created on first access and reused afterwards; the implicit instance loads
                // nothing.
                return @implicit ?? (@implicit = new VjcConfiguration(true));
            }
        }

        /// <summary>
        /// Gets the default installed VijeoCitect.ini configuration.
        /// </summary>
        public static VjcConfiguration Installed
        {
            get
            {
                // The first access reads the default INI and can throw. A throw leaves the field
                // null, so the next access tries again.
                return installed ?? (installed = new VjcConfiguration(false));
            }
        }

        public DeployType ConfigFileMode { get; private set; }
        public string Location { get; private set; }

        public Version Version
        {
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            get
            {
                // Implicit mode reports version 0.0 without touching the disk. Otherwise the file
                // version of Citect32.exe in the Bin folder is parsed, which throws if that text
                // is not in dotted numeric form.
                if (IsImplicit)
                    return new Version(0, 0);

                var path = Path.Combine(BinFolder, "Citect32.exe");
                var versionInfo = FileVersionInfo.GetVersionInfo(path);

                return new Version(versionInfo.FileVersion);
            }
        }

        private bool IsImplicit
        {
            get
            {
                return ConfigFileMode == DeployType.Implicit;
            }
        }

        public bool OriginalTagStartDigit { get; private set; }

        public string BinFolder
        {
            get
            {
                return IsImplicit ? string.Empty : GetPrivateProfileString("CtEdit", "Bin", string.Empty);
            }
            // Goes through WriteConfigurationSetting, so Bin is written only when the CtEdit
            // section already exists, and the file is saved only when the value changes.
            private set
            {
                WriteConfigurationSetting("CtEdit", "Bin", value);
            }
        }

        /// <summary>
        /// The path properties return empty text in implicit mode without reading configSource;
        /// their setters save the file on every assignment.
        /// </summary>
        public string LastDatabasePath
        {
            get
            {
                return IsImplicit ? string.Empty : GetPrivateProfileString("CtEdit", "LASTDATABASEPATH", string.Empty);
            }
            private set
            {
                WritePrivateProfileString("CtEdit", "LASTDATABASEPATH", value, true);
            }
        }

        public string LastDatabase
        {
            get
            {
                return IsImplicit ? string.Empty : GetPrivateProfileString("CtEdit", "LASTDATABASE", string.Empty);
            }
        }

        public string Run
        {
            get
            {
                return IsImplicit ? string.Empty : GetPrivateProfileString("CtEdit", "RUN", string.Empty);
            }
            set
            {
                WritePrivateProfileString("CtEdit", "RUN", value, true);
            }
        }

        public string Starter
        {
            get
            {
                return IsImplicit ? string.Empty : GetPrivateProfileString("CtEdit", "Starter", string.Empty);
            }
            private set
            {
                WritePrivateProfileString("CtEdit", "Starter", value, true);
            }
        }

        public string ConfigFolder
        {
            get
            {
                return IsImplicit ? string.Empty : GetPrivateProfileString("CtEdit", "Config", string.Empty) ?? string.Empty;
            }
            private set
            {
                WritePrivateProfileString("CtEdit", "Config", value, true);
            }
        }

        public string PrimaryServerPath
        {
            get
            {
                return IsImplicit ? string.Empty : GetPrivateProfileString("Alarm", "SavePrimary", string.Empty) ?? string.Empty;
            }
            private set
            {
                WritePrivateProfileString("Alarm", "SavePrimary", value, true);
            }
        }

        public string DataFolder
        {
            get
            {
                return IsImplicit ? string.Empty : GetPrivateProfileString("CtEdit", "Data", string.Empty) ?? string.Empty;
            }
            private set
            {
                WritePrivateProfileString("CtEdit", "Data", value, true);
            }
        }

        public string LogsFolder
        {
            get
            {
                return IsImplicit ? string.Empty : GetPrivateProfileString("CtEdit", "Logs", string.Empty) ?? string.Empty;
            }
            private set
            {
                WritePrivateProfileString("CtEdit", "Logs", value, true);
            }
        }

        public bool ShowSystemProjects
        {
            get
            {
                // Implicit mode reports true here. The other flags read as false there, because
                // the null read never equals "1".
                return IsImplicit || GetPrivateProfileString("CtExplore", "SHOWSYSTEMPROJECTS", ichar0) == ichar1;
            }
            set
            {
                WritePrivateProfileString("CtExplore", "SHOWSYSTEMPROJECTS", value ? ichar1 : ichar0, true);
            }
        }

        /// <summary>
        /// Unlike the other folder properties, this getter has no implicit-mode check, so in
        /// implicit mode it returns the null that GetPrivateProfileString gives there.
        /// </summary>
        public string UserFolder
        {
            get
            {
                return GetPrivateProfileString("CtEdit", "User", string.Empty);
            }
            private set
            {
                WritePrivateProfileString("CtEdit", "User", value, true);
            }
        }

        /// <summary>
        /// Read live from configSource on every access. Like BinFolder, the setter writes only into
        /// an existing General section and saves only on change.
        /// </summary>
        public bool TagStartDigit
        {
            get
            {
                return GetPrivateProfileString("General", "TagStartDigit", ichar0) == ichar1;
            }
            set
            {
                WriteConfigurationSetting("General", "TagStartDigit", value ? ichar1 : ichar0);
            }
        }

        public string CheckAddressBoundary
        {
            get
            {
                string value = GetPrivateProfileString("General", "CheckAddressBoundary", ichar1);
                // A missing key gives "1" through the default, and a stored empty or whitespace
                // value also becomes "1". In implicit mode the null read becomes "1" as well.
                return string.IsNullOrWhiteSpace(value) ? ichar1 : value;
            }
            set
            {
                WriteConfigurationSetting("General", "CheckAddressBoundary", value);
            }
        }

        public bool Reset
        {
            get
            {
                return GetPrivateProfileString("OID", "Reset", ichar0) == ichar1;
            }
            set
            {
                WritePrivateProfileString("OID", "Reset", value ? ichar1 : ichar0, true);
            }
        }

        public bool IncrementalCompile
        {
            get
            {
                return GetPrivateProfileString("CtEdit", "INCREMENTALCOMPILE", ichar0) == ichar1;
            }
            set
            {
                WritePrivateProfileString("CtEdit", "INCREMENTALCOMPILE", value ? ichar1 : ichar0, true);
            }
        }

        public bool DisplayEquipmentItem
        {
            get
            {
                // A missing key reads as true because the default here is "1".
                return GetPrivateProfileString("CtEdit", "DisplayEquipmentItem", ichar1) == ichar1;
            }
            set
            {
                WritePrivateProfileString("CtEdit", "DisplayEquipmentItem", value ? ichar1 : ichar0, true);
            }
        }

        public int MaxRecords
        {
            get
            {
                // A missing key gives "5000". Stored text that is not a valid integer, such as
                // "abc", also falls back to 5000, as does the null read in implicit mode.
                string maxHelpRec = GetPrivateProfileString("CtEdit", "MaxHelpRec", 5000.ToString(CultureInfo.InvariantCulture));
                int maxRecords;
                return int.TryParse(maxHelpRec, out maxRecords) ? maxRecords : 5000;
            }
            set
            {
                WritePrivateProfileString("CtEdit", "MaxHelpRec", value.ToString(CultureInfo.InvariantCulture), true);
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Copies every section and key of the other configuration into this one, then saves.
        /// Values are overwritten for keys present in both, and keys only this one has are kept.
        /// Comments from the other side are appended, so merging the same source twice repeats
        /// them. Example: this has [A] x=1, y=2 and the other has [A] x=5 and [B] z=3; the result
        /// is [A] x=5, y=2 and [B] z=3.
        /// </summary>
        public void MergeIniParameters(VjcConfiguration otherConfiguration)
        {
            foreach (var section in otherConfiguration.configSource.Sections)
            {
                //Configsource adds the section if it doesnt exists. Kinda funny
                configSource.Sections.AddSection(section.SectionName);
                var newSectionData = configSource.Sections.GetSectionData(section.SectionName);
                newSectionData.Comments.AddRange(section.Comments);
                foreach (var section2 in section.Keys)
                {
                    // A key not yet in the section is first added empty, so its value and comments
                    // can then be set through the returned KeyData.
                    var newKeyData = newSectionData.Keys.GetKeyData(section2.KeyName);
                    if (newKeyData == null)
                    {
                        newSectionData.Keys.AddKey(section2.KeyName);
                        newKeyData = newSectionData.Keys.GetKeyData(section2.KeyName);
                    }
                    newKeyData.Value = section2.Value;
                    newKeyData.Comments.AddRange(section2.Comments);
                }
            }
            Save();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns null in implicit mode whatever the default, so callers guard with IsImplicit or
        /// fall back themselves. Otherwise a missing section or a null key value gives the default.
        /// </summary>
        private string GetPrivateProfileString(string appName, string keyName, string defaultValue)
        {
            if (IsImplicit)
            {
                return null;
            }
            var section = configSource[appName];
            if (section == null)
            {
                return defaultValue;
            }
            return section[keyName] ?? defaultValue;
        }

        /// <summary>
        /// Same lookup against a given parsed map instead of configSource;
        /// ReloadActiveProjectInformation uses it to read a fresh disk copy.
        /// </summary>
        private string GetPrivateProfileString(IniData configSource, string appName, string keyName, string defaultValue)
        {
            if (IsImplicit)
            {
                return null;
            }
            var section = configSource[appName];
            if (section == null)
            {
                return defaultValue;
            }
            return section[keyName] ?? defaultValue;
        }

        private void Save()
        {
            // File.Create creates or truncates the file at Location, and the whole in-memory data
            // is written back, so keys changed on disk since loading are overwritten.
            using (var file = new StreamWriter(File.Create(Location)))
            {
                iniParser.WriteData(file, configSource);
            }
        }

        /// <summary>
        /// Does nothing in implicit mode. Otherwise it creates the section if needed and sets or
        /// adds the key. It saves only when isSave is true, which lets callers batch several writes
        /// into one save.
        /// </summary>
        private void WritePrivateProfileString(string appName, string keyName, string value, bool isSave = true)
        {
            if (IsImplicit)
                return;
            configSource.Sections.AddSection(appName);
            var section = configSource[appName];
            UpdateSectionParameters(keyName, value, section);
            if (isSave)
                Save();
        }

        /// <summary>
        /// Overwrites an existing key or appends a new one, so a key is never duplicated within a
        /// section.
        /// </summary>
        private static void UpdateSectionParameters(string keyName, string value, KeyDataCollection sectionData)
        {
            if (sectionData.ContainsKey(keyName))
                sectionData[keyName] = value;
            else
                sectionData.AddKey(keyName, value);
        }

        /// <summary>
        /// Applies every dictionary entry to one section, creating the section if missing, and
        /// saves once at the end when isSave is true.
        /// </summary>
        public void WritePrivateProfileStrings(string SectionName, Dictionary<string, string> sectionParameters, bool isSave = true)
        {
            configSource.Sections.AddSection(SectionName);
            var section = configSource[SectionName];
            foreach (var sectionParameter in sectionParameters)
                UpdateSectionParameters(sectionParameter.Key, sectionParameter.Value, section);
            if (isSave)
                Save();
        }

        /// <summary>
        /// Writes the same key set to each listed section and saves once after all of them. For
        /// example, sections A and B with {Port: 2000} leave Port=2000 in both and rewrite the file
        /// a single time.
        /// </summary>
        public void UpdateSubscritpionSettings(List<string> sectionNames, Dictionary<string, string> sectionParameters)
        {
            foreach (var sectionName in sectionNames)
                WritePrivateProfileStrings(sectionName, sectionParameters, false);
            Save();
        }

        /// <summary>
        /// Unlike WritePrivateProfileString, this never creates a missing section, so the write is
        /// skipped then. Within an existing section a missing key is added. The file is saved only
        /// when the new value differs from the stored one, so writing the same value again causes
        /// no disk write.
        /// </summary>
        public void WriteConfigurationSetting(string sectionName, string keyName, string value)
        {
            var section = configSource.Sections.GetSectionData(sectionName);
            if (section != null)
            {
                var keyData = section.Keys.GetKeyData(keyName);
                if (keyData == null)
                {
                    section.Keys.AddKey(keyName);
                    keyData = section.Keys.GetKeyData(keyName);
                }
                if (keyData.Value != value)
                {
                    keyData.Value = value;
                    Save();
                }
            }
        }

        /// <summary>
        /// This method works as reference for VijeoCitect work with folders management;
        /// </summary>
        public void UpdateCitectInformation(string projectName, string binFolder, string defaultIni)
        {
            // The base folder is everything before the first "Config" in defaultIni, compared
            // ignoring case. For "C:\Base\Config\app.ini" it is "C:\Base\", giving Data at
            // "C:\Base\Data". If "Config" is absent, IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException.
            var configFolder = defaultIni.Substring(0, defaultIni.IndexOf("Config", StringComparison.OrdinalIgnoreCase));

            // Bin is set first, and only if CtEdit already exists. The following setters create
            // CtEdit if needed and each save the file, so Bin stays unset when CtEdit was missing.
            // The closing Save writes the file once more.
            BinFolder = binFolder;
            UserFolder = Path.Combine(configFolder, "USER");
            DataFolder = Path.Combine(configFolder, "Data");
            LogsFolder = Path.Combine(configFolder, "Logs");
            // The project folder is base\User\projectName; both the last database path and the
            // alarm primary save path use it.
            LastDatabasePath = Path.Combine(configFolder, Path.Combine("User", projectName));
            ConfigFolder = Path.Combine(configFolder, "Config");
            Starter = Path.Combine(configFolder, "Starter");
            PrimaryServerPath = Path.Combine(configFolder, Path.Combine("User", projectName));
            Save();
        }

        /// <summary>
        /// Returns true when CtEdit/Upgrade is "1" or missing and resets it to "0", so with a
        /// normal file the next call returns false. If the CtEdit section is absent,
        /// WriteConfigurationSetting skips the reset and every call keeps returning true. In
        /// implicit mode the null read gives false.
        /// </summary>
        public bool SetUpgradeFlag()
        {
            bool upgraded = false;
            string val = ichar1;
            if (GetPrivateProfileString("CtEdit", "Upgrade", val) == val)
            {
                WriteConfigurationSetting("CtEdit", "Upgrade", ichar0);
                upgraded = true;
            }
            return upgraded;
        }

        #endregion Private Methods
    }
}
