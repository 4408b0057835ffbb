/*
 * Reports the installed database version as a string result read from the local machine registry.
 * A fixed vendor key must exist first. The install key path then comes from the branding cache
 * section of the configuration file, with a separate entry for 64-bit systems. The "Version" value
 * under that key becomes the result, and each fallback outcome is also returned as plain text in
 * Result.
 */
using System;
using System.Runtime.Serialization;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class CacheVersionQuery : QueryInfo
    {
        /// <summary>
        /// Executes current query.
        /// </summary>
        /// <returns>Result containing Cache Version.</returns>
        public override Result Execute()
        {
            ResultObject<string> version = new ResultObject<string>();
            ConfigurationFile configFile = new ConfigurationFile();
            // This key only proves the database is present; when it is absent the query returns
            // "Not installed" without reading the configuration file.
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Intersystems");
            if (registryKey == null)
            {
                version.Result = "Not installed";
                return version;
            }

            string installRegistryPath = configFile.GetParameterValue(BrandingResourceMapper.CacheConfigSection, "installRegistryPath");
            if (Environment.Is64BitOperatingSystem)
            {
                // On a 64-bit operating system this entry replaces the path read just above.
                installRegistryPath = configFile.GetParameterValue(BrandingResourceMapper.CacheConfigSection, "install64BitRegistryPath");
            }

            registryKey = Registry.LocalMachine.OpenSubKey(installRegistryPath);
            // A key without a "Version" value returns the fallback text.
            object versionValue = registryKey == null ? null : registryKey.GetValue("Version");
            version.Result = versionValue == null ? "ECOSTRUXURE HybridDCS database not available" : versionValue.ToString();
            return version;
        }
    }
}
