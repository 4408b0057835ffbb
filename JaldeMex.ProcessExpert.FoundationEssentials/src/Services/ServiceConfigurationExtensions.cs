using System.IO;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>Reads the server's settings as the configuration file does.</summary>
    public static class ServiceConfigurationExtensions
    {
        /// <summary>The setting at path/name taken as a path, made absolute; null when it isn't set.</summary>
        public static string GetParameterValuePath(this IServiceConfiguration configuration, string path, string name)
        {
            string value = configuration.GetParameterValue(path, name);
            return string.IsNullOrEmpty(value) ? null : Path.GetFullPath(value);
        }
    }
}
