/*
 * Finds the newest Citect SCADA install key under HKEY_LOCAL_MACHINE and exposes three string
 * values from it. The key path is found once, on first use, through InstalledRegistry. Each
 * property then reads its value once through ReadKey and keeps it, so later registry changes are
 * not seen. When no install key exists, every property returns null.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public static class VjcRegistry
    {
        /// <summary>
        /// The 32-bit path is opened first; this Wow6432Node path is used only when that key is
        /// absent.
        /// </summary>
        private const string Citect64BitRegistryLocation = @"SOFTWARE\Wow6432Node\Citect\SCADA Installs";
        private const string Citect32BitRegistryLocation = @"SOFTWARE\Citect\SCADA Installs";

        private static readonly Lazy<string> InstalledRegistry = new Lazy<string>(FindInstalledRegistry);
        private static readonly Lazy<string> LazyDefaultIniPath = new Lazy<string>(() => ReadKey("DefaultINIPath"));
        private static readonly Lazy<string> LazyBinPath = new Lazy<string>(() => ReadKey("BinFolder"));
        private static readonly Lazy<string> LazyIncludeProjects = new Lazy<string>(() => ReadKey("OEMIncludeProjects"));
           
        public static string DefaultIniPath
        {
            get { return VjcRegistry.LazyDefaultIniPath.Value; }
        }

        public static string BinFolder
        {
            get { return VjcRegistry.LazyBinPath.Value; }
        }

        internal static string IncludeProjects
        {
            get { return VjcRegistry.LazyIncludeProjects.Value; }
        }


        static string ReadKey(string name)
        {
            if (VjcRegistry.InstalledRegistry.Value == null)
            {
                return null;
            }
            // The stored path begins with HKEY_LOCAL_MACHINE, as Registry.GetValue requires; a
            // missing value gives null.
            return (string)Registry.GetValue(VjcRegistry.InstalledRegistry.Value, name, null);
        }

        /// <summary>
        /// Registry path to install root.
        /// </summary>
        /// <returns></returns>
        static string FindInstalledRegistry()
        {
            // Commonly only one installed version.
            using (var installRoot = Registry.LocalMachine.OpenSubKey(VjcRegistry.Citect32BitRegistryLocation) ?? Registry.LocalMachine.OpenSubKey(VjcRegistry.Citect64BitRegistryLocation))
            {
                if (installRoot != null)
                {
                    // Names are compared as System.Version, so "10.0" sorts after "9.5". A name
                    // that is not a version, or a key with no subkeys, throws.
                    var version = installRoot.GetSubKeyNames().OrderBy(v => new Version(v)).Last();
                    using (var installed = installRoot.OpenSubKey(version))
                    {
                        // When a Supervision subkey exists, values are read from it rather than
                        // from the version key.
                        return installed.GetSubKeyNames().Contains("Supervision") ? Path.Combine(installed.Name, "Supervision") : installed.Name;
                    }
                }
            }
            return null;
        }
    }
}
